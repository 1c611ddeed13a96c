/*
 * Holds chat state for the client and sends every chat server request through one ConnectBase
 * connector. Each public Request method builds its request and hands it to RequestComm. Its
 * response callback copies fields of the typed response into the stored arrays, then calls the
 * caller's delegate with the success flag. RequestEntry stores the auth key that RequestChatStart
 * later sends, so entry has to finish first. Errors go to per-request handlers, and some of them
 * record the response code and route to ErrorDelegate or FatalErrorDelegate.
 */
using System;
using UnityEngine;


public class ChatCommData : MonoBehaviour
{
	/// <summary>
	/// Filled from the entry response and sent with the chat start request; Initialize resets it to
	/// an empty string, not null.
	/// </summary>
	private string m_AuthKey = null;
	private SSvChatRoom[] m_RoomList = null;
	private SSvChatMessage[] m_MessageList = null;
	private SSvChatGroupRoom[] m_GroupRoomList = null;
	private int[] m_BlackList = null;
	private int m_Interval = 0;

	private string m_ResponseMessage = null;
	private ConnectBase m_Connector = new ConnectBase();
	/// <summary>
	/// RequestComm sets this to -1 when the connector accepts a request; the three error handlers
	/// overwrite it with the server's res_code.
	/// </summary>
	private int m_ErrorResCode = 0;

	public string AuthKey		{ get{ return m_AuthKey; } }
	public SSvChatRoom[] RoomList	{ get{ return m_RoomList; } }
	public SSvChatMessage[] MessageList	{ get{ return m_MessageList; } }
	public SSvChatGroupRoom[] GroupRoomList{ get{ return m_GroupRoomList; } }
	public int[] BlackList		{ get{ return m_BlackList; } }
	public int Interval			{ get{ return m_Interval; } }
	// ChatRequestの返答が"Error"の場合の表示文字列.
	public string ResponseMessage{ get{ return m_ResponseMessage; } }
	public int ErrorResCode			{ get{ return m_ErrorResCode; } }

	// ChatRequestのサーバーエラー発生時に呼びたい処理.
	public System.Action ErrorDelegate { get; set; }
	// 認証エラーなどサーバーエラー発生時に呼びたい処理.
	public System.Action FatalErrorDelegate { get; set; }


