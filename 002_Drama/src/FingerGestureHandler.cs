using UnityEngine;

/// <summary>
/// Hands the FingerGestures plug-in's pinch events on to groups of listeners (Events), one group per
/// gesture use; a group that is not Enabled is passed over. The groups exist before any handler does.
/// </summary>
public class FingerGestureHandler : SingletonBase<FingerGestureHandler>
{
	/// <summary>The groups, by their index in Events.</summary>
	public enum Evt
	{
		Pinch,
		Swip,
		Max,
	}

	/// <summary>One group of listeners.</summary>
	public class GestureEvent
	{
		public bool Enabled = true;
		public event FingerGestures.PinchEventHandler OnPinchBegin;
		public event FingerGestures.PinchMoveEventHandler OnPinchMove;
		public event FingerGestures.PinchEventHandler OnPinchEnd;

		internal void PinchBegin(Vector2 pos1, Vector2 pos2)
		{
			if (Enabled && OnPinchBegin != null) OnPinchBegin(pos1, pos2);
		}

		internal void PinchMove(Vector2 pos1, Vector2 pos2, float delta)
		{
			if (Enabled && OnPinchMove != null) OnPinchMove(pos1, pos2, delta);
		}

		internal void PinchEnd(Vector2 pos1, Vector2 pos2)
		{
			if (Enabled && OnPinchEnd != null) OnPinchEnd(pos1, pos2);
		}
	}

	/// <summary>The groups, indexed by a GestureEventCategory or by (int)Evt.</summary>
	public class GestureEventList
	{
		private readonly GestureEvent[] m_events;

		internal GestureEventList(int count)
		{
			m_events = new GestureEvent[count];
			for (int i = 0; i < count; i++)
			{
				m_events[i] = new GestureEvent();
			}
		}

		public GestureEvent this[int index] { get { return m_events[index]; } }

		public GestureEvent this[GestureEventCategory category] { get { return m_events[(int)category]; } }

		public int Length { get { return m_events.Length; } }
	}

	private static readonly GestureEventList s_events = new GestureEventList((int)Evt.Max);

	public static GestureEventList Events { get { return s_events; } }

	void OnEnable()
	{
		FingerGestures.OnPinchBegin += OnPinchBegin;
		FingerGestures.OnPinchMove += OnPinchMove;
		FingerGestures.OnPinchEnd += OnPinchEnd;
	}

	void OnDisable()
	{
		FingerGestures.OnPinchBegin -= OnPinchBegin;
		FingerGestures.OnPinchMove -= OnPinchMove;
		FingerGestures.OnPinchEnd -= OnPinchEnd;
	}

	private void OnPinchBegin(Vector2 pos1, Vector2 pos2)
	{
		for (int i = 0; i < s_events.Length; i++) s_events[i].PinchBegin(pos1, pos2);
	}

	private void OnPinchMove(Vector2 pos1, Vector2 pos2, float delta)
	{
		for (int i = 0; i < s_events.Length; i++) s_events[i].PinchMove(pos1, pos2, delta);
	}

	private void OnPinchEnd(Vector2 pos1, Vector2 pos2)
	{
		for (int i = 0; i < s_events.Length; i++) s_events[i].PinchEnd(pos1, pos2);
	}
}
