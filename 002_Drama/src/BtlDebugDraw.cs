using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug view of the battle: while m_draw is on, it keeps the attack hit points asked for for a
/// moment (Marks) and logs them.
/// </summary>
public class BtlDebugDraw : MonoBehaviour
{
	private const float SHOW_TIME = 0.5f;

	public bool m_draw;

	private struct Mark
	{
		public Vector3 pos;
		public float radius;
		public float timer;
	}

	private List<Mark> m_marks = new List<Mark>();

	public void AddHit(Vector3 pos, float radius)
	{
		if (!m_draw)
		{
			return;
		}
		Mark mark;
		mark.pos = pos;
		mark.radius = radius;
		mark.timer = SHOW_TIME;
		m_marks.Add(mark);
		Debug.Log(string.Format("[BtlDebugDraw] hit {0} r={1}", pos, radius));
	}

	public int MarkCount
	{
		get { return m_marks.Count; }
	}

	private void Update()
	{
		for (int i = m_marks.Count - 1; i >= 0; --i)
		{
			Mark mark = m_marks[i];
			mark.timer -= Time.deltaTime;
			if (mark.timer <= 0f) { m_marks.RemoveAt(i); }
			else { m_marks[i] = mark; }
		}
	}
}
