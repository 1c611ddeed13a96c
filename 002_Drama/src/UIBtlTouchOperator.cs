/*
 * Turns taps, presses and drags on the battle camera into battle actions and commands. Init
 * subscribes OnClick and OnPress to BtlCamera events and OnDragMove to FingerGestures;
 * ReleaseTapEvent, which OnDestroy also calls, removes them. Cannon taps, skill taps and
 * SetAllAttack pass one of four ReplayCommand fields by ref to the replay controller. In replay
 * mode, Exec first overwrites those fields with commands recorded for the current frame.
 * ExecCommand then runs each field that IsSetup and re-Inits it, so each command runs once. The
 * class also toggles hint labels and, in skill stop mode, lets the player grab and rotate skill
 * range markers.
 */
using UnityEngine;

public class UIBtlTouchOperator : BtlUIComponent
{
	public UILabel msgNotSpawnPoint;
	public UILabel msgHaveNoUnit;
	public UILabel msgHowTo;
	public UILabel msgTapEnemyShip;
	public UILabel msgTapCharaSkill;

	[SerializeField]
	private float CLICK_THRESHOLD = 40.0f;		//タッチ判定をとるf
	[SerializeField]
	private float INVALID_CLICK_SEC = 0.05f;		//タッチ判定イベントを実行できる時間

	Camera m_camera;
	UICamera m_ui_camera;
	BtlCamera m_btl_camera;
	UIShipCommand m_ship_command;
	UIShipSelector m_ship_selector;
	BtlCannonTargetManager m_cannon_target;
	/// <summary>
	/// Shared by every raycast in this class. FireCannon reads the hit that OnClick's raycast
	/// stored, so no other raycast may run between them.
	/// </summary>
	RaycastHit m_hit = new RaycastHit();
	/// <summary>
	/// Static, so the value recorded by the latest Start is shared by all instances.
	/// </summary>
	static float s_def_click_threshold;         // カメラコンポーネントで管理されていた、クリック判定のしきい値

	private enum MsgType
	{
		Howto,
		NotSpawnPoint,
		HaveNoUnit,
		TapEnemyShip,
		TapCharaSkill,
	}

	//バトルデータ再生用コマンドデータ
	ReplayCommand m_command_ship_spawn;		//船の生成
	ReplayCommand m_command_ship_cannon;		//船の大砲発射
	ReplayCommand m_command_chara_skill;		//キャラの特殊スキル発動
	ReplayCommand m_command_ship_all_attack;	//自船団のオールアタック

	float m_tap_enemy_ship_draw_timer;

	SkillAttackRangeStraight m_skill_yajirusi;
	SkillAttackRangeCircle m_skill_circle;

	void Awake()
	{
		// All hints start hidden. ShowMsg skips labels that are not assigned.
		ShowMsg( MsgType.HaveNoUnit, false );
		ShowMsg( MsgType.NotSpawnPoint, false );
		ShowMsg( MsgType.TapEnemyShip, false );
		ShowMsg( MsgType.Howto, false );
		ShowMsg( MsgType.TapCharaSkill, false );

		m_hit = new RaycastHit();
		m_command_ship_spawn = new ReplayCommand();
		m_command_ship_cannon = new ReplayCommand();
		m_command_chara_skill = new ReplayCommand();
		m_command_ship_all_attack = new ReplayCommand();
	}
	void Start()
	{
		Camera[] cameras = Camera.allCameras;
		for (int i=0; i < cameras.Length; i++)
		{
			// Takes the first camera on layer 25 and records its touch threshold as the default
			// that OnPress restores.
			if (cameras[i].gameObject.layer == 25)
			{
				m_ui_camera = cameras[i].GetComponent<UICamera>();
				s_def_click_threshold = m_ui_camera.touchClickThreshold;
				break;
			}
		}
	}
	public override void Init()
	{
		m_camera = BtlMain.GetBtlMain().m_btl_camera.m_camera;
		m_ship_command = BtlUI.Instance.shipCommand;
		m_ship_selector = BtlUI.Instance.shipSelector;
		m_cannon_target = BtlUI.Instance.cannonTargetMng;
		m_btl_camera = m_camera.GetComponent<BtlCamera>();
		// Each Init adds one subscription per event, so it should be paired with one
		// ReleaseTapEvent.
		m_btl_camera.eventClick += OnClick;
		m_btl_camera.eventPress += OnPress;
		FingerGestures.OnDragMove += OnDragMove;

		m_command_ship_spawn.Init();
		m_command_ship_cannon.Init();
		m_command_chara_skill.Init();
		m_command_ship_all_attack.Init();

		// Seconds during which the enemy-ship hint may show; Exec counts it down by frame time.
		m_tap_enemy_ship_draw_timer = 5.0f;

		press_start_time = 0f;
	}

