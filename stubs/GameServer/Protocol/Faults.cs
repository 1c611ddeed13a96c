// Stand-in for a misbehaving game server, set by tests: an API may answer with a given res code or HTTP status, or may
// hold its reply back for a time (for the client's time-out handling). Each fault lasts for a number of
// calls, or for good (-1) until cleared.
using System;
using System.Collections.Generic;

namespace GameServer.Protocol;

public sealed class Faults
{
    sealed class Fault
    {
        public int ResCode;
        public string Message;
        public string Url;
        public TimeSpan Delay;
        public int Times;
    }

    readonly Dictionary<string, Fault> m_faults = new Dictionary<string, Fault>(StringComparer.OrdinalIgnoreCase);

    /// <summary>The API answers {"res":resCode,"msg":message} (and "url" for maintenance, -4).</summary>
    public void Fail(string api, int resCode, string message = null, int times = -1, string url = "")
    {
        lock (m_faults)
        {
            m_faults[Normalize(api)] = new Fault { ResCode = resCode, Message = message ?? "error " + resCode, Url = url ?? "", Times = times };
        }
    }

    /// <summary>The API holds its reply back this long before answering as usual.</summary>
    public void Hang(string api, TimeSpan delay, int times = -1)
    {
        lock (m_faults)
        {
            m_faults[Normalize(api)] = new Fault { Delay = delay, Times = times };
        }
    }

    readonly Dictionary<string, int[]> m_status = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);

    /// <summary>The API answers with this HTTP status and no reply body.</summary>
    public void FailStatus(string api, int status, int times = -1)
    {
        lock (m_faults)
        {
            m_status[Normalize(api)] = new[] { status, times };
        }
    }

    /// <summary>The HTTP status set for this call, used up by one; 0 when none.</summary>
    public int TakeStatus(string api)
    {
        lock (m_faults)
        {
            int[] fault;
            if (!m_status.TryGetValue(Normalize(api), out fault))
            {
                return 0;
            }
            if (fault[1] > 0 && --fault[1] == 0)
            {
                m_status.Remove(Normalize(api));
            }
            return fault[0];
        }
    }

    public void Clear(string api = null)
    {
        lock (m_faults)
        {
            if (api == null)
            {
                m_faults.Clear();
                m_status.Clear();
            }
            else
            {
                m_faults.Remove(Normalize(api));
                m_status.Remove(Normalize(api));
            }
        }
    }

    /// <summary>The fault for this call, used up by one; (0, null, zero) when none.</summary>
    public (int resCode, string message, string url, TimeSpan delay) Take(string api)
    {
        lock (m_faults)
        {
            Fault fault;
            if (!m_faults.TryGetValue(Normalize(api), out fault))
            {
                return (0, null, null, TimeSpan.Zero);
            }
            if (fault.Times > 0 && --fault.Times == 0)
            {
                m_faults.Remove(Normalize(api));
            }
            return (fault.ResCode, fault.Message, fault.Url, fault.Delay);
        }
    }

    /// <summary>An API as its URL names it: "game/Login" also matches "/socialsv/game/Login.do".</summary>
    static string Normalize(string api)
    {
        string name = api.Trim('/');
        if (name.StartsWith("socialsv/", StringComparison.OrdinalIgnoreCase))
        {
            name = name.Substring("socialsv/".Length);
        }
        if (name.EndsWith(".do", StringComparison.OrdinalIgnoreCase))
        {
            name = name.Substring(0, name.Length - 3);
        }
        return name;
    }
}
