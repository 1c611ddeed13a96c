/// <summary>
/// What the fleet on the island is doing; each mode but NONE has its FleetSet_* controller.
/// </summary>
public enum FormationSetMode
{
	NONE,
	SELECT_SHIP,
	MOVE_SHIP,
	BUILD_TEMP,
	DRAG_BUILD,
	MOVE_TEMP,
	DOCK_OUT,
	DRAG_DOCK_OUT,
}
