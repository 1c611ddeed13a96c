// Stand-in for the game server's bookkeeping of what the player holds: gold, food, gems (cp), stamina,
// PvP cost, items and player experience. Spending more than is held is refused with the client's code, but for
// gold and food, whose shortfall is paid in gems when the gems cover it.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.Protocol;

namespace GameServer.State;

public sealed class Wallet
{
    readonly World m_world;

    public Wallet(World world)
    {
        m_world = world;
    }

    SvUserParam Param
    {
        get { return m_world.State.Param; }
    }

    SvUserCP Cp
    {
        get { return m_world.State.Cp; }
    }

    /// <summary>Spends gold; a shortfall is paid in gems (all the gold goes), as the client's gold consumer offers.</summary>
    public void SpendGold(int amount)
    {
        if (amount <= 0)
        {
            return;
        }
        if (Param.gold < amount)
        {
            FillWithCp(amount - Param.gold, ResCodes.LESS_GOLD, "not enough gold");
            Param.gold = amount;
        }
        Param.gold -= amount;
    }

    /// <summary>Spends food; a shortfall is paid in gems (all the food goes), as the client's food consumer offers.</summary>
    public void SpendFood(int amount)
    {
        if (amount <= 0)
        {
            return;
        }
        if (Param.food < amount)
        {
            FillWithCp(amount - Param.food, ResCodes.LESS_FOOD, "not enough food");
            Param.food = amount;
        }
        Param.food -= amount;
    }

    void FillWithCp(int missing, int code, string message)
    {
        int cp = CpForResource(missing);
        if (Cp.cp_free + Cp.cp_buy < cp)
        {
            throw ResCodes.Fail(code, message);
        }
        SpendCp(cp);
    }

    /// <summary>
    /// The gems for an amount of gold or food, counted as the client counts them (ResourceConsumeManager): from the
    /// highest cpRateList row below the amount, interpolated towards the next row and rounded up; the last row's gems
    /// when it is the last, the first row's when no row is below the amount.
    /// </summary>
    public int CpForResource(int amount)
    {
        if (amount <= 0)
        {
            return 0;
        }
        JsonNode[] rows = m_world.Master.List("cpRateList").ToArray();
        for (int i = rows.Length - 1; i >= 0; i--)
        {
            if (rows[i].Int("resource") < amount)
            {
                if (i == rows.Length - 1)
                {
                    return rows[i].Int("cp");
                }
                double ratio = (double)(rows[i + 1].Int("resource") - rows[i].Int("resource")) / (rows[i + 1].Int("cp") - rows[i].Int("cp"));
                return (int)Math.Ceiling((amount - rows[i].Int("resource")) / ratio + rows[i].Int("cp"));
            }
        }
        return rows.Length == 0 ? 0 : rows[0].Int("cp");
    }

    /// <summary>Spends gems, the free ones first.</summary>
    public void SpendCp(int amount)
    {
        if (amount <= 0)
        {
            return;
        }
        if (Cp.cp_free + Cp.cp_buy < amount)
        {
            throw ResCodes.Fail(ResCodes.LESS_CP, "not enough gems");
        }
        int free = Math.Min(Cp.cp_free, amount);
        Cp.cp_free -= free;
        Cp.cp_buy -= amount - free;
        Cp.cp_total = Cp.cp_free + Cp.cp_buy;
    }

    public void SpendDecoPoint(int amount)
    {
        if (Param.deco_point < amount)
        {
            throw ResCodes.Fail(ResCodes.LESS_DECORATION_POINT, "not enough decoration points");
        }
        Param.deco_point -= amount;
    }

    public void GainGold(int amount)
    {
        Param.gold = Math.Max(0, Param.gold + amount);
    }

    public void GainFood(int amount)
    {
        Param.food = Math.Max(0, Param.food + amount);
    }

    /// <summary>Free gems (rewards, presents, collected gem products).</summary>
    public void GainCp(int amount)
    {
        Cp.cp_free = Math.Max(0, Cp.cp_free + amount);
        Cp.cp_total = Cp.cp_free + Cp.cp_buy;
    }

    // --- stamina and PvP cost: each comes back one point per recovery_sec; *_max_time is when it is full ---

    /// <summary>Brings stamina and PvP cost up to date with the clock.</summary>
    public void Recover()
    {
        long now = m_world.Now;
        Param.stamina = Recovered(Param.stamina, Param.stamina_max, Param.stamina_max_time, Param.stamina_recovery_sec, now);
        Param.pvp_cost = Recovered(Param.pvp_cost, Param.pvp_cost_max, Param.pvp_cost_max_time, Param.pvp_cost_recovery_sec, now);
    }

