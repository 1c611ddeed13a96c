/*
 * Builds the form post that scouts the hero at one slot of a campaign's scout lineup. The private
 * constructor, called by Create, binds RequestFactory to this instance and ResponseFactory to the
 * static factory on the base class. Later, RequestFactory passes NetworkContext.commonURL into
 * RequestFactory_Common, which turns the two stored ints into form fields.
 */
using UnityEngine;

/// <summary>
/// Scouts the hero in one slot of the scout line-up.
/// </summary>
public class GameScoutUserHeroRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// This slot number is posted unchecked, so a negative or too large value still reaches the
	/// form.
	/// </summary>
	public int index;

	public int campaign_id;

	/// <summary>
	/// Private constructor; callers go through Create, which also wires the factory delegates.
	/// </summary>
	private GameScoutUserHeroRequest(int index, int campaign_id)
		: base()
	{
		base.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(this.RequestFactory);
		base.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.index = index;
		this.campaign_id = campaign_id;
	}

	public static GameScoutUserHeroRequest Create(int index, int campaign_id)
	{
		return new GameScoutUserHeroRequest(index, campaign_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url		= stBaseURL + "game/ScoutUserHero.do";

		WWWForm wwwform = new WWWForm();
		// Both ints are written as decimal text: index 0 with campaign 12 posts index=0 and
		// campaign_id=12.
		wwwform.AddField("index", this.index.ToString());
		wwwform.AddField("campaign_id", this.campaign_id.ToString());

		// Only the endpoint path and the name "GameScoutUserHero" tell this request apart from the
		// crew and item scouts, which post the same fields.
		ServerWebRequest serverWebRequest = new ServerWebRequest(url, wwwform, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameScoutUserHero", funcs);

		serverWebRequest.sessionExist = true;

		serverWebRequest.ServerType = SERVER_TYPE.SIM;

		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// The base URL is taken at build time, so a request built after commonURL changes goes to
		// the new base.
		return this.RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameScoutUserHeroResponse();
	}
}
