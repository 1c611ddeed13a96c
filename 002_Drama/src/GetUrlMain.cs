/*
 * Fetches the server's URL list once the root URLs are ready and stores it in NetworkContext.
 * OnSingletonAwake installs GetUrl as the step of m_Proc, which Update executes. GetUrl sends one
 * request and then clears the step. CallbackGetUrl sets isDone only after storing the URLs, and
 * Reset clears isDone and installs the step again.
 */
using UnityEngine;

public class GetUrlMain : SingletonBase<GetUrlMain> 
{

	bool m_Done = false;
	ConnectBase m_Connector = new ConnectBase();
	Procedure m_Proc = new Procedure();

	public bool isDone { get{ return m_Done; } }

	private void Start()
	{
	}

	private void Update()
	{
		m_Proc.Execute();
	}

	public void Reset()
	{
		m_Done = false;
		OnSingletonAwake();
	}

	protected override void OnSingletonAwake()
	{
		m_Proc.FuncExec = GetUrl;
	}

	protected override void OnSingletonDestroy()
	{
		// Aborts any request still in flight before dropping the connector.
		m_Proc = null;
		if( m_Connector != null && m_Connector.IsConnecting ){
			m_Connector.Abort();
		}
		m_Connector = null;
	}

	void GetUrl()
	{
		// ルートURL取得待ち
		if(SingletonBase<GetRootUrlsMain>.Instance != null && !SingletonBase<GetRootUrlsMain>.Instance.rootUrlReady()){
			// Waits while root URLs are not ready; when that singleton is absent, there is no
			// wait.
			return;
		}

		// 各URLを取得する
		int pf = 1;

		m_Connector.Request( CommonGetUrlRequest.Create( BuildTime.BUILD_VERSION, pf), CallbackGetUrl );
		m_Proc.Func = null;
	}
	void CallbackGetUrl( bool success, ServerWebResponse response )
	{
		// 通信成功
		if( success ){
			// On failure nothing changes: isDone stays false, and because the step was already
			// cleared, no new request is sent from here.
			CommonGetUrlResponse resp = response as CommonGetUrlResponse;

			// バージョン不一致
			if( !string.IsNullOrEmpty( resp.update_url ) && resp.update_url != "null" ){
				// A non-empty update_url other than the text "null" means a client update is
				// needed: the dialog's action opens that URL, and isDone stays false.
				SystemDialog.Open( Localization.Get( "ERROR_NETWORK_VERSION_MISMATCH" ), null, null, null, null, () => {
					Application.OpenURL( resp.update_url );
				}, Localization.Get( "ERROR_BUTTON_UPDATE" ), true );
				m_Proc.Func = null;
				return;
			}

			NetworkContext.assetURL = resp.asset_bundle_url;
			NetworkContext.commonURL = resp.base_data_url;
			NetworkContext.noticeWebURL = resp.notice_url;
			NetworkContext.helpWebURL = resp.help_url;
			NetworkContext.tokushouWebURL = resp.tokushou_url;
			NetworkContext.policyWebURL = resp.kiyaku_url;
			NetworkContext.chatURL = resp.chat_url;
			NetworkContext.updateURL = resp.update_url;
			NetworkContext.pictureBookURL = resp.picture_book_url;
			NetworkContext.bannerWebURL = resp.banner_web_url;
			NetworkContext.bannerAssetURL = resp.banner_asset_url;
			NetworkContext.contactURL = resp.contact_url;
			NetworkContext.inviteURL = resp.invite_url;
			NetworkContext.creditURL = resp.credit_url;

			// NoahHandler is enabled only when the flag is 1; nothing here disables it.
			if( resp.functions.enable_noah == 1 ){
				NoahHandler.Instance.enabled = true;
			}

			// Set last, so isDone implies every NetworkContext URL has already been stored.
			m_Done = true;
			m_Proc.Func = null;
		}
	}
}
