/*
 * Picks an index at random with chance proportional to integer weights. The overloads map that
 * index into a data array, returning null or 0 when no index is picked.
 */
using UnityEngine;
using System.Collections.Generic;


public class RandomWeight {
	
		
		public static int AllWeight;
		public static List<int> iWeightL = new List<int>();
		public static int ToRandom(int[] aWeight)
		{
			iWeightL.Clear();
			AllWeight = 0;
			if( aWeight==null ||  aWeight.Length < 1 ) return -1;
			if( aWeight.Length == 1)
			{
				// A single weight returns 0 if positive, without drawing.
				if( aWeight[0] > 0 ) return 0;
					else return -1;
			}
			// Builds cumulative totals: weights {2,0,3} give {2,-1,5} and a total of 5. A draw of
			// 1–2 returns 0 and 3–5 returns 2; the -1 is never at least the draw, so a zero weight
			// never wins.
			for( int i=0;i<aWeight.Length; i++)
			{
				AllWeight+=aWeight[i];
				if( aWeight[i]>0 )
				{
					iWeightL.Add(AllWeight);	
				}
				else
				{
					iWeightL.Add(-1);
				}
			}
			int iR = UnityEngine.Random.Range(1,AllWeight+1);			
			for( int j=0;j<iWeightL.Count;j++ )
			{
				if( iWeightL[j] >= iR )
				{
					return j;
				}					
			}
			return -1;
		}
		public static Object ToRandom(Object[] aData, int[] aWeight)
		{
			int iI = ToRandom(aWeight);
			if( iI >= 0 && iI<aData.Length)
			{
					return aData[iI];
			}
			return null;
		}
		public static int ToRandomInt(int[] aData,int[] aWeight)
		{
			int iI = ToRandom(aWeight);
			if( iI >= 0 && iI<aData.Length)
			{
					return aData[iI];
			}
			return 0;
		}
		
		public static float ToRandomFloat(float[] aData,int[] aWeight)
		{
			int iI = ToRandom(aWeight);
			if( iI >= 0 && iI<aData.Length)
			{
					return aData[iI];
			}
			return 0;
		}

}
