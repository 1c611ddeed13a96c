/*
 * Runs one ship's set of cannons in battle. Load binds the owner, the cannon components and the
 * master data. Init resets ammo, reload and the first auto-attack delay. Exec then runs each frame
 * to count down the reload, try an automatic attack and tick each cannon. A volley goes through
 * FireCannons, which starts a coroutine that fires the cannons one after another, spends one shot
 * and restarts the full reload. Player ships auto-fire only while the battle's auto mode is on,
 * and they route the shot through the UI tap handler; other ships always try to auto-fire and call
 * FireCannons directly.
 */
using System.Collections;
using System.Collections.Generic;
using BTL_DEF;
using UnityEngine;

public class ShipCannonOperator : MonoBehaviour
{
	private const float FIRE_INTERVAL_SEC = 0.12f;


	public bool m_auto_firing;
	/// <summary>
	/// Shots left. One is spent per volley, not per cannon, and auto attack stops at zero.
	/// </summary>
	private int m_shot_ramain;						// 残弾数
	private float m_reload_time_remain;				// 装填時間残り

	private float m_reload_time_max;				// 装填時間最大値
	private ShipBase m_owner;							// オーナー


	private ShipCannon[] m_cannons;					// 砲コンポーネント一覧
	private ClShipCannonData m_cl_cannon_data;		// 砲マスターデータ
	private SvShipCannonLevelData m_sv_cannon_level_data;		// 砲レベルマスターデータ
	private float m_reload_time;	// リロード時間
	/// <summary>
	/// Seconds until auto attack may search again. It starts at 5 in Init and is reset from the
	/// level data's attack_frame after each auto shot.
	/// </summary>
	private float m_attack_timer;	// 攻撃間隔用

	/// <summary>
	/// Reused for every auto search: GetTargetGetData refills this instance and returns it rather
	/// than a new one.
	/// </summary>
	public TargetGetData m_last_tgt_get_data;		// 最後に指定した詳細ターゲット取得データ


	public ShipCannon[] Cannons
	{ get { return m_cannons; } }

	/// <summary>
	/// Reads the first cannon, so the cannons array must hold at least one element.
	/// </summary>
	public int CannonID
	{ get { return m_cannons[0].CannonID; } }

	public float ReloadTimeRemain
	{ get { return m_reload_time_remain; } }

	/// <summary>
	/// Is 1 right after a volley and falls to 0 when the reload is done; auto attack only searches
	/// at 0.
	/// </summary>
	public float ReloadTimeRatio
	{ get { return m_reload_time_remain / m_reload_time_max; } }

	public int ShotRemain
	{ get { return m_shot_ramain; } }

	public int AmmoInit
	{ get { return m_sv_cannon_level_data.ammo_init; } }


	/**
	 * $brief 初期化
	 */
	public void Load( ShipBase owner, ShipCannon[] cannons, int cannon_id, int level )
	{
		m_owner = owner;
		m_cannons = cannons;

		m_cl_cannon_data = DataTableManager.GetData<ClShipCannonData>( cannon_id );
		m_sv_cannon_level_data = BaseDataManager.GetSvShipCannonLevelData( cannon_id, level );

		m_last_tgt_get_data = new TargetGetData();
	}

	/**
	 * $brief リセット
	 */
	public void Init()
	{
		// 砲コンポーネントの初期化
		foreach( var cannon in m_cannons )
		{
			if ( cannon != null )
			{
				cannon.Init();
			}
		}

		// 各パラメータ初期値
		m_shot_ramain = m_sv_cannon_level_data.ammo_init;
		// With no reload pending, the first volley can go as soon as the attack timer allows.
		m_reload_time_remain = 0.0f;
		m_reload_time_max = m_sv_cannon_level_data.reload_sec;
		// Delays the first auto attack by five seconds after each reset.
		m_attack_timer = 5.0f;

		// チュートリアルに関する処理
		if ( TutorialManager.IsIntroDone == false &&
			 BtlFunc.IsEnemy( m_owner.m_pl_idx ) == true &&
			 QuestUtil.GetLastQuestId() == 101 )
		{
			// イントロ未完了の場合、敵の船は攻撃できなくする
			m_shot_ramain = 0;
		}
	}



