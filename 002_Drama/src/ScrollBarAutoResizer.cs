/*
 * Sizes a scroll bar's foreground and background widgets to the length of the scroll view panel's
 * clip, less configured margins. On Awake it reads the scroll view on the same object and picks
 * its horizontal or vertical bar to match its movement axis. The second overload lets a caller
 * pass a different bar. The resize runs once at once and is also added to the bar's onChange list,
 * so it runs again each time the bar's value changes; any other movement mode only logs a warning.
 */
using UnityEngine;

[RequireComponent(typeof(UIScrollView))]
public class ScrollBarAutoResizer : MonoBehaviour {
	/// <summary>
	/// Subtracted from the clip length for both widgets; the next two fields are taken off further,
	/// each for its own widget.
	/// </summary>
	[SerializeField] int		m_space_pixel_size;
	[SerializeField] int		m_foreground_space_pixel_size;
	[SerializeField] int		m_background_space_pixel_size;

	void Awake()
	{
		UIScrollView scroll_view = GetComponent<UIScrollView>();
		SetResizeEvent(scroll_view);
	}

	public void SetResizeEvent(UIScrollView scroll_view)
	{
		if(!scroll_view)
			return;

		switch(scroll_view.movement)
		{
		case UIScrollView.Movement.Horizontal:	SetResizeEvent_Horizontal	(scroll_view.panel, scroll_view.horizontalScrollBar);	break;
		case UIScrollView.Movement.Vertical:	SetResizeEvent_Vertical		(scroll_view.panel, scroll_view.verticalScrollBar);		break;
		default: Debug.LogWarning("UIScrollView.movement が Horizontal と Vertical 以外対応していません.");	break;
		}
	}

	public void SetResizeEvent(UIScrollView scroll_view, UIProgressBar scroll_bar)
	{
		if(!scroll_view)
			return;

		switch(scroll_view.movement)
		{
		case UIScrollView.Movement.Horizontal:	SetResizeEvent_Horizontal	(scroll_view.panel, scroll_bar);	break;
		case UIScrollView.Movement.Vertical:	SetResizeEvent_Vertical		(scroll_view.panel, scroll_bar);	break;
		default: Debug.LogWarning("UIScrollView.movement が Horizontal と Vertical 以外対応していません.");	break;
		}
	}

	public void SetResizeEvent_Horizontal(UIPanel panel, UIProgressBar scroll_bar)
	{
		if(scroll_bar != null)
		{
			// panel は UIScrollView.panel で.
			EventDelegate.Callback ed = delegate(){
				// Example: a clip width of 500.7 floors to 500; with m_space_pixel_size 20 and
				// m_foreground_space_pixel_size 10, pixel_width is 480 and the foreground width is
				// 470.
				int pixel_width = Mathf.FloorToInt(panel.baseClipRegion.z) - m_space_pixel_size;

				scroll_bar.foregroundWidget.width = (pixel_width - m_foreground_space_pixel_size);
				scroll_bar.backgroundWidget.width = (pixel_width - m_background_space_pixel_size);
			};

			// onChange can be null, and EventDelegate.Add needs a list to add the callback to.
			if(scroll_bar.onChange == null)
				scroll_bar.onChange = new System.Collections.Generic.List<EventDelegate>();

			EventDelegate.Add(scroll_bar.onChange, ed);
			// Invoking the callback right away applies the sizes now, instead of waiting for the
			// first change of value.
			ed.Invoke();
		}
	}

	public void SetResizeEvent_Vertical(UIPanel panel, UIProgressBar scroll_bar)
	{
		if(scroll_bar != null)
		{
			// panel は UIScrollView.panel で.
			EventDelegate.Callback ed = delegate(){
				int pixel_height = Mathf.FloorToInt(panel.baseClipRegion.w) - m_space_pixel_size;

				scroll_bar.foregroundWidget.height = (pixel_height - m_foreground_space_pixel_size);
				scroll_bar.backgroundWidget.height = (pixel_height - m_background_space_pixel_size);
			};

			if(scroll_bar.onChange == null)
				scroll_bar.onChange = new System.Collections.Generic.List<EventDelegate>();

			EventDelegate.Add(scroll_bar.onChange, ed);
			ed.Invoke();
		}
	}
}
