/**  * ユーザーアカウント ユーザー登録   */

//=============================================
//	リクエスト
//=============================================
public class TestGameRegistAccountRequest : ServerWebRequestFunctions
{
    // 入力 デバイスID
    public string uuid;
    // 言語
    public string language;
    // プラットフォーム
    public string platform;
    // デバイス
    public string device;
    // キャリア
    public string carrier;
	/// <summary>
	/// This is the only field the request factory puts into the form; uuid, language, platform,
	/// device and carrier are stored but not posted.
	/// </summary>
	public string account_name;
	
	// コンストラクタ
	private TestGameRegistAccountRequest(string account_name, string uuid, string language, string platform, string device, string carrier)
        : base()
    {
        // Wires the instance RequestFactory and the static ResponseFactory into the base
        // delegates, so replies are built as GameRegistAccountResponse.
        this.ReqFactoryDelegate = this.RequestFactory;
        this.RespFactoryDelegate = ResponseFactory;
		this.account_name = account_name;
        this.uuid = uuid;
        this.language = language;
        this.platform = platform;
        this.device = device;
        this.carrier = carrier;
	}
	
	// 生成
    public static TestGameRegistAccountRequest Create(string account_name, string uuid, string language, string platform, string device, string carrier)
    {
        return new TestGameRegistAccountRequest(account_name, uuid, language, platform, device, carrier);
    }

	// 生成
	public static TestGameRegistAccountRequest TestCreate(
		string account_name, 
		string uuid, 
		string language, 
		string platform, 
		string device,
		 string carrier)
	{
		// Builds the request exactly as Create does, from the same arguments.
		return new TestGameRegistAccountRequest(account_name, uuid, language, platform, device, carrier);
	}

	// リクエストファクトリ
	public ServerWebRequest RequestFactory_Common(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL)
	{
		// URL
		string stURL = stBaseURL + "dbg/DbgCustomRegistAccount.do";
		
		// パラメータ
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		// TestLoginMain passes a timestamp name from GenerateUserName here, so two registrations
		// within the same second post the same dbg_account_id.
		form.AddField("dbg_account_id", account_name);


		// リクエスト
		ServerWebRequest wr = new ServerWebRequest(
			stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameRegistAccount", funcs);

		// セッションチェック
		wr.sessionExist = false;

		// サーバー識別タイプ
		wr.ServerType = SERVER_TYPE.SIM;

		return wr;
	}
	
	public ServerWebRequest RequestFactory(
		ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL.Replace("http:","https:"));
	}
	
	// レスポンスファクトリ
	public static ServerWebResponse ResponseFactory()
	{
		// Because this is GameRegistAccountResponse, TestLoginMain's shared CallbackRegister can
		// read account_id from this request's reply as well.
		return new GameRegistAccountResponse();
	}

}
