/*
 * Builds the post for dbg/DbgDummyFriend.do, which carries one command string. Create stores the
 * command, and the constructor binds RequestFactory and the static ResponseFactory into the base
 * delegates. RequestFactory then hands NetworkContext.commonURL to RequestFactory_Common, which
 * assembles the form and the ServerWebRequest.
 */
using LitJson;
using UnityEngine;

public class DbgDbgFriendRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Read when the request is built, not when Create runs, so whatever it holds at that moment is
	/// what gets posted as "command".
	/// </summary>
	public string command;

	private DbgDbgFriendRequest(string command)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.command = command;
	}

	public static DbgDbgFriendRequest Create(string command)
	{
		return new DbgDbgFriendRequest(command);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// Plain concatenation: a base of "B/" gives "B/dbg/DbgDummyFriend.do", so the base must
		// already end with its separator.
		string url		= stBaseURL + "dbg/DbgDummyFriend.do";

		WWWForm wwwform = new WWWForm();
		wwwform.AddField("command", this.command);


		// The label "DbgDbgFriend" matches the __type that DbgDbgFriendResponse sets.
		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DbgDbgFriend", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new DbgDbgFriendResponse();
	}
}
