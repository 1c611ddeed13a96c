/*
 * Keeps a short rolling log of battle news in one label. The public Set and Request methods format
 * a line through Localization, with an English fallback, and hand it to AddLine. AddLine drops the
 * line until m_start_ok is true; otherwise it appends the line with a fresh timer and keeps at
 * most LINE_MAX lines. Exec counts every timer down each frame and removes expired lines, and
 * Refresh rewrites the label whenever the list changes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battle news of the battle UI: who sank or defeated whom, passive skills that fired and status
/// changes given, newest last, each line shown for a few seconds. Nothing shows before the battle
/// starts (m_start_ok).
/// </summary>
public class UIDefeatInfo : BtlUIComponent
{
	private const int LINE_MAX = 4;
	private const float LINE_TIME = 4.0f;

	public UILabel m_label;
	public bool m_start_ok;

	private struct Line
	{
		public string text;
		public float timer;
	}

	private List<Line> m_lines = new List<Line>();

	public override void Init()
	{
		m_start_ok = false;
		m_lines.Clear();
		Refresh();
	}

	public override void Exec()
	{
		bool changed = false;
		// Runs backwards so RemoveAt does not shift lines still to be visited.
		for (int i = m_lines.Count - 1; i >= 0; --i)
		{
			Line line = m_lines[i];
			line.timer -= BtlFunc.GetFrameTimeConst();
			if (line.timer <= 0f)
			{
				m_lines.RemoveAt(i);
				changed = true;
			}
			else
			{
				// Line is a struct, so the lowered timer must be written back into the list.
				m_lines[i] = line;
			}
		}
		if (changed)
		{
			Refresh();
		}
	}

	/// <summary>
	/// The lines on screen, oldest first.
	/// </summary>
	public string[] GetLines()
	{
		string[] texts = new string[m_lines.Count];
		for (int i = 0; i < texts.Length; ++i) { texts[i] = m_lines[i].text; }
		return texts;
	}

	private void AddLine(string text)
	{
		if (!m_start_ok || string.IsNullOrEmpty(text))
		{
			return;
		}
		Line line;
		line.text = text;
		line.timer = LINE_TIME;
		m_lines.Add(line);
		// With four lines shown, a fifth pushes out the oldest, at index 0.
		while (m_lines.Count > LINE_MAX)
		{
			m_lines.RemoveAt(0);
		}
		Refresh();
	}

	private void Refresh()
	{
		if (m_label != null)
		{
			m_label.text = string.Join("\n", GetLines());
		}
	}

	private static string Format(string key, string default_format, params object[] args)
	{
		string format = Localization.Get(key);
		// Treats an empty result, or one equal to the key, as not translated and uses
		// default_format.
		if (string.IsNullOrEmpty(format) || format == key)
		{
			format = default_format;
		}
		return string.Format(format, args);
	}

	private static string GetObjectName(BtlObject obj)
	{
		if (obj == null)
		{
			return string.Empty;
		}
		ShipObject so = obj as ShipObject;
		if (so != null && so.m_owner != null)
		{
			return ShipBase.GetName(so.m_owner.m_ship_id);
		}
		return obj.m_name;
	}

	public void SetDefeatTextShip(BtlObject atk_object, Ship ship)
	{
		AddLine(Format("BTL_LBL_DEFEAT_SHIP", "{0} sank {1}", GetObjectName(atk_object), ShipBase.GetName(ship.m_ship_id)));
	}

	public void SetDefeatTextChara(BtlObject atk_object, CharaBase chara)
	{
		AddLine(Format("BTL_LBL_DEFEAT_CHARA", "{0} defeated {1}", GetObjectName(atk_object), chara.m_name));
	}

	public void SetPassiveSkillText(int pl_idx, string name, string skill_name)
	{
		AddLine(Format("BTL_LBL_PASSIVE_SKILL", "{0}: {1}", name, skill_name));
	}

	public void RequestStatusChangeText(BtlObject target, PASSIVE_TYPE passive_type, float value)
	{
		RequestStatusChangeText(target, passive_type, value, 1.0f);
	}

	public void RequestStatusChangeText(BtlObject target, PASSIVE_TYPE passive_type, float value, float rate)
	{
		if (target == null || passive_type == PASSIVE_TYPE.NONE)
		{
			return;
		}
		// The key is built from the enum name, such as BTL_LBL_STATUS_CRITICAL. A value of 0.15 at
		// rate 1 shows as +15%, and -0.2 at rate 0.5 shows as -10%.
		AddLine(Format("BTL_LBL_STATUS_" + passive_type, "{0}: {1} {2:+0;-0}%", GetObjectName(target), passive_type, value * rate * 100f));
	}

	public void RequestStatusChangeText(BtlObject target, PASSIVE_SKILL_TYPE passive_type, float value)
	{
		// Casts through int, so it relies on PASSIVE_SKILL_TYPE sharing its numbers with
		// PASSIVE_TYPE.
		RequestStatusChangeText(target, (PASSIVE_TYPE)(int)passive_type, value, 1.0f);
	}

	public void RequestStatusChangeText(BtlObject target, PASSIVE_SKILL_TYPE passive_type, float value, float rate)
	{
		RequestStatusChangeText(target, (PASSIVE_TYPE)(int)passive_type, value, rate);
	}

	/// <summary>
	/// Free text line (a reward won).
	/// </summary>
	public void SetText(string text)
	{
		AddLine(text);
	}
}
