/*
 * Sends one area id to game/OpenArea.do and pairs the call with GameOpenAreaResponse. The private
 * constructor, reached through Create, stores area_id and registers RequestFactory and
 * ResponseFactory. RequestFactory then supplies NetworkContext.commonURL to RequestFactory_Common,
 * which builds the form.
 */
using UnityEngine;

public class GameOpenAreaRequest : ServerWebRequestFunctions
{
	public int area_id;

	private GameOpenAreaRequest(int area_id)
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate(RequestFactory);
		RespFactoryDelegate = new ServerResponseFactoryDelegate(ResponseFactory);
		this.area_id = area_id;
	}

	public static GameOpenAreaRequest Create(int area_id)
	{
		return new GameOpenAreaRequest(area_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/OpenArea.do";
		WWWForm wWWForm = new WWWForm();
		// The id is sent as decimal text, for example 7 becomes 7; no range check is made here.
		wWWForm.AddField("area_id", area_id.ToString());
		// The name matches the __type of GameOpenAreaResponse.
		return new ServerWebRequest(url, wWWForm, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameOpenArea", funcs)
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
		return new GameOpenAreaResponse();
	}
}
