// Stand-in for the SimpleAI path-finding kit's SimpleAI.Grid: a rectangular grid of square cells lying
// on the XZ plane from an origin, cells numbered row by row (index = row * columns + column).
using UnityEngine;

namespace SimpleAI
{
    public class Grid
    {
        protected int m_numberOfRows;
        protected int m_numberOfColumns;
        protected float m_cellSize;
        Vector3 m_origin;

        public Grid()
        {
        }

        public void Awake(Vector3 origin, int numRows, int numCols, float cellSize)
        {
            m_origin = origin;
            m_numberOfRows = numRows;
            m_numberOfColumns = numCols;
            m_cellSize = cellSize;
        }

        public virtual Vector3 Origin
        {
            get { return m_origin; }
        }

        public float Width
        {
            get { return m_numberOfColumns * m_cellSize; }
        }

        public float Height
        {
            get { return m_numberOfRows * m_cellSize; }
        }

        public int GetRow(int index)
        {
            return index / m_numberOfColumns;
        }

        public int GetColumn(int index)
        {
            return index % m_numberOfColumns;
        }

        internal int Rows
        {
            get { return m_numberOfRows; }
        }

        internal int Columns
        {
            get { return m_numberOfColumns; }
        }

        internal int CellCount
        {
            get { return m_numberOfRows * m_numberOfColumns; }
        }

        public float CellSize
        {
            get { return m_cellSize; }
        }

        public bool IsInBounds(int index)
        {
            return index >= 0 && index < m_numberOfRows * m_numberOfColumns;
        }

        // The cell under a point, or -1 outside the grid.
        public virtual int GetCellIndex(Vector3 pos)
        {
            if (!IsInBounds(pos)) return -1;
            return GetCellIndexClamped(pos);
        }

        // The cell under a point, or the nearest edge cell for a point outside the grid.
        internal int GetCellIndexClamped(Vector3 pos)
        {
            Vector3 local = pos - Origin;
            int col = Mathf.Clamp((int)Mathf.Floor(local.x / m_cellSize), 0, m_numberOfColumns - 1);
            int row = Mathf.Clamp((int)Mathf.Floor(local.z / m_cellSize), 0, m_numberOfRows - 1);
            return row * m_numberOfColumns + col;
        }

        // The cell's corner nearest the origin.
        public virtual Vector3 GetCellPosition(int index)
        {
            return Origin + new Vector3(GetColumn(index) * m_cellSize, 0f, GetRow(index) * m_cellSize);
        }

        public virtual Vector3 GetCellCenter(int index)
        {
            return GetCellPosition(index) + new Vector3(m_cellSize * 0.5f, 0f, m_cellSize * 0.5f);
        }

        public virtual Vector3 GetNearestCellCenter(Vector3 pos)
        {
            return GetCellCenter(GetCellIndexClamped(pos));
        }

        public virtual bool IsInBounds(Vector3 pos)
        {
            Vector3 o = Origin;
            return pos.x >= o.x && pos.x <= o.x + Width && pos.z >= o.z && pos.z <= o.z + Height;
        }

        // Debug drawing of the grid lines; there is no scene view here.
        public virtual void OnDrawGizmos()
        {
        }
    }
}
