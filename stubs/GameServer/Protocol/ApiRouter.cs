// Stand-in for the game server's dispatcher: API name ("game/Login", "chatsv/Chat") to its handler.
using System;
using System.Collections.Generic;

namespace GameServer.Protocol;

public sealed class ApiRouter
{
    readonly Dictionary<string, ApiHandler> m_handlers = new Dictionary<string, ApiHandler>(StringComparer.OrdinalIgnoreCase);

    public void Add(string api, ApiHandler handler)
    {
        m_handlers.Add(api, handler);
    }

    public bool TryGet(string api, out ApiHandler handler)
    {
        return m_handlers.TryGetValue(api, out handler);
    }

    public IEnumerable<string> Apis
    {
        get { return m_handlers.Keys; }
    }
}
