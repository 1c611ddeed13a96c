using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Target searches of the battle over every character and ship facility of both sides: the best
/// object for a weapon or unit (GetDistAngleBtlObject), who an attack hit may strike (HIT_TGT
/// names through CalcSearchParam / IsTarget), the targets of a flying shot (FLY_TGT_TYPE) and of a
/// passive effect (PASSIVE_TGT). The target names are read word by word: a side (TEKI, MIKATA,
/// MIKATA_OTHER, MY_SHIP, JIBUN, ALL), a kind (CHARA, SHIPOBJ, FLY, UNIT) and a colour.
/// </summary>
public static class BtlTargetSearch
{
	/// <summary>
	/// Who may be struck: sides, kinds, colour and whether flyers are reached.
	/// </summary>
	public struct SearchParam
	{
		public bool none;			// nobody
		public bool teki;			// the other side
		public bool mikata;			// the attacker's side
		public bool except_self;	// not the attacker itself
		public bool chara;			// characters
		public bool ship_obj;		// ship facilities
		public bool only_fly;		// flying characters only
		public bool only_unit;		// walking characters only
		public ColorTypeDef color;	// NONE = any colour
		public bool fly_hit;		// flyers can be struck
	}

	public static SearchParam s_work_search_param;

	private static BtlObject[] s_btl_object_all = new BtlObject[0];
	private static readonly List<BtlObject> s_work_list = new List<BtlObject>();

	//==========================================================================
	// object list

