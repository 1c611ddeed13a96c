/// <summary>
/// The player's whole state as the server sends it with each reply: ships, heroes and crews,
/// quests, areas, resources, landmarks, items, friends, campaigns.
/// </summary>
public class UserData
{
	public SvShipAllData[] ships;
	public SvQuestAllData[] quests;
	public SvSoldierTeamObj[] soldiers;
	public SvShipObjectOne[] shipObjs;
	public SvUserParam param;
	public int[] areas;
	public SvProductAllData[] products;
	public SvUnlockData[] unlocks;
	public SvLandmarkAllData[] landmarks;
	public SvItemData[] items;
	public SvFriendProfileData[] friends;
	public SvFriendSummaryData friend;
	public int new_badge_flags;
	public SvUserCP cp;
	public SvExpedition expedition;
	public SvCampaignData[] campaign;
}
