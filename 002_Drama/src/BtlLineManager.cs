/*
 * Assigns each ship a formation slot on its sortie line relative to a start position.
 * CreateSortieLine counts ships per line type, places each non-empty line at an x offset, and
 * fills one queue of slots per line from a template chosen by ship count. GetLinePos then hands
 * out those slots one call at a time, so it must be called after CreateSortieLine and at most once
 * per ship on each line.
 */
using System.Collections.Generic;
using UnityEngine;

public class BtlLineManager
{
	public const int MAX_SHIP_PER_LINE = 5;

	protected static readonly float HRIZN_LINE_START = 60f;

	protected static readonly float[] HRIZN_LINE_INTERVAL = new float[3]
	{
		0f,
		-37f,
		-37f
	};

	protected static readonly float IN_LINE_BEHIND_OFFSET = -10f;

	protected static readonly float VERT_BOTTOM = -45f;

	protected static readonly float VERT_INTERVAL = 23f;

	/// <summary>
	/// With bottom -45 and interval 23, the five rows sit at z 47, 24, 1, -22 and -45.
	/// </summary>
	protected static readonly float VERT_LINE_1 = VERT_BOTTOM + VERT_INTERVAL * 4f;

	protected static readonly float VERT_LINE_2 = VERT_BOTTOM + VERT_INTERVAL * 3f;

	protected static readonly float VERT_LINE_3 = VERT_BOTTOM + VERT_INTERVAL * 2f;

	protected static readonly float VERT_LINE_4 = VERT_BOTTOM + VERT_INTERVAL * 1f;

	protected static readonly float VERT_LINE_5 = VERT_BOTTOM + VERT_INTERVAL * 0f;

	/// <summary>
	/// Indexed by ship count minus one. For example, three ships take z 1, 47 and -45, and five
	/// ships add two slots at x -10 on rows 2 and 4.
	/// </summary>
	protected static readonly Vector3[][] FORMATION_TEMPLATE = new Vector3[5][]
	{
		new Vector3[1]
		{
			new Vector3(0f, 0f, VERT_LINE_3)
		},
		new Vector3[2]
		{
			new Vector3(0f, 0f, VERT_LINE_2),
			new Vector3(0f, 0f, VERT_LINE_4)
		},
		new Vector3[3]
		{
			new Vector3(0f, 0f, VERT_LINE_3),
			new Vector3(0f, 0f, VERT_LINE_1),
			new Vector3(0f, 0f, VERT_LINE_5)
		},
		new Vector3[4]
		{
			new Vector3(0f, 0f, VERT_LINE_3 + VERT_INTERVAL * 0.75f),
			new Vector3(0f, 0f, VERT_LINE_3 - VERT_INTERVAL * 0.75f),
			new Vector3(0f, 0f, VERT_LINE_1),
			new Vector3(0f, 0f, VERT_LINE_5)
		},
		new Vector3[5]
		{
			new Vector3(0f, 0f, VERT_LINE_3),
			new Vector3(0f, 0f, VERT_LINE_1),
			new Vector3(0f, 0f, VERT_LINE_5),
			new Vector3(IN_LINE_BEHIND_OFFSET, 0f, VERT_LINE_2),
			new Vector3(IN_LINE_BEHIND_OFFSET, 0f, VERT_LINE_4)
		}
	};

	protected Vector3 m_init_pos;

	protected Dictionary<BTL_SORTIE_LINE_TYPE, Queue<Vector3>> m_sortie_line;

	public BtlLineManager(Vector3 init_pos)
	{
		m_init_pos = init_pos;
	}

	public virtual void CreateSortieLine(Ship[] ships)
	{
		m_sortie_line = new Dictionary<BTL_SORTIE_LINE_TYPE, Queue<Vector3>>();
		int[] array = new int[3];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = 0;
		}
		foreach (Ship ship in ships)
		{
			switch (ship.m_cl_ship_data.sortie_line_type)
			{
			case BTL_SORTIE_LINE_TYPE.FRONT:
				array[0]++;
				break;
			case BTL_SORTIE_LINE_TYPE.MIDDLE:
				array[1]++;
				break;
			case BTL_SORTIE_LINE_TYPE.BACK:
				array[2]++;
				break;
			}
		}
		// The first occupied line stays at x 60, and each later occupied line adds its interval.
		// For example, 2 front and 3 back ships give front x 60 and back x 23, because the empty
		// middle line adds nothing.
		Vector3 offset = Vector3.zero;
		offset.x += HRIZN_LINE_START;
		bool flag = false;
		for (int k = 0; k < array.Length; k++)
		{
			int num = array[k];
			if (num > 0)
			{
				if (flag)
				{
					offset.x += HRIZN_LINE_INTERVAL[k];
				}
				BTL_SORTIE_LINE_TYPE key = (BTL_SORTIE_LINE_TYPE)k;
				m_sortie_line.Add(key, CreateQueue(key, num, offset));
				flag = true;
				// A full line of five has a staggered rear pair at -10, so the next line is pushed
				// back by the same amount, e.g. 60, then 60 - 10 - 37 = 13.
				if (num >= 5)
				{
					offset.x += IN_LINE_BEHIND_OFFSET;
				}
			}
		}
	}

	public virtual Vector3 GetLinePos(BTL_SORTIE_LINE_TYPE line_type, Vector3 forward)
	{
		// The line type must have had ships in CreateSortieLine, because only occupied lines get a
		// dictionary entry.
		Queue<Vector3> queue = m_sortie_line[line_type];
		Vector3 zero = Vector3.zero;
		if (queue.Count > 0)
		{
			// Slots come out in template order, so each call consumes the next slot.
			zero = queue.Dequeue();
		}
		else
		{
			BtlFunc.DEBUG_BREAK();
			BtlFunc.DEBUG_WARNING(string.Format("出撃ライン上の船配置数が上限を超えてます。出撃ライン:{0}", line_type.ToString()));
		}
		// Only x is scaled by forward.x, which mirrors the depth offset for the facing side while
		// z spacing stays the same.
		zero.x *= forward.x;
		return m_init_pos + zero;
	}

	public bool HasMultiLine()
	{
		return m_sortie_line.Count > 1;
	}

	protected virtual Queue<Vector3> CreateQueue(BTL_SORTIE_LINE_TYPE line_type, int ship_cnt, Vector3 offset)
	{
		Queue<Vector3> queue = new Queue<Vector3>();
		if (ship_cnt > 0)
		{
			int num = ship_cnt - 1;
			// Templates cover one to five ships, matching MAX_SHIP_PER_LINE.
			if (FORMATION_TEMPLATE.Length <= num)
			{
				Debug.LogError(string.Format("出撃ライン上の船配置数が上限を超えてます。出撃ライン:{0} 船数:{1}", line_type.ToString(), ship_cnt));
				Debug.Break();
			}
			Vector3[] array = FORMATION_TEMPLATE[num];
			foreach (Vector3 vector in array)
			{
				Vector3 item = Vector3.zero;
				item.x = vector.x;
				item.y = vector.y;
				item.z = vector.z;
				item += offset;
				queue.Enqueue(item);
			}
		}
		return queue;
	}

	public static Vector3 GetBehindLineDistance(BTL_SORTIE_LINE_TYPE line_type)
	{
		Vector3 zero = Vector3.zero;
		// Negates the interval, so index 0 yields zero and indices 1 and 2 yield x 37.
		zero.x -= HRIZN_LINE_INTERVAL[(int)line_type];
		return zero;
	}
}
