/// <summary>
/// Kind of battle started (BtlStartData.battle_id); 0 is a quest battle, which is the only one that
/// offers a friend request.
/// </summary>
public enum BATTLE_ID
{
	QUEST = 0,
	PVP,
	EXPEDITION,
	TEST,
}
