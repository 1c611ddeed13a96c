//=============================================
//	リクエスト
//=============================================
public class TestDbgUserDataRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Member names are sent verbatim as the col form field through ToString, so renaming a member
	/// changes what the server receives. ResourceUpdateSampleTest iterates these members in
	/// declaration order.
	/// </summary>
	public enum col_type
	{
		goldMax,
		gold,
		foodMax,
		food,
		decorationPoint,
		staminaMax,
		stamina,
		pvpCostMax,
		pvpCost,
		heroMax,
		crewMax,
		level,
	}

	private string col;
	private int val1;

	// コンストラクタ
	private TestDbgUserDataRequest(col_type col, int val1)
		: base()
	{
		// Registers this instance's RequestFactory and the static ResponseFactory with the
		// base-class delegates; that is how the request and its DbgDbgUserDataResponse get built.
		this.ReqFactoryDelegate = this.RequestFactory;
		this.RespFactoryDelegate = ResponseFactory;
		this.col = col.ToString();
		this.val1 = val1;
	}


	// 生成
	public static TestDbgUserDataRequest TestCreate(col_type col, int val1)
	{
		return new TestDbgUserDataRequest(col, val1);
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
		string stURL = stBaseURL + "dbg/DbgUserData.do";

		// パラメータ
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		// For TestCreate(col_type.food, 115) the form carries col=food, val1=115 and
		// update=update.
		form.AddField("col", this.col);
		form.AddField("val1", this.val1);
		form.AddField("update", "update");



		// リクエスト
		ServerWebRequest wr = new ServerWebRequest(
			stURL, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserData", funcs);

		// セッションチェック
		wr.sessionExist = true;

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
		// Uses NetworkContext.commonURL unchanged as the base, so this request keeps that URL's
		// scheme, unlike TestGameRegistAccountRequest, which switches to https.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	// レスポンスファクトリ
	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgUserDataResponse();
	}
}
