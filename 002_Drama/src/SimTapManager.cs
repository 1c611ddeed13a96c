using UnityEngine;

/// <summary>
/// The island's touch hub, on the camera object: the camera passes taps, presses and drags that
/// hit no UI to whichever handlers the current mode has set here.
/// </summary>
public class SimTapManager : MonoBehaviour
{
	public delegate void OnTapDelegate(Vector2 tap_pos);
	public delegate void OnDragMoveDelegate(Vector2 drag_pos, Vector2 delta);
	public delegate void OnDragEndDelegate(Vector2 end_pos);
	public delegate void OnLongPressDelegate(Vector2 pos);
	public delegate void OnPressDelegate(int fingerIndex, Vector2 fingerPos);
	public delegate void OnReleaseDelegate(int fingerIndex, Vector2 fingerPos);

	public OnTapDelegate		onTapEvent;
	public OnDragMoveDelegate	onDragMoveEvent;
	public OnDragEndDelegate	onDragEndEvent;
	public OnLongPressDelegate	onLongPressEvent;
	public OnPressDelegate		onPressEvent;
	public OnReleaseDelegate	onReleaseEvent;
}
