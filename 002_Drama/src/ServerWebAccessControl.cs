/*
 * Runs one HTTP GET at a time for a server type, through a per-frame state machine in Update and a
 * WebGet coroutine that communicate through shared fields. Receive stores a request when idle, and
 * Update waits the configured delay and starts WebGet. It then watches eHTTPPhase and stException,
 * copies the body, headers or exception back into the request, and returns to Listen. Init
 * registers one instance per SERVER_TYPE in a static dictionary, and Abort cancels the current
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine;

/// <summary>
/// ServerWebAccessControlｸﾗｽ.
/// </summary>
public class ServerWebAccessControl : MonoBehaviour, IServerWebAccessControl {
	//定数
	public enum Phase {
		Listen,
		/// <summary>
		/// Counting up to the access wait time before sending.
		/// </summary>
		RequestWait,
		Request,
		/// <summary>
		/// WebGet has started; Update waits here until it moves eHTTPPhase off Listen.
		/// </summary>
		Requested,
		Wait,
		Done,
		Error,

		MAX,
	}

	public enum HTTPPhase {
		Listen,
		Busy,	//リクエストを送信後はこっち
		/// <summary>
		/// Set once a response has been read; WebGet moves on to Complete only for status 200.
		/// </summary>
		Done,
		Complete,
		Error,

		MAX,
	}

	public bool isUseProxy;

	/// <summary>
	/// コンフィグパラメータクラス.
	/// </summary>
	public class ConfigParam {
		public bool	encryptParam;

		public string stUserAgent;
	}

	/// <summary>
	/// Holds one control per server type, shared across all instances.
	/// </summary>
	private static Dictionary<SERVER_TYPE, ServerWebAccessControl> instanceDic = new Dictionary<SERVER_TYPE, ServerWebAccessControl>();

	public void SetAccessWaitTime(int time){
		// Frames are converted at 30 per second, so 15 gives 0.5 seconds; a negative value keeps
		// the previous time but still resets the counter.
		if(time >= 0){
			//フレーム数を秒にする。30FPS換算
			m_accessWaitTime = time / 30.0f;
		}
		m_accessWaitCount = 0;
	}

	public SERVER_TYPE ServerType { get; set; }

	public ConfigParam Config { get; set; }

	public ServerWebRequest CurrentRequest {
		get { return oWebRequest; }
	}
	protected float m_accessWaitTime;
	protected float m_accessWaitCount;

	private bool TimeoutFlg {
		get { return m_TimeoutFlg; }
		set { m_TimeoutFlg = value; }
	}

	//フィールド
	private Phase ePhase;
	private HTTPPhase eHTTPPhase;
	private ServerWebRequest oWebRequest;
	private HTTP.Request oRequest;
	private Dictionary<string, string> oWebHeaderCollection;
	private CookieCollection oCookieCollection;
	private System.Net.HttpStatusCode oHttpStatusCode = System.Net.HttpStatusCode.OK;
	private Exception stException;
	private string stReturn;
	/// <summary>
	/// Set when WebGet aborts on its deadline and cleared each time a request leaves RequestWait.
	/// </summary>
	private bool m_TimeoutFlg;
	/// <summary>
	/// The coroutine is started by name so that abort can stop it by the same name.
	/// </summary>
	private string m_RequestCoroutineName;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		ePhase = Phase.Listen;
		eHTTPPhase = HTTPPhase.Listen;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		switch( ePhase ) {
		case Phase.Listen:
			// A request placed by Receive starts the wait, and the counter restarts at zero for
			// each request.
			if( oWebRequest != null ) {
				ePhase = Phase.RequestWait;
				m_accessWaitCount = 0.0f;
			}
			break;
		case Phase.RequestWait:
			m_accessWaitCount += Time.deltaTime;
			if( m_accessWaitCount >= m_accessWaitTime ){
				stException = null;
				m_TimeoutFlg = false;

				ePhase = Phase.Request;
			}
			break;
		case Phase.Request:
			m_RequestCoroutineName = "WebGet";
			StartCoroutine( m_RequestCoroutineName, oWebRequest );
			ePhase = Phase.Requested;
			break;
		case Phase.Requested:
			// Both Busy and Error move on to Wait, where the outcome is decided.
			if( eHTTPPhase != HTTPPhase.Listen ) {
				ePhase = Phase.Wait;
			}
			break;
		case Phase.Wait:
			// A stored exception takes priority, so errors are checked before Complete.
			if( stException != null ) {
				ePhase = Phase.Error;
			}
			else if( eHTTPPhase == HTTPPhase.Complete ) {
				ePhase = Phase.Done;
			}
			break;
		case Phase.Done:
			// Headers are copied into a new dictionary owned by the request.
			oWebRequest.isDone = true;
			oWebRequest.Exception = null;
			oWebRequest.stReturn = stReturn;
			oWebRequest.dcResponseHeader = new Dictionary<string, string>();

			if( oWebHeaderCollection != null ) {
				foreach( string stKey in oWebHeaderCollection.Keys ) {
					oWebRequest.dcResponseHeader[stKey] = oWebHeaderCollection[stKey];
				}
			}

			oWebRequest = null;
			ePhase = Phase.Listen;
			eHTTPPhase = HTTPPhase.Listen;
			break;
		case Phase.Error:
			// abort may already have cleared the request, so results are written only while one is
			// held; with no stored exception, a generic one is set.
			if( oWebRequest != null ) {
				if( stException != null ) {
					oWebRequest.Exception = stException;
				}
				else {
					oWebRequest.Exception = new Exception("error");
				}
				oWebRequest = null;
			}
			ePhase = Phase.Listen;
			eHTTPPhase = HTTPPhase.Listen;
			break;
		}
	}

	/// <summary>
	/// Destroy this instance.
	/// </summary>
	void OnDestroy() {

		// Only the registered instance clears its entry. The key stays with a null value, so
		// Instance then returns null for this type.
		if(instanceDic.ContainsKey(ServerType) && instanceDic[ServerType] == this){
			instanceDic[ServerType]=null;
		}
	}

	public static ServerWebAccessControl Instance(SERVER_TYPE serverType) {
		if(!instanceDic.ContainsKey(serverType)){
			return null;
		}else{
			return instanceDic[serverType];
		}
	}	

	/// <summary>
	/// Init this instance.
	/// </summary>
	/// <returns>The init.</returns>
	/// <param name="config">Config.</param>
	public ServerWebAccessControl Init(SERVER_TYPE serverType, ConfigParam config) {
		ServerType = serverType;
		Config = config;

		// A second control for the same type destroys its GameObject and returns null, and the
		// first one registered stays.
		if(instanceDic.ContainsKey(serverType)){
			//既に同じのが登録されてるならこっちの役割はないのでDestroyする
			Destroy(this.gameObject);
			return null;
		}
		instanceDic[serverType] = this;
		DontDestroyOnLoad(this.gameObject);

		return this;
	}

	/// <summary>
	/// Receive the specified oWebRequest.
	/// </summary>
	/// <param name="oWebRequest">O web request.</param>
	public bool Receive(ServerWebRequest oWebRequest) {
		return receive(oWebRequest);
	}

	/// <summary>
	/// Abort the specified oWebRequest.
	/// </summary>
	/// <param name="oWebRequest">O web request.</param>
	public void Abort(ServerWebRequest oWebRequest) {
		abort( oWebRequest );
	}

	/// <summary>
	/// Gets the cookie collection.
	/// </summary>
	/// <returns>The cookie collection.</returns>
	public CookieCollection GetCookieCollection() {
		return oCookieCollection;
	}

	/// <summary>
	/// Recieve the specified oWebRequest.
	/// </summary>
	/// <param name="oWebRequest">O web request.</param>
	bool receive(ServerWebRequest oWebRequest) {
		// Only one request is held at a time; while busy the control returns false and keeps the
		// current request.
		if( this.oWebRequest != null ) {
			return false;
		}

		this.oWebRequest = oWebRequest;

		return true;
	}

	/// <summary>
	/// Abort the specified oWebRequest.
	/// </summary>
	/// <param name="oWebRequest">O web request.</param>
	void abort(ServerWebRequest oWebRequest) {
		// Only the request currently held is cancelled. Stopping the named coroutine keeps WebGet
		// from running twice when Update later starts it again.
		if( this.oWebRequest == oWebRequest ) {
			if( oRequest != null ) {
				oRequest.Abort();
			}
			oRequest = null;
			// WebGetを止めないと重複起動する
			StopCoroutine( m_RequestCoroutineName ); 
			eHTTPPhase = HTTPPhase.Listen;
			this.oWebRequest = null;
			ePhase = Phase.Listen;
		}
	}

	/// <summary>
	/// Web Get the specified serverWebRequest.
	/// </summary>
	/// <param name="serverWebRequest">Server web request.</param>
	IEnumerator WebGet(ServerWebRequest serverWebRequest) {
		if( eHTTPPhase != HTTPPhase.Listen ) {
			yield return null;
		}

		DateTime now = DateTime.Now;
		DateTime timeout = now.AddMilliseconds(NetworkContext.timeoutMsec);

		try {
			string stURL = serverWebRequest.stURL;

			//POST扱いだったのでGETでUrlに含めるように修正
			byte[] abDataForPostData = serverWebRequest.oWWWForm.data;
			// Form data travels as a query string on a GET. With encryptParam it becomes the
			// single param value built by ServerParamsUtil; otherwise the raw form text is
			// appended.
			if(abDataForPostData.Length>0){
				if(Config.encryptParam){
					string paramEncoded = "param=" + ServerParamsUtil.Encrypt(System.Text.Encoding.ASCII.GetString(abDataForPostData), serverWebRequest.sessionExist);
					stURL = stURL + "?"+paramEncoded;
				}else{
					stURL = stURL + "?" + System.Text.Encoding.ASCII.GetString(abDataForPostData);
				}
			}

			if(isUseProxy){
				// Proxy mode always switches to https, and https requests turn keep-alive off
				// below.
				stURL = stURL.Replace("http:","https:");
			}

			oRequest = new HTTP.Request("GET", stURL);
			//https通信の場合だけはKeepALiveをオフにする
			if(stURL.StartsWith("https:",System.StringComparison.CurrentCultureIgnoreCase)){
				oRequest.enableKeepAlive = false;
			}
			
			if( oCookieCollection != null) {
					// HTTP.Request.cookies is a static jar shared by every request; cookies
					// gathered from earlier responses are added before each send.
					HTTP.Request.cookies.Add( oCookieCollection );
			}
			
            oRequest.headers.Set( "User-Agent", Config.stUserAgent );
			
			//プロキシがある場合はセット
			if( isUseProxy ){
				oRequest.proxy_addr = "203.0.113.10";
				oRequest.proxy_port = 8080;
			}

			//Basic認証がある場合はセット
			if(!string.IsNullOrEmpty(NetworkContext.authUser)){
				System.Text.Encoding oEncodingASCII = System.Text.Encoding.ASCII;
				// The credentials are joined as user:password and Base64-encoded, so user "a" with
				// password "b" gives "Basic YTpi".
				string base64str = Convert.ToBase64String(oEncodingASCII.GetBytes(NetworkContext.authUser+":"+NetworkContext.authPassword));
				oRequest.headers.Set("Authorization","Basic " + base64str);
			}

			// The deadline restarts right before Send, so building the request does not count
			// against it.
			now = DateTime.Now; //時間を更新
			timeout = now.AddMilliseconds( NetworkContext.timeoutMsec );
			oRequest.Send();
			eHTTPPhase = HTTPPhase.Busy;
		}
		catch( Exception e ) {
			stException = e;
			eHTTPPhase = HTTPPhase.Error;
		}

		if( eHTTPPhase == HTTPPhase.Error ) {
			oRequest = null;
			yield break;
		}

        float fProgress = 0;
		while( !oRequest.isDone ) {
            // Any progress pushes the deadline forward, so the timeout measures a stall rather
            // than total time. With 10000 ms, a transfer that keeps advancing never times out, but
            // one stuck for over 10 seconds is aborted.
            if(oRequest.Progress > fProgress)
			{	// 通信中にダウンロード完了し、DLされてない分がタイムアウトになって進まなくなった
                now = DateTime.Now;
                timeout = now.AddMilliseconds(NetworkContext.timeoutMsec);
                fProgress = oRequest.Progress;
            }
			try {
				now = DateTime.Now; //時間を更新
				if( now > timeout ) {
					oRequest.Abort();
					TimeoutFlg = true;
					throw new TimeoutException("Request Time Out");
				}
			}
			catch( Exception e ) {
				stException = e;
				eHTTPPhase = HTTPPhase.Error;
			}

			if( eHTTPPhase == HTTPPhase.Error ) {
				oRequest = null;
				yield break;
			}

			yield return new WaitForSeconds(0.016f);
		}

		try {
			if( oRequest.exception != null ) {
				throw oRequest.exception;
			}

			HTTP.Response oResponse = oRequest.response;

			oWebHeaderCollection = new Dictionary<string, string>();

			foreach( string stHeaderKey in oResponse.headers.Keys ) {
				oWebHeaderCollection[stHeaderKey] = oResponse.headers.Get( stHeaderKey );
			}

			// Cookies for the request URI are merged into oCookieCollection, which the next WebGet
			// adds back to the jar.
			if( HTTP.Request.cookies.Count > 0 ) {
				if( oCookieCollection == null ) {
					oCookieCollection = HTTP.Request.cookies.GetCookies( oRequest.uri );
				}
				else {
					oCookieCollection.Add( HTTP.Request.cookies.GetCookies( oRequest.uri ) );
				}
			}

			oHttpStatusCode = (System.Net.HttpStatusCode)oResponse.status;

			// Status 200 moves on to Complete with the body decoded as UTF-8; any other status
			// becomes an exception in stException.
			eHTTPPhase = HTTPPhase.Done;

			if( oHttpStatusCode == HttpStatusCode.OK ) {
				System.Text.Encoding oEncoding = System.Text.Encoding.UTF8;
				stReturn = oEncoding.GetString( oResponse.Bytes );
				eHTTPPhase = HTTPPhase.Complete;
			}
			else {
				throw new System.Net.Sockets.SocketException(10051); // HTTPコード200以外が帰ってくると返却失敗
			}
		}
		catch( Exception e ) {
			stException = e;
			eHTTPPhase = HTTPPhase.Error;
		}

		// The request object is dropped on every path, so a later abort has nothing to cancel.
		oRequest = null;

		yield return null;
	}

}