	/**
	 * 実行
	 */
	public void Exec()
	{
		// リロード時間を減らす
		if ( 0.0f < m_reload_time_remain )
		{
			m_reload_time_remain -= BtlFunc.GetFrameTime();
			// Clamping to the range 0 to its own value only floors the result at zero, so a frame
			// step that overshoots leaves 0 rather than a negative time.
			m_reload_time_remain = Mathf.Clamp( m_reload_time_remain, 0.0f, m_reload_time_remain ); 
		}

		// 自動攻撃実行
		if ( BtlFunc.IsPlayer( m_owner.m_pl_idx ) == true )
		{
			if( BtlMain.GetBtlMain().m_auto_mode != AUTO_MODE.NONE )
			{
				ExecAutoCannon();
			}
		}
		else
		{
			// 敵の船は常に自動攻撃ＯＮ
			ExecAutoCannon( true );
		}

		// 砲コンポーネントの実行
		foreach( var cannon in m_cannons )
		{
			if ( cannon != null )
			{
				cannon.Exec();
			}
		}
	}






	/**
	 * $brief 指定の船への発砲命令を伝える(_cot)
	 * $param index 発砲船のインデックス番号
	 */
	public void FireCannons( int index, Vector3 tgt_pos, Ship enemy_ship )
	{
		// 発砲コルーチン開始
		StartCoroutine( Fire( m_cannons, tgt_pos, enemy_ship ) );
		// Ammo drops as soon as the coroutine starts, before any cannon has actually shot.
		m_shot_ramain--;

		// リロード時間を設定
		m_reload_time_remain = m_reload_time_max;
	}


	/**
	 * $brief 発砲待機ｺﾙｰﾁﾝ(_cot)
	 */
	private IEnumerator Fire( IEnumerable<ShipCannon> cannons, Vector3 tgt_pos, Ship enemy_ship )
	{
		// The aim point's offset from the target ship and that ship's yaw go to every shot. With
		// no target ship, both stay zero.
		Vector3 offset_pos = Vector3.zero;
		float offset_rot_y = 0.0f;
		if ( enemy_ship != null )
		{
			offset_pos = tgt_pos - enemy_ship.GetShipPosition();
			offset_rot_y = enemy_ship.GetShipRotY();
		}

		// Non-null cannons fire in array order, 0.12 s apart; with three cannons the shots start
		// at 0, 0.12 and 0.24 s.
		foreach( var item in cannons )
		{
			if ( item != null )
			{
				item.Shoot( tgt_pos, offset_pos, offset_rot_y, enemy_ship, 0.0f );
				yield return new WaitForSeconds( FIRE_INTERVAL_SEC );
			}
		}

		// When a cannoneer hero is assigned to this ship, the whole sequence repeats as a second
		// volley, with the interval passed as each shot's last argument.
		if ( CheckMotherShipOnCannoneer() )
		{
			foreach( var item in cannons )
			{
				if ( item != null )
				{
					item.Shoot( tgt_pos, offset_pos, offset_rot_y, enemy_ship, FIRE_INTERVAL_SEC );
					yield return new WaitForSeconds( FIRE_INTERVAL_SEC );
				}
			}
		}
	}

	/// <summary>
	/// 母船の船にいる砲撃手が生存しているかどうか
	/// </summary>
	private bool CheckMotherShipOnCannoneer()
	{
		// Owners that are not a Ship never get the second volley.
		var owner = m_owner as Ship;
		if ( owner == null ) return false;

		foreach ( CharaHero hero in owner.AssignHeroes.Values ) {
			if ( hero.IsCannoneer() ) return true;
		}

		return false;
	}



	/**
	 * $brief 弾数回復
	 */
	public void RecoverShot( int add )
	{
		m_shot_ramain += add;
	}



	/**
	 * $brief 砲コンポーネントの親Transform変更
	 */
	public void ChangeTransform( Transform[] change_to )
	{
		// Cannons are reparented pairwise by index. Extra cannons keep their parent, and extra
		// transforms are ignored.
		for ( int i=0; i < m_cannons.Length; i++ )
		{
			// 変更先がない場合終了
			if ( change_to.Length <= i )
			{
				break;
			}

			m_cannons[i].transform.parent = change_to[i];
		}
	}



	/// <summary>
	/// 射程描画
	/// </summary>
	public void ShowAttackRange()
	{
		AttackRangePool.ShowAttackRangeCircle(
			m_owner.m_index,
			m_owner.GetShipPosition(),
			m_sv_cannon_level_data.search_range_out,
			m_sv_cannon_level_data.search_range_in
			);
	}