	public void ReleaseTapEvent()
	{
		m_btl_camera.eventClick -= OnClick;
		m_btl_camera.eventPress -= OnPress;
		FingerGestures.OnDragMove -= OnDragMove;
	}
	void OnDestroy()
	{
		ReleaseTapEvent();
	}

	public override void Exec()
	{
		//初期状態
		if(BtlMain.GetBtlMain().m_mode == BATTLE_MODE.BATTLE && !BtlMain.GetBtlMain().IsTimerStarted())
		{
			ShowMsg( MsgType.Howto, true );
		}

		//船のコマンドが開いた状態で、5秒間敵を狙う
		if(m_ship_command != null)
		{
			// While time remains, the hint follows the ship command's selection; once the timer
			// reaches zero it is forced off.
			if(m_tap_enemy_ship_draw_timer > 0.0f)
			{
				m_tap_enemy_ship_draw_timer -= BtlFunc.GetFrameTime(false);
				ShowMsg( MsgType.TapEnemyShip, m_ship_command.IsSelected );
			}
			else
			{
				ShowMsg( MsgType.TapEnemyShip, false );
			}
		}

		//コマンドを作る
		ExecCreateCommand();

		//コマンドを使う
		ExecCommand();
	}

	public void SetAllAttack()
	{
		if(BtlMain.GetBtlMain() == null) return;
		// Stamps the all-attack command with the current frame and hands it to the controller.
		// CalcShipAllAttack performs it once it IsSetup.
		BtlMain.GetBtlMain().m_replay_controller.SetCommandShipAllAttack(ref m_command_ship_all_attack, BtlMain.GetBtlMain().m_game_param.GetFrame());
		BtlMain.GetBtlMain().m_replay_controller.SetCommand(m_command_ship_all_attack);
	}

