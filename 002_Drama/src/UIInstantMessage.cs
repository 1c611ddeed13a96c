using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Short messages over everything ("Crew set", "Not enough deco points"): each shows for a few seconds
/// as a label on the system layer, newest at the bottom.
/// </summary>
public class UIInstantMessage : SingletonBase<UIInstantMessage>
{
	private const float SHOW_TIME = 2.5f;
	private const int MAX_LINES = 4;

	private class Line
	{
		public UILabel label;
		public float timer;
	}

	private List<Line> m_lines = new List<Line>();

	/// <summary>
	/// Creates the message holder on the system layer.
	/// </summary>
	public static void Instantiate()
	{
		GameObject go = new GameObject("instant_message");
		Transform anchor = UIManager.GetAnchorTransform(PANEL_TYPE.UI_SYSTEM, UIAnchor.Side.Top);
		go.transform.parent = anchor;
		go.layer = anchor.gameObject.layer;
		go.transform.localScale = Vector3.one;
		go.AddComponent<UIInstantMessage>();
	}

	public void Add(string message)
	{
		Add(message, Color.white);
	}

	public void Add(string message, ColorType color)
	{
		int rgb = (int)color;
		Add(message, new Color(((rgb >> 16) & 0xff) / 255f, ((rgb >> 8) & 0xff) / 255f, (rgb & 0xff) / 255f));
	}

	private void Add(string message, Color color)
	{
		GameObject go = new GameObject("message");
		go.transform.parent = transform;
		go.layer = gameObject.layer;
		UILabel label = go.AddComponent<UILabel>();
		label.text = message;
		label.color = color;
		m_lines.Add(new Line { label = label, timer = SHOW_TIME });
		while (m_lines.Count > MAX_LINES) Remove(m_lines[0]);
	}

	private void Remove(Line line)
	{
		m_lines.Remove(line);
		if (line.label != null) Destroy(line.label.gameObject);
	}

	void Update()
	{
		foreach (Line line in m_lines.ToArray())
		{
			line.timer -= Time.unscaledDeltaTime;
			if (line.timer <= 0f) Remove(line);
		}
	}
}
