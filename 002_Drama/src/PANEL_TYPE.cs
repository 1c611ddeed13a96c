/// <summary>
/// The UI layers. Each has a layer parent under the UI root whose Unity layer is the member's name in
/// lower case. UI_SYSTEM, the top layer, is the zero value: UIManager's depth table gives it its depth
/// by the entry that names no type.
/// </summary>
public enum PANEL_TYPE
{
	UI_SYSTEM,
	UI_MAIN,
	UI_DIALOG,
	UI_DRAMA,
}
