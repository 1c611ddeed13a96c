/// <summary>
/// What a group of gesture listeners is for; the value is the group's index in
/// FingerGestureHandler.Events.
/// </summary>
public enum GestureEventCategory
{
	CAMERA_PINCH = (int)FingerGestureHandler.Evt.Pinch,
}
