// Stand-in for SimpleAI.Navigation.PathGrid (the SimpleAI navigation library): the walkable grid of a
// PathGridComponent, with the cells that obstacles block.
using UnityEngine;

namespace SimpleAI.Navigation
{
	public class PathGrid : Grid, IPathTerrain
	{
		bool[] m_blocked = new bool[0];

		public override void Awake(Vector3 origin, int numRows, int numCols, float cellSize, bool show)
		{
			base.Awake(origin, numRows, numCols, cellSize, show);
			m_blocked = new bool[System.Math.Max(0, numRows * numCols)];
		}

		// Cells off the grid count as blocked.
		public bool IsBlocked(int col, int row)
		{
			return !IsInBounds(col, row) || m_blocked[GetCellIndex(col, row)];
		}

		public void SetBlocked(int index, bool blocked)
		{
			if (IsInBounds(index))
			{
				m_blocked[index] = blocked;
			}
		}
	}
}
