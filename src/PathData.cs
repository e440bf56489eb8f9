/*
 * Turns one path record from JSON into scalar settings plus flat lists of path, brick, item and
 * teach cells. ReadJson first fills the scalars and builds teachList once. It then repeats the
 * pathCell, brickCell and itemCell arrays Loop times, walking each array backwards when Reverse is
 * set. Each expanded list therefore holds its JSON entry count times Loop cells.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class PathData : AbsJsonObject
{
	public int ID; //id
	public string Name; // 名字
	public int Length; // 长度
	public int Loop; // 循环
	public bool Reverse; // 倒叙
	public int Level;
	public int[] MapPos;
	public Vector3[] LinePos;
	/// <summary>
	/// After ReadJson this list, like brickList and itemList, is empty rather than null when Loop
	/// is 0 or the source array is missing or empty.
	/// </summary>
	public List<PathFactory.PathCell> pathList;
	public List<PathFactory.BrickCell> brickList;
	public List<PathFactory.ItemCell> itemList;
	/// <summary>
	/// Stays null when the JSON has no teachCell entries; unlike the other lists it is read once,
	/// in source order, and ignores both Loop and Reverse.
	/// </summary>
	public List<PathFactory.TeachCell> teachList;

	public PathData()
	{
	}

	public override void ReadJson(JsonData aData)
	{
		base.ReadJson(aData);

		ID = ReadInt("ID", aData);
		Name = ReadString("name", aData);
		Length = ReadInt("length", aData);
		Loop = ReadInt("loop", aData);
		Reverse = ReadBool("reverse", aData);
		Level = ReadInt("level", aData);
		MapPos = ReadArray<int[]>("mapPos", aData);
		LinePos = ReadArray<Vector3[]>("linePos", aData);
		
		if (aData["teachCell"] != null && aData["teachCell"].Count > 0)
		{
			teachList = new List<PathFactory.TeachCell>();
			
			for (int i = 0; i < aData["teachCell"].Count; i++)
			{
				PathFactory.TeachCell cell = new PathFactory.TeachCell();

				cell.id = ReadInt("id", aData["teachCell"][i]);
				// The JSON key is "space" while the field is spaces; the same key also feeds the
				// spaces fields of brick and item cells.
				cell.spaces = ReadInt("space", aData["teachCell"][i]);
				
				teachList.Add(cell);
			}
		}

		// Reverse only changes the walk direction inside each pass. Example: pathCell entries A,
		// B, C with Loop 2 give C, B, A, C, B, A, and without Reverse they give A, B, C, A, B, C.
		if(Reverse)
		{
			pathList = new List<PathFactory.PathCell>();
			brickList = new List<PathFactory.BrickCell>();
			itemList = new List<PathFactory.ItemCell>();
			
			// Loop counts whole passes over the source arrays; a Loop of 0 or below skips the body
			// and leaves the three lists empty.
			for(int l = 1; l <= Loop; l++)
			{
				// The JSON arrays are re-read on every pass, so each pass adds new cell objects
				// and no instance is shared between repetitions.
				if(aData["pathCell"] != null && aData["pathCell"].Count > 0)
				{
					for (int i = aData["pathCell"].Count - 1; i >= 0; i--)
					{
						PathFactory.PathCell cell = new PathFactory.PathCell();
						// Path cell values go through ReadByte, while brick and item values use
						// ReadInt.
						cell.Depth = ReadByte("depth", aData["pathCell"][i]);
						cell.Length = ReadByte("length", aData["pathCell"][i]);
						cell.Spaces = ReadByte("space", aData["pathCell"][i]);
						cell.Height = ReadByte("height", aData["pathCell"][i]);
						pathList.Add(cell);
					}
				}
				
				if(aData["brickCell"] != null && aData["brickCell"].Count > 0)
				{
					for (int i = aData["brickCell"].Count - 1; i >= 0; i--)
					{
						PathFactory.BrickCell cell = new PathFactory.BrickCell();
						
						cell.type = ReadInt("type", aData["brickCell"][i]);
						cell.spaces = ReadInt("space", aData["brickCell"][i]);
						
						brickList.Add(cell);
					}
				}
				
				if(aData["itemCell"] != null && aData["itemCell"].Count > 0)
				{
					for (int i = aData["itemCell"].Count - 1; i >= 0; i--)
					{
						PathFactory.ItemCell cell = new PathFactory.ItemCell();
						
						cell.type = ReadInt("type", aData["itemCell"][i]);
						cell.subType = ReadInt("subType", aData["itemCell"][i]);
						cell.subHeight = ReadInt("subHeight", aData["itemCell"][i]);
						cell.subLength = ReadInt("subLength", aData["itemCell"][i]);
						cell.subWidth = ReadInt("subWidth", aData["itemCell"][i]);
						cell.spaces = ReadInt("space", aData["itemCell"][i]);
						cell.height = ReadInt("height", aData["itemCell"][i]);
						
						itemList.Add(cell);
					}
				}
			}
		}
		else
		{
			// New lists are assigned on each call, so a second ReadJson on the same object
			// replaces the earlier path, brick and item cells instead of appending.
			pathList = new List<PathFactory.PathCell>();
			brickList = new List<PathFactory.BrickCell>();
			itemList = new List<PathFactory.ItemCell>();
			
			for(int l = 1; l <= Loop; l++)
			{
				if(aData["pathCell"] != null && aData["pathCell"].Count > 0)
				{
					for (int i = 0; i < aData["pathCell"].Count; i++)
					{
						PathFactory.PathCell cell = new PathFactory.PathCell();
						cell.Depth = ReadByte("depth", aData["pathCell"][i]);
						cell.Length = ReadByte("length", aData["pathCell"][i]);
						cell.Spaces = ReadByte("space", aData["pathCell"][i]);
						cell.Height = ReadByte("height", aData["pathCell"][i]);
						pathList.Add(cell);
					}
				}
				
				if(aData["brickCell"] != null && aData["brickCell"].Count > 0)
				{
					for (int i = 0; i < aData["brickCell"].Count; i++)
					{
						PathFactory.BrickCell cell = new PathFactory.BrickCell();

						cell.type = ReadInt("type", aData["brickCell"][i]);
						cell.spaces = ReadInt("space", aData["brickCell"][i]);
				
						brickList.Add(cell);
					}
				}
				
				if(aData["itemCell"] != null && aData["itemCell"].Count > 0)
				{
					for (int i = 0; i < aData["itemCell"].Count; i++)
					{
						PathFactory.ItemCell cell = new PathFactory.ItemCell();
						
						cell.type = ReadInt("type", aData["itemCell"][i]);
						cell.subType = ReadInt("subType", aData["itemCell"][i]);
						cell.subHeight = ReadInt("subHeight", aData["itemCell"][i]);
						cell.subLength = ReadInt("subLength", aData["itemCell"][i]);
						cell.subWidth = ReadInt("subWidth", aData["itemCell"][i]);
						cell.spaces = ReadInt("space", aData["itemCell"][i]);
						cell.height = ReadInt("height", aData["itemCell"][i]);
						
						itemList.Add(cell);
					}
				}
			}
		}
	}
}