	float press_start_time;
	void OnPress(bool sw)
	{
		if(sw)
		{
			// The threshold is raised only while pressed; releasing also turns off multi-touch on
			// the UI camera.
			m_ui_camera.touchClickThreshold  = CLICK_THRESHOLD;
			m_ui_camera.mouseClickThreshold  = CLICK_THRESHOLD;
			press_start_time = Time.realtimeSinceStartup;
		}
		else
		{
			m_ui_camera.touchClickThreshold  = s_def_click_threshold;
			m_ui_camera.mouseClickThreshold  = s_def_click_threshold;
			m_ui_camera.allowMultiTouch = false;
		}
		PressSkillYajirusi(sw);
	}
	public void OnClick()
	{
		// 間違えてクリック判定出たらスルー
		if( Time.realtimeSinceStartup - press_start_time < INVALID_CLICK_SEC)
		{
			return;
		}

		// Layers 9, 12, 8 and 11 are hit-tested, but only hits on 9 or 12 can fire. Every hit then
		// also goes through TapChara.
		int layerMask = 1 << 9;
		layerMask |= 1 << 12;
		layerMask |= 1 << 8;
		layerMask |= 1 << 11;
		if (!GetTouchPoint(ref m_hit, layerMask)) return;

		int layer_num = m_hit.collider.gameObject.layer;
		switch (layer_num)
		{
		// Fires only when the battle is not stopped, the timer has started and a cannon is
		// selected. An empty or reloading cannon shows a message instead.
		case 9:
		case 12:
			if(!BtlMain.GetBtlMain().m_stop_mode && BtlMain.GetBtlMain().IsTimerStarted())
			{
				if (m_ship_command.IsBulletZero)
				{
					SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "BTL_MSG_TAP_NO_BULLET" ) );
				}
				else if ( m_ship_command.IsBulletReloading )
				{
					SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "BTL_MSG_TAP_BULLET_RELOADING" ) );
				}
				else if ( m_ship_command.IsSelected )
				{
					FireCannon();
				}
			}
			break;
		}

		// When the hit has no BtlSkillCursor, hero stays null; in stop mode this can cancel the
		// pending skill.
		BtlSkillCursor cursor = m_hit.collider.gameObject.GetComponent<BtlSkillCursor>();
		CharaHero hero = null;
		if(cursor != null)
		{
			hero = cursor.m_owner;
		}
		bool one_tap = true;
		TapChara(hero, one_tap);
	}

	void OnDragMove(Vector2 pos, Vector2 delta)
	{
		DragSkillYajirusi(pos, delta);
	}

	private Vector3 CalcDragMoveVector(Vector2 pos, Vector2 delta)
	{
		Vector3 before_point = Vector3.zero;
		Vector3 after_point = Vector3.zero;
		// Both ends of the drag are projected onto layer 13 with y flattened to 0, and the result
		// runs from the previous point (pos - delta) to the current one. If either ray misses, the
		// result is zero.
		if (TryGetScreenToTapArea(pos, out before_point) && TryGetScreenToTapArea(pos - delta, out after_point))
		{
			return before_point - after_point;
		}
		else
		{
			return Vector3.zero;
		}
	}

	private bool TryGetScreenToTapArea( Vector2 pos, out Vector3 tap_area_point )
	{
		LayerMask t_layer_mask = 1 << 13;
		var ray = UnityEngine.Camera.main.ScreenPointToRay(pos);
		if (Physics.Raycast(ray, out m_hit, Mathf.Infinity, t_layer_mask.value))
		{
			tap_area_point = m_hit.point;
			tap_area_point.y = 0;
			return true;
		}
		else
		{
			tap_area_point = Vector3.zero;
			return false;
		}
	}

	private bool GetTouchPoint(ref RaycastHit hit, int layerMask = (1 << 9) | (1 << 12))
	{
		if (m_camera == null) return false;
		Ray ray = m_camera.ScreenPointToRay(UICamera.lastTouchPosition);
		// Touch rays reach at most 1000 units.
		float dist = 1000.0f;
		if (!Physics.Raycast(ray, out hit, dist, layerMask))
		{
			return false;
		}
		return true;
	}

	//海をタップして船が大砲を撃つ
	void FireCannon()
	{
		// 「タップで敵を攻撃する」はこのメソッド
		//hitした座標
		int ship_pl_idx = -1;
		// -1 for both indices means there is no target ship, and CalcCannonShip then fires with a
		// null target.
		int ship_idx = -1;
		Vector3 fire_pos = m_hit.point;
		Vector3 mark_pos = fire_pos;

		//自船団の船を触ってたら、キャンセルする
		TapCollider tap_collider = m_hit.collider.gameObject.GetComponent<TapCollider>();
		// If the player's own mother ship is tapped, no shot is fired. For other TapCollider hits
		// the collider's indices are used and the raw hit point is the aim.
		if (tap_collider)
		{
			//自分の船団
			if (BtlFunc.IsPlayer(tap_collider.Owner.m_pl_idx))
			{
				if (BtlMain.GetBtlMain().IsMotherShip(tap_collider.PlIndex, tap_collider.ShipIndex))
				{
					return;
				}
			}
			ship_pl_idx = tap_collider.PlIndex;
			ship_idx = tap_collider.ShipIndex;
		}
		else
		{
			ShipObjectBasic ship = m_hit.collider.gameObject.GetComponent<ShipObjectBasic>();
			if(ship)
			{
				// Only ship hits where BtlFunc.IsPlayer holds, apart from the mother ship, are
				// snapped to the nearest grid cell centre and given target indices. mark_pos keeps
				// the raw hit for the marker.
				if (BtlFunc.IsPlayer(ship.m_pl_idx))
				{
					//自船を触ってる
					if (BtlMain.GetBtlMain().IsMotherShip(ship.m_pl_idx, ship.m_ship_idx))
					{
						return;
					}
					//船のグリッド上の座標に打つ
					int enemy_cel_idx = ship.m_owner.Grid.GetNearestCellIndex(fire_pos, false);
					fire_pos = ship.m_owner.Grid.GetCellCenter(enemy_cel_idx);
					ship_pl_idx = ship.m_pl_idx;
					ship_idx = ship.m_ship_idx;
				}
			}
		}
		ShowMsg( MsgType.Howto, false );
		TapFireCannon(ship_pl_idx, ship_idx, fire_pos, mark_pos);
	}

	public void TapFireCannon(int ship_pl_idx, int ship_idx, Vector3 fire_pos, Vector3 mark_pos)
	{
		//再生データからバトル中だけたどる時はバトルデータから再生せず通常通り扱う
		BtlMain.GetBtlMain().m_replay_controller.SetCommandShipCannon(ref m_command_ship_cannon, BtlMain.GetBtlMain().m_game_param.GetFrame(),
			m_ship_command.SelectedIndex, ship_pl_idx, ship_idx, fire_pos, mark_pos);
		m_ship_command.UseSelected();
	}

	public bool TapChara(CharaHero hero, bool one_tap)
	{
		// Returns true only when a skill command was recorded.
		bool used = false;
		if(BtlMain.GetBtlMain().m_stop_mode)
		{
			used = TapCharaStopMode(hero);
		}
		else
		{
			used = TapCharaPlayMode(hero, one_tap);
		}
		return used;
	}

	private bool TapCharaStopMode(CharaHero hero)
	{
		bool used = false;
		SkillManager skill = BtlMain.GetBtlMain().m_skill_manager;
		if(hero != null)
		{
			// For a hero whose skill is ready, the command is recorded only if a target exists;
			// otherwise a no-target message is shown. Other heroes only shift the focus.
			if(skill.CheckStopSkillCharacter(hero))
			{
				//全くトラッキングできないキャラ等、ターゲットが空ならスキル使用しない
				if(skill.CheckSkillTargetOK())
				{
					BtlMain.GetBtlMain().m_replay_controller.SetCommandCharaSkill(ref m_command_chara_skill, BtlMain.GetBtlMain().m_game_param.GetFrame(), hero.m_pl_idx, hero.m_index);
					skill.ClearCharaSkillInfo();
					used = true;
				}
				else
				{
					SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "BTL_SKILL_NO_TARGET" ) );
				}
			}
			else
			{
				//キャラを順に動かしていく
				bool flag = skill.IsStopAndForcus(hero);
				if(flag)
				{
					// Order matters: the previous stop-skill hero is removed and its skill ended
					// before the new hero is focused.
					skill.RemoveSkillPlayer(skill.m_stop_skill_hero);
					//前回に経っていたカメラをリセット
					skill.EndSkill(hero);
					//キャラ変更
					skill.StopAndForcus(hero);
				}
			}
		}
		//スキルを使っていないで他のところを押したかを判定
		else if(!skill.IsSkillPlaying())
		{
			skill.CancelSkill();
			skill.ClearCharaSkillInfo();
			//スキルカメラ初期化
			BtlMain.GetBtlMain().m_btl_camera.CancelSkill();
		}
		return used;
	}

	private bool TapCharaPlayMode(CharaHero hero, bool one_tap)
	{
		bool used = false;
		SkillManager skill = BtlMain.GetBtlMain().m_skill_manager;
		if(hero != null)
		{
			// OnClick always passes true. With false, the tap only moves focus, and only when
			// IsStopAndForcus returns true.
			if(one_tap)
			{
				//再生データ用のコマンド生成
				BtlMain.GetBtlMain().m_replay_controller.SetCommandCharaSkill(ref m_command_chara_skill, BtlMain.GetBtlMain().m_game_param.GetFrame(), hero.m_pl_idx, hero.m_index);
				//特殊スキル実行
				used = true;
				//StopAndForcusでカメラフォーカスしてる
				skill.StopAndForcus(hero);
				skill.ClearCharaSkillInfo();
			}
			else
			{
				//キャラを順に動かしていく
				bool flag = skill.IsStopAndForcus(hero);
				if(flag)
				{
					//フォーカスに移動
					skill.StopAndForcus(hero);
				}
			}
		}
		return used;
	}


	private void ShowMsg( MsgType msg, bool show )
	{
		// Only the spawn-point and no-unit hints play a tween when shown; the others are just
		// toggled.
		if ( msg == MsgType.NotSpawnPoint )
		{
			if ( msgNotSpawnPoint != null )
			{
				msgNotSpawnPoint.gameObject.SetActive( show );
				if ( show ) BtlUI.PlayMsgTween( msgNotSpawnPoint.gameObject );
			}
		}
		else if ( msg == MsgType.HaveNoUnit )
		{
			if ( msgHaveNoUnit != null )
			{
				msgHaveNoUnit.gameObject.SetActive( show );
				if ( show ) BtlUI.PlayMsgTween( msgHaveNoUnit.gameObject );
			}
		}
		else if ( msg == MsgType.Howto )
		{
			if ( msgHowTo != null )
			{
				msgHowTo.gameObject.SetActive( show );
			}
		}
		else if ( msg == MsgType.TapEnemyShip )
		{
			if ( msgTapEnemyShip != null )
			{
				msgTapEnemyShip.gameObject.SetActive( show );
			}
		}
		else if ( msg == MsgType.TapCharaSkill )
		{
			if ( msgTapCharaSkill != null )
			{
				msgTapCharaSkill.gameObject.SetActive( show );
			}
		}
	}

	private void ExecCreateCommand()
	{
		//受信できていたらコマンドを生成する
		if(BtlMain.GetBtlMain().m_replay_controller.GetReplayMode() == REPLAY_MODE.REPLAY)
		{
			int frame = BtlMain.GetBtlMain().m_game_param.GetFrame();
			SetRequestCommand(ref m_command_ship_spawn, frame, REPLAY_CMD_TYPE.SHIP_SPAWN);
			SetRequestCommand(ref m_command_ship_cannon, frame, REPLAY_CMD_TYPE.SHIP_CANNON);
			SetRequestCommand(ref m_command_chara_skill, frame, REPLAY_CMD_TYPE.CHARA_SKILL);
			SetRequestCommand(ref m_command_ship_all_attack, frame, REPLAY_CMD_TYPE.SHIP_ALL_ATTACK);
		}
	}

	//現在の時間と同じコマンドフレームを探す
	private void SetRequestCommand(ref ReplayCommand command, int frame, REPLAY_CMD_TYPE cmd_type)
	{
		// When nothing is recorded for this frame and type, the field is left unchanged, so a
		// pending tap command still runs.
		ReplayCommand res_command = BtlMain.GetBtlMain().m_replay_controller.SearchCommand( frame, cmd_type );
		if(res_command != null)
		{
			command.Copy(res_command);
		}
	}

	//コマンドを使う
	private void ExecCommand()
	{
		CalcCannonShip();
		CalcCharaSkill();
		CalcShipAllAttack();
	}

	private void CalcCannonShip()
	{
		if(m_command_ship_cannon.IsSetup())
		{
			// tmp_idx holds player, ship and cannon index in that order; tmp_pos is the fire point
			// and tmp_pos_2 the marker point.
			int ship_pl_idx = m_command_ship_cannon.tmp_idx[0];
			int ship_idx = m_command_ship_cannon.tmp_idx[1];
			int cannon_index = m_command_ship_cannon.tmp_idx[2];
			Vector3 fire_pos = m_command_ship_cannon.tmp_pos;
			Vector3 mark_pos = m_command_ship_cannon.tmp_pos_2;

			Ship target_ship = null;
			if(ship_pl_idx > -1 && ship_idx > -1)
			{
				target_ship = BtlMain.GetBtlMain().GetBtlPlayer(ship_pl_idx).m_ship[ship_idx];
			}

			m_cannon_target.ShowCannonTarget( mark_pos, ship_pl_idx, ship_idx );
			// Shots always come from the PLAYER mother ship's cannon manager, whichever player
			// index is stored.
			BtlMain.GetBtlMain().GetMotherShip(PLAYER_TYPE.PLAYER).GetShipCannonManager().FireCannons(cannon_index, fire_pos, target_ship);
			m_command_ship_cannon.Init();
		}
	}

	private void CalcCharaSkill()
	{
		if(m_command_chara_skill.IsSetup())
		{
			// tmp_idx holds player index then soldier index; that soldier must carry a CharaHero.
			int pl_idx = m_command_chara_skill.tmp_idx[0];
			int chara_idx = m_command_chara_skill.tmp_idx[1];
			BtlPlayer player = BtlMain.GetBtlMain().m_player[pl_idx];
			CharaBase chara = player.m_soldier[chara_idx];
			CharaHero hero = chara.GetComponent<CharaHero>();

			BtlMain.GetBtlMain().m_skill_manager.TapCharaSkillRequest(hero);
			// After the request, the skill button for the hero's ship and team is set to false.
			m_ship_selector.SetSkillButton(hero.m_my_ship_idx, hero.m_team_idx, false);
			m_command_chara_skill.Init();
		}
	}

	private void CalcShipAllAttack()
	{
		if(m_command_ship_all_attack.IsSetup())
		{
			m_ship_selector.OnClickAllAttack();

			ShowMsg( MsgType.NotSpawnPoint, false );
			ShowMsg( MsgType.Howto, false );

			m_command_ship_all_attack.Init();

			// The start button is hidden once an all-attack has run.
			BtlUI.Instance.m_start_btn.gameObject.SetActive(false);
		}
	}


	void PressSkillYajirusi(bool sw)
	{
		// Releasing drops any grabbed marker and re-enables camera dragging only if one was held.
		if(!sw)
		{
			//ドラッグを戻して、引っ張りを元に戻す
			if(m_skill_yajirusi != null || m_skill_circle != null)
			{
				m_btl_camera.DragMovable = true;
			}
			if(m_skill_yajirusi != null)
			{
				m_skill_yajirusi = null;
			}
			if(m_skill_circle != null)
			{
				m_skill_circle = null;
			}
		}
		else
		{
			SkillManager skill = BtlMain.GetBtlMain().m_skill_manager;
			// A marker can be grabbed only in skill stop mode with a rotatable skill, by a ray on
			// layer 16.
			if(!skill.IsSkillStopMode()) return;
			//回転不能スキルなら動かさない
			if(!skill.IsRotSkillOK()) return;

			Ray ray = m_camera.ScreenPointToRay(UICamera.lastTouchPosition);
			int layerMask = (1 << 16);	//スキルエリア専用
			if(Physics.Raycast(ray, out m_hit, 1000.0f, layerMask))
			{
				// Either component may be null; camera drag is turned off whenever layer 16 is
				// hit.
				m_skill_yajirusi = m_hit.collider.gameObject.GetComponent<SkillAttackRangeStraight>();
				m_skill_circle = m_hit.collider.gameObject.GetComponent<SkillAttackRangeCircle>();
				//$掴んでいるときドラッグを止める
				m_btl_camera.DragMovable = false;
			}
		}
	}

	void DragSkillYajirusi(Vector2 pos, Vector2 delta)
	{
		// Aims with UICamera.lastTouchPosition on layer 19. Only the straight marker gets SetDrag,
		// but the skill's rotation is set for either marker.
		if(m_skill_yajirusi == null && m_skill_circle == null) return;
		//方向転換
		Ray ray = m_camera.ScreenPointToRay(UICamera.lastTouchPosition);
		int layerMask = (1 << 19);	//スキルコントローラ専用
		if(Physics.Raycast(ray, out m_hit, 1000.0f, layerMask))
		{
			Vector3 target = m_hit.point;
			if(m_skill_yajirusi != null)
			{
				m_skill_yajirusi.SetDrag(target);
			}

			SkillManager skill = BtlMain.GetBtlMain().m_skill_manager;
			skill.SetSkillRotY(target);
		}
	}


}
