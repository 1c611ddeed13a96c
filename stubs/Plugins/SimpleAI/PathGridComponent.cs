// Stand-in for the SimpleAI kit's PathGridComponent: the scene component that owns a PathGrid laid
// from its object's position with the rows, columns and cell size set on it.
using SimpleAI.Navigation;
using UnityEngine;

public class PathGridComponent : MonoBehaviour
{
    public int m_numberOfRows = 10;
    public int m_numberOfColumns = 10;
    public float m_cellSize = 1f;
    public bool m_debugShow;

    PathGrid m_grid;

    public PathGrid PathGrid
    {
        get
        {
            if (m_grid == null) Awake();
            return m_grid;
        }
    }

    void Awake()
    {
        if (m_grid != null) return;
        m_grid = new PathGrid();
        m_grid.Awake(transform.position, m_numberOfRows, m_numberOfColumns, m_cellSize, m_debugShow);
    }
}