    static int Recovered(int value, int max, long maxTime, int recoverySec, long now)
    {
        if (value >= max || recoverySec <= 0)
        {
            return value;
        }
        long missing = maxTime <= now ? 0 : (maxTime - now + recoverySec * 1000L - 1) / (recoverySec * 1000L);
        return Math.Max(value, max - (int)missing);
    }

    public void SpendStamina(int amount)
    {
        Recover();
        if (Param.stamina < amount)
        {
            throw ResCodes.Fail(ResCodes.LESS_STAMINA, "not enough stamina");
        }
        Param.stamina -= amount;
        Param.stamina_max_time = FullAt(Param.stamina, Param.stamina_max, Param.stamina_recovery_sec);
    }

    public void SpendPvPCost(int amount)
    {
        Recover();
        if (Param.pvp_cost < amount)
        {
            throw ResCodes.Fail(ResCodes.LESS_STAMINA, "not enough PvP cost");
        }
        Param.pvp_cost -= amount;
        Param.pvp_cost_max_time = FullAt(Param.pvp_cost, Param.pvp_cost_max, Param.pvp_cost_recovery_sec);
    }

    public void FillStamina()
    {
        Param.stamina = Math.Max(Param.stamina, Param.stamina_max);
        Param.stamina_max_time = m_world.Now;
    }

    public void FillPvPCost()
    {
        Param.pvp_cost = Math.Max(Param.pvp_cost, Param.pvp_cost_max);
        Param.pvp_cost_max_time = m_world.Now;
    }

    long FullAt(int value, int max, int recoverySec)
    {
        return m_world.Now + Math.Max(0, max - value) * recoverySec * 1000L;
    }

    // --- items ---

    public SvItemData Item(int category, int id)
    {
        return m_world.State.Items.FirstOrDefault(i => i.category == category && i.id == id);
    }

    public int ItemCount(int category, int id)
    {
        SvItemData item = Item(category, id);
        return item == null ? 0 : item.num;
    }

    public SvItemData GiveItem(int category, int id, int num)
    {
        SvItemData item = Item(category, id);
        if (item == null)
        {
            item = new SvItemData { category = category, id = id };
            m_world.State.Items.Add(item);
        }
        item.num += num;
        item.total_num += num;
        return item;
    }

    public void TakeItem(int category, int id, int num)
    {
        SvItemData item = Item(category, id);
        if (num <= 0)
        {
            return;
        }
        if (item == null || item.num < num)
        {
            throw ResCodes.Fail(ResCodes.LESS_ITEM, "not enough of item " + category + "/" + id);
        }
        item.num -= num;
    }

    /// <summary>
    /// A reward record of the master data or a present (category, id, num), credited by its kind: gold (1), food (2),
    /// gems (3), free gacha points (26) and decoration points (27), as the client's premium shop reads point_type;
    /// anything else goes into the item box.
    /// </summary>
    public void GiveReward(SvItemData reward)
    {
        switch (reward.category)
        {
            case 1:
                GainGold(reward.num);
                break;
            case 2:
                GainFood(reward.num);
                break;
            case 3:
                GainCp(reward.num);
                break;
            case 26:
                Param.free_gacha_point += reward.num;
                break;
            case 27:
                Param.deco_point += reward.num;
                break;
            default:
                GiveItem(reward.category, reward.id, reward.num);
                break;
        }
    }

    // --- player experience ---

    /// <summary>Adds player experience; levels up by userLevelList (req_exp is the total needed) and reports it.</summary>
    public SvLevelupData GainExp(int exp)
    {
        int before = Param.level;
        JsonNode beforeLevel = m_world.Master.UserLevel(before);
        Param.exp += Math.Max(0, exp);
        JsonNode next;
        while ((next = m_world.Master.UserLevel(Param.level + 1)) != null && Param.exp >= next.Int("req_exp"))
        {
            Param.level++;
        }

        SvLevelupData levelup = new SvLevelupData
        {
            level = Param.level,
            stamina_max_before = Param.stamina_max,
            friend_max_before = m_world.State.FriendMax,
        };
        if (Param.level != before)
        {
            JsonNode now = m_world.Master.UserLevel(Param.level);
            Param.stamina_max = now.Int("stamina_max");
            Param.pvp_cost_max = now.Int("pvp_cost_max");
            m_world.State.FriendMax = now.Int("friend_max");
            FillStamina();
        }
        levelup.stamina_max = Param.stamina_max;
        levelup.friend_max = m_world.State.FriendMax;
        if (beforeLevel == null)
        {
            levelup.friend_max_before = levelup.friend_max;
        }
        return levelup;
    }
}
