// Stand-in for the game server's timed work, done whenever a request comes in: ship, ship object and
// landmark building that has reached its end time is finished, stamina and PvP cost come back, and the
// resource products fill up towards their cap (value = cap - per_hour * hours until max_time).
using System;
using System.Text.Json.Nodes;
using GameServer.Models;
using GameServer.Protocol;

namespace GameServer.State;

public sealed class Timers
{
    readonly World m_world;

    public Timers(World world)
    {
        m_world = world;
    }

    public void Tick()
    {
        long now = m_world.Now;
        PlayerState state = m_world.State;

        // A ship or object is shown at its new level while it builds; it only stops building.
        foreach (SvShipAllData ship in state.Ships)
        {
            if (ship.is_building == 1 && ship.last_build_end_time <= now)
            {
                ship.is_building = 0;
            }
        }
        foreach (SvShipObjectOne obj in state.ShipObjs)
        {
            if (obj.is_building == 1 && obj.last_build_end_time <= now)
            {
                obj.is_building = 0;
            }
        }
        // A landmark keeps its level while it builds and goes up one when done.
        foreach (SvLandmarkAllData landmark in state.Landmarks)
        {
            if (landmark.is_building == 1 && landmark.last_build_end_time <= now)
            {
                FinishLandmark(landmark);
            }
        }

        m_world.Wallet.Recover();
        foreach (SvProductAllData product in state.Products)
        {
            product.value = ProductValue(product, now);
        }
    }

    public static void FinishLandmark(SvLandmarkAllData landmark)
    {
        landmark.level++;
        landmark.is_building = 0;
        landmark.last_build_end_time = 0;
    }

    /// <summary>A product's output per hour (types 3 and 4, gems, count per_hour in hundredths, as the client does).</summary>
    static double PerHour(SvProductAllData product)
    {
        return product.type == 3 || product.type == 4 ? product.per_hour / 100.0 : product.per_hour;
    }

    /// <summary>What a product holds now: its cap less what it still makes before max_time.</summary>
    public static int ProductValue(SvProductAllData product, long now)
    {
        double perHour = PerHour(product);
        double hoursLeft = Math.Max(0, product.max_time - now) / 3600000.0;
        return Math.Clamp((int)(product.max - hoursLeft * perHour), 0, product.max);
    }

    /// <summary>Takes an amount out of a product: its max_time moves so that it now holds that much less.</summary>
    public static void TakeFromProduct(SvProductAllData product, int taken, long now)
    {
        double perHour = PerHour(product);
        int left = ProductValue(product, now) - taken;
        product.max_time = perHour <= 0 ? now : now + (long)((product.max - left) / perHour * 3600000.0);
        product.value = Math.Max(0, left);
    }

    /// <summary>
    /// The gems to finish now what ends at endTime, by the master's cpRateList (resource = seconds, cp = its
    /// price; the first entry covering the time left, or the last one repeated).
    /// </summary>
    public int CpToFinish(long endTime)
    {
        long seconds = Math.Max(0, (endTime - m_world.Now + 999) / 1000);
        if (seconds == 0)
        {
            return 0;
        }
        JsonNode last = null;
        foreach (JsonNode rate in m_world.Master.List("cpRateList"))
        {
            last = rate;
            if (rate.Int("resource") >= seconds)
            {
                return rate.Int("cp");
            }
        }
        return last == null ? 0 : (int)Math.Ceiling((double)seconds / Math.Max(1, last.Int("resource"))) * last.Int("cp");
    }

    /// <summary>When a build taking this many seconds started now ends.</summary>
    public long EndTime(int seconds)
    {
        return m_world.Now + seconds * 1000L;
    }
}
