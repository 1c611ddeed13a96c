/*
 * Holds the user's server data in one container. It has dictionaries keyed by ID for ships,
 * quests, soldier teams, ship objects, areas, products, landmarks and friends, and two-level
 * dictionaries for unlocks and items. Parameters, CP and expedition are single objects, and
 * campaigns are a list. Every field starts as an empty collection or a new object, so none is null
 * until something assigns null.
 */
using System.Collections.Generic;
using MessagePack;
using UnityEngine;
using CallbackDefine;
using dbSerializer;

public class UserDataDictionary
{
	public Dictionary<long, SvShipAllData>				ships			= new Dictionary<long, SvShipAllData>();
	public Dictionary<int, SvQuestAllData>				quests			= new Dictionary<int, SvQuestAllData>();
	public Dictionary<long, SvSoldierTeamObj>			soldiers		= new Dictionary<long, SvSoldierTeamObj>();
	public Dictionary<long, SvShipObjectOne>			shipObjs		= new Dictionary<long, SvShipObjectOne>();
	public SvUserParam									param			= new SvUserParam();
	public SvUserCP										cp				= new SvUserCP();
	public Dictionary<int, bool>								areas			= new Dictionary<int, bool>();
	/// <summary>
	/// Looked up by outer key, then by inner key.
	/// </summary>
	public Dictionary<int, Dictionary<int,SvUnlockData>>		unlocks			= new Dictionary<int, Dictionary<int,SvUnlockData>>();
	public Dictionary<int, Dictionary<int,SvItemData>>		    items			= new Dictionary<int, Dictionary<int, SvItemData>>();
	public Dictionary<int, SvProductAllData>					products		= new Dictionary<int, SvProductAllData>();
	public Dictionary<long, SvLandmarkAllData>				landmarks		= new Dictionary<long, SvLandmarkAllData>();
	public Dictionary<int, SvFriendProfileData>				friends			= new Dictionary<int, SvFriendProfileData>();
	public SvExpedition                                         expedition      = new SvExpedition();
	public List<SvCampaignData> campaign = new List<SvCampaignData>();	//гӮӯгғЈгғігғҡгғјгғізҷәеӢ•дёӯгҒ®гғЎгғғгӮ»гғјгӮёгҒҢеҝ…иҰҒгҒӘгҒЁгҒҚ
}
