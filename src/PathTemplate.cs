/*
 * Holds numeric ranges and weights for laying out path segments, read from one JSON object split
 * into sections. pathCell is an array whose positions fix the meaning: entry 0 carries the length
 * values, 1 the spacing values, 2 the height values and 3 the depth values. brick and item are
 * single objects, while pathId and pathIdXs are arrays of objects that each hold one int array.
 * Any section that is absent leaves its fields at zero or null.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 路径数据模板 区间数据，Lxs必须存在，否则为默认
/// </summary>
public class PathTemplate : AbsJsonObject
{
	public int ID; //id	
	
	public int lenXs;			// 长度下限起始 首段（非首地图段
	public int lenDISs;			// 长度下限区间 从起始位置起
	public int lenDISe;			// 长度下限区间 至layer结束
	public int lenDISa;			// 长度下限区间 每Layer结束
	public int lenMAXs;			// 长度上限起始
	public int lenMAXa;			// 长度上限区间
	public int lenMINs;			// 长度下限起始
	public int lenMINa;			// 长度下限区间
	
	public int spcXs;		 	// 间隔下限起始 首段（非首地图段
	public int spcDISs;			// 间隔下限区间 从起始位置起
	public int spcDISe;			// 间隔下限区间 至layer结束
	public int spcDISa;			// 间隔下限区间 每Layer结束
	public int spcMAXs;			// 间隔上限起始
	public int spcMAXa;			// 间隔上限区间
	public int spcMINs;			// 间隔下限起始
	public int spcMINa;			// 间隔下限区间

	public int hiXs;			// 高差起始 首段（非首地图段
	public int hiDISs;			// 高差区间 从起始位置起
	public int hiDISe;			// 高差区间 至layer结束
	public int hiDISa;			// 高差区间 每Layer结束
	public int hi0;				// 高差上限
	public int hi0a;			// 高差上限
	public int hi1;				// 高差分段 0
	public int hi1a;			// 高差分段 0
	public int hi2;				// 高差分段 1
	public int hi2a;			// 高差分段 1
	public int hi3;				// 高差分段 2
	public int hi3a;			// 高差分段 2
	
	public int dpXs;			// 深度下限起始 首段（非首地图段
	public int dpDISs;			// 深度下限区间 从起始位置起
	public int dpDISe;			// 深度下限区间 至layer结束
	public int dpDISa;			// 深度下限区间 每Layer结束
	public int dpXa;			// 深度下限 +
	
	public int blkXs;			// 积木高度下限起始 首段（非首地图段
	public int blkDISs;			// 积木高度下限区间 从起始位置起
	public int blkDISa;			// 积木高度下限区间 每Layer
	public int[] blkCs;			// 积木概率分布
	public int[] blkCa;			// 积木概率分布
	public float blkMAXs;		// 积木刷新概率上限
	public float blkMAXa;		// 积木刷新概率上限
	public float blkMINs;		// 积木刷新概率下限
	public float blkMINa;		// 积木刷新概率下限
	
	public int itemXs;			// 道具下限起始 首段（非首地图段
	public int itemDISa;		// 道具下限区间 每Layer
	public int[] itemCs;		// 道具概率分布
	public int[] itemCa;		// 道具概率分布
	
	public int[] pDistance;		// 路径跨度区间
	public List<int[]> pPathIds;// 路径顺序刷路段
	public List<int[]> pPathIdXs;//路径顺序刷路段权重

    public PathTemplate() { }

    public override void ReadJson(JsonData aData)
    {
        base.ReadJson(aData);
        ID = ReadInt("ID", aData);

        // Only Count > 0 is tested, yet entries 0 through 3 are all read, so a template that has
        // pathCell must supply all four entries.
        if (aData["pathCell"] != null && aData["pathCell"].Count > 0)
        {
			lenXs = ReadInt("lenXs", aData["pathCell"][0]);
			lenDISs = ReadInt("lenDISs", aData["pathCell"][0]);
			lenDISe = ReadInt("lenDISe", aData["pathCell"][0]);
			lenDISa = ReadInt("lenDISa", aData["pathCell"][0]);
			lenMAXs = ReadInt("lenMAXs", aData["pathCell"][0]);
			lenMAXa = ReadInt("lenMAXa", aData["pathCell"][0]);
			lenMINs = ReadInt("lenMINs", aData["pathCell"][0]);
			lenMINa = ReadInt("lenMINa", aData["pathCell"][0]);
			
			// Spacing keys are read from entry 1 only; the same key placed in another entry is not
			// looked at.
			spcXs = ReadInt("spcXs", aData["pathCell"][1]);
			spcDISs = ReadInt("spcDISs", aData["pathCell"][1]);
			spcDISe = ReadInt("spcDISe", aData["pathCell"][1]);
			spcDISa = ReadInt("spcDISa", aData["pathCell"][1]);
			spcMAXs = ReadInt("spcMAXs", aData["pathCell"][1]); 
			spcMAXa = ReadInt("spcMAXa", aData["pathCell"][1]);
			spcMINs = ReadInt("spcMINs", aData["pathCell"][1]);
			spcMINa = ReadInt("spcMINa", aData["pathCell"][1]);

			hiXs = ReadInt("hiXs", aData["pathCell"][2]);
			hiDISs = ReadInt("hiDISs", aData["pathCell"][2]);
			hiDISe = ReadInt("hiDISe", aData["pathCell"][2]);
			hiDISa = ReadInt("hiDISa", aData["pathCell"][2]);
			hi0 = ReadInt("hi0", aData["pathCell"][2]);
			hi0a = ReadInt("hi0a", aData["pathCell"][2]);
			hi1 = ReadInt("hi1", aData["pathCell"][2]);
			hi1a = ReadInt("hi1a", aData["pathCell"][2]);
			hi2 = ReadInt("hi2", aData["pathCell"][2]);
			hi2a = ReadInt("hi2a", aData["pathCell"][2]);
			hi3 = ReadInt("hi3", aData["pathCell"][2]); 
			hi3a = ReadInt("hi3a", aData["pathCell"][2]);

			// Depth has no MAX or MIN pair; besides its start and interval values it reads only
			// dpXa.
			dpXs = ReadInt("dpXs", aData["pathCell"][3]); 
			dpDISs = ReadInt("dpDISs", aData["pathCell"][3]); 
			dpDISe = ReadInt("dpDISe", aData["pathCell"][3]); 
			dpDISa = ReadInt("dpDISa", aData["pathCell"][3]); 
			dpXa = ReadInt("dpXa", aData["pathCell"][3]); 
		}

        if (aData["brick"] != null)
        {
			blkXs = ReadInt("blkXs", aData["brick"]);
			blkDISs = ReadInt("blkDISs", aData["brick"]);
			blkDISa = ReadInt("blkDISa", aData["brick"]);
			// The four blk bound values are floats read with ReadFloat; the other brick values are
			// ints.
			blkMAXs = ReadFloat("blkMAXs", aData["brick"]);
			blkMAXa = ReadFloat("blkMAXa", aData["brick"]);
			blkMINs = ReadFloat("blkMINs", aData["brick"]);
			blkMINa = ReadFloat("blkMINa", aData["brick"]);
			// blkCs and blkCa are read as two separate int arrays; nothing here ties their lengths
			// together.
			blkCs = ReadArray<int[]>("blkCs", aData["brick"]);
			blkCa = ReadArray<int[]>("blkCa", aData["brick"]);
		}

        if (aData["item"] != null)
        {
			itemXs = ReadInt("itemXs", aData["item"]);
			itemDISa = ReadInt("itemDISa", aData["item"]);
			itemCs = ReadArray<int[]>("itemCs", aData["item"]);
			itemCa = ReadArray<int[]>("itemCa", aData["item"]);
		}

        // The presence test looks at aData["distance"], and ReadArray reads from that same
        // top-level key.
        if (aData["distance"] != null)
        {
			pDistance = ReadArray<int[]>("distance", aData);
		}
		
        if (aData["pathId"] != null)
        {
        	// One int array per pathId entry, taken from that entry's id key and kept in JSON
        	// order, so index i matches entry i.
        	pPathIds = new List<int[]>();
        	for(int i = 0; i < aData["pathId"].Count; i++)
        	{
        	pPathIds.Add(ReadArray<int[]>("id", aData["pathId"][i]));
        	}
        }
		
		if (aData["pathIdXs"] != null)
        {
        	// Built the same way from each entry's Xs key; it lines up with pPathIds only by
        	// position.
        	pPathIdXs = new List<int[]>();
        	for(int i = 0; i < aData["pathIdXs"].Count; i++)
        	{
        	pPathIdXs.Add(ReadArray<int[]>("Xs", aData["pathIdXs"][i]));
        	}
        }
    }
}
