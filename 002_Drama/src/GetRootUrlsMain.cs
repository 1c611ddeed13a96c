using UnityEngine;

/// <summary>
/// Boot step: asks the root server for the servers of each region and keeps the root URL of the
/// player's region (saved, so the next start uses it). A root URL already saved is ready at once; the
/// list then only refreshes it. Without one, the region is first guessed from the store's currency.
/// </summary>
public class GetRootUrlsMain : SingletonBase<GetRootUrlsMain>
{
	private bool m_done = false;
	private bool m_ready = false;
	private ConnectBase m_connector = new ConnectBase();
	private Procedure m_proc = new Procedure();

	public bool isDone { get { return m_done; } }

	public bool rootUrlReady() { return m_ready; }

	void Update()
	{
		m_proc.Execute();
	}

	protected override void OnSingletonAwake()
	{
		m_proc.FuncExec = GetRootUrls;
	}

	protected override void OnSingletonDestroy()
	{
		if (m_connector.IsConnecting) m_connector.Abort();
	}

	private void GetRootUrls()
	{
		m_proc.Func = null;
		// A debug start boots on the server its scene picker chose.
		if (!string.IsNullOrEmpty(ServerDef.debug_rootURL)) NetworkContext.rootURL = ServerDef.debug_rootURL;
		if (!string.IsNullOrEmpty(NetworkContext.rootURL))
		{
			m_ready = true;
			RequestRootUrls(PlayerPrefs.GetString(ServerDef.SERVER_PLAYER_PREF, ServerDef.SERVER_ID_REGION_NA_1));
			return;
		}
		GetRegionMain.Create((string code) =>
		{
			string region = string.IsNullOrEmpty(code) ? ServerDef.SERVER_ID_REGION_NA_1 : code;
			PlayerPrefs.SetString(ServerDef.SERVER_PLAYER_PREF, region);
			NetworkContext.rootURL = ServerDef.getRootUrlForRegionCode(region);
			RequestRootUrls(region);
		});
	}

	private void RequestRootUrls(string region)
	{
		m_connector.Request(CommonGetRootUrlsRequest.Create(), (bool success, ServerWebResponse response) =>
		{
			if (!success) return;
			CommonGetRootUrlsResponse res = (CommonGetRootUrlsResponse)response;
			RootServerData chosen = res.serverData.Find(d => d.regionId == region);
			if (chosen == null && res.serverData.Count > 0) chosen = res.serverData[0];
			if (chosen != null && !string.IsNullOrEmpty(chosen.rootUrl))
			{
				NetworkContext.rootURL = chosen.rootUrl;
				PlayerPrefs.SetString(ServerDef.SERVER_URL_PLAYER_PREF, chosen.rootUrl);
			}
			m_ready = true;
			m_done = true;
		});
	}
}
