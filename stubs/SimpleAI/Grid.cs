// Stand-in for SimpleAI.Grid (the SimpleAI navigation library): a flat grid of square cells on the x-z plane from
// an origin corner; cells are numbered row by row (index = row * columns + column).
using UnityEngine;

namespace SimpleAI
{
	public class Grid
	{
		Vector3 m_origin;
		int m_numberOfRows;
		int m_numberOfColumns;
		float m_cellSize;

		// `show` would draw the grid in the editor; nothing is drawn here.
		public virtual void Awake(Vector3 origin, int numRows, int numCols, float cellSize, bool show)
		{
			m_origin = origin;
			m_numberOfRows = numRows;
			m_numberOfColumns = numCols;
			m_cellSize = cellSize;
		}

		public float CellSize
		{
			get { return m_cellSize; }
		}

		public int NumberOfRows
		{
			get { return m_numberOfRows; }
		}

		public int NumberOfColumns
		{
			get { return m_numberOfColumns; }
		}

		// The cell under pos, or -1 off the grid.
		public int GetCellIndex(Vector3 pos)
		{
			if (m_cellSize <= 0f)
			{
				return -1;
			}
			int col = Mathf.FloorToInt((pos.x - m_origin.x) / m_cellSize);
			int row = Mathf.FloorToInt((pos.z - m_origin.z) / m_cellSize);
			return IsInBounds(col, row) ? GetCellIndex(col, row) : -1;
		}

		public int GetCellIndex(int col, int row)
		{
			return row * m_numberOfColumns + col;
		}

		// The cell's corner nearest the origin.
		public Vector3 GetCellPosition(int index)
		{
			return m_origin + new Vector3(GetColumn(index) * m_cellSize, 0f, GetRow(index) * m_cellSize);
		}

		public int GetColumn(int index)
		{
			return m_numberOfColumns > 0 ? index % m_numberOfColumns : -1;
		}

		public int GetRow(int index)
		{
			return m_numberOfColumns > 0 ? index / m_numberOfColumns : -1;
		}

		public bool IsInBounds(int col, int row)
		{
			return col >= 0 && col < m_numberOfColumns && row >= 0 && row < m_numberOfRows;
		}

		public bool IsInBounds(int index)
		{
			return index >= 0 && index < m_numberOfRows * m_numberOfColumns;
		}
	}
}
