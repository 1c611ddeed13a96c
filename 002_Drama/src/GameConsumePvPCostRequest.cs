/*
 * Builds the ConsumePvPCost call, which sends an empty form. It follows the same Create,
 * constructor, RequestFactory and RequestFactory_Common path as the other request classes. It
 * differs in two ways: it sets sessionExist and ServerType through an object initializer, and it
 * does not call base() explicitly, which C# supplies anyway.
 */
using UnityEngine;

/// <summary>
/// Request for game/ConsumePvPCost.do: spends one PvP cost for a sortie; the form is empty.
/// </summary>
public class GameConsumePvPCostRequest : ServerWebRequestFunctions
{
	private GameConsumePvPCostRequest()
	{
		// The delegate types are named without the ServerWebRequestFunctions prefix because they
		// are nested in the base class and so are in scope here.
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
	}

	public static GameConsumePvPCostRequest Create()
	{
		return new GameConsumePvPCostRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/ConsumePvPCost.do";
		WWWForm wWWForm = new WWWForm();
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameConsumePvPCost", funcs)
		{
			sessionExist = true,
			ServerType = SERVER_TYPE.SIM
		};
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameConsumePvPCostResponse();
	}
}
