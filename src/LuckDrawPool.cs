/*
 * Runs the lottery. CompareTime sets a countdown from the last refresh, and CheckRefresh counts it
 * down and calls Refresh when it runs out and no draw is in progress. Refresh picks a shop ID and
 * weight for each slot and saves. Draw then picks a slot by weight, and FinishDraw grants that
 * shop item and saves. The shown shop IDs and weights sit in static arrays, so every instance
 * shares them.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 抽奖类.
/// </summary>
public class LuckDrawPool : AbsJsonObject
{

	public LuckDrawTemplate LDT;
	public int FreeCount;

	public string LastRefreshTime;		//上次刷新时间

    private bool IsDraw;

	public float TimeInteval;			//相差时间

	static int[] myGetShop;				//刷新出来几个格子用于显示
	static int[] myGetWeight;
	int myGetIndex;				//上次抽到青睐格子的位置


	public LuckDrawPool()
	{
	}

	public override string GetJsonBody()
	{
		string json = string.Empty;
		json = AddAttr(json, "freeCount", FreeCount);
		json = AddAttr(json, "lastRefreshTime", LastRefreshTime);
		json = AddArrayAttr(json, "drawShopId", myGetShop);
		json = AddArrayAttr(json, "drawWeight", myGetWeight);
		return AddObjMark(json);
	}
	public override void ReadJson (JsonData aData)
	{
		base.ReadJson (aData);
		FreeCount = ReadInt("freeCount", aData, -1);
		LastRefreshTime = ReadString("lastRefreshTime", aData, null);
		myGetShop = ReadArray<int[]>("drawShopId", aData);
		myGetWeight = ReadArray<int[]>("drawWeight", aData);
	}

	public bool CheckRefresh(float delta)
	{
        // Refresh is held back while a draw is in progress. Once TimeInteval is at or below 0 it
        // stops counting, so the pool waits for FinishDraw to clear IsDraw.
        if (TimeInteval <= 0 && !IsDraw)
		{
			Refresh();
			return true;
		}
		else if (TimeInteval > 0)
		{
			TimeInteval -= delta;
			return false;
		}
		return false;
	}

	public void CompareTime()
	{
		myGetIndex = 0;
        IsDraw = false;
        if (string.IsNullOrEmpty(LastRefreshTime))
		{
			TimeInteval = 0;
		}
		else
		{
		    // Both times are parsed with the current culture, so the stored string must use the
		    // same format that DateTime.Now.ToString() gives in Refresh; passing now through a
		    // string also drops its sub-second part.
		    DateTime oldTime = Convert.ToDateTime(LastRefreshTime);
		    var nowTime = Convert.ToDateTime(DateTime.Now.ToString()); 
		    TimeSpan timeS = nowTime - oldTime;
		    // A gap of a day or more, or at least RefreshTime hours, refreshes at once; otherwise
		    // the remaining seconds are set. Example: RefreshTime 4 with 1 h 30 min elapsed gives
		    // 14400 − 5400 = 9000 s.
		    if (timeS.Days > 0 || timeS.Hours >= LDT.RefreshTime)
		    {
		        TimeInteval = 0;
		    }
		    else
		    {
		        TimeInteval = LDT.RefreshTime * 60 * 60 -
		                      (timeS.Hours * 3600 + timeS.Minutes * 60 +
		                       timeS.Seconds);
			}
		}
	}

	/// <summary>
	/// 刷新
	/// </summary>
	public void Refresh()
	{
		LastRefreshTime = DateTime.Now.ToString();
        TimeInteval = LDT.RefreshTime * 60 * 60;
        myGetShop = new int[LDT.DrawGrids.Length];
		myGetWeight = new int[LDT.DrawGrids.Length];

		List<int> count = new List<int>();
		List<int> random = new List<int>();

		// 第一步，筛出随机组
		for (int i = 0; i < myGetShop.Length; i++)
		{
			count.Add(i);
		}
        // Draws 12 grid indices without repeats, so random[i] names the grid that fills slot i.
        for (int i = 0; i < 12; i++)
		{
			int r = UnityEngine.Random.Range(0, count.Count);
			random.Add(count[r]);
			count.Remove(count[r]);
		}

		for (int i = 0; i < myGetShop.Length; i ++ )
		{
			var id = random[i];
			// One shop ID is picked uniformly from that grid, and the slot keeps the grid's weight
			// for Draw.
			int r = UnityEngine.Random.Range(0, LDT.DrawGrids[id].ShopIDs.Length);
			myGetShop[i] = LDT.DrawGrids[id].ShopIDs[r];
			myGetWeight[i] = LDT.DrawGrids[id].Weight;
		}

		CommonData.SaveLuckDraw();
	}

	public int[] GetMyShopIDs()
	{
		return myGetShop;
	}

	/// <summary>
	/// 抽奖.随机抽到0到2格子.
	/// </summary>
	public int Draw()
	{
        IsDraw = true;
		int c = 0;
		for (int i = 0; i < myGetWeight.Length; i++)
		{
			c += myGetWeight[i];
		}

		// r falls in 0..c−1, because integer Random.Range excludes its upper bound, and rs holds
		// running totals. Example: weights 5, 3, 2 give rs 5, 8, 10, so r = 6 lies in [5, 8) and
		// picks slot 1.
		int r = UnityEngine.Random.Range(0, c);
		int[] rs = new int[myGetWeight.Length];
		for (int i = 0; i < myGetWeight.Length; i ++ )
		{
			for (int j = 0; j <= i; j ++)
			{
				rs[i] += myGetWeight[j];
			}
		}

		if (r < rs[0])
		{
			myGetIndex = 0;
		}
		else
		{
			for (int i = 1; i < rs.Length; i++)
			{
				if (r >= rs[i - 1] && r < rs[i])
				{
					myGetIndex = i;
				}
			}
		}
		return myGetIndex;
	}

	/// <summary>
	/// Fetches and grants one of the shop item in the slot picked by the last Draw, saves, and
	/// clears IsDraw so CheckRefresh can refresh again.
	/// </summary>
	public ShopItem FinishDraw()
	{
        IsDraw = false;
		ShopItem item = CommonData.myShop.GetItems(myGetShop[myGetIndex]);
		CommonData.myShop.GetItem(item, 1);
		CommonData.Save(true, false, null);
		return item;
	}
}
