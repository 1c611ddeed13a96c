/// <summary>
/// Step of BtlMain. The order is load-bearing: ships move from STANDBY on, and a PvP start runs
/// only while the mode is at or before QUEST_BATTLE_WAIT.
/// </summary>
public enum BATTLE_MODE
{
	NONE,
	LOAD_TBL,
	LOAD_ASSET_BUNDLE,
	LOAD,
	INIT,
	STANDBY,
	PVP_SELECT_ENEMY,
	PVP_BATTLE_WAIT,
	QUEST_BATTLE_INTRO,
	QUEST_BATTLE_WAIT,
	BATTLE,
	PRODUCT,
	RESULT,
	FRIEND_REQUEST,
	NEXT_SCENE,
}
