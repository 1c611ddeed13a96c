/// <summary>
/// The server addresses and connection settings shared by all requests. rootURL starts from the
/// URL saved under "server_url_pref" (null when none is saved); the other URLs come from the
/// get-URL reply and stay empty until it arrives.
/// </summary>
public static class NetworkContext
{
	public static string rootURL = ServerDef.getSavedRootUrl();

	public static string commonURL = string.Empty;
	public static string chatURL = string.Empty;
	public static string assetURL = string.Empty;
	public static string noticeWebURL = string.Empty;
	public static string helpWebURL = string.Empty;
	public static string tokushouWebURL = string.Empty;
	public static string policyWebURL = string.Empty;
	public static string updateURL = string.Empty;
	public static string pictureBookURL = string.Empty;
	public static string bannerWebURL = string.Empty;
	public static string bannerAssetURL = string.Empty;
	public static string contactURL = string.Empty;
	public static string inviteURL = string.Empty;
	public static string creditURL = string.Empty;

	// A request with no reply for this long (no progress either) is aborted.
	public static int timeoutMsec = 30000;

	// Basic authentication, sent only when authUser is not empty.
	public static string authUser = string.Empty;
	public static string authPassword = string.Empty;
}
