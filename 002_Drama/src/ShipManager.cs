/*
 * Runs one side's fleet in battle. Load creates a ship object for each entry plus any special
 * treasure ships. Init sets the facing from the two players' start positions. ApplyExpeditionData
 * sets up stats and groups live attack-target ships into up to three sortie lines. Each Exec runs
 * a throttled AI step and then every ship's Exec. Front and end lines come from projecting ship
 * head positions onto the forward axis, and several of these queries call into the opposing side's
 * ShipManager, so both managers must be loaded and initialised before they are used.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipManager
{
	private const string PREFAB_PATH = "Prefabs/ShipScript";
	private const int AI_INTERVAL_FRAME = 15;
	/// <summary>
	/// Compared squared against the squared length of the move vector in ExecAI_Attack, so an
	/// advance needs the enemy front to be more than 10 units past the battle line.
	/// </summary>
	private const float MOVE_START_DISTANCE = 10.0f;

	/// <summary>
	/// One sortie line. m_ship stays null until a ship is assigned, and CreateLineData removes
	/// lines left null, so every line kept in m_line_data holds a list. m_move_distance is a
	/// pending shift that UpdateLineData applies once and then resets to zero.
	/// </summary>
	public class ShipLineData
	{
		public BTL_SORTIE_LINE_TYPE	m_line_type;
		public List<Ship>			m_ship;
		public Vector3				m_move_distance;

		public ShipLineData(BTL_SORTIE_LINE_TYPE line_type)
		{
			m_line_type = line_type;
			m_ship = null;
			m_move_distance = Vector3.zero;
		}
	}

	// ローカル用==============================
	private int					m_pl_idx;
	private bool				m_ship_atk;
	private Ship[]				m_ships;
	private BtlPlayer			m_my_player;
	private BtlPlayer			m_en_player;
	private Vector3				m_forward;
	private float				m_ai_timer;
	private bool				m_ai_start;
	private Vector3				m_last_my_front_line;
	private Vector3				m_last_en_front_line;
	/// <summary>
	/// Position of the battle line. AllAttack sets it to the enemy front line, and each AI advance
	/// moves it forward by the advance vector.
	/// </summary>
	private Vector3				m_btl_line;
	/// <summary>
	/// Set by AllAttack; ExecAI_Attack does nothing until then.
	/// </summary>
	private bool				m_attacked;
	/// <summary>
	/// Enemy line count last seen; a change in it is what triggers an AI advance.
	/// </summary>
	private int					m_en_line_count;
	/// <summary>
	/// Built by ApplyExpeditionData. Once lines are removed, a line's position in this list, not
	/// its line type, decides whether it counts as FRONT, MIDDLE or BACK.
	/// </summary>
	private List<ShipLineData>	m_line_data;
	/// <summary>
	/// Scratch list of line indices to remove, emptied after each use. It is created in
	/// CreateLineData, so UpdateLineData depends on that having run.
	/// </summary>
	private List<int>			m_remove_line_work;

	// プロパティ
	public Ship[] Ships
	{
		get { return m_ships; } // 読み込み専用
	}
	public Vector3 Forward
	{
		get { return m_forward; } // 読み込み専用
	}
	/// <summary>
	/// Yaw in degrees of the forward vector, taken from its x and z components; only meaningful
	/// once Init has set m_forward.
	/// </summary>
	public float FowardRotY
	{
		get
		{
			float radianZ = BtlFunc.BtlATan2(Forward.x, Forward.z);
			return BtlFunc.RADtoDEG(radianZ);
		}
	}
	public bool IsAtkSide
	{
		get { return m_ship_atk; }
	}
	public int LiveCount
	{
		get
		{
			int live_count = 0;
			foreach (Ship ship in Ships)
			{
				if (ship.IsLive())
				{
					++live_count;
				}
			}
			return live_count;
		}
	}
	/// <summary>
	/// Number of lines still kept. It drops as UpdateLineData removes wiped-out lines, which is
	/// what the opposing side's AI watches for.
	/// </summary>
	public int BtlLineCount
	{
		get { return m_line_data.Count; }
	}

	/// <summary>
	/// Both players are resolved through BtlMain here, so BtlMain must already hold them when the
	/// manager is built.
	/// </summary>
	public ShipManager(int pl_idx, bool ship_atk)
	{
		// 初期化
		m_pl_idx = pl_idx;
		m_ship_atk = ship_atk;
		m_my_player  = BtlMain.GetBtlMain().GetBtlPlayer(m_pl_idx);
		m_en_player = BtlMain.GetBtlMain().GetOppositeBtlPlayer(m_pl_idx);
	}

	/// <summary>
	/// True when src points less than 90 degrees away from the forward direction.
	/// </summary>
	public bool IsAtkForward(Vector3 src)
	{
		return IsSameDirection(src, Forward);
	}

	// 艦をロード
	public void Load(BtlStartShipData[] datas, int sp_ship_count)
	{
		// 配列初期化
		m_ships = new Ship[datas.Length + sp_ship_count];

		// リソース読み込み
		GameObject prefab = Resources.Load(PREFAB_PATH) as GameObject;
		if (prefab == null)
		{
			return; // 読み込み失敗
		}

		// 艦インスタンス
		Transform parent_tr = BtlMain.GetBtlMain().transform;
		// Each regular ship gets array slot i, which is passed to Ship.Load together with the
		// player index; the component type comes from AddShipComponent.
		for (int i = 0; i < datas.Length; ++i)
		{
			BtlStartShipData data = datas[i];
			GameObject obj = SceneManager.Instantiate(prefab) as GameObject;
			obj.transform.parent = parent_tr;

			// ロードされた艦データから艦のタイプを判断してコンポーネントを登録し登録した艦の情報を元に初期化
			SvShipAllData ship_all_data = data.ship_all_data;
			m_ships[i] = AddShipComponent(obj, ship_all_data.ship_id);
			m_ships[i].Load(m_my_player, m_en_player, ship_all_data.ship_id, m_pl_idx, i, ship_all_data);
		}

		// 特殊宝箱艦
		if (sp_ship_count > 0)
		{
			// Special treasure ships fill the slots after the regular ones, and all of them load
			// the same SP_TREASURE_SHIP data; for example, 5 entries and 2 special ships give
			// indices 5 and 6.
			int prev_ship_cnt = datas.Length;
			for (int i = prev_ship_cnt; i < m_ships.Length; ++i)
			{
				GameObject obj = SceneManager.Instantiate(prefab) as GameObject;
				obj.transform.parent = parent_tr;

				SvShipAllData ship_all_data = SPTreasureShip.SP_TREASURE_SHIP;
				m_ships[i] = AddShipComponent(obj, ship_all_data.ship_id);
				m_ships[i].Load(m_my_player, m_en_player, ship_all_data.ship_id, m_pl_idx, i, ship_all_data);
			}
		}
	}

	// AI開始
	public void SetAiStart()
	{
		m_ai_start = true;
	}

	// 自分の最前線を算出
	public Vector3 CalcMyFrontLine()
	{
		// The own front line is measured against the enemy's rearmost point: the own
		// FRONT-position ship nearest to that point is taken, and its head is projected onto the
		// forward axis. Returns zero when no such ship exists, including when no line remains.
		Ship ship = GetNearestShipByFrontLine(CalcEnemyEndLine());
		if (ship == null)
		{
			return Vector3.zero;
		}

		Vector3 ship_pos = ship.GetHeadPosition();
		return CalcPosOnForwardLine(ship_pos);
	}

	// 敵の最前線を算出
	public Vector3 CalcEnemyFrontLine()
	{
		// Delegates to the opposing manager, whose forward axis points the opposite way.
		// Projecting onto a negated unit vector gives the same point, so results from both sides
		// are comparable.
		return m_en_player.m_ship_manager.CalcMyFrontLine();
	}

	// 自分の最後尾を算出
	public Vector3 CalcMyEndLine()
	{
		// The rearmost ship is the live ship farthest from the opposing player's start position;
		// its head is projected onto the forward axis.
		Ship ship = GetFarthestShip(m_en_player.InitPos());
		if (ship == null)
		{
			return Vector3.zero;
		}

		Vector3 ship_pos = ship.GetHeadPosition();
		return CalcPosOnForwardLine(ship_pos);
	}

	// 敵の最後尾を算出
	public Vector3 CalcEnemyEndLine()
	{
		return m_en_player.m_ship_manager.CalcMyEndLine();
	}

	// 一番遠い艦（最後尾）
	public Ship GetFarthestShip(Vector3 my_pos)
	{
		// Tracks the largest squared distance among live ships, starting below any real value. The
		// winner is looked up through ship.m_index, so that field must equal the ship's slot in
		// m_ships.
		int index = 0;
		float min_square_distance = float.MinValue;
		foreach (Ship ship in m_ships)
		{
			if (!ship.IsLive())
			{
				continue;
			}
			Vector3 occur_pos = ship.GetHeadPosition();
			float tmp_square_distance = (my_pos - occur_pos).sqrMagnitude;
			if (tmp_square_distance > min_square_distance)
			{
				index = ship.m_index;
				min_square_distance = tmp_square_distance;
			}
		}
		return m_ships[index];
	}

	// 一番近い艦
	public Ship GetNearestShip(Vector3 my_pos)
	{
		// Linear scan over every live ship regardless of line; returns null when none is live.
		Ship neariest_ship = null;
		float min_square_distance = float.MaxValue;
		foreach (Ship ship in m_ships)
		{
			if (ship.IsLive())
			{
				Vector3 occur_pos = ship.GetHeadPosition();
				float tmp_square_distance = (my_pos - occur_pos).sqrMagnitude;
				if (tmp_square_distance < min_square_distance)
				{
					neariest_ship = ship;
					min_square_distance = tmp_square_distance;
				}
			}
		}
		return neariest_ship;
	}

	// 一番近い艦（指定ライン）
	public Ship GetNearestShipByAnyLine(Vector3 my_pos, BTL_SORTIE_LINE_TYPE line_type)
	{
		// Returns null when no line remains. A requested line past the last remaining one is
		// clamped to the last, so with two lines left BACK maps to index 1. Only live ships that
		// report IsInMyLine are considered.
		int max_line_count = m_line_data.Count;
		if (max_line_count < 1) { return null; }

		max_line_count -= 1;
		if (max_line_count < (int)line_type) {
			line_type = (BTL_SORTIE_LINE_TYPE)max_line_count;
		}
		List<Ship> line_ship_data = m_line_data[(int)line_type].m_ship;
		Ship neariest_ship = null;
		float min_square_distance = float.MaxValue;
		foreach (Ship ship in line_ship_data)
		{
			if (!ship.IsInMyLine()) { continue; }
			if (!ship.IsLive()) { continue; }
			float tmp_square_distance = (my_pos - ship.GetHeadPosition()).sqrMagnitude;
			if (tmp_square_distance < min_square_distance)
			{
				neariest_ship = ship;
				min_square_distance = tmp_square_distance;
			}
		}
		return neariest_ship;
	}

	// 一番近い艦（最前線）
	public Ship GetNearestShipByFrontLine(Vector3 my_pos)
	{
		return GetNearestShipByAnyLine(my_pos, BTL_SORTIE_LINE_TYPE.FRONT);
	}

	// 渡された座標から自軍向きに垂線を降ろした座標を返す
	public Vector3 CalcPosOnForwardLine(Vector3 pos)
	{
		// Projects pos onto the axis through the origin along m_forward; for example, with forward
		// (0,0,1) the point (3,0,5) becomes (0,0,5).
		float my_pos = Vector3.Dot(m_forward, pos);
		return (m_forward * my_pos);
	}

	// 初期化
	public void Init()
	{
		// 向きを計算
		m_forward = CalcForward();

		// フレーム系はここで初期化
		m_ai_timer = 0.0f;
		// The AI stays off until SetAiStart is called. Because the timer starts at zero, the first
		// AI step runs on the first Exec after that.
		m_ai_start = false;
		m_en_line_count = 0;

		// 配下の艦初期化
		foreach (Ship ship in m_ships)
		{
			ship.Init();
		}
	}

	// 実行
	public void Exec()
	{
		// AI
		BtlFunc.PROFILE_START("SHIP MANAGER AI", BtlFunc.PROFILE_LV_CLASS);
		ExecAI();
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);

		// 配下の艦を実行
		BtlFunc.PROFILE_START("SHIP MANAGER EXEC", BtlFunc.PROFILE_LV_CLASS);
		foreach (Ship ship in m_ships)
		{
			ship.Exec();
		}
		BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
	}

	// 実行
	public void FixedExec()
	{
		// 配下の艦を実行
		foreach (Ship ship in m_ships)
		{
			ship.FixedExec();
		}
	}

	public void ExecEffect()
	{
		foreach (Ship ship in m_ships)
		{
			ship.ExecEffect();
		}
	}

	public void SetChara()
	{
		for (int i = 0; i < m_ships.Length; ++i)
		{
			m_ships[i].SetChara();
		}
	}

	// パッシブの効果ステータス計算
	public void SetPassiveEffect()
	{
		for (int i = 0; i < m_ships.Length; ++i)
		{
			m_ships[i].SetPassiveEffect();
		}
	}

	// パッシブの効果持続時間管理
	public void ApplyPassiveEffect_HP()
	{
		foreach (Ship ship in m_ships)
		{
			ship.ApplyPassiveEffect_HP();
		}
	}

	// 出撃編成データ反映
	public void ApplyExpeditionData()
	{
		foreach (Ship ship in m_ships)
		{
			// Each ship's stats are set up before the lines are built, because CreateLineData
			// filters ships on IsAtkTarget and IsLive.
			ship.ApplyExpeditionData();
			ship.SetupParam();
		}

		// 陣形データを作成
		CreateLineData();

		// 艦が属している陣を設定
		SetCurrentLine();
	}

	// 攻撃対象HP取り出し
	public int CalcMaxHP()
	{
		// Same sum as CalcHP but over maximum HP; in both cases only attack-target ships count.
		return CalcHP(true);
	}

	// 現在HP計算
	public int CalcHP(bool calc_max_hp = false)
	{
		int hp_value = 0;
		foreach (Ship ship in m_ships)
		{
			if (!ship.IsAtkTarget())
			{
				continue;
			}

			int add_hp = (!calc_max_hp)? ship.CalcHP() : ship.CalcMaxHP();
			hp_value += add_hp;
		}
		return hp_value;
	}

	// 攻撃開始
	public void AllAttack()
	{
		// Only the attacking side charges; on the defending side this returns at once.
		if (!IsAtkSide)
		{
			return;
		}

		// 艦の移動ベクトル
		Vector3 my_front_line = CalcMyFrontLine();
		Vector3 en_front_line = CalcEnemyFrontLine();
		// Vector from the own front line to the enemy front line. The battle line set further down
		// equals my_front_line plus this vector, which is the enemy front line itself.
		Vector3 gosa_vec = en_front_line - my_front_line;

		SeManager.PlaySE("BTL_35");

		// 敵の生存艦がいないか
		bool is_first_atk = m_en_player.m_ship_manager.LiveCount == 0;

		// 突撃前の自爆艦判定を清掃
		foreach (Ship attacker in m_en_player.m_ship_manager.Ships)
		{
			// Enemy clash patterns are cleared before own ships enter the ready state and
			// recomputed after it, before any ship starts moving; ExecAI_Attack repeats this same
			// order.
			if(attacker.IsLive()) attacker.ClearClashPattern();
		}

		// 艦を突撃準備状態に移行
		foreach (Ship ship in Ships)
		{
			if (!ship.IsLive())
			{
				continue;
			}
			ship.MoveReady();
		}

		// 自爆艦判定
		foreach (Ship attacker in m_en_player.m_ship_manager.Ships)
		{
			if(attacker.IsLive()) attacker.CalcClashPattern();
		}

		// 艦を移動
		foreach (Ship ship in Ships)
		{
			if (!ship.IsLive())
			{
				continue;
			}
			ship.MoveStart(gosa_vec, is_first_atk);
		}

		BtlMain main = BtlMain.GetBtlMain();
		BtlPlayer pPlayer = main.GetBtlPlayer(PLAYER_TYPE.PLAYER);
		// Hero voices come from the PLAYER-side ships, whichever manager runs the attack.
		foreach (Ship ship in pPlayer.m_ship)
		{
			ship.PlayHeroVoice();
		}

		// 敵陣数をキャッシュ
		m_en_line_count = m_en_player.m_ship_manager.BtlLineCount;

		// 戦場の線を設定
		m_btl_line = my_front_line + gosa_vec;

		// カメラモードを攻撃用に変更
		BTL_CAMERA cam_mode = (!BtlMain.GetBtlMain().IsFortBattle())? BTL_CAMERA.ATTACK : BTL_CAMERA.ATTACK_FORT;
		// Fort battles use their own attack camera mode.
		SetCamera(cam_mode);

		// 攻撃が始まっている
		m_attacked = true;
	}

	// 戦闘終了
	public void EndBattle()
	{
		foreach (Ship ship in Ships)
		{
			if (!ship.IsLive())
			{
				continue;
			}
			// Only live ships that are moving are stopped and frozen; all other ships keep their
			// state.
			if (ship.IsMove())
			{
				ship.Stop();
				ship.Freeze();
			}
		}
	}

	// 陣営単位の活動艦数
	public int GetLiveCount(BTL_SORTIE_LINE_TYPE line_type)
	{
		// Returns -1 when that line was removed or never created. This differs from 0, which means
		// a line that is still kept but has no live ship.
		if (m_line_data.Count <= (int)line_type)
		{
			return -1;
		}
		int count = 0;
		foreach (Ship ship in m_line_data[(int)line_type].m_ship)
		{
			if (ship.IsLive())
			{
				++count;
			}
		}
		return count;
	}

	// ----------------------------------------------------------------------

	// プレイヤータイプ別艦スクリプト追加
	private Ship AddShipComponent(GameObject obj, int ship_id)
	{
		// FORT and FORT_SUB share the Fort component, and any type not listed gets the base Ship
		// component.
		BTL_SHIP_TYPE ship_type = ShipUtil.GetShipType(ship_id);
		switch (ship_type)
		{
		// ドラゴン
		case BTL_SHIP_TYPE.DRAGON:
			return obj.AddComponent<DragonShip>();

		// 特殊宝箱
		case BTL_SHIP_TYPE.TREASURE:
			return obj.AddComponent<SPTreasureShip>();

		// モンスター
		case BTL_SHIP_TYPE.MONSTER:
			return obj.AddComponent<Monster>();

		case BTL_SHIP_TYPE.FORT:
		case BTL_SHIP_TYPE.FORT_SUB:
			return obj.AddComponent<Fort>();

		// それ以外（プレイヤー、NPC）
		default:
			return obj.AddComponent<Ship>();
		}
	}

#region AI

	// AI
	private void ExecAI()
	{
		// Each call reduces the timer by GetFrameTime, and the attack or defence step runs only
		// when the timer reaches zero. The timer is then reset from AI_INTERVAL_FRAME through
		// ChangeFrame2Sec.
		if (m_ai_start)
		{
			// タイマー更新
			if (m_ai_timer > 0.0f)
			{
				m_ai_timer -= GetFrameTime();
			}

			// AI実行
			if (m_ai_timer <= 0.0f)
			{
				// 時間間隔を調整
				m_ai_timer = BtlFunc.ChangeFrame2Sec(AI_INTERVAL_FRAME, BtlDef.EXCEL_FRAME_RATE);

				// AI攻撃
				if (IsAtkSide)
				{
					ExecAI_Attack();
				}
				// AI防御
				else
				{
					ExecAI_Deffence();
				}
			}
		}
	}

	// AI攻撃
	private void ExecAI_Attack()
	{
		// Nothing happens before AllAttack, and no new decision is made while any live ship is
		// still moving.
		if (!m_attacked)
		{
			return;
		}

		// 移動中の艦が有るなら判定処理をやり直さない
		foreach (Ship ship in m_ships)
		{
			if (!ship.IsLive())
			{
				continue;
			}
			if (ship.IsMove())
			{
				return;
			}
		}

		bool is_update	= true;

		// プレイヤー艦前線から自艦前線への移動
		int tmp_en_line_count = m_en_player.m_ship_manager.BtlLineCount;
		// A change in the enemy line count means an enemy line was removed. The new count is
		// stored even when no advance follows.
		if (m_en_line_count != tmp_en_line_count)
		{
			m_en_line_count = tmp_en_line_count;

			// 艦の移動ベクトル
			Vector3 en_front_line		= CalcEnemyFrontLine();
			Vector3 gosa_vec			= en_front_line - m_btl_line;
			float	square_distance		= gosa_vec.sqrMagnitude;
			// Advance only when the enemy front is more than MOVE_START_DISTANCE away and ahead of
			// the battle line. For example, with forward (0,0,1), a gap of (0,0,12) qualifies,
			// while (0,0,-12) and (0,0,8) do not. Only ships in their line move.
			if (square_distance > (MOVE_START_DISTANCE*MOVE_START_DISTANCE) && IsAtkForward(gosa_vec))
			{
				// 突撃前の自爆艦判定を清掃
				foreach (Ship attacker in m_en_player.m_ship_manager.Ships)
				{
					if (attacker.IsLive()) attacker.ClearClashPattern();
				}

				// 艦を突撃準備状態に移行
				foreach (Ship ship in Ships)
				{
					if (!ship.IsLive())
					{
						continue;
					}
					if (ship.IsInMyLine()) ship.MoveReady();
				}

				// 自爆艦判定
				foreach (Ship attacker in m_en_player.m_ship_manager.Ships)
				{
					if (attacker.IsLive()) attacker.CalcClashPattern();
				}

				// 艦を移動
				foreach (Ship ship in Ships)
				{
					if (!ship.IsLive())
					{
						continue;
					}
					if (ship.IsInMyLine()) ship.Move(gosa_vec);
				}

				// カメラの距離を調整（味方から見て艦は奥に移動するので 画面に艦が収まるよう距離を遠ざける）
				BtlMain.GetBtlMain().m_btl_camera.SetCameraForUpdateBtlLine();

				// 戦場線を少し進める
				UpdateBtlLine(gosa_vec);

				// Ships were just moved, so the UpdateLineData call below only removes wiped lines
				// and does not also shift rear lines in this step.
				is_update	= false;
			}
		}

		// 陣形図更新
		UpdateLineData(is_update);
	}

	// AI防御
	private void ExecAI_Deffence()
	{
		// 陣形図更新
		UpdateLineData(false);
	}

	// 陣形図作成
	private void CreateLineData()
	{
		// Lines are created in FRONT, MIDDLE, BACK order, and each ship's sortie_line_type value
		// is used as its index into that order. Only live attack-target ships are assigned.
		m_line_data = new List<ShipLineData> {
			new ShipLineData(BTL_SORTIE_LINE_TYPE.FRONT),
			new ShipLineData(BTL_SORTIE_LINE_TYPE.MIDDLE),
			new ShipLineData(BTL_SORTIE_LINE_TYPE.BACK),
		};

		// 陣に艦を割り当てる
		foreach (Ship ship in m_ships)
		{
			if (!ship.IsAtkTarget())
			{
				continue;
			}
			if (!ship.IsLive())
			{
				continue;
			}
			int index = (int)ship.m_cl_ship_data.sortie_line_type;
			if (m_line_data[index].m_ship == null)
			{
				m_line_data[index].m_ship = new List<Ship>();
			}
			m_line_data[index].m_ship.Add(ship);
		}

		// 艦を一隻も割り当てていない陣を取り除く
		m_remove_line_work = new List<int>(3);
		{
			for (int i = 0; i < m_line_data.Count; ++i)
			{
				if (m_line_data[i].m_ship == null)
				{
					m_remove_line_work.Add(i);
				}
			}
			m_remove_line_work.Sort(
				delegate(int a, int b){
					return (b - a);
				}
			); // 大きい順
			{
				foreach (int line_idx in m_remove_line_work)
				{
					m_line_data.RemoveAt(line_idx);
				}
				m_remove_line_work.Clear();
			}
		}
	}

	// 陣所属配列作成
	private void SetCurrentLine()
	{
		// Each ship's m_current_line is set from its line's position in the list, so after
		// removals a former middle line becomes FRONT.
		for (int line_idx = 0; line_idx < 3; ++line_idx)
		{
			if (m_line_data.Count > line_idx)
			{
				foreach (Ship ship in m_line_data[line_idx].m_ship)
				{
					ship.m_current_line = (BTL_SORTIE_LINE_TYPE)line_idx;
				}
			}
		}
	}

	// フレーム時間取得
	private float GetFrameTime()
	{
		// Frame time scaled by EXCEL_FRAME_RATE, the same rate used to convert the AI interval.
		return BtlFunc.GetFrameTime() * BtlDef.EXCEL_FRAME_RATE;
	}

	// 自軍の向きを算出
	private Vector3 CalcForward()
	{
		Vector3 my_pos = m_my_player.InitPos();
		Vector3 en_pos = m_en_player.InitPos();
		// Unit vector from the own start position to the opponent's; it is zero-length if both
		// start at the same point.
		return (en_pos - my_pos).normalized;
	}

	// 陣移動
	private void UpdateLineData(bool is_move)
	{
		// 全滅陣を陣形から削除
		if (m_line_data.Count > 1)
		{
			// Runs only while more than one line remains. Any line with no live ship is marked for
			// removal, and if every remaining line is wiped, all of them are removed and the list
			// ends up empty.
			for (int i = 0; i < m_line_data.Count; ++i)
			{
				bool is_war_over = true;
				foreach (Ship ship in m_line_data[i].m_ship)
				{
					if (ship.IsLive())
					{
						is_war_over = false; // まだ戦える艦が残っていた
						break;
					}
				}
				if (is_war_over)
				{
					m_remove_line_work.Add(i);
				}
			}

			// 陣前進と削除データ削除
			if (m_remove_line_work.Count > 0)
			{
				// 削除される陣の後陣を前進させる
				if (is_move)
				{
					// For each wiped line, every line behind it gets the offset that
					// GetBehindLineDistance returns for the line directly behind. A later wiped
					// line overwrites the offsets of the lines after it rather than adding to
					// them.
					for (int line_idx = 0; line_idx < m_line_data.Count; ++line_idx)
					{
						if (m_remove_line_work.Contains(line_idx))
						{
							// 前陣との距離を取得
							Vector3 dist = Vector3.zero;
							int update_line_idx = line_idx + 1;
							if (m_line_data.Count > update_line_idx)
							{
								dist = BtlLineManager.GetBehindLineDistance(m_line_data[update_line_idx].m_line_type);
								for ( ; m_line_data.Count > update_line_idx; ++update_line_idx)
								{
									// 移動データ更新
									m_line_data[update_line_idx].m_move_distance = dist;
								}
							}
						}
					}
					// 艦を移動
					for (int line_idx = 0; line_idx < m_line_data.Count; ++line_idx)
					{
						// Only surviving lines with a pending offset move, each live ship by that
						// offset. The offset is then reset so it is applied only once.
						if (!m_remove_line_work.Contains(line_idx) && m_line_data[line_idx].m_move_distance != Vector3.zero)
						{
							foreach (Ship ship in m_line_data[line_idx].m_ship)
							{
								if (ship.IsLive())
								{
									ship.MoveToDistance(m_line_data[line_idx].m_move_distance);
								}
							}
							m_line_data[line_idx].m_move_distance = Vector3.zero;
						}
					}
				}

				// 大きい順
				m_remove_line_work.Sort(
					delegate(int a, int b){
						return (b - a);
					}
				);


				// 削除データ削除
				foreach (int line_idx in m_remove_line_work)
				{
					// Removal runs from the largest index down, as in CreateLineData, and
					// SetCurrentLine then renumbers the ships' lines.
					m_line_data.RemoveAt(line_idx);
				}

				m_remove_line_work.Clear();
				SetCurrentLine();
			}
		}
	}

	// 戦場線更新
	private void UpdateBtlLine(Vector3 dist)
	{
		m_btl_line += dist;
	}

	// カメラセット
	private void SetCamera(BTL_CAMERA cam_mode)
	{
		BtlCamera camera = BtlMain.GetBtlMain().m_btl_camera;
		// The camera is switched only when the mode differs, so repeated calls leave the current
		// mode untouched.
		if (camera.m_mode != cam_mode)
		{
			camera.SetCamera(cam_mode);
		}
	}

	// 同じ向きか確認
	private static bool IsSameDirection(Vector3 src, Vector3 dst)
	{
		// A positive dot product means the vectors are less than 90 degrees apart; perpendicular
		// or opposite vectors return false.
		return (0.0f < Vector3.Dot(src, dst));
	}

#endregion AI

}
