/// <summary>
/// The UI layers, bottom to top. Each has a layer parent under the UI root whose Unity layer is the
/// member's name in lower case.
/// </summary>
public enum PANEL_TYPE
{
	UI_MAIN,
	UI_DIALOG,
	UI_DRAMA,
	UI_SYSTEM,
}