	void Start ()
	{

	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize()
	{
		// Only the received data is reset; ResponseMessage, ErrorResCode and both error delegates
		// keep their values.
		m_AuthKey = string.Empty;
		m_RoomList = null;
		m_MessageList = null;
		m_GroupRoomList = null;
		m_BlackList = null;
		m_Interval = 0;
	}

	/// <summary>
	/// エントリーリクエスト.
	/// </summary>
	/// <param name="delg"></param>
	/// <returns></returns>
	public bool RequestEntry(System.Action<bool> delg)
	{
		// Entry and chat start pass handlers that return true for any error without recording the
		// code or calling either delegate.
		return RequestComm( ChatChatEntryRequest.Create(), (bool success, ServerWebResponse response) => {
			ChatChatEntryResponse res = response as ChatChatEntryResponse;
			m_AuthKey = res.key;
			if( delg != null )
				delg( success );
        }, errmsgHandler: 
			response => {
				return true;
			}, errmsgHandlerFatal: 
			response => {
				return true;
			});
	}

	/// <summary>
	/// チャット開始時リクエスト.
	/// </summary>
	/// <param name="delg"></param>
	/// <returns></returns>
	public bool RequestChatStart(System.Action<bool> delg)
	{
		return RequestComm( ChatStartRequest.Create( m_AuthKey ), (bool success, ServerWebResponse response) => {
			ChatStartResponse res = response as ChatStartResponse;
			m_RoomList = res.room;
			m_BlackList = res.black_list;
			if( delg != null )
				delg( success );
		}, errmsgHandler: 
			response => {
				return true;
			}, errmsgHandlerFatal: 
			response => {
				return true;
			});
	}

	public bool RequestGroupRoomList(System.Action<bool> delg)
	{
		return RequestComm( ChatGroupRoomListRequest.Create(), (bool success, ServerWebResponse response) => {
			ChatGroupRoomListResponse res = response as ChatGroupRoomListResponse;
			// The list response replaces the stored group room array as a whole.
			m_GroupRoomList = res.group_room_array;

			if( delg != null )
				delg( success );
		}, errmsgHandler: 
			response => {			
			return true;}, errmsgHandlerFatal: response => {
			return true;});
	}

	public bool RequestGroupRoomCreate(int channel, string title, string password, System.Action<bool> delg)
	{
		return RequestComm( ChatGroupRoomCreateRequest.Create( channel, title, password ), (bool success, ServerWebResponse response) => {
			ChatGroupRoomCreateResponse res = response as ChatGroupRoomCreateResponse;
			// A successful create returns the refreshed room list, which replaces the stored one.
			m_GroupRoomList = res.group_room_array;
			m_ResponseMessage = string.Empty;

			if( delg != null )
				delg( success );			
		}, errmsgHandler: _CreateGroupRoomErrorDelegate, errmsgHandlerFatal: _CreateGroupRoomErrorDelegate);
	}

	public bool RequestGroupRoomJoin(int channel, string password, System.Action<bool> delg)
	{
		return RequestComm( ChatGroupRoomJoinRequest.Create( channel, password ), (bool success, ServerWebResponse response) => {
			// Join keeps no response data; any error from it is routed to FatalErrorDelegate.
			m_ResponseMessage = string.Empty;

			if( delg != null )
				delg( success );			
		}, errmsgHandler: _ChatFatalErrorDelegate, errmsgHandlerFatal: _ChatFatalErrorDelegate);
	}

	/// <summary>
	/// チャットリクエスト.
	/// </summary>
	/// <param name="message"></param>
	/// <param name="delg"></param>
	/// <returns></returns>
	public bool RequestChat(string category, int channel, string message, string whisper, System.Action<bool> delg)
	{
		// Each chat response replaces the stored message list and interval rather than adding to
		// them.
		return RequestComm( ChatRequest.Create( category, channel, message, whisper, -1, -1 ), (bool success, ServerWebResponse response) => {
			ChatResponse res = response as ChatResponse;
			m_MessageList = res.chat;
			m_Interval = res.interval;
			if( delg != null )
				delg( success );			
		}, errmsgHandler: _ChatErrorDelegate, errmsgHandlerFatal: _ChatErrorDelegate);
	}

	/// <summary>
	/// サーバー通信リクエスト.
	/// </summary>
	/// <param name="reqFunc"></param>
	/// <param name="procDelg"></param>
	/// <param name="errmsgHandler"></param>
	/// <param name="errmsgHandlerFatal"></param>
	/// <returns></returns>
	private bool RequestComm(ServerWebRequestFunctions reqFunc, Action<bool, ServerWebResponse> procDelg, ServerWebAccessManager.ErrorMessageHandler errmsgHandler = null, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal = null)
	{
		// ret is the connector's immediate result; the server's outcome reaches procDelg later
		// with its own success flag.
		var ret = m_Connector.Request( reqFunc, procDelg, false, false, errmsgHandler, errmsgHandlerFatal );
		if( ret )
		{
			// Clears the error state of an earlier request once a new one is accepted.
			m_ErrorResCode = -1;
			m_ResponseMessage = string.Empty;
		}

		return ret;
	}

	private bool _ChatErrorDelegate(ServerWebResponse response)
	{
		m_ErrorResCode = response.res_code;
		// Codes -3 and -4 go to FatalErrorDelegate; every other code goes to ErrorDelegate.
		switch( m_ErrorResCode )
		{
		case -4:
		case -3:
			if( FatalErrorDelegate != null )
				FatalErrorDelegate();
			break;
		default:
			if( ErrorDelegate != null )
				ErrorDelegate();
			break;
		}

		return true;
	}

	/// <summary>
	/// Any code, whether reported as normal or fatal, reaches FatalErrorDelegate.
	/// </summary>
	private bool _ChatFatalErrorDelegate(ServerWebResponse response)
	{
		m_ErrorResCode = response.res_code;
		if( FatalErrorDelegate != null )
			FatalErrorDelegate();
		return true;
	}

	private bool _CreateGroupRoomErrorDelegate(ServerWebResponse response)
	{
		m_ErrorResCode = response.res_code;
		switch( m_ErrorResCode )
		{
		// Code 1803 is recorded in ErrorResCode but calls no delegate; any other code reaches
		// FatalErrorDelegate, and ErrorDelegate is never called here.
		case 1803:
			return true;
		default:
			if( FatalErrorDelegate != null )
				FatalErrorDelegate();
			break;
		}
		return true;
	}	
}
