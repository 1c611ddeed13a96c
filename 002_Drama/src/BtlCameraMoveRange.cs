using UnityEngine;

/// <summary>
/// How far the battle camera may be dragged: it sizes the widget the camera keeps its view in
/// (BtlMain.m_widget) for an ordinary sea or a fort.
/// </summary>
public class BtlCameraMoveRange : MonoBehaviour
{
	public enum Type
	{
		COMMON,
		FORT,
	}

	public UIWidget m_widget;
	public int m_common_width = 1600;
	public int m_common_height = 900;
	public int m_fort_width = 1200;
	public int m_fort_height = 700;

	public Type m_type;

	public void Load(Type type)
	{
		m_type = type;
		UIWidget widget = m_widget;
		if (widget == null && BtlMain.GetBtlMain() != null)
		{
			widget = BtlMain.GetBtlMain().m_widget;
		}
		if (widget == null)
		{
			return;
		}
		if (type == Type.FORT)
		{
			widget.SetDimensions(m_fort_width, m_fort_height);
		}
		else
		{
			widget.SetDimensions(m_common_width, m_common_height);
		}
	}
}