	/// <summary>
	/// Collects every character and ship facility of both players (call after they have loaded).
	/// </summary>
	public static void CreateBtlObjectAllList(int total_count)
	{
		List<BtlObject> list = new List<BtlObject>(total_count);
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main != null && btl_main.m_player != null)
		{
			foreach (BtlPlayer player in btl_main.m_player)
			{
				if (player == null) { continue; }
				player.AddBtlObjects(list);
			}
		}
		s_btl_object_all = list.ToArray();
	}

	public static BtlObject[] GetBtlObjectAllList()
	{
		return s_btl_object_all;
	}

	//==========================================================================
	// names

	private static void ParseName(string name, out string side, out string kind, out ColorTypeDef color)
	{
		side = string.Empty;
		kind = string.Empty;
		color = ColorTypeDef.NONE;
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		foreach (string c in new string[] { "GREEN", "BLUE", "RED", "WHITE" })
		{
			if (name.EndsWith("_" + c) || name == c)
			{
				color = (ColorTypeDef)System.Enum.Parse(typeof(ColorTypeDef), c);
				name = name.Length > c.Length ? name.Substring(0, name.Length - c.Length - 1) : string.Empty;
				break;
			}
		}
		foreach (string k in new string[] { "CHARA", "SHIPOBJ", "FLY", "UNIT" })
		{
			if (name.EndsWith("_" + k) || name == k)
			{
				kind = k;
				name = name.Length > k.Length ? name.Substring(0, name.Length - k.Length - 1) : string.Empty;
				break;
			}
		}
		side = name;
	}

	private static void SetSide(ref SearchParam p, string side)
	{
		switch (side)
		{
		case "TEKI": p.teki = true; break;
		case "MIKATA": p.mikata = true; break;
		case "MIKATA_OTHER": p.mikata = true; p.except_self = true; break;
		case "ALL":
		case "": p.teki = true; p.mikata = true; break;
		default: p.none = true; break;
		}
	}

	private static void SetKind(ref SearchParam p, string kind)
	{
		p.chara = kind == string.Empty || kind == "CHARA" || kind == "FLY" || kind == "UNIT";
		p.ship_obj = kind == string.Empty || kind == "SHIPOBJ";
		p.only_fly = kind == "FLY";
		p.only_unit = kind == "UNIT";
	}

	/// <summary>
	/// Reads a HIT_TGT name into p; fly_hit 1 lets the hit reach flyers.
	/// </summary>
	public static void CalcSearchParam(ref SearchParam p, string hit_tgt_str, int fly_hit)
	{
		p = new SearchParam();
		if (string.IsNullOrEmpty(hit_tgt_str) || hit_tgt_str == "NONE")
		{
			p.none = true;
			return;
		}
		string side, kind;
		ColorTypeDef color;
		ParseName(hit_tgt_str, out side, out kind, out color);
		SetSide(ref p, side);
		SetKind(ref p, kind);
		p.color = color;
		p.fly_hit = fly_hit != 0 || kind == "FLY";
	}

	/// <summary>
	/// Whether tgt_obj is one p allows atk_obj to strike (it must be alive and fightable).
	/// </summary>
	public static bool IsTarget(SearchParam p, BtlObject atk_obj, BtlObject tgt_obj)
	{
		if (p.none || tgt_obj == null || atk_obj == null)
		{
			return false;
		}
		if (!tgt_obj.IsLive() || !tgt_obj.IsAttackActionOK())
		{
			return false;
		}
		if (p.except_self && tgt_obj == atk_obj)
		{
			return false;
		}
		bool same_side = tgt_obj.m_pl_idx == atk_obj.m_pl_idx;
		if (same_side ? !p.mikata : !p.teki)
		{
			return false;
		}
		if (!IsKind(tgt_obj, p.chara, p.ship_obj, p.only_fly, p.only_unit))
		{
			return false;
		}
		if (tgt_obj.IsFly() && !p.fly_hit && !atk_obj.IsFly())
		{
			return false;
		}
		return IsColor(tgt_obj, p.color);
	}

	private static bool IsKind(BtlObject obj, bool chara, bool ship_obj, bool only_fly, bool only_unit)
	{
		switch (obj.m_obj_type)
		{
		case BTL_OBJ_TYPE.CHARA:
			if (!chara) { return false; }
			if (only_fly && !obj.IsFly()) { return false; }
			if (only_unit && obj.IsFly()) { return false; }
			return true;
		case BTL_OBJ_TYPE.SHIP_OBJ:
		case BTL_OBJ_TYPE.MONSTER:
			return ship_obj;
		}
		return false;
	}

	private static bool IsColor(BtlObject obj, ColorTypeDef color)
	{
		return color == ColorTypeDef.NONE || color == ColorTypeDef.ALL || obj.GetColorType() == color;
	}

	//==========================================================================
	// weapon and unit search

	/// <summary>
	/// The best object of player find_pl_idx for the search from pos: it must be alive, of the
	/// target type (tgt_any falls back to any type), colour and find type, and inside the range and
	/// arc; then search_type picks one. Null when none.
	/// </summary>
	public static BtlObject GetDistAngleBtlObject(int find_pl_idx, BtlObject searcher, Vector3 pos, TargetGetData data)
	{
		BtlObject found = FindBest(find_pl_idx, searcher, pos, data, data.tgt_type);
		if (found == null && data.tgt_any && data.tgt_type != BTL_TGT_TYPE.ANY && !BtlFunc.IsHealTarget(data.tgt_type))
		{
			found = FindBest(find_pl_idx, searcher, pos, data, BTL_TGT_TYPE.ANY);
		}
		return found;
	}

	private static BtlObject FindBest(int find_pl_idx, BtlObject searcher, Vector3 pos, TargetGetData data, BTL_TGT_TYPE tgt_type)
	{
		s_work_list.Clear();
		foreach (BtlObject obj in s_btl_object_all)
		{
			if (obj == null || obj.m_pl_idx != find_pl_idx) { continue; }
			if (!IsSearchTarget(searcher, obj, data, tgt_type)) { continue; }
			if (!BtlFunc.IsInsideOfRange(pos, obj.GetPosition(), data.search_range_out, data.search_range_in, data.search_h_max, data.search_h_min, data.deg, data.my_rot_y))
			{
				continue;
			}
			s_work_list.Add(obj);
		}
		return Pick(s_work_list, pos, data.search_type);
	}

	private static bool IsSearchTarget(BtlObject searcher, BtlObject obj, TargetGetData data, BTL_TGT_TYPE tgt_type)
	{
		if (obj == searcher && !BtlFunc.IsHealTarget(tgt_type))
		{
			return false;
		}
		if (!obj.IsLive() || !obj.IsAttackActionOK() || obj.GetNoTgtFlag())
		{
			return false;
		}
		if (BtlFunc.IsHealTarget(tgt_type))
		{
			if (!obj.IsHealTarget() || obj == searcher) { return false; }
			if (tgt_type == BTL_TGT_TYPE.HEAL_UNIT && obj.m_obj_type != BTL_OBJ_TYPE.CHARA) { return false; }
			if (tgt_type == BTL_TGT_TYPE.HEAL_SHIP && obj.m_obj_type == BTL_OBJ_TYPE.CHARA) { return false; }
		}
		else if (tgt_type == BTL_TGT_TYPE.ANY || tgt_type == BTL_TGT_TYPE.NONE)
		{
			// flyers are out of reach of short attacks of walkers
			if (obj.IsFly() && data.atk_type == ATK_TYPE.SHOT && data.atk_move_type != BTL_MOVE_TYPE.FLY && obj.m_obj_type != BTL_OBJ_TYPE.CHARA)
			{
				return false;
			}
		}
		else if (!obj.CheckTgtType(searcher, tgt_type, data.atk_move_type, data.atk_type))
		{
			return false;
		}
		if (!IsColor(obj, data.find_color_type))
		{
			return false;
		}
		switch (data.find_type)
		{
		case OBJ_FIND_TYPE.CHARA:
			return obj.m_obj_type == BTL_OBJ_TYPE.CHARA;
		case OBJ_FIND_TYPE.SHIP_OBJ:
			return obj.m_obj_type != BTL_OBJ_TYPE.CHARA;
		case OBJ_FIND_TYPE.OPPOSITE_SHIP:
			return obj.m_ship_pl_idx >= 0 && obj.m_ship_idx >= 0 && obj.m_ship_pl_idx != searcher.m_pl_idx;
		case OBJ_FIND_TYPE.MY_SHIP:
			return obj.m_ship_pl_idx == searcher.m_ship_pl_idx && obj.m_ship_idx == searcher.m_ship_idx;
		}
		return true;
	}

	private static BtlObject Pick(List<BtlObject> list, Vector3 pos, SEARCH_TYPE search_type)
	{
		if (list.Count == 0)
		{
			return null;
		}
		if (search_type == SEARCH_TYPE.RANDOM)
		{
			return list[BtlFunc.BTL_RAND_I() % list.Count];
		}
		BtlObject best = null;
		float best_value = 0f;
		foreach (BtlObject obj in list)
		{
			float value;
			switch (search_type)
			{
			case SEARCH_TYPE.FARTHEST: value = -SqrDistXZ(pos, obj.GetPosition()); break;
			case SEARCH_TYPE.MIN_HP: value = obj.GetHP(); break;
			case SEARCH_TYPE.MAX_HP: value = -obj.GetHP(); break;
			default: value = SqrDistXZ(pos, obj.GetPosition()); break;
			}
			if (best == null || value < best_value)
			{
				best = obj;
				best_value = value;
			}
		}
		return best;
	}

	private static float SqrDistXZ(Vector3 a, Vector3 b)
	{
		float dx = a.x - b.x;
		float dz = a.z - b.z;
		return dx * dx + dz * dz;
	}

	//==========================================================================
	// shots

	/// <summary>
	/// Targets of one flying shot fired by atk_obj from pos: NONE keeps cur_tgt; ALL takes every
	/// object in range (up to tgt_count), RANDOM tgt_count random ones, MAX_/MIN_HP and
	/// MAX_/MIN_DISTANCE the one that measure picks.
	/// </summary>
	public static BtlObject[] GetFlyTargetObject(AttackFlyData fly_data, BtlObject atk_obj, Vector3 pos, TargetGetData tgt_data, BtlObject cur_tgt)
	{
		if (fly_data == null || fly_data.tgt_type == FLY_TGT_TYPE.NONE)
		{
			return (cur_tgt != null && cur_tgt.IsLive()) ? new BtlObject[] { cur_tgt } : new BtlObject[0];
		}
		string name = BtlFunc.GetFlyTgtTypeString(fly_data.tgt_type);
		string mode = string.Empty;
		foreach (string m in new string[] { "ALL", "RANDOM", "MAX_HP", "MIN_HP", "MAX_DISTANCE", "MIN_DISTANCE" })
		{
			if (name == m || name.StartsWith(m + "_"))
			{
				mode = m;
				name = (name.Length > m.Length) ? name.Substring(m.Length + 1) : string.Empty;
				break;
			}
		}
		string side, kind;
		ColorTypeDef color;
		ParseName(name, out side, out kind, out color);
		SearchParam p = new SearchParam();
		SetSide(ref p, side);
		SetKind(ref p, kind);
		p.color = color;
		p.fly_hit = true;

		float range = (tgt_data != null) ? tgt_data.search_range_out : -1f;
		s_work_list.Clear();
		foreach (BtlObject obj in s_btl_object_all)
		{
			if (!IsTarget(p, atk_obj, obj)) { continue; }
			if (range >= 0f && SqrDistXZ(pos, obj.GetPosition()) > range * range) { continue; }
			s_work_list.Add(obj);
		}

		int count = Mathf.Max(1, fly_data.tgt_count);
		switch (mode)
		{
		case "ALL":
			if (fly_data.tgt_count > 0 && s_work_list.Count > count)
			{
				s_work_list.Sort((a, b) => SqrDistXZ(pos, a.GetPosition()).CompareTo(SqrDistXZ(pos, b.GetPosition())));
				s_work_list.RemoveRange(count, s_work_list.Count - count);
			}
			return s_work_list.ToArray();
		case "RANDOM":
			{
				List<BtlObject> picked = new List<BtlObject>(count);
				while (picked.Count < count && s_work_list.Count > 0)
				{
					int idx = BtlFunc.BTL_RAND_I() % s_work_list.Count;
					picked.Add(s_work_list[idx]);
					s_work_list.RemoveAt(idx);
				}
				return picked.ToArray();
			}
		case "MAX_HP": return One(Pick(s_work_list, pos, SEARCH_TYPE.MAX_HP));
		case "MIN_HP": return One(Pick(s_work_list, pos, SEARCH_TYPE.MIN_HP));
		case "MAX_DISTANCE": return One(Pick(s_work_list, pos, SEARCH_TYPE.FARTHEST));
		case "MIN_DISTANCE": return One(Pick(s_work_list, pos, SEARCH_TYPE.NEAREST));
		}
		return new BtlObject[0];
	}

	private static BtlObject[] One(BtlObject obj)
	{
		return (obj != null) ? new BtlObject[] { obj } : new BtlObject[0];
	}

	//==========================================================================
	// passive effects

	/// <summary>
	/// Objects a passive effect of owner reaches: itself (JIBUN), everyone (ALL), or a side
	/// (MIKATA, TEKI, MY_SHIP = on the owner's own ship) of the kind and colour named.
	/// </summary>
	public static BtlObject[] SearchPassiveSkillBtlObject(PASSIVE_TGT passive_tgt, BtlObject owner)
	{
		if (passive_tgt == PASSIVE_TGT.NONE || owner == null)
		{
			return new BtlObject[0];
		}
		if (passive_tgt == PASSIVE_TGT.JIBUN)
		{
			return new BtlObject[] { owner };
		}
		string side, kind;
		ColorTypeDef color;
		ParseName(BtlFunc.GetPassiveTgtString(passive_tgt), out side, out kind, out color);
		SearchParam p = new SearchParam();
		bool my_ship = side == "MY_SHIP";
		SetSide(ref p, my_ship ? "MIKATA" : side);
		SetKind(ref p, kind);
		p.color = color;
		p.fly_hit = true;

		int owner_ship = GetOwnShipIdx(owner);
		List<BtlObject> list = new List<BtlObject>();
		foreach (BtlObject obj in s_btl_object_all)
		{
			if (obj == null || p.none) { continue; }
			bool same_side = obj.m_pl_idx == owner.m_pl_idx;
			if (same_side ? !p.mikata : !p.teki) { continue; }
			if (!IsKind(obj, p.chara, p.ship_obj, p.only_fly, p.only_unit)) { continue; }
			if (!IsColor(obj, p.color)) { continue; }
			if (my_ship && (!same_side || GetOwnShipIdx(obj) != owner_ship)) { continue; }
			list.Add(obj);
		}
		return list.ToArray();
	}

	private static int GetOwnShipIdx(BtlObject obj)
	{
		CharaBase chara = obj as CharaBase;
		return (chara != null) ? chara.m_my_ship_idx : obj.m_ship_idx;
	}

	//==========================================================================
	// ground

	/// <summary>
	/// The live ship deck under pos: player and ship index, cell and deck height. A ship with no
	/// grid (one cell) counts its collision box as deck, at cell 0.
	/// </summary>
	public static bool FindShipCell(Vector3 pos, out int pl_idx, out int ship_idx, out int cell_idx, out float deck_y)
	{
		pl_idx = -1;
		ship_idx = -1;
		cell_idx = -1;
		deck_y = 0f;
		BtlMain btl_main = BtlMain.GetBtlMain();
		if (btl_main == null || btl_main.m_player == null)
		{
			return false;
		}
		for (int i = 0; i < btl_main.m_player.Length; ++i)
		{
			BtlPlayer player = btl_main.m_player[i];
			if (player == null || player.m_ship == null) { continue; }
			foreach (Ship ship in player.m_ship)
			{
				if (ship == null || !ship.IsLive() || ship.Grid == null || !ship.gameObject.activeSelf) { continue; }
				if (ship.Grid.CellCount > 1)
				{
					int idx = ship.Grid.GetCellIndex(pos);
					if (idx >= 0 && ship.Grid.IsShip(idx))
					{
						pl_idx = i;
						ship_idx = ship.m_index;
						cell_idx = idx;
						deck_y = ship.Grid.GetCellCenter(idx).y;
						return true;
					}
				}
				else if (ship.TapCollider != null)
				{
					Vector3 center = ship.GetShipPosition();
					Vector3 half = ship.TapCollider.Bounds.extents;
					if (Mathf.Abs(pos.x - center.x) <= half.x && Mathf.Abs(pos.z - center.z) <= half.z)
					{
						pl_idx = i;
						ship_idx = ship.m_index;
						cell_idx = 0;
						deck_y = center.y;
						return true;
					}
				}
			}
		}
		return false;
	}
}
