/*
 * Switches a group of NGUI widgets between an enabled and a disabled look by recoloring each
 * widget and turning a collider on or off. SetActive records the requested state in m_Masked. If
 * the object is inactive in the hierarchy, it stops there, and OnEnable replays the recorded state
 * when the object next becomes active. Widgets whose widget is null are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Velrenia/Common/NGUIWidgetSwitch")]
public class NGUIWidgetSwitch : MonoBehaviour 
{
	private enum Masked {
		None,
		On,
		Off,
	}

	[System.Serializable]
	public class ColoredWidget
	{
		[SerializeField]
		private UIWidget	_widget;
		[SerializeField]
		private Color		_enabledColor;
		[SerializeField]
		private Color		_disabledColor;

		public UIWidget widget {
			get { return _widget; }
			set {
				if (_widget != value)
				{
					// Only the first assignment, from null, seeds the colors. The enabled color
					// becomes the widget's current color, and the disabled color scales RGB to a
					// quarter while keeping alpha; for example, (1, 0.8, 0.4) becomes (0.25, 0.2,
					// 0.1).
					if (_widget == null)
					{
						enabledColor = value.color;
						Color color = value.color;
						color.r *= 0.25f;
						color.g *= 0.25f;
						color.b *= 0.25f;
						disabledColor = color;
					}
					_widget = value;
				}
			}
		}
		public Color enabledColor {
			get { return _enabledColor; }
			set { _enabledColor = value; }
		}
		public Color disabledColor {
			get { return _disabledColor; }
			set { _disabledColor = value; }
		}
	}

	[SerializeField]
	List<ColoredWidget>	m_Widgets;
	[SerializeField]
	BoxCollider			m_Collider;

	Masked m_Masked = Masked.None;

	public List<ColoredWidget> Widgets{
		get{ return m_Widgets; }
		set{ m_Widgets = value; }
	}

	public BoxCollider Collider{
		get{ return m_Collider; }
		set{ m_Collider = value; }
	}

	void OnEnable()
	{
		if (m_Masked == Masked.On) {
			SetActive (false);
		}
		else if (m_Masked == Masked.Off) {
			SetActive (true);
		}
	}

	void OnDisable()
	{

	}

	public void SetActive(bool tf)
	{
		if (tf) {
			m_Masked = Masked.Off;
		} else {
			m_Masked = Masked.On;
		}

		if( !gameObject.activeInHierarchy )
		{	//非アクティブ状態でSetActiveをコールしにいった場合は
			//レイアウトを完了させるためにOnEnableの処理を呼んでもらう必要がある
			//なので、OnEnableの際に処理を行うようにする
			return;
		}

		if( tf )
		{
			foreach (ColoredWidget cw in m_Widgets)
			{
				if( cw.widget == null ) continue;
				cw.widget.color = cw.enabledColor;
			}
			if (m_Collider != null) {
				m_Collider.enabled = true;
				
				// Sets the button's default color to the enabled color of the first widget whose
				// GameObject is its tween target. This makes its color tween return to that color.
				UIButtonColor buttonColor = m_Collider.GetComponent<UIButtonColor>();
				if (buttonColor != null) {
					foreach (ColoredWidget cw in m_Widgets) {
						if( cw.widget == null ) continue;
						if (buttonColor.tweenTarget != cw.widget.gameObject) {
							continue;
						}

						buttonColor.defaultColor = cw.enabledColor;
						break;
					}
				}	
			}
		}
		else
		{
			foreach (ColoredWidget cw in m_Widgets)
			{
				if( cw.widget == null ) continue;
				cw.widget.color = cw.disabledColor;
			}

			if( m_Collider != null )
			{
				m_Collider.enabled = false;
			}
		}
	}
}
