/*
 * Builds the post for game/UseItem.do carrying category and id. Create stores both values, and the
 * constructor binds RequestFactory and ResponseFactory to the base delegates. RequestFactory
 * supplies NetworkContext.commonURL, and RequestFactory_Common adds the two fields and returns a
 * ServerWebRequest labelled "GameUseItem", matching GameUseItemResponse.
 */
using LitJson;
using UnityEngine;

public class GameUseItemRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// category and id are read at build time and posted as decimal text.
	/// </summary>
	public int category;

	public int id;

	private GameUseItemRequest(int category, int id)
		: base()
	{
		// The bound instance method makes the delegate use this object's category and id.
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.category = category;
		this.id = id;
	}

	public static GameUseItemRequest Create(int category, int id)
	{
		return new GameUseItemRequest(category, id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// A base of "B/" gives "B/game/UseItem.do".
		string url		= stBaseURL + "game/UseItem.do";

		WWWForm wwwform = new WWWForm();
		// category is added before id; with 2 and 15 the form carries "2" and "15".
		wwwform.AddField("category", this.category.ToString() );
		wwwform.AddField("id", this.id.ToString() );


		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameUseItem", funcs);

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
		return new GameUseItemResponse();
	}
}