	/**
	 * 自動攻撃実行(_sub)
	 * defから自動攻撃できるかを判定
	 * 敵から自動攻撃できるかを判定
	 * 目標検索〜発射
	 * 攻撃タイマー減少
	 */
	private void ExecAutoCannon( bool is_enemy = false )
	{
		// Guards run in order: battle timer, ammo, the enemy def_atk_on flag, attack timer,
		// reload. Any failing guard ends this frame's attempt.
		if ( BtlMain.GetBtlMain().IsTimerStarted() == false ) {
			return;
		}

		if ( ShotRemain < 1 )
		{
			return;
		}

		if ( is_enemy == true &&
			 m_cl_cannon_data.def_atk_on == 0 )
		{
			return;
		}

		// While waiting, only the timer is counted down this frame.
		if ( 0.0f < m_attack_timer ) {
			m_attack_timer -= BtlFunc.GetFrameTime();
			return;
		}

		if ( 0.0f < ReloadTimeRatio )
		{
			return;
		}

		int my_pl_idx = m_owner.m_pl_idx;		// 自身のプレイヤーインデックス
		Vector3 my_pos = m_owner.GetShipPosition();			// 自身の座標
		BtlPlayer tgt_pl = BtlMain.GetBtlMain().GetOppositeBtlPlayer( my_pl_idx );
		var get_data = GetTargetGetData();
		// get_data is this same object, so the search runs with RANDOM instead of the NEAREST that
		// GetTargetGetData set.
		m_last_tgt_get_data.search_type = SEARCH_TYPE.RANDOM;
		BtlObject find_obj = BtlTargetSearch.GetDistAngleBtlObject( tgt_pl.m_index, m_cannons[0], my_pos, get_data );
		// Finding no target leaves the attack timer at or below zero, so the search repeats next
		// frame.
		if ( !find_obj ) return;

		int find_pl_idx = find_obj.m_pl_idx;
		int find_ship_idx = find_obj.m_ship_idx;
		Vector3 find_pos = find_obj.GetPosition();

		// 目標が移動中の場合攻撃しない
		Ship ship = null;
		// A target is looked up as a ship only when both its player index and ship index are 0 or
		// more. A moving ship is skipped without resetting the timer, so it is tried again next
		// frame.
		if ( 0 <= find_pl_idx && 0 <= find_ship_idx ) {
			ship = BtlMain.GetBtlMain().GetShip( find_obj.m_ship_pl_idx, find_obj.m_ship_idx );
			if ( ship.IsMove() ) {
				return;
			}
		}

		// 発砲
		if ( is_enemy == true ) {
			// Enemy volleys fire straight at the found position. ship stays null when the target
			// is not a ship.
			FireCannons( 0, find_pos, ship );
		}
		else {
			// Player auto fire goes through the same tap handler as a manual tap, passing the
			// found position twice.
			BtlUI.Instance.touchOperator.TapFireCannon( find_obj.m_ship_pl_idx, find_obj.m_ship_idx, find_pos, find_pos );
		}


		// 自動攻撃待ち時間算出
		m_attack_timer = BtlFunc.ChangeFrame2Sec( m_sv_cannon_level_data.attack_frame, BtlDef.EXCEL_FRAME_RATE );
	}


	/**
	 * 自動攻撃用のターゲット取得データ取得(_sub)
	 */
	private TargetGetData GetTargetGetData()
	{
		// Rebuilds every search field from master data on each call, so the RANDOM override from
		// the previous search does not carry over.
		m_last_tgt_get_data.atk_type = ATK_TYPE.LONG;
		m_last_tgt_get_data.atk_move_type = BTL_MOVE_TYPE.SHIP_OBJ;
		m_last_tgt_get_data.search_type = SEARCH_TYPE.NEAREST;
		m_last_tgt_get_data.tgt_type = m_cl_cannon_data.def_tgt_type;
		m_last_tgt_get_data.tgt_any = true;
		m_last_tgt_get_data.find_type = OBJ_FIND_TYPE.OPPOSITE_SHIP;
		m_last_tgt_get_data.find_color_type = ColorTypeDef.ALL;
		m_last_tgt_get_data.search_range_out = m_sv_cannon_level_data.search_range_out;
		m_last_tgt_get_data.search_range_in = m_sv_cannon_level_data.search_range_in;
		m_last_tgt_get_data.search_h_max = m_sv_cannon_level_data.search_range_height;
		m_last_tgt_get_data.search_h_min = m_sv_cannon_level_data.search_range_low;
		m_last_tgt_get_data.deg = -1.0f;
		m_last_tgt_get_data.my_rot_y = 0.0f;

		return m_last_tgt_get_data;
	}

}
