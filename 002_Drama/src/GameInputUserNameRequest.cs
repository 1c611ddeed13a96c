/*
 * Builds the post for game/InputUserName.do carrying one name string. Create stores the name, and
 * the constructor binds RequestFactory and ResponseFactory to the base delegates. RequestFactory
 * supplies NetworkContext.commonURL, and RequestFactory_Common returns a ServerWebRequest labelled
 * "GameInputUserName", matching GameInputUserNameResponse.
 */
using LitJson;
using UnityEngine;

public class GameInputUserNameRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Read when the request is built, so the value held at that time is what gets sent.
	/// </summary>
	public string name;

	private GameInputUserNameRequest(string name)
		: base()
	{
		// The instance-bound delegate reads this object's name field.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.name = name;
	}

	public static GameInputUserNameRequest Create(string name)
	{
		return new GameInputUserNameRequest(name);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// A base of "B/" gives "B/game/InputUserName.do", so the base must end with a slash.
		string url = stBaseURL + "game/InputUserName.do";
		WWWForm wwwform = new WWWForm();
		// The string is added as given; no trimming or length check is done before posting.
		wwwform.AddField("name", this.name);
		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameInputUserName", funcs);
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
		return new GameInputUserNameResponse();
	}
}
