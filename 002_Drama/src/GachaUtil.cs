using System;

/// <summary>
/// Price, count and draw checks of gacha packs.
/// A pack has two price states: state_1 (ceiling level 1) and state_2 (level 2), which applies
/// once level 1 has no draws left (state_1.remain_count == 0; -1 means no limit). A state's
/// ticket_id is the item category it is paid with: gems, the free gacha point or gacha tickets.
/// A pack without bulk buy (has_matome == 0) draws num times for one price; a pack with it may be
/// drawn several times at once, up to the state's multi_num, for the price of each.
/// </summary>
public static class GachaUtil
{
	// Item categories a gacha is paid with.
	public const int ITEM_GOLD = 1;
	public const int ITEM_FOOD = 2;
	public const int ITEM_GEM = 3;
	public const int ITEM_GACHA_TICKET = 10;
	public const int ITEM_GACHA_POINT = 26;
	public const int ITEM_DECO_POINT = 27;

	/// <summary>
	/// The price state in force.
	/// </summary>
	public static SvGachaState GetCurrentState(SvGachaPack pack)
	{
		if (pack.state_1 == null)
		{
			return pack.state_2;
		}
		if (pack.state_2 != null && pack.state_1.remain_count == 0 && 0 < pack.state_2.point)
		{
			return pack.state_2;
		}
		return pack.state_1;
	}

	/// <summary>
	/// Price of one pull in the current state; the discounted price when there is one.
	/// </summary>
	public static int GetPrice(SvGachaPack pack)
	{
		SvGachaState state = GetCurrentState(pack);
		if (state == null)
		{
			return 0;
		}
		return (0 <= state.discounted_point) ? state.discounted_point : state.point;
	}

	/// <summary>
	/// Price of drawing count times: a bulk-buy pack costs its price for each draw, any other
	/// pack its price once for all of its draws.
	/// </summary>
	public static int GetTotalPrice(SvGachaPack pack, int count)
	{
		if (pack.has_matome != 0)
		{
			return GetPrice(pack) * count;
		}
		return GetPrice(pack);
	}

	/// <summary>
	/// Item category the current state is paid with (the icon shown with the price).
	/// </summary>
	public static int GetPrimaryTicket_BetweenG1G2(SvGachaPack pack)
	{
		SvGachaState state = GetCurrentState(pack);
		return (state == null) ? ITEM_GEM : state.ticket_id;
	}

	/// <summary>
	/// True when the pack is drawn with gacha tickets.
	/// </summary>
	public static bool IsGachaTicketRequire(SvGachaPack pack)
	{
		return pack.is_ticket_only != 0 || GetPrimaryTicket_BetweenG1G2(pack) == ITEM_GACHA_TICKET;
	}

	/// <summary>
	/// Number of draws one press gives: num for a pack without bulk buy; for a bulk-buy pack as
	/// many as the player can pay for, up to multi_num and the draws left. 0 means not even one can
	/// be paid for.
	/// </summary>
	public static int GetMatomeNum(SvGachaPack pack)
	{
		if (pack.has_matome == 0)
		{
			return Math.Max(1, pack.num);
		}

		SvGachaState state = GetCurrentState(pack);
		int limit = (state != null && 0 < state.multi_num) ? state.multi_num : 1;
		if (0 < pack.limit_count)
		{
			limit = Math.Min(limit, pack.left_count);
		}
		int price = GetPrice(pack);
		if (price <= 0)
		{
			return Math.Max(0, limit);
		}
		int held = GetPossessNum(GetPrimaryTicket_BetweenG1G2(pack));
		return Math.Max(0, Math.Min(limit, held / price));
	}

	/// <summary>
	/// Checks that count draws of the pack may be made, and tells the player why not: the pack's
	/// draw limit, a count of 0 (too little to pay for one) and too few tickets. Gems and points
	/// are checked again by their consumers when paying.
	/// </summary>
	public static bool CanGacha(SvGachaPack pack, int count)
	{
		if (pack == null)
		{
			return false;
		}
		if (0 < pack.limit_count && pack.left_count < Math.Max(1, count))
		{
			AddMessage(Localization.Get("GACHA_LIMIT_COUNT_OVER"));
			return false;
		}
		if (count <= 0)
		{
			ShowShortage(pack);
			return false;
		}
		if (IsGachaTicketRequire(pack) && GetPossessNum(ITEM_GACHA_TICKET) < GetTotalPrice(pack, count))
		{
			ShowShortage(pack);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Amount held of a currency by its item category.
	/// </summary>
	public static int GetPossessNum(int item_category)
	{
		switch (item_category)
		{
			case ITEM_GOLD:			return UserDataManager.Param.gold;
			case ITEM_FOOD:			return UserDataManager.Param.food;
			case ITEM_GEM:			return UserDataManager.Cp.cp_total;
			case ITEM_GACHA_POINT:	return UserDataManager.Param.free_gacha_point;
			case ITEM_DECO_POINT:	return UserDataManager.Param.deco_point;
		}
		SvItemData item = UserDataManager.GetItemData(item_category);
		return (item == null) ? 0 : item.num;
	}

	/// <summary>
	/// Consumer type of a currency; false for items (tickets), which no consumer holds.
	/// </summary>
	public static bool GetConsumeType(int item_category, out ConsumeType type)
	{
		switch (item_category)
		{
			case ITEM_GOLD:			type = ConsumeType.Gold;		return true;
			case ITEM_FOOD:			type = ConsumeType.Food;		return true;
			case ITEM_GEM:			type = ConsumeType.CP;			return true;
			case ITEM_GACHA_POINT:	type = ConsumeType.GachaPoint;	return true;
			case ITEM_DECO_POINT:	type = ConsumeType.DecoPoint;	return true;
		}
		type = ConsumeType.CP;
		return false;
	}

	/// <summary>
	/// Content a pack is shown in: area packs have their own (empty) one, packs paid with the free
	/// gacha point the free content, all others the premium content.
	/// </summary>
	public static GachaTypeDef GetContentType(SvGachaPack pack)
	{
		if (pack.tab_type == (int)GachaTypeDef.Area)
		{
			return GachaTypeDef.Area;
		}
		if (GetPrimaryTicket_BetweenG1G2(pack) == ITEM_GACHA_POINT)
		{
			return GachaTypeDef.Normal;
		}
		return GachaTypeDef.Premium;
	}

	/// <summary>
	/// Tells the player the pack's currency is short: the point shortage dialog, the gem shortage
	/// dialog (which offers the gem shop) or a message for tickets and other items.
	/// </summary>
	private static void ShowShortage(SvGachaPack pack)
	{
		int category = GetPrimaryTicket_BetweenG1G2(pack);
		if (category == ITEM_GACHA_POINT && !IsGachaTicketRequire(pack))
		{
			DialogMessage.Open(DIALOG_KIND.GACHA_NORMAL_POINT_SHORTAGE, null, null);
		}
		else if (category == ITEM_GEM && !IsGachaTicketRequire(pack))
		{
			// Held gems are below the price here, so the gem consumer runs its shortage dialog;
			// nothing is spent.
			ResourceConsumeManager.PlayInstruction(ConsumeType.CP, GetPrice(pack), null);
		}
		else
		{
			AddMessage(Localization.Get("GACHA_LESS_TICKET"));
		}
	}

	private static void AddMessage(string message)
	{
		if (SingletonBase<UIInstantMessage>.Instance != null)
		{
			SingletonBase<UIInstantMessage>.Instance.Add(message);
		}
	}
}
