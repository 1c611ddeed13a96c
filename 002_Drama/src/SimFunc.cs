/*
 * Static helpers for the simulation screen that read and update ship, hero, soldier and resource
 * state in UserDataManager, combined with master data from BaseDataManager and DataTableManager.
 * Ship HP has two parts: the per-object HP stored on the ship, plus the HP of the level's base
 * objects. Each part has a matching maximum computed at the highest table level. The resource
 * helpers derive the stored amount from the product's full-time stamp, add it to the player's
 * totals, report it through SimCommunication.CollectResource and move the full time forward. The
 * rest check placement limits, hero eligibility and upgrade costs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SimFunc
{
	public static ClShipLevelData GetShipLevelData(int level, int btl_ship_id)
	{
		// 艦のレベル
		ClShipLevelData sld = DataTableManager.GetLevelData<ClShipLevelData>(btl_ship_id, level);
		return sld;
	}
	/// <summary>
	/// Returns null for an unknown id rather than indexing a missing key.
	/// </summary>
	public static SvShipAllData GetShipAllData(long user_ship_id)
	{
		if (UserDataManager.Ships.ContainsKey(user_ship_id) == true)
		{
			return UserDataManager.Ships[user_ship_id];
		}
		return null;
	}
	public static void AddUserShipData(SvShipAllData ship_all_data)
	{
		// Adds the data under its own key, or overwrites an existing entry with that key.
		UserDataManager.Ships[ship_all_data.key] = ship_all_data;
	}
	public static void RemoveUserShipData(long ship_index)
	{
		UserDataManager.Ships.Remove(ship_index);
	}
	/// <summary>
	/// Copies field by field into an existing object; soldiers and objdata are arrays, so both
	/// objects then share the same arrays.
	/// </summary>
	public static void CloneShipAllData(SvShipAllData from, SvShipAllData to)
	{
		to.key = from.key;
		to.pos_x = from.pos_x;
		to.pos_y = from.pos_y;
		to.is_building = from.is_building;
		to.level = from.level;
		to.ship_id = from.ship_id;
		to.soldiers = from.soldiers;
		to.objdata = from.objdata;
		to.last_build_start_time = from.last_build_start_time;
		to.last_build_end_time = from.last_build_end_time;
	}
	public static SvShipObjectOne GetShipObjectOneData(long user_ship_object_id)
	{
		if (UserDataManager.ShipObjs.ContainsKey(user_ship_object_id) == true)
		{
			return UserDataManager.ShipObjs[user_ship_object_id];
		}
		return null;
	}
	/// <summary>
	/// Current HP is the object HP stored on the ship plus base-object HP at the ship's level; for
	/// example, objects 120 + 80 with base 300 gives 500.
	/// </summary>
	public static int GetShipHP(SvShipAllData sad)
	{
		int hp = 0;
		hp += GetHpAdd(sad);
		
		ClShipLevelData sld = DataTableManager.GetLevelData<ClShipLevelData>(sad.ship_id, sad.level);
		hp += GetHpBase(sld, sad.level);

		return hp;
	}
	public static int GetShipHPMax(SvShipAllData sad)
	{
		return GetShipHPMax(sad.ship_id);
	}
	/// <summary>
	/// Maximum HP ignores the current level and objects: it is the best object per slot at its top
	/// level plus the base objects at the top ship level.
	/// </summary>
	public static int GetShipHPMax(int ship_id)
	{
		int hp = 0;
		hp += GetHpAddMax(ship_id);
		hp += GetHpBaseMax(ship_id);
		return hp;
	}
	public static int GetHpAdd(SvShipAllData sad)
	{
		int hp = 0;
		// A ship with no object array contributes 0.
		if(sad.objdata != null)
		{

			for (int i = 0; i < sad.objdata.Length; i++)
			{
				hp += sad.objdata[i].hp;
			}

		}
		return hp;
	}
	/// <summary>
	/// For each slot, scans the levels from the first and takes the first nonzero object id,
	/// counting its HP at its last table level. For example, a slot listed as 0, 0, 12 across three
	/// levels adds object 12's top-level HP once.
	/// </summary>
	public static int GetHpAddMax(int ship_id)
	{
		SvShipData SD = BaseDataManager.GetSvShipData(ship_id);
		// この艦の設計位置数を取得→最大艦艇設計数だと○、少なくともグーだと×
		int ObjCountMax = SD.level[0].obj_list.Length;

		int hp = 0;
		for(int i=0; i < ObjCountMax; ++i)
		{
			// この位置にある艦設計数を全て視て回る。
			for(int j=0; j < SD.level.Length; ++j)
			{
				int Obj = SD.level[j].obj_list[i];
				if(Obj != 0)
				{
					// この部位に指定した艦設計を取得し、最大強化値時の性能を取る
					SvShipObjectData obj_data = BaseDataManager.GetSvShipObjectData(Obj);
					// The array length is used as the top level number.
					int max_level = obj_data.level.Length;
					int tmp_hp = GetShipObjectHP(Obj, max_level);
					hp += tmp_hp;
					// Stops at the first nonzero entry so each slot is counted at most once.
					break;
				}
			}
		}
		
		return hp;
	}
	public static int GetHpBase(ClShipLevelData sld, int level)
	{
		int hp = 0;
		for (int i = 0; i < sld.base_obj.Length; i++)
		{
			int xxx = GetShipObjectHP(sld.base_obj[i], level);
			hp += xxx;
		}
		return hp;
	}
	/// <summary>
	/// Same sum as GetHpBase, but every base object is read at level + 1.
	/// </summary>
	public static int GetHpBaseNext(ClShipLevelData sld, int level)
	{
		int hp = 0;
		for (int i = 0; i < sld.base_obj.Length; i++)
		{
			int xxx = GetShipObjectHP(sld.base_obj[i], (level + 1));
			hp += xxx;
		}
		return hp;
	}
	public static int GetHpBaseMax(int ship_id)
	{
		SvShipData SD = BaseDataManager.GetSvShipData(ship_id);
		// The ship's level count is used as its top level.
		int max_level = SD.level.Length;
		ClShipLevelData sld = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, max_level);
		int hp = 0;
		for (int i = 0; i < sld.base_obj.Length; i++)
		{
			int xxx = GetShipObjectHP(sld.base_obj[i], max_level);
			hp += xxx;
		}
		return hp;
	}
	public static int GetShipObjectHP(int obj_id, int level)
	{
		int hp = 0;
		// 艦パーツのレベル
		SvShipObjectLevelData sold = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
		// Missing level data, such as a level past the end of the table, counts as 0 HP.
		if (sold != null)
		{
			hp = sold.hp;
		}
		return hp;
	}
	public static int GetShipObjectATK(int obj_id_str, int level)
	{
		SvShipObjectLevelData sold = BaseDataManager.GetSvShipObjectLevelData(obj_id_str, level);
		return sold.atk;
	}
	public static ClShipObjectLevelData GetShipObjectLevelData(int obj_id_str, int level)
	{
		ClShipObjectLevelData cl_ship_object_level_data = DataTableManager.GetLevelData<ClShipObjectLevelData>(obj_id_str, level);
		return cl_ship_object_level_data;
	}
	public static SvSoldierTeamObj GetSoldierTeamObj(long user_hero_id)
	{
		if (UserDataManager.Soldiers.ContainsKey(user_hero_id) == true)
		{
			return (UserDataManager.Soldiers[user_hero_id]);
		}
		return null;
	}
	public static SvUserHeroData GetSvUserHeroData(long user_hero_id)
	{
		if (UserDataManager.Heroes.ContainsKey(user_hero_id) == true)
		{
			return UserDataManager.Heroes[user_hero_id];
		}
		return null;
	}
	/// <summary>
	/// Only the first soldier team's hero counts; returns null when the ship, its teams or that
	/// hero are missing.
	/// </summary>
	public static SvUserHeroData GetShipHeroData(long user_ship_id)
	{
		if (UserDataManager.Ships.ContainsKey(user_ship_id) && 
		    UserDataManager.Ships[user_ship_id].soldiers != null &&
		    UserDataManager.Ships[user_ship_id].soldiers.Length > 0 &&
		    UserDataManager.Ships[user_ship_id].soldiers[0].hero != null
			)
		{
			return UserDataManager.Ships[user_ship_id].soldiers[0].hero;
		}
		return null;
	}
	/// <summary>
	/// Chooses the template by size, then formats it with {0} days, {1} hours, {2} minutes and {3}
	/// seconds. For example, 3725 falls in the hour band and supplies 0, 1, 2 and 5.
	/// </summary>
	public static string GetTimeString(int time)
	{
		string str_time = string.Empty;
		if (time < 60)
		{
			// 秒
			str_time = Localization.Get("UPGRADE_REMAIN_SEC");
		}
		else if (time < 60 * 60)
		{
			// 分
			str_time = Localization.Get("UPGRADE_REMAIN_MIN");
		}
		else if (time < 60 * 60 * 24)
		{
			// 時間
			str_time = Localization.Get("UPGRADE_REMAIN_HOUR");
		}
		else
		{
			// 日
			str_time = Localization.Get("UPGRADE_REMAIN_DAY");
		}

		System.TimeSpan t = System.TimeSpan.FromSeconds(time);

		object[] param = { t.Days, t.Hours, t.Minutes, t.Seconds};

		return string.Format(str_time, param);
	}
	/// <summary>
	/// Recomputes the stored amount from max_time, the moment the store is full: the cap minus what
	/// the remaining hours would still add. For example, cap 1000 at 100 per hour with 3 hours left
	/// gives 700. A max_time already passed gives a larger figure, which is capped to 1000.
	/// </summary>
	public static int UpdateUserResource(int resource_type)
	{
		if(UserDataManager.Products.ContainsKey(resource_type) == false)
		{
			return 0;
		}
		SvProductAllData product_all_data = UserDataManager.Products[resource_type];
		System.DateTime now = TimeUtil.Now;

		DateTime next_max_time = TimeUtil.GetDateTime(product_all_data.max_time);

		TimeSpan span = next_max_time - now;
		double per_hour = product_all_data.per_hour;
		// For types 3 and 4 the stored rate is divided by 100, matching the same step in
		// CorrectUserResource.
		if(resource_type == 3 || resource_type == 4)
		{
			per_hour = per_hour/100.0f;
		}

		int full_value = (int)(product_all_data.max - span.TotalHours * per_hour);
		if(full_value > product_all_data.max)
		{
			full_value = product_all_data.max;
		}
		// The stored value keeps the computed amount even when the threshold below makes the
		// method return 0.
		product_all_data.value = full_value;

		// いえんからはここより少なければ悔しくないよってのを出す
		if(resource_type == 3 || resource_type == 4)
		{
			return full_value;
		}
		
		// The threshold is one twelfth of the hourly rate, or the cap when that rounds to 0 or
		// exceeds it. For example, 100 per hour gives 8, so an amount of 7 returns 0.
		int regret_count = (int)(per_hour/12.0f);
		if (regret_count == 0 || regret_count > product_all_data.max)
		{
			regret_count = product_all_data.max;
		}
		
		if (full_value < regret_count)
		{
			full_value = 0;
		}
		
		return full_value;
	}
	/// <summary>
	/// Moves the stored amount into the player's totals, clipped for gold and food to the room
	/// left. For example, gold 900 of 1000 with 300 stored adds 100 and leaves 200 stored.
	/// </summary>
	public static int CorrectUserResource(int resource_type, int campaign_multiply)
	{
		if(UserDataManager.Products.ContainsKey(resource_type) == false)
		{
			return 0;
		}
		SvProductAllData product_all_data = UserDataManager.Products[resource_type];
		int value = product_all_data.value;
		
		switch (resource_type)
		{
		case 1:
			//->　202 空母収集処理関連.xlsx
			// 収集可能分 > 収集可能 最大分 - 金の現状数 の時は収集可能分  = 収集可能最大分 - 金の現状数
			
			// ゴールドの場合は、ここでオーバーしているか判定し、収集可能分を調整する
			if (UserDataManager.Param.gold + product_all_data.value > UserDataManager.Param.gold_max)
			{
				value = UserDataManager.Param.gold_max - UserDataManager.Param.gold;	
			}
			
			UserDataManager.Param.gold += value;
			SeManager.PlaySE("SIM_01");//共通1.5「ゴールド獲得音（ゴールド数加算時）
			break;
		case 2:			
			//->　202 空母収集処理関連.xlsx
			// 収集可能分 > 収集可能 最大分 - 食料の現状数 の時は収集可能分  = 収集可能最大分 - 食料の現状数
			
			// 食料の場合は、ここでオーバーしているか判定し、収集可能分を調整する
			if (UserDataManager.Param.food + product_all_data.value > UserDataManager.Param.food_max)
			{
				value = UserDataManager.Param.food_max - UserDataManager.Param.food;
			}
			
			UserDataManager.Param.food += value;
			SeManager.PlaySE("SIM_02");//共通1.6「食料獲得音（食料数加算時）」
			break;
		case 3:
			SeManager.PlayUseGem();
			// Types 3 and 4 add to both counters without any cap.
			UserDataManager.Cp.cp_free += value;
			UserDataManager.Cp.cp_total += value;
			break;
		case 4:
			SeManager.PlayUseGem();
			UserDataManager.Cp.cp_free += value;
			UserDataManager.Cp.cp_total += value;
			break;
		}
		// When nothing is collected, the stored value, the server and max_time are all left
		// unchanged.
		if (0 == value)
		{
			return 0;
		}
		product_all_data.value -= value;
		// The campaign multiplier scales only the reported and returned amount; the local totals
		// above were raised by the unmultiplied value.
		value *= campaign_multiply;

		// サーバーに回収した量を通知
		SimCommunication sim_com = SimMain.GetSimMain().m_sim_com;
		sim_com.CollectResource(product_all_data.user_product_id, value);
		
		DateTime now = TimeUtil.Now;
		
		double per_hour = product_all_data.per_hour;
		if(resource_type == 3 || resource_type == 4)
		{
			per_hour = per_hour/100.0f;
		}
		
		// The next full time is set to the remaining fill-up from now, counting any value left
		// behind, e.g. cap 1000 at 100/h with 200 left is 8 hours.
		now = now.AddHours((product_all_data.max - product_all_data.value)/per_hour);
		
		// The new full time is stored as whole milliseconds counted from 1970-01-01 09:00.
		DateTime target = new DateTime(1970, 1, 1, 0, 0, 0);
		
		product_all_data.max_time = (long)(now - target.AddHours(9.0f)).TotalMilliseconds;

		return value;
	}
	public static string GetResourcesStr(int amount)
	{
		// Groups thousands with the current culture's separator and shows no decimals; for
		// example, 1234567 becomes 1,234,567 under a comma-grouping culture.
		return string.Format("{0:#,0}", amount);
	}

	public static bool IsPossibleHeroSetShip(long user_hero_id, long user_ship_id)
	{
		// Resolves master ids from the user's hero and ship; both user ids must be present in
		// UserDataManager.
		int hero_id = UserDataManager.Heroes[user_hero_id].hero_id;
		int ship_id = UserDataManager.Ships[user_ship_id].ship_id;
		return IsPossibleHeroSetShip(hero_id, ship_id);
	}

	public static bool IsPossibleHeroSetShip(int hero_id, int ship_id)
	{
		ClHeroData cl_hero_data = DataTableManager.GetData<ClHeroData>(hero_id);
		ClShipData cl_ship_data = DataTableManager.GetData<ClShipData>(ship_id);
		return IsPossibleHeroSetShip(cl_hero_data, cl_ship_data);
	}
	/// <summary>
	/// Only the ship's type decides the result: gold and food resource ships take no hero.
	/// </summary>
	public static bool IsPossibleHeroSetShip(ClHeroData cl_hero_data, ClShipData cl_ship_data)
	{
		BTL_SHIP_TYPE[] type_list = CantSetShipList();
		foreach (BTL_SHIP_TYPE type in type_list)
		{
			if (cl_ship_data.ship_type == type)
			{
				return false;
			}
		}
		return true;
	}
	public static BTL_SHIP_TYPE[] CantSetShipList()
	{
		BTL_SHIP_TYPE[] type_list = {
			BTL_SHIP_TYPE.RESOURCE_GOLD,
			BTL_SHIP_TYPE.RESOURCE_FOOD,
		};
		return type_list;
	}

	/// <summary>
	/// True once the placed-ship count has reached the SHIP_PLACEMENT_MAX define. The count
	/// includes only placement_id 1 and skips mother and resource ships. Ships of uncounted types,
	/// or a missing SimMain, give false.
	/// </summary>
	public static bool IsOverSimShipCount(long user_ship_id)
	{
		if (SimMain.GetSimMain() == null)
		{
			return false;
		}

		//配置できる艦数
		SvShipAllData ship_all_data = UserDataManager.Ships[user_ship_id];
		ClShipData data = DataTableManager.GetData<ClShipData>(ship_all_data.ship_id);
		if (NotCountedPlacementShipList().Contains(data.ship_type) == true)
		{
			// 配置対象に含まれない艦
			return false;
		}

		int count = GetPlacementShipCount();
		return count >= BaseDataManager.GetDefineData(DefineDataType.SHIP_PLACEMENT_MAX);
	}

	public static int GetPlacementShipCount()
	{
		int count = 0;
		foreach (SvShipAllData ship_all_data in UserDataManager.Ships.Values)
		{
			if (ship_all_data.placement_id == 1)
			{
				ClShipData data = DataTableManager.GetData<ClShipData>(ship_all_data.ship_id);
				if (!NotCountedPlacementShipList().Contains(data.ship_type))
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Builds a new list on every call, so changes to it do not affect later calls.
	/// </summary>
	public static List<BTL_SHIP_TYPE> NotCountedPlacementShipList()
	{
		List<BTL_SHIP_TYPE> list = new List<BTL_SHIP_TYPE>();
		list.Add(BTL_SHIP_TYPE.MOTHER);
		list.Add(BTL_SHIP_TYPE.RESOURCE_GOLD);
		list.Add(BTL_SHIP_TYPE.RESOURCE_FOOD);
		return list;
	}

	/// <summary>
	/// Flattens every ship's soldier teams into one list, skipping ships without teams.
	/// </summary>
	public static List<SvSoldierTeamObj> GetBordingTeamList()
	{
		List<SvSoldierTeamObj> soldiers = new List<SvSoldierTeamObj>();
		foreach (SvShipAllData ship_all_data in UserDataManager.Ships.Values)
		{
			if (ship_all_data.soldiers != null)
			{
				foreach (SvSoldierTeamObj so in ship_all_data.soldiers)
				{
					soldiers.Add(so);
				}
			}
		}
		return soldiers;
	}

	/// <summary>
	/// Shows the gold cost of the next level; a negative cost gives an empty string, while 0 is
	/// still shown.
	/// </summary>
	public static string ShipUpgradeCostTagText(int ship_id, int now_level)
	{
		SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);

		string cost = string.Empty;

		string str;

		str = Localization.Get("SHIP_UPGRADE_COST_GOLD");
		if (ship_level_data.gold >= 0)
		{
			cost += string.Format(str, GetResourcesStr(ship_level_data.gold));
		}
		
		return cost;

	}

	/// <summary>
	/// Missing next-level data counts as no cost, so the check passes.
	/// </summary>
	public static bool IsHaveEnoughGold(int ship_id, int now_level)
	{
		SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);

		int required_num = (ship_level_data == null) ? 0 : ship_level_data.gold;

		return (UserDataManager.Param.gold >= required_num);
	}

	public const string LESS_RESOURCE_COL_CODE = "[FF0000]";
	/// <summary>
	/// Wraps the text in the red colour code and the closing [-] tag.
	/// </summary>
	public static void ColloringResourceText(ref string text)
	{
		text = LESS_RESOURCE_COL_CODE + text + "[-]";
	}

	public static string ShipUpgradeDrawingCostTagText(int ship_id, int now_level)
	{
		return "<icon=font_item_draught_icon_20>" + ShipUpgradeDrawingCostText(ship_id, now_level);
	}

	/// <summary>
	/// Formats the owned and required drawings for the next level as owned/required, for example
	/// 3/10; a missing item counts as 0 owned.
	/// </summary>
	public static string ShipUpgradeDrawingCostText(int ship_id, int now_level)
	{
		SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);

		SvItemData item_data = UserDataManager.GetItemData(17, ship_id);

		int num = (item_data == null) ? 0 : item_data.num;

		return SimFunc.GetResourcesStr(num) + "/" + SimFunc.GetResourcesStr(ship_level_data.req_drawings);
	}

	/// <summary>
	/// Missing level data means 0 required and a missing item means 0 owned, so a ship with no next
	/// level passes.
	/// </summary>
	public static bool IsHaveEnoughDrawing(int ship_id, int now_level)
	{
		SvShipLevelData ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);

		int required_num = (ship_level_data == null) ? 0 : ship_level_data.req_drawings;
		
		SvItemData item_data = UserDataManager.GetItemData(17, ship_id);
 
		int hav_num = (item_data == null) ? 0 : item_data.num;

		return (hav_num >= required_num);
	}
}
