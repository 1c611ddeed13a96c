// Stand-in for the SimpleAI kit's SimpleAI.Navigation.PathGrid: the grid the path planners search,
// each cell open or solid (blocked).
using UnityEngine;

namespace SimpleAI.Navigation
{
    public class PathGrid : Grid
    {
        bool[] m_solid = new bool[0];

        // Re-lays the grid; every cell starts open. The last flag asks for debug drawing, which there
        // is none of here.
        public void Awake(Vector3 origin, int numRows, int numCols, float cellSize, bool show)
        {
            base.Awake(origin, numRows, numCols, cellSize);
            m_solid = new bool[Mathf.Max(0, numRows * numCols)];
        }

        // Indices outside the grid are ignored.
        public void SetSolidity(int index, bool solid)
        {
            if (index >= 0 && index < m_solid.Length) m_solid[index] = solid;
        }

        // Cells outside the grid count as blocked.
        public bool IsBlocked(int index)
        {
            return index < 0 || index >= m_solid.Length || m_solid[index];
        }
    }
}
