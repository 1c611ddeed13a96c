/*
 * Shows the header of the friend visit: the return button, the player name and level from
 * UserDataManager, a full exp gauge, and the leader hero's picture and type icon. The picture
 * loads through an enumerator that Update steps each frame, then fades in when done. Pressing
 * return requests fresh user data and, on success, stores it and changes to the sim scene.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フレンド訪問のメイン UI
/// </summary>
public class FriendSimMainUI : MonoBehaviour
{
	[SerializeField]
	private UIEventListener m_agito_button = null;

	[SerializeField]
	private UILabel m_player_name = null;
	[SerializeField]
	private UILabel m_player_level = null;
	[SerializeField]
	private UISprite m_exp_gauge = null;
	// リーダー艦のイラスト
	[SerializeField]
	private UITexture m_leader_tex = null;
	// リーダー艦の艦種アイコン
	[SerializeField]
	private UISprite m_leader_type_icon = null;

	[SerializeField]
	private UILabel m_agito_label = null;

	/// <summary>
	/// Set when a new leader picture starts loading and cleared once it finishes; Update steps it
	/// while set.
	/// </summary>
	IEnumerator<Texture2D>	m_pict_loader = null;


	/// <summary>
	/// 現在登録されている画像へのパス
	/// </summary>
	string			m_crnt_pict_path		= string.Empty;


	/// <summary>
	/// アジトに戻るボタンのゲームオブジェクト取得
	/// </summary>
	public GameObject AgitoButton
	{
		get { return m_agito_button.gameObject; }
	}


	#region Unity Systems

	void Awake()
	{
		if ( m_agito_button != null )
		{
			m_agito_button.onClick = OnClickAgito;
		}

		SetFriendParam();
	}


	void Update()
	{
		if( m_leader_tex != null && m_pict_loader != null ) {
			// MoveNext returning false marks the load as finished, so Current is taken as the
			// texture at that point.
			if( m_pict_loader.MoveNext() == false ) {
				m_leader_tex.mainTexture = m_pict_loader.Current;
				m_pict_loader = null;

				// フェードインさせる
				m_leader_tex.alpha = 0;
				// Alpha is set to 0 first, so SetStartToCurrentValue starts the 0.2 second fade
				// from invisible up to 1.
				TweenAlpha fade = TweenAlpha.Begin( m_leader_tex.gameObject, 0.2f, 1f );
				fade.SetStartToCurrentValue();
			}
		}
	}


	#endregion


	#region Local Funcs

	/// <summary>
	/// フレンドの情報を登録
	/// </summary>
	void SetFriendParam()
	{
		if ( m_agito_label != null )
		{
			m_agito_label.text = Localization.Get( "FRIEND_SIM_AGITO_BUTTON" );
		}

		// プレイヤー名
		if ( m_player_name != null )
		{
			m_player_name.text = UserDataManager.Param.name;
		}

		// プレイヤーレベル
		SetFriendLevel();

		// リーダー艦
		SetFriendLeader();
	}

	/// <summary>
	/// プレイヤーレベルを登録
	/// </summary>
	void SetFriendLevel()
	{
		m_player_level.text = string.Format(
				Localization.Get( "COMMON_PLAYER_PARAM_LEVEL" ),
				UserDataManager.Param.level
			);
		// リプレイ訪問なのでゲージはストップ
		m_exp_gauge.fillAmount = 1;
	}

	/// <summary>
	/// リーダー艦を登録
	/// </summary>
	void SetFriendLeader()
	{
		SvUserHeroData leader = null;

		// リーダー艦のデータを探して取得
		foreach( SvUserHeroData data in UserDataManager.Heroes.Values ) {
			// Takes the first hero with is_leader equal to 1; with none, the picture and icon are
			// left unchanged.
			if( data.is_leader == 1 ) {
				leader = data;
				break;
			}
		}

		if( leader != null ) {
			// リーダー艦のイラストを登録
			string crnt_path = HeroUtil.GetTexturePath( leader.hero_id, CharacterData.CHARA_TEX_SIZE.S_SIZE );

			// A path equal to the cached one skips reloading; a new path clears the texture until
			// the loader finishes.
			if( !crnt_path.Equals( m_crnt_pict_path ) ) {
				m_leader_tex.mainTexture = null;
				m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>( crnt_path, true );
				m_crnt_pict_path = crnt_path;
			}

			// 艦種アイコンを登録
			ClHeroData hero_data = DataTableManager.GetData<ClHeroData>(leader.hero_id);
			ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(hero_data.unit_type);

			// 艦種データを持っていたらアイコンオブジェクトを有効化
			m_leader_type_icon.gameObject.SetActive( unit_type_data != null );

			// 艦種アイコンのスプライトを検索
			if( unit_type_data != null ) {
				m_leader_type_icon.spriteName = HeroUtil.GetHeroTypeIconName( leader.hero_id, ( leader.awakening_type == 2 ) );
			}
		}
	}

	void OnClickAgito( GameObject obj )
	{
		SeManager.PlaySelect();

		// 通信
		ConnectBase connect = new ConnectBase();
		connect.Request(
			GameGetUserDataRequest.Create(),
			BackHome,
			false,
			true
		);
	}

	void BackHome( bool success, ServerWebResponse response )
	{
		// On failure nothing happens, and the player stays on this scene.
		if( success ) {
			GameGetUserDataResponse res = response as GameGetUserDataResponse;

			// User data, function data and server time are stored before the scene change to the
			// home sim scene.
			UserDataManager.SetUserData( res.user_data, true );
			GameFunction.SetGameFunctionData( res.functions );

			TimeManager.ServerTime = res.server_time;

			// パラメータを変更してホームへ飛ばす
			SceneManager.ChangeScene(
				"sim",
				SceneManager.Type.Object,
				false,
				true, false, true, true, true
			);
		}
    }


	#endregion
}
