/*
 * Builds the debug request that adds things of one type to the player. Create stores the type
 * number and ids, and the constructor hands RequestFactory and ResponseFactory to the base class
 * as its delegates. RequestFactory posts both values as form fields to the dbg endpoint under the
 * common URL, and ResponseFactory gives the empty reply object the answer is parsed into.
 */
using UnityEngine;

/// <summary>
/// Debug call that adds things of one type (by type number) to the player, one for each id.
/// </summary>
public class DbgDbgUserAdditionShortcutRequest : ServerWebRequestFunctions
{
	public int type;

	public int[] ids;

	private DbgDbgUserAdditionShortcutRequest(int type, int[] ids)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.type = type;
		this.ids = ids;
	}

	public static DbgDbgUserAdditionShortcutRequest Create(int type, int[] ids)
	{
		return new DbgDbgUserAdditionShortcutRequest(type, ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "dbg/DbgUserAdditionShortcut.do";

		WWWForm wwwform = new WWWForm();
		// Lists are sent as their values joined by underscores, for example "12_15_20".
		wwwform.AddField("type", this.type.ToString());
		// An empty ids array sends an empty field; a null one makes string.Join throw.
		wwwform.AddField("ids", string.Join("_", this.ids));

		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgUserAdditionShortcut", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Only the base URL is chosen here; RequestFactory_Common takes it as an argument, so the
		// same form can be sent to another base.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgUserAdditionShortcutResponse();
	}
}
