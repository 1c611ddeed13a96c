// Stand-in for the SimpleAI kit's path requests and planners: an A* search over a PathGrid's open
// cells (8 neighbours, no cutting past a solid cell's corner), run a bounded number of steps at a time
// so a search spreads over frames as the kit's planners do.
using System.Collections.Generic;
using UnityEngine;

namespace SimpleAI.Navigation
{
    internal class PathRequest : IPathRequestQuery
    {
        internal enum State { Waiting, Planning, Succeeded, Failed, Cancelled }

        internal readonly Vector3 m_start;
        internal readonly Vector3 m_goal;
        internal readonly IPathAgent m_agent;
        internal State m_state = State.Waiting;
        internal Vector3[] m_path;

        internal PathRequest(Vector3 start, Vector3 goal, IPathAgent agent)
        {
            m_start = start;
            m_goal = goal;
            m_agent = agent;
        }

        public Vector3 GetStartPos() { return m_start; }
        public Vector3 GetGoalPos() { return m_goal; }
        public IPathAgent GetPathAgent() { return m_agent; }
        public bool HasSuccessfullyCompleted() { return m_state == State.Succeeded; }
        public bool HasFailed() { return m_state == State.Failed; }
        public Vector3[] GetSolutionPath() { return m_path; }
    }

    internal class PathPlanner
    {
        static readonly int[] s_dc = { -1, 0, 1, -1, 1, -1, 0, 1 };
        static readonly int[] s_dr = { -1, -1, -1, 0, 0, 1, 1, 1 };
        static readonly float s_diagonal = Mathf.Sqrt(2f);

        readonly PathGrid m_grid;
        readonly int m_max_nodes;
        internal readonly PathRequest m_request;

        float[] m_g;
        int[] m_parent;
        bool[] m_closed;
        readonly List<KeyValuePair<float, int>> m_open = new List<KeyValuePair<float, int>>(); // binary heap on f
        int m_start_cell, m_goal_cell, m_goal_col, m_goal_row, m_nodes_used;

        internal PathPlanner(PathGrid grid, int maxNodes, PathRequest request)
        {
            m_grid = grid;
            m_max_nodes = maxNodes;
            m_request = request;
            request.m_state = PathRequest.State.Planning;

            int count = grid != null ? grid.CellCount : 0;
            if (count <= 0) { request.m_state = PathRequest.State.Failed; return; }
            // The agent may stand just off the grid or in a solid cell; it starts from the nearest cell.
            m_start_cell = grid.GetCellIndexClamped(request.m_start);
            m_goal_cell = grid.GetCellIndex(request.m_goal);
            if (m_goal_cell < 0 || grid.IsBlocked(m_goal_cell)) { request.m_state = PathRequest.State.Failed; return; }
            m_goal_col = grid.GetColumn(m_goal_cell);
            m_goal_row = grid.GetRow(m_goal_cell);

            m_g = new float[count];
            m_parent = new int[count];
            m_closed = new bool[count];
            for (int i = 0; i < count; i++) { m_g[i] = float.MaxValue; m_parent[i] = -1; }
            m_g[m_start_cell] = 0f;
            m_nodes_used = 1;
            Push(Heuristic(m_start_cell), m_start_cell);
        }

        internal bool Done
        {
            get { return m_request.m_state != PathRequest.State.Planning; }
        }

        // Runs up to `cycles` expansions; returns how many it used.
        internal int Run(int cycles)
        {
            int used = 0;
            while (used < cycles && !Done)
            {
                used++;
                if (m_open.Count == 0) { m_request.m_state = PathRequest.State.Failed; break; }
                int cell = Pop();
                if (m_closed[cell]) continue;
                m_closed[cell] = true;
                if (cell == m_goal_cell) { Finish(); break; }
                Expand(cell);
            }
            return used;
        }

        void Expand(int cell)
        {
            int cols = m_grid.Columns, rows = m_grid.Rows;
            int col = m_grid.GetColumn(cell), row = m_grid.GetRow(cell);
            for (int k = 0; k < 8; k++)
            {
                int c = col + s_dc[k], r = row + s_dr[k];
                if (c < 0 || r < 0 || c >= cols || r >= rows) continue;
                int next = r * cols + c;
                if (m_closed[next] || m_grid.IsBlocked(next)) continue;
                bool diagonal = s_dc[k] != 0 && s_dr[k] != 0;
                if (diagonal && (m_grid.IsBlocked(row * cols + c) || m_grid.IsBlocked(r * cols + col))) continue;
                float g = m_g[cell] + (diagonal ? s_diagonal : 1f) * m_grid.CellSize;
                if (g >= m_g[next]) continue;
                if (m_g[next] == float.MaxValue)
                {
                    // A node the planner has not touched yet: the planner's node pool bounds the search.
                    if (m_nodes_used >= m_max_nodes) { m_request.m_state = PathRequest.State.Failed; return; }
                    m_nodes_used++;
                }
                m_g[next] = g;
                m_parent[next] = cell;
                Push(g + Heuristic(next), next);
            }
        }

        // Octile distance to the goal cell.
        float Heuristic(int cell)
        {
            int dc = Mathf.Abs(m_grid.GetColumn(cell) - m_goal_col), dr = Mathf.Abs(m_grid.GetRow(cell) - m_goal_row);
            return (Mathf.Max(dc, dr) + (s_diagonal - 1f) * Mathf.Min(dc, dr)) * m_grid.CellSize;
        }

        void Finish()
        {
            List<Vector3> points = new List<Vector3>();
            points.Add(m_request.m_goal);
            for (int c = m_parent[m_goal_cell]; c >= 0 && c != m_start_cell; c = m_parent[c]) points.Add(m_grid.GetCellCenter(c));
            points.Add(m_request.m_start);
            points.Reverse();
            m_request.m_path = points.ToArray();
            m_request.m_state = PathRequest.State.Succeeded;
        }

        void Push(float f, int cell)
        {
            m_open.Add(new KeyValuePair<float, int>(f, cell));
            int i = m_open.Count - 1;
            while (i > 0)
            {
                int p = (i - 1) / 2;
                if (m_open[p].Key <= m_open[i].Key) break;
                KeyValuePair<float, int> t = m_open[p]; m_open[p] = m_open[i]; m_open[i] = t;
                i = p;
            }
        }

        int Pop()
        {
            int top = m_open[0].Value;
            int last = m_open.Count - 1;
            m_open[0] = m_open[last];
            m_open.RemoveAt(last);
            int i = 0;
            while (true)
            {
                int l = i * 2 + 1, r = l + 1, m = i;
                if (l < m_open.Count && m_open[l].Key < m_open[m].Key) m = l;
                if (r < m_open.Count && m_open[r].Key < m_open[m].Key) m = r;
                if (m == i) break;
                KeyValuePair<float, int> t = m_open[m]; m_open[m] = m_open[i]; m_open[i] = t;
                i = m;
            }
            return top;
        }
    }
}
