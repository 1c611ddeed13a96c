using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the raw JSON of the game server's replies while enabled, by API name ("GetUserData" for
/// ".../game/GetUserData.do"), for the tutorial JSON dumper: the last reply of each API is kept
/// until ClearJSON. It listens on the SIM server access manager's response delegate and reads the
/// request being answered (its URL and reply text).
/// </summary>
public class TutorialJSONInterceptor : SingletonBase<TutorialJSONInterceptor>
{
	private Dictionary<string, string> m_json = new Dictionary<string, string>();

	private bool m_enable;
	private ServerWebAccessManager m_hooked;

	public bool Enable
	{
		get { return m_enable; }
		set
		{
			m_enable = value;
			Hook();
		}
	}

	public void ClearJSON()
	{
		m_json.Clear();
	}

	/// <summary>
	/// The last reply of the API since ClearJSON, or null.
	/// </summary>
	public string GetJSON(string sv_action_name)
	{
		string json;
		return m_json.TryGetValue(sv_action_name, out json) ? json : null;
	}

	private void Update()
	{
		// The access manager may be made again (a reboot); the listener follows it.
		Hook();
	}

	protected override void OnSingletonDestroy()
	{
		Unhook();
	}

	private void Hook()
	{
		ServerWebAccessManager manager = m_enable ? ServerWebAccessManager.Instance(SERVER_TYPE.SIM) : null;
		if (manager == m_hooked)
		{
			return;
		}
		Unhook();
		if (manager != null)
		{
			manager.ResponseDelegate += OnResponse;
			m_hooked = manager;
		}
	}

	private void Unhook()
	{
		if (m_hooked != null)
		{
			m_hooked.ResponseDelegate -= OnResponse;
		}
		m_hooked = null;
	}

	private void OnResponse(ServerWebResponse response)
	{
		if (!m_enable || m_hooked == null)
		{
			return;
		}
		ServerWebRequest request = TestUtil.GetValue<ServerWebAccessManager>(m_hooked, "m_CurrentWebRequest") as ServerWebRequest;
		if (request == null || string.IsNullOrEmpty(request.stURL))
		{
			return;
		}
		m_json[ApiName(request.stURL)] = request.stReturn;
	}

	/// <summary>
	/// "http://host/socialsv/game/GetUserData.do?param=..." gives "GetUserData".
	/// </summary>
	private static string ApiName(string url)
	{
		int query = url.IndexOf('?');
		if (query >= 0)
		{
			url = url.Substring(0, query);
		}
		string name = url.Substring(url.LastIndexOf('/') + 1);
		return name.EndsWith(".do") ? name.Substring(0, name.Length - 3) : name;
	}
}
