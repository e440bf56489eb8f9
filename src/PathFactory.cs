/*
 * Builds the scrolling track in batches of path cells, bricks, items and side decorations, and
 * spawns their objects from the game pool. A lazily created single instance keeps a layout cursor
 * `pos` whose x advances with every spawned piece and gap, so each CreatePath batch continues
 * where the previous one ended. CommonData.cType picks the source of cells: fixed PathData lists
 * walked by pointers (cType 1 and 3, with cType 3 refilling from weighted design paths), or cells
 * rolled from a PathTemplate whose difficulty counters UpdateRndX raises as run distance grows.
 * MakePathObj must lay out cells before decorations, bricks and items are placed, because those
 * read each cell's StartPos and RealLength. InitData has to run first, since it resets the lists,
 * the cursor and the counters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PathFactory
{
	/// <summary>
	/// One track segment. Length is the number of pieces to spawn, Height and Depth choose its y
	/// level and z lane in MakePathObj, and Spaces is the gap after it in OFFSET_PRE_SPACES units.
	/// StartPos, RealLength and ModelObj are filled only when its pieces are spawned.
	/// </summary>
	public class PathCell
	{
		public Vector3 StartPos;
		/// <summary>
		/// 0 puts the cell one unit below basePos.y, and n of 1 or more puts it (n - 1) units
		/// above, so Height 3 gives basePos.y + 2.
		/// </summary>
		public int Height;
		/// <summary>
		/// Lanes 0, 1 and 2 map to basePos.z + 7, basePos.z and basePos.z - 7; MakePathObj leaves z
		/// unchanged for any other value.
		/// </summary>
		public int Depth;
		public int Spaces;
		public int Length;
		/// <summary>
		/// Sum of the Range.x of every spawned piece. It starts at 0 and is only ever added to, so
		/// a cell must be laid out only once.
		/// </summary>
		public float RealLength;
		public CellMaterial Mater;
		public List<GameObject> ModelObj;
		/// <summary>
		/// Mater follows CommonData.SceneryID 0, 1 or 2; any other id leaves the enum default,
		/// which is YuLin.
		/// </summary>
		public PathCell()
		{
			ModelObj = new List<GameObject>();
			if (CommonData.SceneryID == 0)
			{
				Mater = CellMaterial.YuLin;
			}
			else if (CommonData.SceneryID == 1)
			{
				Mater = CellMaterial.HuangMo;
			}
			else if(CommonData.SceneryID == 2)
			{
				Mater = CellMaterial.HuoShan;
			}
		}
		
		/// <summary>
		/// Copies only the four layout integers. The copy gets a fresh ModelObj, zero RealLength
		/// and the current scenery's material, so laying it out never changes the template cell
		/// held in PathData.
		/// </summary>
		public PathCell CopyNew()
		{
			PathCell pathcell = new PathCell();
			pathcell.Length = Length;
			pathcell.Depth = Depth;
			pathcell.Height = Height;
			pathcell.Spaces = Spaces;
			return pathcell;
		}
	}
	/// <summary>
	/// spaces is the distance from the previous brick counted in piece widths, which MakeBrickObj
	/// multiplies by a piece's Range.x. An EMPTY type spawns nothing; any other type spawns pool
	/// prefab type - 1.
	/// </summary>
	public class BrickCell
	{
		public int type;
		public float spaces;
		public GameObject brickObj;
	}
	/// <summary>
	/// spaces is the step in itemDotPos slots from the previous item, and subPosId is the slot it
	/// lands on. For COPPER, SILVER, GOLD and DIAMONDS, the sub fields shape a group: subLength
	/// repeats of the subType pattern in subWidth rows, lifted 2 units per subHeight step. height
	/// lifts single items.
	/// </summary>
	public class ItemCell
	{
		public int type;
		public int subType;
		public int subLength;
		public int subWidth;
		public int subHeight;
		public int spaces;
		public int height;
		public int subPosId;
		public List<GameObject> itemObj;

	}
	/// <summary>
	/// spaces accumulates from the first cell's start in piece widths, and id is handed to the
	/// spawned Teach component.
	/// </summary>
	public class TeachCell
	{
		public int id;
		public float spaces;
		public GameObject teachObj;
	}
	/// <summary>
	/// pos is the row 0 to 2, cast to PathMore.POSITION. spaces is the step in piece widths along
	/// that row. Type 0 spawns nothing, and any other type uses pool prefab type - 1.
	/// </summary>
	public class PathMoreCell
	{
		public int type;
		public int pos;
		public int spaces;
		public GameObject decObj;
	}
	/// <summary>
	/// Batch size in pieces. Random mode keeps adding cells until summed Length reaches 60, and
	/// data modes stop once it passes 60, so one long cell can overshoot.
	/// </summary>
	private const int CREATE_MAX_DISTANCE = 60;
	/// <summary>
	/// y step between Height levels.
	/// </summary>
	private const int Y_OFFSET_PRE_HEIGHT = 1;
	/// <summary>
	/// z distance between neighbouring Depth lanes.
	/// </summary>
	private const int Z_OFFSET_PRE_DEPTH = 7;
	/// <summary>
	/// World units per Spaces step.
	/// </summary>
	public const float OFFSET_PRE_SPACES = 3.0f;
	private static PathFactory instance;
	/// <summary>
	/// Layout cursor. MakePathObj sets y and z per cell and moves x along each piece and gap; only
	/// InitData resets it, so consecutive batches join end to end.
	/// </summary>
	private Vector3 pos;
	/// <summary>
	/// Right limit of laid-out track, written by MakePathObj after each batch.
	/// </summary>
	public float maxPosX = 0;
	
	/// <summary>
	/// Reference origin to which Height and Depth offsets are added; InitData fixes it at the
	/// cursor's starting point.
	/// </summary>
	private Vector3 basePos;
	/// <summary>
	/// Added to a cell's y to lift bricks, items, markers and row-2 decorations onto the cell
	/// surface; with the starting y of -20 this brings them to about y 0 for Height 1 cells.
	/// </summary>
	private float basePosYOffset;
	
	private PathTemplate pathTemplate;
	/// <summary>
	/// Last cell of the previous random batch, used to tell whether the first new cell changes
	/// lane.
	/// </summary>
	private PathCell lastPath = null;
	/// <summary>
	/// Each DisPointer holds the run distance at which its counter was last checked, and each X
	/// counter grows with distance to scale the template's ranges and weights.
	/// </summary>
	private float lenDisPointer = 0.0f;
	private int lengthX = 0;
	private float spcDisPointer = 0.0f;
	private int spaceX = 0;
	private float hiDisPointer = 0.0f;
	private int heightX = 0;
    private float dpDisPointer = 0.0f;
    /// <summary>
    /// Static, so it holds its value regardless of instance; InitData reloads it from the template.
    /// </summary>
    private static int depthX = 0;
    private float brickDisPointer = 0.0f;
    private static int brickRndX = 0;
    private static float brickX = 0;
    /// <summary>
    /// Per-type brick weights, EMPTY plus six types, rewritten by RndBrickCPlus before each roll.
    /// </summary>
    private int[] brickRnd;
    private float itemDisPointer = 0.0f;
    private int itemRndX = 0;
    /// <summary>
    /// Per-type item weights, EMPTY plus twelve types, rewritten by RndItemCPlus before each roll.
    /// </summary>
    private int[] itemRnd;
    /// <summary>
    /// Candidate item positions every 2 units along the current batch, rebuilt by
    /// CreateItemSubDotPos; items refer to them by index.
    /// </summary>
    private List<Vector3> itemDotPos = new List<Vector3>();
    
    private PathData pathData;
    /// <summary>
    /// Indexes of the next cell, brick and item to take from pathData. They persist across batches
    /// so data paths are consumed in order.
    /// </summary>
    private int iPathsPointer = 0;
    private int iBricksPointer = 0;
    private int iItemsPointer = 0;
    /// <summary>
    /// Indexes of the last two design paths chosen, so CreateDesignPath can avoid repeating them.
    /// </summary>
    private List<int> usePathId;
    
    /// <summary>
    /// Contents of the current batch only. Each creation step clears and refills its list and
    /// passes every entry to GameController.
    /// </summary>
    public List<PathCell> iPaths = new List<PathCell>();
    public List<BrickCell> iBricks = new List<BrickCell>();
    public List<ItemCell> iItems = new List<ItemCell>();
    public List<PathMoreCell> iPathMores = new List<PathMoreCell>();
    
    /// <summary>
    /// Running totals of spawned bricks and item objects since InitData.
    /// </summary>
    public int iBrickCount = 0;
    public int iItemCount = 0;
    
	/// <summary>
	/// Creates the instance on the first call and returns that same object afterwards.
	/// </summary>
	public static PathFactory GetInstance()
	{
		if (instance == null)
		{
			instance = new PathFactory();
		}
		return instance;
	}

    /// <summary>
    /// Runs only when cType is 0 or 2. Each block fires once run distance has grown by the
    /// template's step (the DISa value) since its last check; it then records the distance and
    /// raises its counter if the distance falls inside that counter's start and end window. For
    /// example, with lenDISa 100, checks happen at 100, 200, 300 and so on.
    /// </summary>
    public void UpdateRndX()
    {
        if (CommonData.cType == 0 || CommonData.cType == 2)
        {
            // 路段长度
            if (CommonData.RunDis() - lenDisPointer >= pathTemplate.lenDISa)
            {
                // The pointer is moved even when the counter is not raised, so the next check is
                // always a full step later.
                lenDisPointer = CommonData.RunDis();
                if (CommonData.RunDis() > pathTemplate.lenDISs)
                {
                    // lenDISe acts here as a cap on the counter itself, not as a distance bound.
                    if (lengthX < pathTemplate.lenDISe)
                    {
                        lengthX++;
                    }
                }
            }
            // 路段间距
            if (CommonData.RunDis() - spcDisPointer >= pathTemplate.spcDISa)
            {
                spcDisPointer = CommonData.RunDis();
                if ((CommonData.RunDis() > pathTemplate.spcDISs) && (CommonData.RunDis() < pathTemplate.spcDISe))
                {
                    spaceX++;
                }
            }
            // 路段高度
            if (CommonData.RunDis() - hiDisPointer >= pathTemplate.hiDISa)
            {
                hiDisPointer = CommonData.RunDis();
                if ((CommonData.RunDis() > pathTemplate.hiDISs) && (CommonData.RunDis() < pathTemplate.hiDISe))
                {
                    heightX++;
                }
            }
            // 路段深度
            if (CommonData.RunDis() - dpDisPointer >= pathTemplate.dpDISa)
            {
                dpDisPointer = CommonData.RunDis();
                if (CommonData.RunDis() > pathTemplate.dpDISs && CommonData.RunDis() < pathTemplate.dpDISe)
                {
                    // Depth difficulty grows by dpXa per step rather than by one.
                    depthX += pathTemplate.dpXa;
                }
            }
            // 砖块概率
            if (CommonData.RunDis() - brickDisPointer >= pathTemplate.blkDISa)
            {
                brickDisPointer = CommonData.RunDis();
                if (CommonData.RunDis() > pathTemplate.blkDISs)
                {
                    brickRndX++;
                    // brickRndX keeps growing, but brickX, which narrows brick spacing, stops at
                    // 15.
                    if (brickX < 15)
                    {
                        brickX++;
                    }
                }
            }
            // 道具概率
            if (CommonData.RunDis() - itemDisPointer >= pathTemplate.itemDISa)
            {
                itemDisPointer = CommonData.RunDis();
                // The item counter has no distance window and rises on every step.
                itemRndX++;
            }
        }
    }

    #region         数据初始化

	/// <summary>
	/// Resets per-run state, then prepares the first batch in one of three ways: the first data
	/// cell for cType 1, a design path for cType 3, or template-driven random generation for every
	/// other cType. The tutorial path replaces the first batch when GameTeach is set, in cType 3
	/// and cType 0.
	/// </summary>
	public void InitData()
	{
		iPaths.Clear();
		iBricks.Clear();
		iItems.Clear();
		pos = new Vector3(-4.0f, -20.0f, 0.0f);				// 路段初始坐标
		// basePos keeps this starting point as the fixed y/z reference for every later cell.
		basePos = pos;
		basePosYOffset = 20.0f;
        
        iBrickCount = iItemCount = 0;
        usePathId = new List<int>();
        // Two -1 entries mean no real index is excluded at first, and RemoveAt(0) in
        // CreateDesignPath always has an entry to drop.
        for (int i = 0; i < 2; i++) {
			usePathId.Add(-1);
		}
		if (CommonData.cType == 1)
		{
			// cType 1 walks a single PathData fetched by GetChallengePathID from start to finish.
			pathData = CommonData.GetPathData(CommonData.GetChallengePathID());
            this.maxPosX = (pathData.Length * pathData.Loop);
            this.iPathsPointer = 0;
            this.iBricksPointer = 0;
            this.iItemsPointer = 0;
			// Only the first data cell is laid out here; CreatePath continues from pointer 1.
			// Cells are placed before decorations, bricks and items because those read their
			// positions.
			iPaths.Add(pathData.pathList[iPathsPointer].CopyNew());
			iPathsPointer++;
			MakePathObj();
			CreatePathMoreRandom();
			CreateBrick();
			CreateItem();
		}
        else if (CommonData.cType == 3)
        {
			// cType 3 needs the template only for design path selection in CreateDesignPath.
			pathTemplate = CommonData.GetPathTemplate(CommonData.cType);
			pathData = CreateDesignPath();
            this.maxPosX = 0;
            this.iPathsPointer = 0;
            this.iBricksPointer = 0;
            this.iItemsPointer = 0;
            if (CommonData.GameTeach) {
				TeachPath();
			} else {
				iPaths.Add(pathData.pathList[iPathsPointer].CopyNew());
				iPathsPointer++;
				MakePathObj();
				CreatePathMoreRandom();
				CreateBrick();
				CreateItem();
			}
		}
		else
		{
			// Template-driven random generation: every distance pointer restarts at 0 and each
			// counter takes the template's starting value.
			pathTemplate = CommonData.GetPathTemplate(CommonData.cType);
				
			lenDisPointer = 0.0f;
			dpDisPointer = 0.0f;
			hiDisPointer = 0.0f;
			spcDisPointer = 0.0f;
			brickDisPointer = 0.0f;
			itemDisPointer = 0.0f;
			maxPosX = 0;
			
			lengthX = pathTemplate.lenXs;		
			spaceX = pathTemplate.spcXs;		
			depthX = pathTemplate.dpXs;		
			heightX = pathTemplate.hiXs;	
			brickRndX = pathTemplate.blkXs;
			brickX = pathTemplate.blkXs;
			// Array sizes must match the blkCs/blkCa and itemCs/itemCa entries that RndBrickCPlus
			// and RndItemCPlus index.
			brickRnd = new int[7];
			itemRndX = pathTemplate.itemXs;
			itemRnd = new int[13];
            
			// Only cType 0 shows the tutorial in this branch; otherwise a fixed opening cell is
			// laid out.
			if (CommonData.cType == 0 && CommonData.GameTeach) {
				TeachPath();
			} else {
				InitPath();
			}
		}
	}
    
	/// <summary>
	/// Lays out a fixed opening cell: middle lane, Height 1 (so y equals basePos.y), a gap of one
	/// space and 20 pieces. This gives random CreatePath a previous cell to derive the next ones
	/// from.
	/// </summary>
	public void InitPath()
	{
		PathCell pathcell = new PathCell();
		pathcell.Depth = 1;
		pathcell.Height = 1;
		pathcell.Spaces = 1;
		pathcell.Length = 20;
        iPaths.Add(pathcell);
		MakePathObj();
	}
    
	/// <summary>
	/// Lays out all of PathData 0 in one batch: every cell, every brick, the items mapped onto
	/// slots, then a teach marker per teachList entry.
	/// </summary>
	private void TeachPath()
	{
		pathData = CommonData.GetPathData(0);
        for (int i = 0; i < pathData.pathList.Count; i++)
        {
            iPaths.Add(pathData.pathList[i].CopyNew());
        }
        MakePathObj();
        for (int j = 0; j < pathData.brickList.Count; j++)
        {
            iBricks.Add(pathData.brickList[j]);
        }
        MakeBrickObj();
        // Slots are built only after MakePathObj, since they come from the cells' StartPos and
        // RealLength.
        CreateItemSubDotPos();
		int curID = 0;
        for (int k = 0; k < pathData.itemList.Count; k++)
        {
            ItemCell item = pathData.itemList[k];
			// Each item moves curID forward by its spaces, and coin groups also reserve their
			// GetSubItemSize slots. For example, spaces 4 with subType 1 and subLength 2 lands on
			// slot 4, and the next item counts from slot 8. Items that fall past the last slot are
			// dropped.
			curID += item.spaces;
            if (curID < itemDotPos.Count)
            {
				// ItemCell is a class, so this writes subPosId into the shared entry of
				// pathData.itemList.
				item.subPosId = curID;
                if (item.type == (int)Item.ITEM_TYPE.COPPER || item.type == (int)Item.ITEM_TYPE.SILVER || item.type == (int)Item.ITEM_TYPE.GOLD || item.type == (int)Item.ITEM_TYPE.DIAMONDS)
                {
                    curID += GetSubItemSize(item.subType, item.subLength);
                }
				iItems.Add(item);
			}
		}
		MakeItemObj();
		
		// Markers are spaced by the width of the first cell's second piece, so that cell needs at
		// least two pieces.
		float teachX = iPaths[0].StartPos.x;
		float offSet = iPaths[0].ModelObj[1].GetComponent<Path>().Range.x;
        for (int l = 0; l < pathData.teachList.Count; l++)
        {
            teachX += pathData.teachList[l].spaces * offSet;
			Vector3 teachPos = Vector3.zero;
            // Finds the cell whose pieces plus trailing gap contain the marker x; if none does,
            // the marker is spawned at Vector3.zero.
            for (int m = 0; m < iPaths.Count; m++)
            {
                if (teachX >= iPaths[m].StartPos.x && teachX <= (iPaths[m].StartPos.x + iPaths[m].RealLength + (iPaths[m].Spaces * OFFSET_PRE_SPACES)))
                {
					teachPos = new Vector3(teachX, iPaths[m].StartPos.y + basePosYOffset - 1, iPaths[m].StartPos.z);
					break;
				}
			}
            GameObject teachObj = (GameObject) UnityEngine.Object.Instantiate(GameController.Controller().TeachPrbs, teachPos, Quaternion.identity);
            teachObj.GetComponent<Teach>().teachID = pathData.teachList[l].id;
            pathData.teachList[l].teachObj = teachObj;
		}
        // After the tutorial, cType 3 switches to a freshly chosen design path; the pointers were
        // already reset to 0 in InitData, so CreatePath starts it from its first cell.
        if (CommonData.cType == 3)
        {
			pathData = CreateDesignPath();
		}
	}
    #endregion

    #region         随机路段生成
	/// <summary>
	/// Appends the next batch after the cursor. Data modes take cells from pathData through
	/// iPathsPointer, and other modes roll cells from the template. Each branch then places
	/// decorations, bricks and items for the new cells.
	/// </summary>
	public void CreatePath()
	{
        if (CommonData.cType == 1)
        {
            iPaths.Clear();
            int CreatedLen = 0;
            while (iPathsPointer < pathData.pathList.Count && CreatedLen <= CREATE_MAX_DISTANCE)
            {
                iPaths.Add(pathData.pathList[iPathsPointer].CopyNew());
                CreatedLen += pathData.pathList[iPathsPointer].Length;
                iPathsPointer++;
                // When the last data cell is taken, its gap is zeroed and a 10-piece cell at the
                // same height and lane is added as a run-out. Because the pointer is now at the
                // end, MakePathObj and MakePathMoreObj treat this batch as the final one.
                if (iPathsPointer >= pathData.pathList.Count)
                {
                    iPaths[iPaths.Count - 1].Spaces = 0;
                    PathCell newPathCell = new PathCell();
                    newPathCell.Length = 10;
                    newPathCell.Spaces = 0;
                    newPathCell.Height = pathData.pathList[pathData.pathList.Count - 1].Height;
                    newPathCell.Depth = pathData.pathList[pathData.pathList.Count - 1].Depth;
                    iPaths.Add(newPathCell);
                }
            }
            // Once the data is used up, later calls clear iPaths and create nothing.
            if (iPaths.Count > 0)
            {
                MakePathObj();
                CreatePathMoreRandom();
                CreateBrick();
                CreateItem();
            }
        }
        else if (CommonData.cType == 3)
        {
            iPaths.Clear();
            int CreatedLen = 0;
            while (iPathsPointer < pathData.pathList.Count && CreatedLen <= CREATE_MAX_DISTANCE)
            {
                iPaths.Add(pathData.pathList[iPathsPointer].CopyNew());
                CreatedLen += pathData.pathList[iPathsPointer].Length;
                iPathsPointer++;
            }
            if (iPaths.Count > 0)
            {
                MakePathObj();
                CreatePathMoreRandom();
                CreateBrick();
                CreateItem();
            }
            // When a design path is used up, another is chosen and the pointers restart, so the
            // next call continues seamlessly from the cursor.
            if (iPathsPointer >= pathData.pathList.Count)
            {
                this.pathData = this.CreateDesignPath();
                this.iPathsPointer = this.iBricksPointer = this.iItemsPointer = 0;
            }
        }
        else
        {
    		int CreatedLen = 0;
            if (this.iPaths.Count > 0)
            {
                this.lastPath = this.iPaths[this.iPaths.Count - 1];
            }
            // Relies on the previous batch still being in iPaths; each new cell is derived from
            // this last one.
            PathCell nextPathCell = this.iPaths[this.iPaths.Count - 1];   
    		// Cleared only after the previous last cell is saved; BuildPathCell appends every new
    		// cell to iPaths.
    		iPaths.Clear();
            while (CreatedLen < CREATE_MAX_DISTANCE)
            {
                nextPathCell = this.BuildPathCell(nextPathCell);
                CreatedLen += nextPathCell.Length;
            }
            // The previous MakePathObj already moved the cursor past lastPath's gap. When the lane
            // changes, that gap is taken back, so the new lane starts right after the previous
            // cell's last piece.
            if (this.lastPath.Depth != this.iPaths[0].Depth)
            {
                this.pos.x -= this.lastPath.Spaces * OFFSET_PRE_SPACES;
            }
            // The last cell of the batch keeps its gap, because its successor is unknown until the
            // next batch.
            for (int i = 0; i < this.iPaths.Count - 1; i++)
            {
                // A lane change inside the batch gets no gap, so MakePathObj overlaps the two
                // cells by one unit.
                if (this.iPaths[i].Depth != this.iPaths[i + 1].Depth)
                {
                    this.iPaths[i].Spaces = 0;
                }
                // A step down in height loses its gap when the roll falls in 901 to 1000, which is
                // 100 of the 1001 possible values, about 10%.
                if (this.iPaths[i].Height > this.iPaths[i + 1].Height && UnityEngine.Random.Range(0, 1001) > 900)
                {
                    this.iPaths[i].Spaces = 0;
                }
            }
            this.MakePathObj();
            this.CreatePathMoreRandom();
            this.CreateBrickRandom();
            this.CreateItemRandom();
        }
	}
    
    /// <summary>
    /// Derives one cell from the previous one. On a lane change, the height may not rise and the
    /// length gets 15 extra pieces. The cell is added to iPaths here as well as returned.
    /// </summary>
    private PathCell BuildPathCell(PathCell preCell)
    {
        PathCell newPathCell = new PathCell();
        newPathCell.Depth = RndNewDepth(preCell.Depth);
        newPathCell.Height = RndNewHeight(preCell.Height);
		if (newPathCell.Depth != preCell.Depth) {
			if (newPathCell.Height > preCell.Height) {
				newPathCell.Height = preCell.Height;
			}
			newPathCell.Length = RndNewLength(preCell.Length) + 15;
		} else {
			newPathCell.Length = RndNewLength(preCell.Length);
		}
        newPathCell.Spaces = RndNewSpaces(preCell.Spaces);
		this.iPaths.Add(newPathCell);
        return newPathCell;
    }
    
    /// <summary>
    /// Picks the distance band in which the cursor x lies: pdv is the index i with pDistance[i]
    /// &lt;= x &lt; pDistance[i + 1], the last index once x passes the final threshold, and 0
    /// otherwise. It then draws a design path id from that band's weights. For example, weights [2,
    /// 3, 5] give cumulative sums [2, 5, 10]; with r = 4 the pick is index 1.
    /// </summary>
    public PathData CreateDesignPath()
    {
        int pdv = 0;
        for (int pdi = 0; pdi < pathTemplate.pDistance.Length - 1; pdi++)
        {
        	if (pos.x >= pathTemplate.pDistance[pdi] && pos.x < pathTemplate.pDistance[pdi + 1])
            {
				pdv = pdi;
				break;
			}
		}
		if (pos.x >= pathTemplate.pDistance[pathTemplate.pDistance.Length - 1])
        {
			pdv = pathTemplate.pDistance.Length - 1;
		}
		
		int totalPDV = 0;
        for (int i = 0; i < pathTemplate.pPathIdXs[pdv].Length; i++)
        {
            totalPDV += pathTemplate.pPathIdXs[pdv][i];
		}
		
		int[] pPathIDV = new int[pathTemplate.pPathIdXs[pdv].Length];
        for (int j = 0; j < pathTemplate.pPathIdXs[pdv].Length; j++)
        {
            for (int k = 0; k <= j; k++)
            {
                pPathIDV[j] += pathTemplate.pPathIdXs[pdv][k];
			}
		}
		
		int v = -1;
		int r = (int) (UnityEngine.Random.value * totalPDV);
        if (r < pPathIDV[0])
        {
            v = 0;
        }
        for (int w = 1; w < pPathIDV.Length; w++)
        {
            if (r >= pPathIDV[w - 1] && r < pPathIDV[w])
            {
                v = w;
                break;
            }
		}
					
		// 获得符合概率条件但不与前两次重合的设计路段
        if (pathTemplate.pPathIdXs[pdv].Length > 2)
        {
            while (usePathId.Contains(v))
            {
				r = (int) (UnityEngine.Random.value * totalPDV);
                if (r < pPathIDV[0])
                {
                    v = 0;
                }
                for (int x = 1; x < pPathIDV.Length; x++)
                {
                    if (r >= pPathIDV[x - 1] && r < pPathIDV[x])
                    {
                        v = x;
                        break;
                    }
				}
			}
			usePathId.RemoveAt(0);
			usePathId.Add(v);
		}
		
		return CommonData.GetDesignPathData(pathTemplate.pPathIds[pdv][v]);
    }
    
	/// <summary>
	/// Replaces the batch with one straight cell of about dis units at the given lane z, starting
	/// at x and keeping prePath's height. It adds decorations and a fixed item pattern but no
	/// bricks.
	/// </summary>
	public void CreateDreamPath(float dis, PathCell prePath, float posZ, float x)
	{
		GameController gc = GameController.Controller();
		iPaths.Clear();
        PathCell newPathCell = new PathCell();
		newPathCell.Height = prePath.Height;
		newPathCell.Spaces = 2;
		// posZ must equal a lane z exactly; otherwise Depth stays 0.
		if (posZ == basePos.z + Z_OFFSET_PRE_DEPTH)
		{
			newPathCell.Depth = 0;
		}
		else if (posZ == basePos.z)
		{
			newPathCell.Depth = 1;
		}
		else if (posZ == basePos.z - Z_OFFSET_PRE_DEPTH)
		{
			newPathCell.Depth = 2;
		}
		
		Vector3 bornPos = new Vector3();
		bornPos.x = x;
		if (newPathCell.Height == 0)
		{
			bornPos.y = basePos.y - Y_OFFSET_PRE_HEIGHT;
		}
		else
		{
			bornPos.y = basePos.y + (newPathCell.Height - 1) * Y_OFFSET_PRE_HEIGHT;
		}
		bornPos.z = posZ;
		
		newPathCell.StartPos = bornPos;
		
		GameObject pathobj = null;
        if (newPathCell.Mater == CellMaterial.YuLin)
        {
            pathobj = GameController.Controller().gamePool.SpawnmyPath(0, bornPos, Quaternion.identity);
        }
        else if (newPathCell.Mater == CellMaterial.HuangMo)
        {
            pathobj = GameController.Controller().gamePool.SpawnmyPath(3, bornPos, Quaternion.identity);
        }
        if (newPathCell.Mater == CellMaterial.HuoShan)
        {
            pathobj = GameController.Controller().gamePool.SpawnmyPath(6, bornPos, Quaternion.identity);
        }
		
		newPathCell.ModelObj.Add(pathobj);
		
		float pathRange = pathobj.GetComponent<Path>().Range.x;
		newPathCell.RealLength += pathRange;
		
		// Piece count is dis divided by the first piece's width, truncated. For example, dis 20
		// with Range.x 4 gives 5 pieces at x, x + 4, up to x + 16. With a count of 1 or less, only
		// the start piece exists.
		newPathCell.Length = (int) (dis / pathRange);
		
		bornPos = new Vector3(bornPos.x + pathRange, bornPos.y, bornPos.z);
		for (int i = 1; i < newPathCell.Length; i++)
		{
            // The last piece uses the end prefab, and pieces in between use the middle prefab of
            // the same material.
            if (i == newPathCell.Length - 1)
            {
                if (newPathCell.Mater == CellMaterial.YuLin)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(2, bornPos, Quaternion.identity);
                }
                else if (newPathCell.Mater == CellMaterial.HuangMo)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(5, bornPos, Quaternion.identity);
                }
                if (newPathCell.Mater == CellMaterial.HuoShan)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(8, bornPos, Quaternion.identity);
                }
            }
            else
            {
                if (newPathCell.Mater == CellMaterial.YuLin)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(1, bornPos, Quaternion.identity);
                }
                else if (newPathCell.Mater == CellMaterial.HuangMo)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(4, bornPos, Quaternion.identity);
                }
                if (newPathCell.Mater == CellMaterial.HuoShan)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(7, bornPos, Quaternion.identity);
                }
            }
			
			newPathCell.ModelObj.Add(pathobj);
			
			pathRange = pathobj.GetComponent<Path>().Range.x;
			newPathCell.RealLength += pathRange;
			
			bornPos = new Vector3(bornPos.x + pathRange, bornPos.y, bornPos.z);
		}
		
		// Moves the cursor past the cell plus a 2-space gap (6 units), so the next CreatePath
		// batch starts after it.
		pos.x = bornPos.x + newPathCell.Spaces * OFFSET_PRE_SPACES;
		
		
		iPaths.Add(newPathCell);
		gc.AddShowPath(newPathCell, false);
		
		CreatePathMoreRandom();
		
		iItems.Clear();
		CreateItemSubDotPos();
		int j = 0;
        // Items step 4 slots apart and then skip the size of their group.
        while (j < itemDotPos.Count)
		{
            ItemCell item = new ItemCell();
			item.spaces = 4;
			j += item.spaces;
            if (j < itemDotPos.Count)
            {
                item.subPosId = j;
				// Type is 3 or 4. CreateSubItem sets the group shape, and the subType is then
				// redrawn from 3 to 5.
				item.type = UnityEngine.Random.Range(3, 5);
                CreateSubItem(item);
                item.subType = UnityEngine.Random.Range(3, 6);
                j += GetSubItemSize(item.subType, item.subLength);
                item.height = UnityEngine.Random.Range(0, 3);
				iItems.Add(item);
			}
		}
		MakeItemObj();
	}
	
	/// <summary>
	/// Same straight-cell layout as CreateDreamPath, but the height is rolled by RndNewHeight from
	/// 1 and no items are placed. Before hiDISs the height stays 1.
	/// </summary>
	public void CreateFlyPath(float dis, float posZ, float x)
	{
		GameController gc = GameController.Controller();
		iPaths.Clear();
        PathCell newPathCell = new PathCell();
		if (posZ == basePos.z + Z_OFFSET_PRE_DEPTH)
		{
			newPathCell.Depth = 0;
		}
		else if (posZ == basePos.z)
		{
			newPathCell.Depth = 1;
		}
		else if (posZ == basePos.z - Z_OFFSET_PRE_DEPTH)
		{
			newPathCell.Depth = 2;
		}
        newPathCell.Height = RndNewHeight(1);
		newPathCell.Spaces = 2;
		
		Vector3 bornPos = new Vector3();
		bornPos.x = x;
		if (newPathCell.Height == 0)
		{
			bornPos.y = basePos.y - Y_OFFSET_PRE_HEIGHT;
		}
		else
		{
			bornPos.y = basePos.y + (newPathCell.Height - 1) * Y_OFFSET_PRE_HEIGHT;
		}
		bornPos.z = posZ;
		
		newPathCell.StartPos = bornPos;
		
		GameObject pathobj = null;
        if (newPathCell.Mater == CellMaterial.YuLin)
        {
            pathobj = GameController.Controller().gamePool.SpawnmyPath(0, bornPos, Quaternion.identity);
        }
        else if (newPathCell.Mater == CellMaterial.HuangMo)
        {
            pathobj = GameController.Controller().gamePool.SpawnmyPath(3, bornPos, Quaternion.identity);
        }
        if (newPathCell.Mater == CellMaterial.HuoShan)
        {
            pathobj = GameController.Controller().gamePool.SpawnmyPath(6, bornPos, Quaternion.identity);
        }
		
		newPathCell.ModelObj.Add(pathobj);
		
		float pathRange = pathobj.GetComponent<Path>().Range.x;
		newPathCell.RealLength += pathRange;
		
		newPathCell.Length = (int) (dis / pathRange);
		
		bornPos = new Vector3(bornPos.x + pathRange, bornPos.y, bornPos.z);
		for (int i = 1; i < newPathCell.Length; i++)
		{
            if (i == newPathCell.Length - 1)
            {
                if (newPathCell.Mater == CellMaterial.YuLin)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(2, bornPos, Quaternion.identity);
                }
                else if (newPathCell.Mater == CellMaterial.HuangMo)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(5, bornPos, Quaternion.identity);
                }
                if (newPathCell.Mater == CellMaterial.HuoShan)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(8, bornPos, Quaternion.identity);
                }
            }
            else
            {
                if (newPathCell.Mater == CellMaterial.YuLin)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(1, bornPos, Quaternion.identity);
                }
                else if (newPathCell.Mater == CellMaterial.HuangMo)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(4, bornPos, Quaternion.identity);
                }
                if (newPathCell.Mater == CellMaterial.HuoShan)
                {
                    pathobj = GameController.Controller().gamePool.SpawnmyPath(7, bornPos, Quaternion.identity);
                }
            }
			
			newPathCell.ModelObj.Add(pathobj);
			
			pathRange = pathobj.GetComponent<Path>().Range.x;
			newPathCell.RealLength += pathRange;
			
			bornPos = new Vector3(bornPos.x + pathRange, bornPos.y, bornPos.z);
		}
		
		pos.x = bornPos.x + newPathCell.Spaces * OFFSET_PRE_SPACES;
		
		
		iPaths.Add(newPathCell);
		gc.AddShowPath(newPathCell, false);
		
		CreatePathMoreRandom();
	}
	
	/// <summary>
	/// For each cell in order, MakePathObj sets y from Height and z from Depth, records StartPos,
	/// and spawns Length pieces left to right. The first, middle or last prefab of the cell's
	/// material is used, and x advances by each piece's Range.x. It then moves x over the gap and
	/// hands the cell to GameController, flagging the first cell of the batch.
	/// </summary>
	public void MakePathObj()
	{
		GameController gc = GameController.Controller();
		
		for (int i = 0; i < iPaths.Count; i++)
        {
            if (iPaths[i].Height == 0)
            {
                pos.y = basePos.y - Y_OFFSET_PRE_HEIGHT;
            }
            else
            {
                pos.y = basePos.y + (iPaths[i].Height - 1) * Y_OFFSET_PRE_HEIGHT;
            }
            switch (iPaths[i].Depth)
            {
                case 0:
                    pos.z = basePos.z + Z_OFFSET_PRE_DEPTH;
                    break;
                case 1:
                    pos.z = basePos.z;
                    break;
                case 2:
                    pos.z = basePos.z - Z_OFFSET_PRE_DEPTH;
                    break;
            }
            
            iPaths[i].StartPos = pos;
			
			for (int j = 0; j < iPaths[i].Length; j++)
			{
				GameObject pathobj = null;
                // A one-piece cell gets only the start prefab, because this case is checked first.
                if (j == 0)
                {
                    if (iPaths[i].Mater == CellMaterial.YuLin)
                    {
                        pathobj = GameController.Controller().gamePool.SpawnmyPath(0, pos, Quaternion.identity);
                    }
                    else if (iPaths[i].Mater == CellMaterial.HuangMo)
                    {
                        pathobj = GameController.Controller().gamePool.SpawnmyPath(3, pos, Quaternion.identity);
                    }
                    if (iPaths[i].Mater == CellMaterial.HuoShan)
                    {
                        pathobj = GameController.Controller().gamePool.SpawnmyPath(6, pos, Quaternion.identity);
                    }
                }
                else if (j == iPaths[i].Length - 1)
                {
                    if (iPaths[i].Mater == CellMaterial.YuLin)
                    {
                        pathobj = GameController.Controller().gamePool.SpawnmyPath(2, pos, Quaternion.identity);
                    }
                    else if (iPaths[i].Mater == CellMaterial.HuangMo)
                    {
                        pathobj = GameController.Controller().gamePool.SpawnmyPath(5, pos, Quaternion.identity);
                    }
                    if (iPaths[i].Mater == CellMaterial.HuoShan)
                    {
                        pathobj = GameController.Controller().gamePool.SpawnmyPath(8, pos, Quaternion.identity);
                    }
                }
                else
                {
                    if (iPaths[i].Mater == CellMaterial.YuLin)
                    {
                        pathobj = GameController.Controller().gamePool.SpawnmyPath(1, pos, Quaternion.identity);
                    }
                    else if (iPaths[i].Mater == CellMaterial.HuangMo)
                    {
                        pathobj = GameController.Controller().gamePool.SpawnmyPath(4, pos, Quaternion.identity);
                    }
                    if (iPaths[i].Mater == CellMaterial.HuoShan)
                    {
                        pathobj = GameController.Controller().gamePool.SpawnmyPath(7, pos, Quaternion.identity);
                    }
                }
				
                iPaths[i].ModelObj.Add(pathobj);
				
				float pathRange = pathobj.GetComponent<Path>().Range.x;
				iPaths[i].RealLength += pathRange;
				
				pos = new Vector3(pos.x + pathRange, pos.y, pos.z);
			}
            // Only the last piece can turn on the lane-switch collider. It does so when the next
            // cell in this batch has a different Depth, and it sends that lane's z as PosZ. The
            // last cell of a batch always has it off.
            GameObject pathModel = iPaths[i].ModelObj[iPaths[i].ModelObj.Count - 1];
            if (i < iPaths.Count - 1 && iPaths[i].Depth != iPaths[i + 1].Depth)
            {
                pathModel.GetComponent<Path>().switchCollider.SetActive(true);
                float posZSwitch = 0.0f;
                switch (iPaths[i + 1].Depth)
                {
                    case 0:
                        posZSwitch = basePos.z + Z_OFFSET_PRE_DEPTH;
                        break;
                    case 1:
                        posZSwitch = basePos.z;
                        break;
                    case 2:
                        posZSwitch = basePos.z - Z_OFFSET_PRE_DEPTH;
                        break;
                }
                
                pathModel.GetComponent<Path>().switchCollider.GetComponent<PathSwitchDirect>().PosZ = posZSwitch;
            }
            else
            {
                pathModel.GetComponent<Path>().switchCollider.SetActive(false);
            }
            // A gap of n moves the cursor n × 3 units; a zero gap moves it back 1 unit so the
            // pieces overlap.
            if (iPaths[i].Spaces > 0)
            {
                pos.x += iPaths[i].Spaces * OFFSET_PRE_SPACES;
            }
            else
            {
                pos.x -= 1;
            }

            if (i == 0)
            {
                gc.AddShowPath(iPaths[i], true);
            }
            else
            {
                gc.AddShowPath(iPaths[i], false);
            }
        }
        // On the final cType 1 batch the last cell has no gap, so this works out to that cell's
        // start x + 5.2. Otherwise it is the end of the last cell's pieces.
        if (CommonData.cType == 1 && iPathsPointer >= pathData.pathList.Count)
        {
            this.maxPosX = pos.x - iPaths[iPaths.Count - 1].RealLength + 6.2f;
        }
        else
        {
            this.maxPosX = pos.x - iPaths[iPaths.Count - 1].Spaces * OFFSET_PRE_SPACES;
        }
	}
	
	/// <summary>
	/// Before dpDISs the lane never changes. After it, r spans 1 to 1000, and depthX sets the
	/// per-mille chance of each of the two lane rotations. For example, with depthX 50: r below 900
	/// keeps the lane, 900 to 949 rotates 0→2, 1→0, 2→1, and 950 to 1000 rotates 0→1, 1→2, 2→0.
	/// </summary>
	private int RndNewDepth(int preDepth)
    {
		int d = preDepth;
		if (CommonData.RunDis() > pathTemplate.dpDISs)
        {
			int r = (int)(UnityEngine.Random.value * 999 + 1);
            if (r >= 1 && r < 1000 - depthX * 2)
            {
                d = preDepth;
            }
            else if (r >= 1000 - depthX * 2 && r < 1000 - depthX)
            {
                switch (preDepth)
                {
                    case 0:
                        d = 2;
                        break;
                    case 1:
                        d = 0;
                        break;
                    case 2:
                        d = 1;
                        break;
                }
            }
            else if (r >= 1000 - depthX && r <= 1000)
            {
                switch (preDepth)
                {
                    case 0:
                        d = 1;
                        break;
                    case 1:
                        d = 2;
                        break;
                    case 2:
                        d = 0;
                        break;
                }
            }
		}
		return d;
	}
    
	/// <summary>
	/// Before lenDISs the previous length is kept. Afterwards v = floor(random × (lenMAXs − lengthX
	/// × lenMAXa) + (lenMINs − lengthX × lenMINa)). For example, with lenMAXs 15, lenMINs 10,
	/// lengthX 2 and both rates 1, v runs from 8 to 21. A result below 2 is replaced by 3 to 10.
	/// </summary>
	private int RndNewLength(int preLength)
    {
        int l = preLength;

        if (CommonData.RunDis() > pathTemplate.lenDISs)
        {
            
            int v = (int)(UnityEngine.Random.value * (pathTemplate.lenMAXs - lengthX * pathTemplate.lenMAXa)+ (pathTemplate.lenMINs - lengthX * pathTemplate.lenMINa));
            if (v < 2)
            {
                v = UnityEngine.Random.Range(3, 11);
            }
            l = v;
        }

        return l;
	}
	
	/// <summary>
	/// Works like RndNewLength from spcDISs on, but the minimum term grows with spaceX instead of
	/// shrinking. A result of 0 or less becomes 2 to 15.
	/// </summary>
	private int RndNewSpaces(int preSpaces)
    {
        int s = preSpaces;

        if (CommonData.RunDis() >= pathTemplate.spcDISs)
        {
            int v = (int)(UnityEngine.Random.value * (pathTemplate.spcMAXs - spaceX * pathTemplate.spcMAXa) + (pathTemplate.spcMINs + spaceX * pathTemplate.spcMINa));
            if (v <= 0)
            {
                v = UnityEngine.Random.Range(2, 16);
            }
            s = v;
        }

        return s;
	}
	
	/// <summary>
	/// From hiDISs on, v spans 1 to 1000 and falls into bands whose bounds hi0 to hi3 each drop by
	/// heightX times their own rate. For example, with bounds 400, 700, 850, 950 and heightX 0: 1
	/// to 399 gives 1, 400 to 699 gives 2, 700 to 849 gives 3, 850 to 949 gives 0, and 950 to 1000
	/// gives 4.
	/// </summary>
	private int RndNewHeight(int preHeight)
    {
        int h = preHeight;

        if (CommonData.RunDis() > pathTemplate.hiDISs)
        {
            int v = (int)(UnityEngine.Random.value * 999 + 1);
            if (v >= 1 && v < pathTemplate.hi0 - heightX * pathTemplate.hi0a)
            {
                h = 1;
            }
            else if (v >= pathTemplate.hi0 - heightX * pathTemplate.hi0a && v < pathTemplate.hi1 - heightX * pathTemplate.hi1a)
            {
                h = 2;
            }
            else if (v >= pathTemplate.hi1 - heightX * pathTemplate.hi1a && v < pathTemplate.hi2 - heightX * pathTemplate.hi2a)
            {
                h = 3;
            }
            else if (v >= pathTemplate.hi2 - heightX * pathTemplate.hi2a && v < pathTemplate.hi3 - heightX * pathTemplate.hi3a)
            {
                h = 0;
            }
            else if (v >= pathTemplate.hi3 - heightX * pathTemplate.hi3a && v <= 1000)
            {
                h = 4;
            }
        }

        return h;
	}
    #endregion

    #region         PathMore生成

    /// <summary>
    /// Chooses a decoration per row and scenery with equal chances. FORWARD is only filled in
    /// scenery 0, half EMPTY and half TENGMAN. CENTER splits 1 to 20 into quarters for scenery 0
    /// and 2. BACK uses quarters for scenery 0 and fifths of 1 to 25 for scenery 1. Any other
    /// combination returns EMPTY.
    /// </summary>
    private PathMore.TYPE RndPathMoreType(PathMore.POSITION aPos)
    {
        PathMore.TYPE type = PathMore.TYPE.EMPTY;
        if (aPos == PathMore.POSITION.FORWARD)
        {
            if(CommonData.SceneryID == 0)
            {
                int aResult = UnityEngine.Random.Range(1, 11);
                if (aResult <= 5)
                {
                    type = PathMore.TYPE.EMPTY;
                }
                else
                {
                    type = PathMore.TYPE.TENGMAN;
                }
            }
        }
        else if (aPos == PathMore.POSITION.CENTER)
        {
            if (CommonData.SceneryID == 0)
            {
                int aResult = UnityEngine.Random.Range(1, 21);
                if (aResult <= 5)
                {
                    type = PathMore.TYPE.EMPTY;
                }
                else if (aResult > 5 && aResult <= 10)
                {
                    type = PathMore.TYPE.BLOCK1;
                }
                else if (aResult > 10 && aResult <= 15)
                {
                    type = PathMore.TYPE.BLOCK2;
                }
                else if (aResult > 15)
                {
                    type = PathMore.TYPE.BLOCK3;
                }
            }
            else if (CommonData.SceneryID == 2)
            {
                int aResult = UnityEngine.Random.Range(1, 21);
                if (aResult <= 5)
                {
                    type = PathMore.TYPE.EMPTY;
                }
                else if (aResult > 5 && aResult <= 10)
                {
                    type = PathMore.TYPE.HUOYAN1;
                }
                else if (aResult > 10 && aResult <= 15)
                {
                    type = PathMore.TYPE.HUOYAN2;
                }
                else if (aResult > 15)
                {
                    type = PathMore.TYPE.HUOYAN3;
                }
            }
        }
        else if (aPos == PathMore.POSITION.BACK)
        {
            if (CommonData.SceneryID == 0)
            {
                int aResult = UnityEngine.Random.Range(1, 21);
                if (aResult <= 5)
                {
                    type = PathMore.TYPE.EMPTY;
                }
                else if (aResult > 5 && aResult <= 10)
                {
                    type = PathMore.TYPE.TREE1;
                }
                else if (aResult > 10 && aResult <= 15)
                {
                    type = PathMore.TYPE.TREE2;
                }
                else if (aResult > 15)
                {
                    type = PathMore.TYPE.TREE3;
                }
            }
            else if (CommonData.SceneryID == 1)
            {
                int aResult = UnityEngine.Random.Range(1, 26);
                if (aResult <= 5)
                {
                    type = PathMore.TYPE.EMPTY;
                }
                else if (aResult > 5 && aResult <= 10)
                {
                    type = PathMore.TYPE.SHITOU1;
                }
                else if (aResult > 10 && aResult <= 15)
                {
                    type = PathMore.TYPE.TREE5;
                }
                else if (aResult > 15 && aResult <= 20)
                {
                    type = PathMore.TYPE.XIANRENZHANG1;
                }
                else if (aResult > 20)
                {
                    type = PathMore.TYPE.XIANRENZHANG2;
                }
            }
        }
        return type;
    }
    /// <summary>
    /// For each of the three rows, CreatePathMoreRandom walks from the first cell's start in random
    /// steps of 1 to 4 piece widths. It stops half a piece before the last cell's end, and each
    /// step that stays inside becomes an entry. Only x positions are fixed here; MakePathMoreObj
    /// decides whether a position lands on a cell.
    /// </summary>
    private void CreatePathMoreRandom()
    {
        GameController gc = GameController.Controller();
        iPathMores.Clear();
        float pdRange = iPaths[0].ModelObj[0].GetComponent<Path>().Range.x;
        float pdxL = iPaths[iPaths.Count - 1].StartPos.x + iPaths[iPaths.Count - 1].RealLength - pdRange / 2f;
        for (int i = 0; i < 3; i++)
        {
            float pathX = iPaths[0].StartPos.x;
            while (pathX < pdxL)
            {
                int s = UnityEngine.Random.Range(1, 5);
                pathX += s * pdRange;
                if (pathX < pdxL)
                {
                    PathMoreCell newPathMoreCell = new PathMoreCell();
                    newPathMoreCell.spaces = s;
                    newPathMoreCell.pos = i;
                    newPathMoreCell.type = (int)this.RndPathMoreType((PathMore.POSITION)i);
                    iPathMores.Add(newPathMoreCell);
                }
            }
        }
        MakePathMoreObj();
    }
    /// <summary>
    /// Entries are grouped by row, so the x cursor restarts at the first cell's start whenever the
    /// row changes. A decoration is spawned only when its x lies at least 6 units past a cell's
    /// start and at least a piece plus 6 units before its end. Entries that miss keep a null decObj
    /// but are still passed to GameController.
    /// </summary>
    private void MakePathMoreObj()
    {
        int index = -1;
        float pdRange = iPaths[0].ModelObj[0].GetComponent<Path>().Range.x;
        float pathX = iPaths[0].StartPos.x;
        GameController gc = GameController.Controller();
        for (int i = 0; i < iPathMores.Count; i++)
        {
            if (iPathMores[i].pos != index)
            {
                pathX = iPaths[0].StartPos.x;
                index = iPathMores[i].pos;
            }
            pathX += iPathMores[i].spaces * pdRange;
            Vector3 aPos = Vector3.zero;
            for (int j = 0; j < iPaths.Count; j++)
            {
                if (pathX >= iPaths[j].StartPos.x + 6f && pathX <= iPaths[j].StartPos.x + iPaths[j].RealLength - pdRange - 6f)
                {
                    aPos = new Vector3(pathX, iPaths[j].StartPos.y, iPaths[j].StartPos.z);
                    if (iPathMores[i].type != 0)
                    {
                        // The pool index is type - 1, because type 0 means no object.
                        GameObject decObj = GameController.Controller().gamePool.SpawnmyPathMore(iPathMores[i].type - 1, aPos, Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f)));
                        // Row 2 objects are lifted onto the cell surface and moved 1.7 units
                        // forward in z.
                        if (iPathMores[i].pos == 2)
                        {
                            aPos.y += basePosYOffset - 1;
                            aPos.z += 1.7f;
                            decObj.transform.position = aPos;
                        }
                        if (iPathMores[i].type == (int)PathMore.TYPE.HUOYAN1 || iPathMores[i].type == (int)PathMore.TYPE.HUOYAN2 || iPathMores[i].type == (int)PathMore.TYPE.HUOYAN3)
                        {
                            decObj.transform.position = new Vector3(decObj.transform.position.x, decObj.transform.position.y + basePosYOffset - 0.9f, decObj.transform.position.z);
                        }
                        iPathMores[i].decObj = decObj;
                    }
                    break;
                }
            }
            gc.AddShowPathMores(iPathMores[i]);
        }
        // Every cell with a gap of 10 or more gets a TIP marker 3 units before its last piece,
        // together with an effect and a message, so several wide gaps trigger several messages.
        for (int j = 0; j < iPaths.Count; j++)
        {
            if (iPaths[j].Spaces >= 10)
            {
                PathMoreCell newPathMoreCell = new PathMoreCell();
                newPathMoreCell.pos = 2;
                newPathMoreCell.type = (int)PathMore.TYPE.TIP;
                float x = iPaths[j].StartPos.x + iPaths[j].RealLength - pdRange - 3f;
                Vector3 pos = new Vector3(x, iPaths[j].StartPos.y + basePosYOffset - 1, iPaths[j].StartPos.z+1);
                GameObject decObj = GameController.Controller().gamePool.SpawnmyPathMore(newPathMoreCell.type - 1, pos, Quaternion.identity);
                newPathMoreCell.decObj = decObj;
                iPathMores.Add(newPathMoreCell);
                gc.AddShowPathMores(newPathMoreCell);
                GameController.Controller().PlayEffect(9);
                GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[54]);
            }
        }
        // The FINISH marker goes on the second-to-last cell, which is the last data cell, since
        // the final one is the run-out added by CreatePath.
        if (CommonData.cType == 1 && iPathsPointer >= pathData.pathList.Count)
        {
            PathMoreCell newPathMoreCell = new PathMoreCell();
            newPathMoreCell.pos = 2;
            newPathMoreCell.type = (int)PathMore.TYPE.FINISH;
            float x = iPaths[iPaths.Count - 2].StartPos.x + iPaths[iPaths.Count - 2].RealLength - pdRange -1f;
            Vector3 pos = new Vector3(x, iPaths[iPaths.Count - 2].StartPos.y + basePosYOffset - 1, iPaths[iPaths.Count - 2].StartPos.z);
            GameObject decObj = GameController.Controller().gamePool.SpawnmyPathMore(newPathMoreCell.type - 1, pos, Quaternion.identity);
            newPathMoreCell.decObj = decObj;
            iPathMores.Add(newPathMoreCell);
            gc.AddShowPathMores(newPathMoreCell);
        }
    }

    #endregion

    #region         砖块生成

    /// <summary>
    /// Weight i is blkCs[i] + brickRndX × blkCa[i], clamped at 0, and the sum is returned. For
    /// example, blkCs 50 and blkCa −2 with brickRndX 5 gives 40. Before blkDISs it returns 0
    /// without refreshing the array.
    /// </summary>
    private int RndBrickCPlus() { 
        int total = 0;
        if (CommonData.RunDis() <= pathTemplate.blkDISs) { 
        	return 0;
        }
        for (int i = 0; i < brickRnd.Length; i++) { 
        	brickRnd[i] = pathTemplate.blkCs[i] + brickRndX * pathTemplate.blkCa[i]; 
            if (brickRnd[i] < 0) { 
            	brickRnd[i] = 0;
            }
            total += brickRnd[i]; 
        }
        return total;
    }
    /// <summary>
    /// Turns the weights into cumulative sums and finds the bucket holding v: the first bucket is
    /// EMPTY, and buckets 1 to 6 are cast straight to BRICK_TYPE. A total of 0 makes every bucket
    /// empty and returns EMPTY.
    /// </summary>
    private Brick.BRICK_TYPE RndBrickType() { 
        int total = RndBrickCPlus();
        int v = (int)(UnityEngine.Random.value * total);
        int[] pBrickRnd = new int[brickRnd.Length]; 
        for (int i = 0; i < brickRnd.Length; i++) { 
            for (int j = 0; j <= i; j++) { 
                pBrickRnd[i] += brickRnd[j];
            }
        }
        if (v < pBrickRnd[0]) { 
            return Brick.BRICK_TYPE.EMPTY;
        }
        for (int i = 1; i <= 6; i++) { 
            if (v >= pBrickRnd[i - 1] && v < pBrickRnd[i]) {
                return (Brick.BRICK_TYPE)i;
            }
        }
        return Brick.BRICK_TYPE.EMPTY;
    }
    /// <summary>
    /// Before blkDISs the batch has no bricks. Afterwards bricks are placed from the first cell's
    /// start up to the end of the last cell's gap, each step being a fractional number of piece
    /// widths that shrinks as brickX grows.
    /// </summary>
    private void CreateBrickRandom() { 
        iBricks.Clear();
        if (CommonData.RunDis() <= pathTemplate.blkDISs) { 
        	return;
        }
        float pathX = iPaths[0].StartPos.x;
        float pathXRight = iPaths[iPaths.Count - 1].StartPos.x + iPaths[iPaths.Count - 1].RealLength + iPaths[iPaths.Count - 1].Spaces * OFFSET_PRE_SPACES;
        float pdRange = iPaths[0].ModelObj[0].GetComponent<Path>().Range.x;
        while (pathX < pathXRight)
        {
            float s = UnityEngine.Random.value * (pathTemplate.blkMAXs - (brickX * pathTemplate.blkMAXa)) + (pathTemplate.blkMINs * pathTemplate.blkMINa);
            pathX += s * pdRange;
            if (pathX < pathXRight)
            {
                BrickCell newBrickCell = new BrickCell();
                newBrickCell.spaces = s;
                newBrickCell.type = (int) this.RndBrickType();
                iBricks.Add(newBrickCell);
            }
        } 
        MakeBrickObj();
    }
    /// <summary>
    /// Takes data bricks in order until the batch's right edge. A brick whose step passes that edge
    /// is not consumed, and the next batch measures its spaces from its own first cell.
    /// </summary>
    private void CreateBrick()
    {
        iBricks.Clear();
        float pathX = iPaths[0].StartPos.x;
        float pathXRight = iPaths[iPaths.Count - 1].StartPos.x + iPaths[iPaths.Count - 1].RealLength + iPaths[iPaths.Count - 1].Spaces * OFFSET_PRE_SPACES;
        float pdRange = iPaths[0].ModelObj[1].GetComponent<Path>().Range.x;
        while (this.iBricksPointer < pathData.brickList.Count && pathX < pathXRight)
        {
            float s = pathData.brickList[iBricksPointer].spaces;
            pathX += s * pdRange;
            if (pathX < pathXRight)
            {
                iBricks.Add(pathData.brickList[iBricksPointer]);
                iBricksPointer++;
            }
        }
        MakeBrickObj();
    }
    /// <summary>
    /// Accumulates each brick's x from the first cell's start. The brick is then placed on the cell
    /// whose pieces (minus one piece width) or trailing gap contain that x. Bricks in a gap are
    /// spawned only when their type is YILONG.
    /// </summary>
    private void MakeBrickObj() { 
        GameController gc = GameController.Controller(); 
        float pathX = iPaths[0].StartPos.x;
        float pdRange = iPaths[0].ModelObj[1].GetComponent<Path>().Range.x;
        for (int i = 0; i < iBricks.Count; i++) { 
            pathX += iBricks[i].spaces * pdRange;
            bool pdSpace = false;
            Vector3 aPos = Vector3.zero;
            for (int j = 0; j < iPaths.Count; j++) { 
                if (pathX >= iPaths[j].StartPos.x && pathX <= iPaths[j].StartPos.x + iPaths[j].RealLength - pdRange) {
                    aPos = new Vector3(pathX, iPaths[j].StartPos.y + basePosYOffset - 1, iPaths[j].StartPos.z); 
                    break; 
                }
                if (pathX >= iPaths[j].StartPos.x + iPaths[j].RealLength && pathX < iPaths[j].StartPos.x + iPaths[j].RealLength + iPaths[j].Spaces * OFFSET_PRE_SPACES) { 
                    aPos = new Vector3(pathX, iPaths[j].StartPos.y + basePosYOffset - 1, iPaths[j].StartPos.z); 
                    pdSpace = true; 
                    break; 
                }
            }
            if (pdSpace == false || (pdSpace && iBricks[i].type == (int)Brick.BRICK_TYPE.YILONG)) { 
                if (iBricks[i].type != (int)Brick.BRICK_TYPE.EMPTY) { 
                    // Pool index type - 1, as with decorations; Set is called on each spawned
                    // brick.
                    GameObject brick = GameController.Controller().gamePool.SpawnmyBrick(iBricks[i].type - 1, aPos, Quaternion.identity); 
                    brick.GetComponent<Brick>().Set(); 
                    iBricks[i].brickObj = brick;
                    iBrickCount++;
                }
            }
            // The message is shown for TUTENG whether or not the brick was spawned.
            if (iBricks[i].type == (int)Brick.BRICK_TYPE.TUTENG) { 
            	GameController.Controller().iUI.iMessage.ShowMessage(ConstData.Message[57]);
            }
            gc.AddShowBricks(iBricks[i]);
        }
    }

    #endregion

    #region         道具生成

    /// <summary>
    /// Weight i is itemCs[i] + itemRndX × itemCa[i], clamped at 0. Unlike bricks, there is no
    /// distance gate.
    /// </summary>
    private int RndItemCPlus() { 
        int total = 0;
		for (int i = 0; i < itemRnd.Length; i++) {
			itemRnd[i] = pathTemplate.itemCs[i] + itemRndX * pathTemplate.itemCa[i];
            if (itemRnd[i] < 0)
            {
				itemRnd[i] = 0;
			}
			total += itemRnd[i];
		}
		return total;
	}
    
    /// <summary>
    /// Same cumulative pick as RndBrickType over 13 weights, with buckets 1 to 12 cast to
    /// ITEM_TYPE.
    /// </summary>
    private Item.ITEM_TYPE RndItemType()
    {
        int total = RndItemCPlus();
		int v = (int) (UnityEngine.Random.value * total);
		int[] pItemRnd = new int[itemRnd.Length];
        for (int i = 0; i < itemRnd.Length; i++)
        {
            for (int j = 0; j <= i; j++)
            {
                pItemRnd[i] += itemRnd[j];
            }
        }
        if (v < pItemRnd[0])
        {
            return Item.ITEM_TYPE.EMPTY;
        }
        for (int i = 1; i <= 12; i++)
        {
            if (v >= pItemRnd[i - 1] && v < pItemRnd[i])
            {
                return (Item.ITEM_TYPE) i;
            }
        }
        return Item.ITEM_TYPE.EMPTY;
	}
    
	/// <summary>
	/// Builds waypoints at each cell's start, its last piece's end and the next cell's start, then
	/// fills itemDotPos with points every 2 units between consecutive waypoints, gaps included. For
	/// example, a span from 0 to 10 gives 2, 4, 6, 8 and 10, because the loop runs while x is below
	/// 9.
	/// </summary>
	private void CreateItemSubDotPos()
    {
		Vector3[] pathPoints = new Vector3[iPaths.Count * 2];
		float marginW = iPaths[0].ModelObj[0].GetComponent<Path>().Range.x;
		pathPoints[0] = new Vector3();
		pathPoints[0].x = iPaths[0].StartPos.x;
		pathPoints[0].y = iPaths[0].StartPos.y;
		pathPoints[0].z = iPaths[0].StartPos.z;
		int j = 1;
		float startX = pathPoints[0].x;
        for (int i = 0; i < iPaths.Count - 1; i++)
        {
			// startX moves by pieces plus gap, and the end of the pieces is found by taking the
			// gap back off.
			startX += iPaths[i].RealLength + iPaths[i].Spaces * OFFSET_PRE_SPACES;
			pathPoints[j].x = startX - iPaths[i].Spaces * OFFSET_PRE_SPACES;
			pathPoints[j].y = iPaths[i].StartPos.y;
			pathPoints[j].z = iPaths[i].StartPos.z;
			j++;
			
			pathPoints[j].x = startX;
			pathPoints[j].y = iPaths[i + 1].StartPos.y;
			pathPoints[j].z = iPaths[i + 1].StartPos.z;
			j++;
		}
		pathPoints[j].x = startX + iPaths[iPaths.Count - 1].RealLength + iPaths[iPaths.Count - 1].Spaces * OFFSET_PRE_SPACES;
		pathPoints[j].y = iPaths[iPaths.Count - 1].StartPos.y;
		pathPoints[j].z = iPaths[iPaths.Count - 1].StartPos.z;
		
		itemDotPos.Clear();
		Vector3 temp = pathPoints[0];
        for (int i = 0; i < pathPoints.Length - 1; i++)
        {
			temp = new Vector3(pathPoints[i].x, pathPoints[i].y, pathPoints[i].z);
            while (temp.x < pathPoints[i + 1].x - 2 / 2)
            {
				temp = new Vector3(temp.x + 2, temp.y, temp.z);
				itemDotPos.Add(temp);
			}
		}
	}
    
	/// <summary>
	/// Items step 4 to 24 slots apart, since floor((value × 5 + 1) × 4) spans that range. Coin
	/// groups also reserve their size. An item that steps past the last slot is dropped, which ends
	/// the loop.
	/// </summary>
	private void CreateItemRandom()
    {
		iItems.Clear();
		
		CreateItemSubDotPos();
		int curID = 0;
        while (curID < itemDotPos.Count)
        {
			ItemCell item = new ItemCell();
			item.spaces = (int) ((UnityEngine.Random.value * 5 + 1) * 4);
			curID += item.spaces;
            if (curID < itemDotPos.Count)
            {
				item.subPosId = curID;
				
				Item.ITEM_TYPE iType = RndItemType();
                // When the current dragon's DT.ID is 5, COPPER and SILVER are turned into GOLD.
                if (CommonData.CurrDragon >= 0 && CommonData.myZoo.GetDragon(CommonData.CurrDragon).DT.ID == 5)
                {
                    if (iType == Item.ITEM_TYPE.COPPER || iType == Item.ITEM_TYPE.SILVER)
                    {
						iType = Item.ITEM_TYPE.GOLD;
                    }
                }
                item.type = (int) iType;
                if (iType == Item.ITEM_TYPE.COPPER || iType == Item.ITEM_TYPE.SILVER || iType == Item.ITEM_TYPE.GOLD || iType == Item.ITEM_TYPE.DIAMONDS)
                {
					CreateSubItem(item);
                    curID += GetSubItemSize(item.subType, item.subLength);
                }
				
				item.height = UnityEngine.Random.Range(0, 3);
				iItems.Add(item);
			}
		}
		MakeItemObj();
	}
    
	/// <summary>
	/// Takes data items in order. An item whose step passes the last slot stays unconsumed for the
	/// next batch; subPosId is written into the shared pathData entry.
	/// </summary>
	private void CreateItem()
    {
		iItems.Clear();
		
		CreateItemSubDotPos();
		int curID = 0;
        while (iItemsPointer < pathData.itemList.Count && curID < itemDotPos.Count)
        {
			ItemCell item = pathData.itemList[iItemsPointer];
			curID += item.spaces;
            if (curID < itemDotPos.Count)
            {
				item.subPosId = curID;
                if (item.type == (int)Item.ITEM_TYPE.COPPER || item.type == (int)Item.ITEM_TYPE.SILVER || item.type == (int)Item.ITEM_TYPE.GOLD || item.type == (int)Item.ITEM_TYPE.DIAMONDS)
                {
                    curID += GetSubItemSize(item.subType, item.subLength);
                }
				iItems.Add(item);
				iItemsPointer++;
			}
		}
		MakeItemObj();
	}
    
	/// <summary>
	/// Coin groups start at the item's slot with h = subHeight × 2 + 1.4. Each of subLength repeats
	/// spawns the subType pattern in one row (centre), two rows (±0.7) or three rows (+0.7, 0,
	/// −0.7), then advances one repeat's slot size. subPosId is left pointing past the group, and
	/// repeats beyond the last slot are skipped.
	/// </summary>
	private void MakeItemObj()
    {
		GameController gc = GameController.Controller();
        for (int i = 0; i < iItems.Count; i++)
        {
			iItems[i].itemObj = new List<GameObject>();
			int temp = iItems[i].subPosId;
            if (iItems[i].type == (int)Item.ITEM_TYPE.COPPER || iItems[i].type == (int)Item.ITEM_TYPE.SILVER || iItems[i].type == (int)Item.ITEM_TYPE.GOLD || iItems[i].type == (int)Item.ITEM_TYPE.DIAMONDS)
            {
				float h = iItems[i].subHeight * 2f + 1.4f;
                for (int j = 0; j < iItems[i].subLength; j++)
                {
                    if (temp < itemDotPos.Count)
                    {
                        if (iItems[i].subWidth == 1)
                        {
							Vector3 pos = new Vector3(itemDotPos[temp].x, itemDotPos[temp].y + basePosYOffset + h, itemDotPos[temp].z);
							MakeSubItemObj(iItems[i], pos);
						}
						else if (iItems[i].subWidth == 2)
						{
                            for (int k = 0; k < iItems[i].subWidth; k++)
                            {
								Vector3 pos = Vector3.zero;
                                if (k == 0)
                                {
									pos = new Vector3(itemDotPos[temp].x, itemDotPos[temp].y + basePosYOffset + h + 0.7f, itemDotPos[temp].z);
								}
								else
								{
									pos = new Vector3(itemDotPos[temp].x, itemDotPos[temp].y + basePosYOffset + h - 0.7f, itemDotPos[temp].z);
								}
								MakeSubItemObj(iItems[i], pos);
							}
						}
						else
						{
                            for (int k = 0; k < iItems[i].subWidth; k++)
                            {
								Vector3 pos = Vector3.zero;
                                if (k == 0)
                                {
									pos = new Vector3(itemDotPos[temp].x, itemDotPos[temp].y + basePosYOffset + h + 0.7f, itemDotPos[temp].z);
								}
								else if (k == 1)
								{
									pos = new Vector3(itemDotPos[temp].x, itemDotPos[temp].y + basePosYOffset + h, itemDotPos[temp].z);
								}
								else
                                {
									pos = new Vector3(itemDotPos[temp].x, itemDotPos[temp].y + basePosYOffset + h - 0.7f, itemDotPos[temp].z);
								}
								MakeSubItemObj(iItems[i], pos);
							}
						}
						temp += GetSubItemSize(iItems[i].subType, 1);
						iItems[i].subPosId = temp;
					}
				}
			}
            else if (iItems[i].type != 0)
            {
                bool pdSpace = false;
                // A single item is skipped when any spawned brick, in any lane, lies within 3
                // units of it in x.
                for (int k = 0; k < iBricks.Count; k++)
                {
                    if (iBricks[k].brickObj != null)
                    {
                        if (Mathf.Abs(itemDotPos[temp].x - iBricks[k].brickObj.transform.position.x) < 3f)
                        {
                            pdSpace = true;
                        }
                    }
                }
                if (!pdSpace)
                {	
    				// Single items rise 2 units per height step above a base of 1.
    				float h = iItems[i].height * 2 + 1; 
    				Vector3 pos = new Vector3(itemDotPos[temp].x, itemDotPos[temp].y + basePosYOffset + h, itemDotPos[temp].z);
    				GameObject item = GameController.Controller().gamePool.SpawnmyItem(iItems[i].type - 1, pos, Quaternion.identity);
    				item.GetComponent<Item>().Set();
    				iItems[i].itemObj.Add(item); 
                    iItemCount++;
                }
			}
			gc.AddShowItem(iItems[i]);
		}
	}
	
	/// <summary>
	/// Spawns one row of a group from pos. Subtypes 0, 1 and 7 spawn one piece. Subtypes 2, 3, 4
	/// and 5 spawn 2, 3, 5 and 10 pieces on consecutive slots. Subtype 6 spawns two pieces with the
	/// second 2 units higher. Only a local copy of the slot index moves, so itemcell.subPosId is
	/// unchanged.
	/// </summary>
	private void MakeSubItemObj(ItemCell itemcell, Vector3 pos)
    {
		int subType = itemcell.subType;
		int subPos = itemcell.subPosId;
        if (subType == 0)
        {
            GameObject itemobj = GameController.Controller().gamePool.SpawnmyItem(itemcell.type - 1, pos, Quaternion.identity); 
            itemobj.GetComponent<Item>().Set(); 
            itemcell.itemObj.Add(itemobj); 
            iItemCount++;
            subPos += 3;
        }
        else if (subType == 1)
        {
            GameObject itemobj = GameController.Controller().gamePool.SpawnmyItem(itemcell.type - 1, pos, Quaternion.identity); 
            itemobj.GetComponent<Item>().Set(); 
            itemcell.itemObj.Add(itemobj); 
            iItemCount++;
            subPos += 2;
		}
        else if (subType == 2)
        {
            for (int i = 0; i < 2; i++)
            {
				GameObject itemobj = GameController.Controller().gamePool.SpawnmyItem(itemcell.type - 1, pos, Quaternion.identity); 
				itemobj.GetComponent<Item>().Set(); 
				itemcell.itemObj.Add(itemobj); 
				iItemCount++;
				subPos++;
                if (subPos < itemDotPos.Count)
                {
					pos = new Vector3(itemDotPos[subPos].x, pos.y, pos.z);
				}
			}
		}
        else if (subType == 3)
        {
            for (int i = 0; i < 3; i++)
            {
				GameObject itemobj = GameController.Controller().gamePool.SpawnmyItem(itemcell.type - 1, pos, Quaternion.identity); 
				itemobj.GetComponent<Item>().Set(); 
				itemcell.itemObj.Add(itemobj); 
				iItemCount++;
				subPos++;
                if (subPos < itemDotPos.Count)
                {
					pos = new Vector3(itemDotPos[subPos].x, pos.y, pos.z);
				}
			}
		}
        else if (subType == 4)
        {
            for (int i = 0; i < 5; i++)
            {
				GameObject itemobj = GameController.Controller().gamePool.SpawnmyItem(itemcell.type - 1, pos, Quaternion.identity); 
				itemobj.GetComponent<Item>().Set(); 
				itemcell.itemObj.Add(itemobj); 
				iItemCount++;
				subPos++;
                if (subPos < itemDotPos.Count)
                {
					pos = new Vector3(itemDotPos[subPos].x, pos.y, pos.z);
				}
			}
		}
        else if (subType == 5)
        {
            for (int i = 0; i < 10; i++)
            {
				GameObject itemobj = GameController.Controller().gamePool.SpawnmyItem(itemcell.type - 1, pos, Quaternion.identity); 
				itemobj.GetComponent<Item>().Set(); 
				itemcell.itemObj.Add(itemobj); 
				iItemCount++;
				subPos++;
                if (subPos < itemDotPos.Count)
                {
					pos = new Vector3(itemDotPos[subPos].x, pos.y, pos.z);
				}
			}
		}
        else if (subType == 6)
        {
            for (int j = 0; j < 2; j++)
            {
				GameObject itemobj = GameController.Controller().gamePool.SpawnmyItem(itemcell.type - 1, pos, Quaternion.identity); 
				itemobj.GetComponent<Item>().Set(); 
				itemcell.itemObj.Add(itemobj); 
				iItemCount++;
				subPos++;
                if (subPos < itemDotPos.Count)
                {
					pos = new Vector3(itemDotPos[subPos].x, pos.y + 1 * 2, pos.z);
				}
			}
		}
        else if (subType == 7)
        {
			GameObject itemobj = GameController.Controller().gamePool.SpawnmyItem(itemcell.type - 1, pos, Quaternion.identity); 
			itemobj.GetComponent<Item>().Set(); 
			itemcell.itemObj.Add(itemobj); 
			iItemCount++;
			subPos++;
		}
	}
	
	/// <summary>
	/// Slots that subLength repeats occupy: each multi-piece run reserves one slot more than its
	/// pieces. For example, subType 4 with subLength 3 gives 18. An unknown subType returns 0.
	/// </summary>
	private int GetSubItemSize(int subType, int subLength)
    {
		int ret = 0;
        switch (subType)
        {
            case 0:
                ret = subLength * 3;
                break;
            case 1:
                ret = subLength * 2;
                break;
            case 2:
                ret = subLength * 3;
                break;
            case 3:
                ret = subLength * 4;
                break;
            case 4:
                ret = subLength * 6;
                break;
            case 5:
                ret = subLength * 11;
                break;
            case 6:
                ret = subLength * 2;
                break;
            case 7:
                ret = subLength * 1;
                break;
        }
		return ret;
	}
	
	/// <summary>
	/// v from 1 to 700 picks subType 0 to 6 in bands of about 100, so subType 7 never comes from
	/// here. subLength is 1 to 5, subWidth 1 or 2, and subHeight 0 to 2.
	/// </summary>
	private void CreateSubItem(ItemCell itemcell)
    {
		int subType;
		int v = UnityEngine.Random.Range(1, 701);
        if (v >= 1 && v < 100)
        {
            subType = 0;
        }
        else if (v >= 100 && v < 200)
        {
            subType = 1;
        }
        else if (v >= 200 && v < 300)
        {
            subType = 2;
        }
        else if (v >= 300 && v < 400)
        {
            subType = 3;
        }
        else if (v >= 400 && v < 500)
        {
            subType = 4;
        }
        else if (v >= 500 && v < 600)
        {
            subType = 5;
        }
        else if (v >= 600 && v <= 700)
        {
            subType = 6;
        }
        else
        {
			subType = 0;
		}
		itemcell.subType = subType;
		
		itemcell.subLength = UnityEngine.Random.Range(1, 6);
		itemcell.subWidth = UnityEngine.Random.Range(1, 3);
		itemcell.subHeight = UnityEngine.Random.Range(0, 3);
	}
	#endregion
    
	/// <summary>
	/// Set in PathCell from SceneryID; each value selects its own three pool prefabs for start,
	/// middle and end pieces.
	/// </summary>
	public enum CellMaterial
    {
		YuLin,
		HuangMo,
        HuoShan
    }
}
