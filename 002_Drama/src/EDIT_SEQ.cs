/// <summary>
/// Steps of the formation editor scene (EditMain), in the order it goes through them: wait for the
/// data choice, load the tables, fetch the soldier formations, build the scene, initialise, then
/// run; RELOAD re-reads the tables and returns to PLAY.
/// </summary>
public enum EDIT_SEQ
{
	NONE,
	LOAD_TBL,
	LOAD_SOLDIER_DATA,
	LOAD,
	INIT,
	PLAY,
	RELEASE,
	RELOAD,
}
