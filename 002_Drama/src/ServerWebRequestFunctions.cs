/*
 * Holds the two factories for one kind of request: ReqFactoryDelegate builds the ServerWebRequest
 * the facade queues, and RespFactoryDelegate builds the empty response object the facade parses
 * into.
 */
using UnityEngine;

public abstract class ServerWebRequestFunctions {
	public delegate ServerWebResponse ServerResponseFactoryDelegate();
    public delegate ServerWebRequest ServerWebRequestFactoryDelegate(
	    ServerResponseDelegate rspDelegate,
	    ServerResponseDelegate rspErrDelegate,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	    ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	    ServerWebRequestFunctions funcs);

	public ServerWebRequestFactoryDelegate ReqFactoryDelegate = null;
	public ServerResponseFactoryDelegate RespFactoryDelegate = null;
}
