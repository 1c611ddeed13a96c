// Stand-in for a misbehaving game server, set by tests: an API may answer with a given res code, or may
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

    public void Clear(string api = null)
    {
        lock (m_faults)
        {
            if (api == null)
            {
                m_faults.Clear();
            }
            else
            {
                m_faults.Remove(Normalize(api));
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
