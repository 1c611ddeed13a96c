/*
 * Builds a debug request that asks the sim server to give num of the item picked by category and
 * id. Create stores the three values, and the constructor wires the instance RequestFactory and
 * the static ResponseFactory into the base delegates. RequestFactory passes
 * NetworkContext.commonURL to RequestFactory_Common, which posts them as form fields within the
 * session.
 */
using UnityEngine;

/// <summary>
/// Debug call that gives the player a number of one item, by category and id.
/// </summary>
public class DbgDbgUserItemRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// category and id together pick the item, so an id alone does not name it.
	/// </summary>
	public int category;

	public int id;

	public int num;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private DbgDbgUserItemRequest(int category, int id, int num)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.category = category;
		this.id = id;
		this.num = num;
	}

	public static DbgDbgUserItemRequest Create(int category, int id, int num)
	{
		return new DbgDbgUserItemRequest(category, id, num);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "dbg/DbgUserItem.do";

		WWWForm wwwform = new WWWForm();
		// Each value goes as decimal text, so category 2, id 105 and num 10 are sent as "2", "105"
		// and "10".
		wwwform.AddField("category", this.category.ToString());
		wwwform.AddField("id", this.id.ToString());
		wwwform.AddField("num", this.num.ToString());

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserItem", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	/// <summary>
	/// Gives each reply a fresh DbgDbgUserItemResponse.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgUserItemResponse();
	}
}
