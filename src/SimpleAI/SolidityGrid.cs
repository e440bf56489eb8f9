/*
 * Adds a blocked flag per cell to a Grid, stored as [column, row]. Awake must run first, because
 * it sizes the flags and clears them; the SetSolidity overloads then mark cells by index or by
 * world position. IsBlocked answers by position, index, or column and row, and treats any cell
 * outside the grid as blocked, so callers need no separate bounds check.
 */
using UnityEngine;

namespace SimpleAI
{
public class SolidityGrid : Grid
    {
        private bool[,] m_solidList;

        public override void Awake(Vector3 origin, int numRows, int numCols, float cellSize, bool show)
        {
            base.Awake(origin, numRows, numCols, cellSize, show);
            m_solidList = new bool[numCols, numRows];

            for (int r = 0; r < numCols; ++r)
            {
                for (int c = 0; c < numRows; ++c)
                {
                    m_solidList[r, c] = false;
                }
            }
        }

        public void SetSolidity(bool[,] solidityList)
        {
            // The array is copied, so later changes by the caller do not affect the grid. It must
            // be laid out as [column, row].
            m_solidList = (bool[,]) solidityList.Clone();
        }

        public void SetSolidity(int cellIndex, bool bSolid)
        {
            // Indexes outside the grid are ignored.
            if (!IsInBounds(cellIndex)) {
                return;
            }

            int col = GetColumn(cellIndex);
            int row = GetRow(cellIndex);
            m_solidList [col,row] = bSolid;
        }

        public void SetSolidity(Vector3 cellPos, bool bSolid)
        {
            int cellIndex = GetCellIndex(cellPos);
            SetSolidity(cellIndex, bSolid);
        }

        public bool IsBlocked(Vector3 pos)
        {
            int cellIndex = GetCellIndex(pos);
            bool bInBounds = IsInBounds(cellIndex);
            if(!bInBounds)
            {
                return true;
            }
            else {
                int col = GetColumn(cellIndex);
                int row = GetRow(cellIndex);
                return m_solidList[col,row];
            }
        }

        public bool IsBlocked(int index)
        {
            int r = GetRow(index);
            int c = GetColumn(index);

            if (!IsInBounds(c, r)) {
                return true;
            }

            return m_solidList[c, r];
        }

        public bool IsBlocked(int aC, int aR)
        {
            if (!IsInBounds(aC, aR)) {
                return true;
            }
            return m_solidList[aC, aR];
        }
    }
}
