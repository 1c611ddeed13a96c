// Stand-in for the game server's clock: now in milliseconds since the Unix epoch (the client's server_time
// unit), the real clock (or, where the host gives the game's time, the clock's start plus the game's time,
// so the server and the game keep one time) plus an offset a test may move forward. The game's day starts at 05:00 game time
// (Japan time, UTC+9, as the client's TimeUtil shows server times).
using System;

namespace GameServer.State;

public sealed class GameClock
{
    static readonly TimeSpan kGameZone = TimeSpan.FromHours(9);
    static readonly TimeSpan kDayStart = TimeSpan.FromHours(5);

    readonly DateTimeOffset m_start = DateTimeOffset.UtcNow;

    public TimeSpan Offset { get; set; }

    /// <summary>The game's time since its start, set by the host that runs the game; null: the real clock.</summary>
    public Func<TimeSpan> GameTime { get; set; }

    public long NowMs
    {
        get { return (GameTime == null ? DateTimeOffset.UtcNow : m_start + GameTime()).Add(Offset).ToUnixTimeMilliseconds(); }
    }

    /// <summary>Moves the server's time forward (timers end, stamina comes back, a new day begins).</summary>
    public void Advance(TimeSpan by)
    {
        Offset += by;
    }

    /// <summary>The game day of a time: days since the epoch, each beginning at 05:00 game time.</summary>
    public static long GameDay(long ms)
    {
        return (long)Math.Floor((ms + kGameZone.TotalMilliseconds - kDayStart.TotalMilliseconds) / TimeSpan.FromDays(1).TotalMilliseconds);
    }

    /// <summary>When the game day after this time begins, in ms.</summary>
    public static long NextDayStart(long ms)
    {
        return (GameDay(ms) + 1) * (long)TimeSpan.FromDays(1).TotalMilliseconds - (long)kGameZone.TotalMilliseconds + (long)kDayStart.TotalMilliseconds;
    }

    public long Today
    {
        get { return GameDay(NowMs); }
    }
}
