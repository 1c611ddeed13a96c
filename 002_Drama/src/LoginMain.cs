/*
 * Runs the login sequence through m_Proc on every Update. RegisterID waits for the root-URL and
 * URL steps and registers a new account when PlayerPrefs holds no account_id; Login then sends the
 * login request. CallbackLogin stores the server time, tracking app key, tutorial progress,
 * isKiyakuRenewed and helped info, then sets isDone, which BootMain polls. A failed login goes to
 * Error, whose retry dialog restarts at RegisterID. Steps that wait on a server reply set Func to
 * null until the callback assigns the next step.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using ServerDataDefine;

using UnityEngine;

/// <summary>
/// Holds tutorial progress filled in from the login response.
/// </summary>
public class TutorialData
{
	public int intro_progress = 0;
	public long ingame_progress = 0;
	public SvUserHeroData tutorial_gacha_hero_data = null;
}
/// <summary>
/// Login main.
/// </summary>
public class LoginMain : SingletonBase<LoginMain>
{
	/// <summary>
	/// 処理完了判別フラグ
	/// </summary>
	private bool m_Done = false;
	public bool isDone { get { return m_Done; } }

	//-- コネクタ.
	private ConnectBase m_Connector = new ConnectBase();

	private ServerWebResponse m_Response = null;

	/// <summary>
	/// プロセス管理.
	/// </summary>
	private Procedure m_Proc = new Procedure();

	private string account_id = null;
	private bool new_account = false;
	public bool isNewAccount { get { return new_account; } }

	private bool is_kiyaku_renewed = false;
	public bool isKiyakuRenewed { get { return is_kiyaku_renewed; } }

	private TutorialData tutorial_data = new TutorialData();
	public TutorialData tutorialData { get { return tutorial_data; } }

	private LoginUtil.LoginInfo loginInfo;

	private string _ddna_app_key = null;
	/// <summary>
	/// Throws InvalidOperationException until CallbackLogin has stored the key from a successful
	/// login.
	/// </summary>
	public string getDeltaDnaAppKey()
	{
		if (_ddna_app_key == null) {
			throw new InvalidOperationException("Only valid once the login is done.");
		}
		return _ddna_app_key;
	}


	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// 毎フレーム状態を確認
	/// </summary>
	void Update()
	{
		m_Proc.Execute();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void OnSingletonAwake()
	{
		m_Proc.FuncExec = RegisterID;
	}

	/// <summary>
	/// 終了処理.
	/// </summary>
	protected override void OnSingletonDestroy()
	{
		m_Proc = null;
		if ((m_Connector != null) && (m_Connector.IsConnecting))
		{
			m_Connector.Abort();
		}
		m_Connector = null;
		m_Response = null;
	}

	/// <summary>
	/// アカウント作成
	/// </summary>
	void RegisterID()
	{
		// Either earlier step counts as finished when its singleton has no instance.
		if ((GetRootUrlsMain.Instance != null) && (!GetRootUrlsMain.Instance.isDone))
		{
			return;
		}

		if ((GetUrlMain.Instance != null) && (!GetUrlMain.Instance.isDone))
		{
			return;
		}

		account_id = PlayerPrefs.GetString("account_id");

		// An empty or missing account_id means a new account: it is registered first, and
		// CallbackRegister moves on to Login with the returned id.
		new_account = string.IsNullOrEmpty(account_id);

		if (new_account)
		{
			PlayerPrefs.SetString("CREATION TIME", DateTime.Now.ToString());
			loginInfo = new LoginUtil.LoginInfo("");
			m_Response = null;
			LocalizationManager.SetLanguage(loginInfo.language);
			m_Connector.Request<GameRegistAccountRequest, GameRegistAccountResponse>(GameRegistAccountRequest.Create(loginInfo.uuid, loginInfo.languageISOCode, loginInfo.platform, loginInfo.platform_id, loginInfo.device, loginInfo.carrier), CallbackRegister);

			m_Proc.Func = null;
			return;
		}
		m_Proc.Func = Login;
	}

	/// <summary>
	/// ログイン
	/// </summary>
	void Login()
	{
		// With NoahHandler enabled, login waits frame by frame until it reports a connection; a
		// null id from it is sent as an empty string.
		if (NoahHandler.Instance.enabled && ! NoahHandler.connected)
		{
			return;
		}

		string noah_id = string.Empty;
		if (NoahHandler.Instance.enabled)
		{
			NoahUnity.Noah.Instance.SetGUID(account_id);
			noah_id = NoahUnity.Noah.Instance.GetNoahID();
			if (noah_id == null)
			{
				noah_id = string.Empty;
			}
		}

		if (PlayerPrefs.GetInt("GPGS_SingnedIn", 0) == 1)
		{
            GooglePlayGameServiceUtil.SignIn(null);
		}
		
		// The existing-account path reaches here without RegisterID having built loginInfo.
		if( loginInfo == null )
			loginInfo = new LoginUtil.LoginInfo("");
			
		m_Response = null;
		LocalizationManager.SetLanguage(loginInfo.language);
		m_Connector.Request<GameLoginRequest, GameLoginResponse>(
			GameLoginRequest.Create(
				account_id,
				loginInfo.uuid,
				loginInfo.hash,
				loginInfo.languageISOCode,
				loginInfo.platform,
				loginInfo.device,
				loginInfo.carrier,
				loginInfo.platform_id,
				noah_id),
			CallbackLogin,
			false,
			true,
			new ServerWebAccessManager.ErrorMessageHandler(response => true),
			new ServerWebAccessManager.ErrorMessageHandler(response => true));
		m_Proc.Func = null;
	}

	/// <summary>
	/// エラー発生時の処理.
	/// </summary>
	void Error()
	{
		// リクエストが成功しなかったときの処理
		// リトライを促すようにする
		if (m_Response != null)
		{
			// Shown only when a failed response was stored; the retry button restarts from
			// RegisterID, and Func stays null until then.
			NetworkExceptionDialog.Request(NetworkExceptionDialog.CALLER_ID.WEBACCESS_FATAL, m_Response.exception, () => {
                m_Proc.Func = RegisterID;
			}, Localization.Get("ERROR_BUTTON_RETRY"));
		}
		m_Proc.Func = null;
	}

	/// <summary>
	/// アカウント登録後処理
	/// </summary>
	/// <param name="response">Response.</param>
	void CallbackRegister(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// アカウントIDを保存しておく
			GameRegistAccountResponse t_response = response as GameRegistAccountResponse;
			account_id = t_response.account_id;
			// A newly registered account starts with an empty stored hash next to its new id.
			PlayerPrefs.SetString("account_hash", string.Empty);
			PlayerPrefs.SetString("account_id", account_id);
			m_Proc.Func = Login;
		}
	}

	/// <summary>
	/// ログイン後処理
	/// </summary>
	/// <param name="response">Response.</param>
	void CallbackLogin(bool success, ServerWebResponse response)
	{
		if (success)
		{
			// ユーザデータ
            GameLoginResponse t_response = response as GameLoginResponse;
			TimeManager.ServerTime = t_response.server_time;
			// The key is stored before m_Done is set, so getDeltaDnaAppKey does not throw for code
			// that waited on isDone.
			_ddna_app_key = t_response.ddna_app_key;
			m_Proc.Func = null;
			m_Done = true;

			// BootMain compares intro_progress with 12 and 15 to pick its path. The kiyaku flag
			// set below is true when the server's kiyaku_consent is 0, and BootMain then opens
			// PolicyDialog before continuing.
			long ingame_tuto = t_response.ingame_tutorial;
			int intro_tuto = t_response.intro_tutorial;
			tutorial_data.ingame_progress = ingame_tuto;
			tutorial_data.intro_progress = intro_tuto;
			tutorial_data.tutorial_gacha_hero_data = null;

			//規約更新したか
			is_kiyaku_renewed = t_response.kiyaku_consent == 0  ;

			//借りた数を保存しておく.
			HelpedInfo.SetBorrowedNum((int)t_response.borrowed_num);
			HelpedInfo.SetItemRewardList(t_response.item_reward_list);

			PlayerPrefs.SetString("LOGIN_TIME", System.DateTime.Now.ToString());//ログイン時間を保存
		}
		else
		{
			// ログイン失敗
			m_Response = response;
			m_Proc.Func = Error;
		}
	}

	/// <summary>
	/// チュートリアル開始
	/// </summary>
	/// <param name="fact_intro_progress">ユーザの素材</param>
	/// <param name="debug_intro_progress">デバック用の値</param>
	private void Debug_TryInitUserData(int fact_intro_progress, int debug_intro_progress)
	{
		// Acts only when the real progress is at most 12 and the debug value is above 12, for
		// example 5 and 13. isDone stays false until the name request returns, with either result.
		if (fact_intro_progress <= 12 && 12 < debug_intro_progress)
		{
			m_Done = false;
			string ID = PlayerPrefs.GetString("account_id");
			//チュートリアルで名前重複エラーになると開始に失敗するため、NGワードに行くスペルは除外する
			string[] space_array_3 = new string[]
		{
				"CON",
				"CUL",
				"CUM",
				"DOQ",
				"DQN",
				"FUC",
				"FUD",
				"FUK",
				"FUQ",
				"GAY",
				"GM",
				"JAP",
				"JEW",
				"JIZ",
				"JUD",
				"KKK",
				"LSD",
				"PEE",
				"PMP",
				"PMS",
				"POO",
				"PUD",
				"S3X",
				"SEX",
				"SGN",
				"SHT",
				"SM",
				"VAG",
				"WEE",
				"WOG",
				"WOP",
				"XXX",

				"080",
				"090",

				"4SS",
				"A55",
		};
			// Removes every occurrence of each listed string from the stored account id.
			foreach (var str in space_array_3)
			{
				if (ID.IndexOf(str) > -1)
				{
					ID = ID.Replace(str, "");
				}
			}

			// An id left empty by the removal becomes "test", and any id is cut to its first 10
			// characters, so 14 characters become 10.
			if (ID.Length == 0)
			{
				ID = "test";
			}
			int len = ID.Length;
			len = Mathf.Clamp(len, 0, 10);//最大長を10に
			ID = ID.Substring(0, len);

			//ユーザネームを更新
            m_Connector.Request<GameInputUserNameRequest, GameInputUserNameResponse>(GameInputUserNameRequest.Create(ID), (success, resp) =>
			{
				m_Done = true;
			});
		}
	}

	/// <summary>
	/// ステージ遊び中のチュートリアル処理ダミー
	/// </summary>
	private void Debug_IngameTutorial()
	{
		// Sets isDone to false until the request's callback runs, whatever its result.
		m_Done = false;
        m_Connector.Request<DbgDbgUserIngameTutorialRequest, DbgDbgUserIngameTutorialResponse>(DbgDbgUserIngameTutorialRequest.Create(0), (success, resp) =>
		{
			m_Done = true;
		});
	}

}
