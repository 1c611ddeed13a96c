/*
 * Drives an orthographic battle camera by easing the current camera data (m_data) toward target
 * data (m_tgt_data) each frame, then rebuilding rotation, orthographic size and position from the
 * eased values. Each BTL_CAMERA mode loads its target row from a data table. Exec runs
 * mode-specific targeting such as line framing, battle-start zoom and skill targets. It then moves
 * to the row's next_id once the frame count reaches the change frame, and plays the chained motion
 * clips in turn. The skill helpers save and restore framing in m_skill_work around skill cameras,
 * and the input overrides forward touches to the public events. Load must run before Exec because
 * the per-frame path uses the SkillManager and animation object it finds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//===========================================================================
/**
 *	@file	BtlCamera.cs
 *	@brief	バトルカメラ
 */
//===========================================================================
/** カメラ */
public class BtlCamera : GameCamera
{
	//===========================================================================
	//	定数
	//===========================================================================
	private const float MIN_ZOOM_SIZE = 17f;
	/// <summary>
	/// Used by GetBtlStartZoomSize as 17 + 5 × (total lines − 1), so three lines in all give a zoom
	/// size of 27.
	/// </summary>
	private const float ZOOM_SIZE_PER_LINE = 5f;
	/// <summary>
	/// ReadySkill stores this as the extra X tilt, and Exec_GAME adds it to the target angle_x.
	/// </summary>
	public const float SKILL_CAMERA_ANG_X	= 15f;

	//===========================================================================
	//	メンバ変数
	//===========================================================================
	public GameObject m_camera_anim_obj;	// カメラアニメーションを制御するオブジェクト
	/// <summary>
	/// Chooses the branch taken in PrepareByCameraMode, ExecByBtlCameraMode, GetRate and
	/// GetChangeFrame.
	/// </summary>
	public BTL_CAMERA m_mode;				// カメラモード

	/// <summary>
	/// Compared against GetChangeFrame to decide when to move to next_id; it does not advance while
	/// a skill is in the ready state.
	/// </summary>
	private int m_frame;					// カメラが動いてからの経過フレーム

	/// <summary>
	/// Extra X tilt added to the target angle each frame; SetAddAngleX overwrites it rather than
	/// adding to it.
	/// </summary>
	private float m_add_ang_x;
	private float m_add_ang_y;
	/// <summary>
	/// Accumulated offsets added to the target height, width and size each frame unless the row's
	/// off_type zeroes them; the size offset is clamped so target size plus offset stays within the
	/// min/max camera size.
	/// </summary>
	private float m_add_height;
	private float m_add_width;
	private float m_add_size;

	/// <summary>
	/// Eased every frame toward m_tgt_data plus the accumulated offsets, using rate as the Lerp
	/// factor.
	/// </summary>
	public BtlCameraData m_data;			// 現在のカメラデータ
	public BtlCameraData m_tgt_data;		// 目標のカメラデータ

	/// <summary>
	/// Optional; Load only loads range data when this has been assigned.
	/// </summary>
	public BtlCameraMoveRange m_move_range;	// カメラ移動範囲データ
	/// <summary>
	/// Last camera position computed by Exec_GAME, or read back from the transform by
	/// SetInverseData.
	/// </summary>
	private Vector3 m_tgt_pos;
	/// <summary>
	/// Index into m_tgt_data.cam_mot_id; reset to 0 on each mode change and advanced once the
	/// current clip stops playing.
	/// </summary>
	private int m_cam_mot_idx;
	/// <summary>
	/// Per-frame movement, angle and zoom speeds; after they are applied they shrink to a tenth
	/// each frame.
	/// </summary>
	private Vector3 m_cam_spd;
	private float m_cam_zoom_spd;
	private Vector3 m_cam_ang_spd;

	/// <summary>
	/// Target for the ramped rate; zero means no ramp is active.
	/// </summary>
	private float  m_smoothly_tgt_rate;
	private float  m_smoothly_increment_rate;

	public float CAM_SPD_RATE;
	public float CAM_ZOOM_SPD_RATE;
	public float CAM_ANG_SPD_RATE;
	/// <summary>
	/// Written by ExecAutoMove as the requested offset plus the accumulated offset.
	/// </summary>
	public float DEF_CAM_POS_OFFSET_HEIGHT;
	public float DEF_CAM_POS_OFFSET_WIDTH;

	// バトル初期カメラで使用
	private float m_initial_size;		// バトル開始時のサイズ
	/// <summary>
	/// Distance between the two front lines when the battle-start camera begins; used as the
	/// denominator of the zoom ratio.
	/// </summary>
	private float m_initial_dist;		// バトル開始時のライン距離
	/// <summary>
	/// Mode that SetInverseData switches to once the user moves the camera.
	/// </summary>
	private BTL_CAMERA m_inverse_next_mode;
	/// <summary>
	/// Final orthographic size the battle-start zoom shrinks toward.
	/// </summary>
	private float m_zoom_size;			// ズームサイズ
	/// <summary>
	/// Cleared by SetInverseData, so the battle-start camera stops re-centring itself after the
	/// user drags.
	/// </summary>
	private bool m_zoom_move_enable;	// ズーム中に目標移動できるか

	// スキルカメラ
	private SkillManager m_skill_manager;
	/// <summary>
	/// Positions that skill camera targeting reads; GetTargetPosition dereferences them without a
	/// null check.
	/// </summary>
	private Transform m_skill_tgt_trans;		// スキルターゲット
	private Transform m_skill_owner_trans;		// スキル発動者

	/// <summary>
	/// Frames added to the change frame so a skill camera lingers; _SetCamera resets it, so
	/// SetCameraForSkill assigns it after SetCamera.
	/// </summary>
	private int m_skill_start_wait;				// エフェクトスタートの待ち時間
	/// <summary>
	/// Framing snapshot taken from m_data before a skill camera runs.
	/// </summary>
	private class SkillWorkData {
		public float height;					// スキルを始めたときにp_data.heightに入ってた値
		public float width;						// スキルを始めたときにp_data.widthに入ってた値
		public float size;						// スキルを始めたときにp_data.sizeに入ってた値
	}
	/// <summary>
	/// SetSkillWork fills this only when it is null, so the first snapshot wins until it is cleared
	/// or restored.
	/// </summary>
	private SkillWorkData m_skill_work;			// スキル途中でラインが動くと戻す用のデータ。nullならラインは動いていない

	/// <summary>
	/// When set, EndSkill returns to the line camera instead of SKILL_END; set when a skill starts
	/// from BATTLE_UPDATE_LINE or when a line update arrives mid-skill.
	/// </summary>
	private bool m_skill_after_update_line;		// スキル後にライン表示更新する。ラインカメラから入ってきているかどうか。


	// カメラで操作できるイベント群
	public event Action eventChangeCamera;

	/// <summary>
	/// Raised from the input overrides below before any camera movement is checked, so listeners
	/// fire even while the camera is locked; eventChangeCamera is one-shot, because _SetCamera
	/// calls it and then clears it.
	/// </summary>
	public event Action eventClick;
	public event Action<bool> eventPress;
	public event Action eventDragStart;
	public event Action<Vector2> eventDrag;
	public event Action<Vector2, Vector2, float> eventPinchMove;
	public bool DragMovable { get; set; }	// カメラをドラッグで移動できる

	//===========================================================================
	// ロード
	//===========================================================================
	public void Load()
	{
		// カメラアニメーションロード
		string cam_amin_path = BtlDef.OTHER_MDL_PATH + "camera_animation.prefab";
		GameObject go = ResourceLoader.Load(cam_amin_path) as GameObject;

		// Kept under the battle root object when one exists.
		m_camera_anim_obj = SceneManager.Instantiate( go ) as GameObject;
		if( BtlMain.GetBtlMain() ) {
			m_camera_anim_obj.transform.parent = BtlMain.GetBtlMain().gameObject.transform;
		}
		// Moves the camera under the animation prefab's child, so clips played on the prefab move
		// the camera; with several children the last one becomes the parent.
		foreach( Transform child in m_camera_anim_obj.transform ) {
			base.gameObject.transform.parent = child;
		}

		// Needed by IsSkillReady, which Exec_GAME calls every frame.
		m_skill_manager = base.gameObject.GetComponentInChildren<SkillManager>();

		// カメラ移動範囲ロード
		if( m_move_range ) {
			// Fort battles use the FORT range set; everything else uses COMMON.
			BtlCameraMoveRange.Type type = BtlMain.GetBtlMain().IsFortBattle() ?
					       		BtlCameraMoveRange.Type.FORT : BtlCameraMoveRange.Type.COMMON;
			m_move_range.Load( type );
		}
	}

	//===========================================================================
	// 初期化
	//===========================================================================
	/** 初期化 */
	public void Init()
	{
		// The NONE row supplies the starting size bounds, distance and camera data.
		m_mode = BTL_CAMERA.NONE;
		m_frame = 0;
		m_camera.orthographic = true;

		// グローバル
		m_add_ang_x = 0;
		m_add_ang_y = 0;

		// 目標位置初期化
		m_tgt_pos = Vector3.zero;

		// カメラデータ初期化
		m_tgt_data = new BtlCameraData();
		m_data     = new BtlCameraData();

		BtlCameraData data = DataTableManager.GetData<BtlCameraData>( (int)m_mode );
		m_max_camera_size = data.max_size;
		m_min_camera_size = data.min_size;
		m_camera_distanse = data.dist;
		// Copying into both target and current means the first frame starts with nothing left to
		// ease.
		m_tgt_data.Copy( data );
		m_data.Copy( m_tgt_data );


		// 移動量
		m_cam_spd = Vector3.zero;
		m_cam_zoom_spd = 0;
		m_cam_ang_spd  = Vector3.zero;

		m_add_height = 0f;
		m_add_width  = 0f;
		m_add_size   = 0f;

		m_cam_mot_idx = 0;

		// ターゲット初期化
		m_add_height = 0f;
		m_add_width  = 0f;

		m_data.height = m_add_height;
		m_data.width  = m_add_width;

		m_initial_size = 0f;
		m_initial_dist = 0f;

		DragMovable = true;

		m_zoom_size        = 0f;
		m_zoom_move_enable = true;
		m_inverse_next_mode = BTL_CAMERA.BATTLE_NORMAL;

		m_skill_work            = null;
		m_skill_after_update_line = false;
		m_skill_start_wait      = 0;

		// Drops every subscriber, including a pending RestoreSkillWork.
		eventChangeCamera = null;
	}

	//===========================================================================
	// 終了
	//===========================================================================
	/** 終了時処理 */
	private void OnDestroy()
	{
		// Stops any pending _MoveTargetPos coroutine.
		this.StopAllCoroutines();
	}

	//===========================================================================
	// 更新
	//===========================================================================
	/** 更新 */
	public void Exec()
	{
		// Normal per-frame update, easing by the mode's rate.
		Exec_GAME( false );
	}

	//===========================================================================
	// カメラ位置に足す値を計算する
	//
	// - カメラの回転、X,Yの位置オフセット、ズームサイズ値を使って
	// - カメラ位置に足す値が計算される
	// - (0, 0, 0)を映しているときにoffを足すと、（0, 0, 0)からx,y座標が
	//   offなりずれて映るようになる
	//===========================================================================
	private Vector3 GetOffsetPos()
	{
		// Rotates the (width, height, depth) offset by the camera rotation; column 3 of the
		// product is that rotated translation, so identity rotation with width 2 and height 1
		// gives (2, 1, depth).
		Matrix4x4 move_mat = Matrix4x4.TRS( new Vector3(m_data.width,m_data.height,m_data.depth),Quaternion.identity, Vector3.one );
		Matrix4x4 rot_mat  = Matrix4x4.TRS( Vector3.zero, m_camera.transform.rotation, Vector3.one );

		return (rot_mat * move_mat).GetColumn(3);
	}

	//===========================================================================
	/** ゲーム用のカメラ制御 */
	//===========================================================================
	private void Exec_GAME( bool force )
	{
		// While the base camera is moving under user control, current data is back-solved from the
		// real position instead of eased, so the drag is not pulled back.
		if( IsMoving() && CanMoveCamera() ) {
			SetInverseData();
			return;
		}

		// スキルカメラは移動速度が0.5で固定
		bool is_ready = IsSkillReady();
		// A force call uses rate 1, so the camera jumps straight to its target in one frame.
		float rate = !is_ready? GetRate(): 0.5f;
		if( force ) {
			rate = 1.0f;
		}

		// スキルカメラは次のカメラふり開始フレームにget_change_frameをかけて計算するのでここではプラスしない
		m_frame += is_ready ? 0 : 1;

		// 現在のカメラ状態別に特殊処理（ターゲット設定など）
		ExecByBtlCameraMode();

		// 現在のカメラデータを変更
		int change_frame = GetChangeFrame();
		if( change_frame != 0 && m_frame >= change_frame) {
			SetCamera(m_tgt_data.next_id);
		}

		// カメラモーション(先が存在している場合のみ)
		if( m_cam_mot_idx < (BtlDef.CAM_MOT_COUNT_MAX-1) && m_tgt_data.cam_mot_id[m_cam_mot_idx] != BTL_CAM_MOT_ID.NONE
		    && m_camera_anim_obj.animation.isPlaying == false
		  ) {
			// Advances only when the current clip has finished and its id is set; the bound keeps
			// idx + 1 inside the table.
			m_cam_mot_idx++;
			if( m_tgt_data.cam_mot_id[m_cam_mot_idx] != BTL_CAM_MOT_ID.NONE ) {
				SetCameraAnimation( m_tgt_data.cam_mot_id[m_cam_mot_idx] );
			}
		}

		// Y軸調整
		if( m_data.angle_y > 180.0f ) {
			// Keeps the angles within about ±180, so 270 becomes −90 before Lerp blends toward the
			// target.
			m_data.angle_y -= 360.0f;
		}
		if( m_add_ang_y > 180.0f ) {
			m_add_ang_y -= 360.0f;
		}

		// With a non-negative offset an angle below −180 is lifted by 360 (−190 becomes 170);
		// otherwise an angle above 180 is lowered by 360.
		if( m_add_ang_y >= 0 ) {
			if( m_data.angle_y < -180.0f ) {
				m_data.angle_y = 360.0f + m_data.angle_y;
			}
		} else {
			if( m_data.angle_y > 180.0f ) {
				m_data.angle_y = m_data.angle_y - 360.0f;
			}
		}

		// ターゲット移動：画面距離に対するずれ量をセット
		float scale = 20f;
		// Drag speed scales with zoom: at size 20 one unit of speed moves one unit, and at size 40
		// it moves two.
		m_add_height += m_cam_spd.y * m_data.size / scale;
		m_add_width  += m_cam_spd.x * m_data.size / scale;
		m_add_size   += m_cam_zoom_spd;

		// ズーム
		m_add_ang_x += m_cam_ang_spd.x;
		m_add_ang_y += m_cam_ang_spd.y;
		// With target size 20, min 10 and max 30, the offset is held in [−10, 10], so the final
		// size stays between 10 and 30.
		m_add_size = Mathf.Clamp(m_add_size, -m_tgt_data.size+m_min_camera_size, -m_tgt_data.size+m_max_camera_size);

		// ずれ量を考慮した位置を求める
		float tgt_height = m_add_height;
		float tgt_width  = m_add_width;
		float tgt_size   = m_add_size;

		// オフセットカメラパラメータ
		float tgt_angle_x = m_add_ang_x;
		float tgt_angle_y = m_add_ang_y;

		// カメラのずれ継続時間を設定する
		switch(m_tgt_data.off_type){
		// For these off types the user offsets are ignored here; SetCamera also keeps the old
		// target values for the same fields.
		case CAMERA_OFF_TYPE.XZ_OFF:		// X、Z軸
			tgt_height = 0.0f;
			tgt_width = 0.0f;
			break;
		case CAMERA_OFF_TYPE.SIZE_OFF:		// サイズ
			tgt_size = 0.0f;
			break;
		case CAMERA_OFF_TYPE.XZ_SIZE_OFF:		// X、Z軸＋サイズ
			tgt_height = 0.0f;
			tgt_width = 0.0f;
			tgt_size = 0.0f;
			break;
			default:		// 何もなし
			break;
		}

		// ずれ量を減らす
		m_cam_spd *= 0.1f;
		m_cam_ang_spd *= 0.1f;
		m_cam_zoom_spd *= 0.1f;

		// 現在のパラメータを座標差分を移動させる（更新）
		m_data.dist   = Mathf.Lerp(m_data.dist,   m_tgt_data.dist,                    rate);
		m_data.size   = Mathf.Lerp(m_data.size,   (m_tgt_data.size   + tgt_size),     rate);
		m_data.height = Mathf.Lerp(m_data.height, (m_tgt_data.height + tgt_height),   rate);
		m_data.width  = Mathf.Lerp(m_data.width,  (m_tgt_data.width  + tgt_width),    rate);
		m_data.depth  = Mathf.Lerp(m_data.depth,  m_tgt_data.depth,                   rate);

		m_data.angle_x = Mathf.Lerp(m_data.angle_x, (m_tgt_data.angle_x + tgt_angle_x), rate);
		m_data.angle_y = Mathf.Lerp(m_data.angle_y, (m_tgt_data.angle_y + tgt_angle_y), rate);
		m_data.angle_z = Mathf.Lerp(m_data.angle_z, m_tgt_data.angle_z,                 rate);

		// カメラを反映
		m_camera.transform.rotation = Quaternion.Euler(m_data.angle_x, m_data.angle_y, m_data.angle_z);
		m_camera.orthographicSize = m_data.size;

		// カメラを移動させる
		Vector3 pos_offset = GetOffsetPos();
		// Places the camera dist units behind the offset point along its forward axis, so the
		// offset point sits at the view centre.
		Vector3 cam_pos    = pos_offset - m_camera.transform.forward * m_data.dist;

		// 目標位置
		m_tgt_pos       = cam_pos;
		m_camera.transform.position = m_tgt_pos;
	}

	//===========================================================================
	// 自動移動移動
	//
	// - 指定位置をカメラ中心に移動させる
	// - offset_width  : 画面右方向向き＝画面戻るら方向へのずれ
	// - offset_height : 画面中央から上方向へのずれ
	// - limit_move_amount : 移動量制限。現在の表示位置から指定値以上離れないようにする
	//===========================================================================
	public void ExecAutoMove(Vector3 pos, float offset_width=0f, float offset_height=0f, float limit_move_amount=0f)
	{
		// 移動量を計算
		float width, height;
		// Gives the target's screen shift from the current camera position, converted to world
		// units.
		CalcMoveAmount( out width, out height, pos );

		width  += offset_width;
		height += offset_height;

		// ずれ過ぎ防止
		if( limit_move_amount > 0f ) {
			// With target width 0, a computed width of 5 and a limit of 2, the new width is 2; a
			// limit of 0 turns the cap off.
			float diff_width  = width  - m_tgt_data.width;
			float diff_height = height - m_tgt_data.height;
			width  = m_tgt_data.width  + Mathf.Clamp(diff_width,  -limit_move_amount, limit_move_amount);
			height = m_tgt_data.height + Mathf.Clamp(diff_height, -limit_move_amount, limit_move_amount);
		}

		m_tgt_data.width  = width;
		m_tgt_data.height = height;

		DEF_CAM_POS_OFFSET_HEIGHT = offset_height + m_add_height;
		DEF_CAM_POS_OFFSET_WIDTH  = offset_width  + m_add_width;
	}

	//===========================================================================
	// 移動量を計算する
	//===========================================================================
	private void CalcMoveAmount(out float width, out float height, Vector3 pos)
	{
		// The orthographic view is 2 × size world units tall over Screen.height pixels; with size
		// 10 and 1000 pixels, one pixel is 0.02 units, so a 100-pixel gap gives 2 units.
		width  = 0f;
		height = 0f;

		pos += GetOffsetPos();

		float size  = m_camera.orthographicSize;
		// Multiplying by aspect (width/height) turns the width divisor back into the height, so
		// both units match when the camera fills the screen.
		float unit1 = size * 2f / Screen.width * m_camera.aspect;
		float unit2 = size * 2f / Screen.height;

		Vector3 world_pos         = m_camera.transform.position;
		Vector3 screen_cam_pos    = m_camera.WorldToScreenPoint( world_pos );
		Vector3 screen_target_pos = m_camera.WorldToScreenPoint( pos );

		width  = - ((screen_cam_pos.x - screen_target_pos.x) * unit1);
		height = - ((screen_cam_pos.y - screen_target_pos.y) * unit2);
	}

	//===========================================================================
	// ズーム値補完変更：バトルスタート時の一番最初でしか使ってない
	//===========================================================================
	public void SetChangeRateSmoothly(float start_rate, float tgt_rate, float increment_rate)
	{
		// Sets a start rate that ExecChangeRateSmoothly raises each frame until it reaches
		// tgt_rate.
		m_tgt_data.rate     = start_rate;
		m_smoothly_tgt_rate = tgt_rate;
		m_smoothly_increment_rate = increment_rate;
	}

	public void ExecChangeRateSmoothly()
	{
		// Overshoot is clamped to the target and the ramp state cleared; for example start 0.01,
		// target 0.2 and increment 0.2/30 reach 0.2 in about 29 frames.
		if( m_smoothly_tgt_rate > 0f ) {
			m_tgt_data.rate += m_smoothly_increment_rate;
			if( m_tgt_data.rate > m_smoothly_tgt_rate ) {
				m_tgt_data.rate = m_smoothly_tgt_rate;
				m_smoothly_tgt_rate = 0f;
				m_smoothly_increment_rate = 0f;
			}
		}
	}

	//===========================================================================
	// カメラ挙動モード変更(時間軸を無視し、切り替えた瞬間カメラを写す）
	//===========================================================================
	public void SetForceCamera(BTL_CAMERA id)
	{
		// The forced update eases at rate 1, unless the user is moving the camera, in which case
		// Exec_GAME back-solves instead.
		SetCamera(id);

		// 強制的にカメラを許す
		Exec_GAME(true);
	}

	//===========================================================================
	// カメラ挙動モード変更
	//
	// effect 実行
	// 挙動モードのセットは _SetCamera で行う
	//===========================================================================
	public void SetCamera(BTL_CAMERA id)
	{
		// The old target framing is saved first, so for the off types that keep framing, the new
		// row's width, height or size is replaced by these values.
		float width  = m_tgt_data.width;
		float height = m_tgt_data.height;
		float size   = m_tgt_data.size;

		_SetCamera( id );

		// 変更可能か調べる
		switch (m_tgt_data.off_type ) {
		case CAMERA_OFF_TYPE.XZ_OFF:		// X、Z軸
			m_tgt_data.width  = width;
			m_tgt_data.height = height;
			break;
		case CAMERA_OFF_TYPE.SIZE_OFF:		// サイズ
			m_tgt_data.size = size;
			break;
		case CAMERA_OFF_TYPE.XZ_SIZE_OFF:		// X、Z軸＋サイズ
			m_tgt_data.width  = width;
			m_tgt_data.height = height;
			m_tgt_data.size   = size;
			break;
			default:		// 何もなし
			break;
		}
	}

	//===========================================================================
	// カメラデータを切り替える
	//
	// - SetCameraと違い、Effectの実行はしない
	// - UI表示カメラが独自表示をする為にStartCoroutineの処理終了の
	//   タイミングカメラ挙動モード変更を行う
	//===========================================================================
	private void _SetCamera(BTL_CAMERA id)
	{
		BtlCameraData data = DataTableManager.GetData<BtlCameraData>( (int)id );
		// Only rows flagged 1 replace the size bounds; other rows keep the previous ones.
		if( data.update_min_max_size == 1 ) {
			m_max_camera_size = data.max_size;
			m_min_camera_size = data.min_size;
		}
		m_camera_distanse    = data.dist;
		m_tgt_data.Copy( data );

		// モード切替
		m_mode = id;
		// フレームリセット
		m_frame = 0;
		// モーション用インデックス初期化
		m_cam_mot_idx = 0;
		// スキルスタート
		m_skill_start_wait = 0;

		// カメラモード別前処理
		PrepareByCameraMode();

		// モーションのセット
		if( m_tgt_data.cam_mot_id[m_cam_mot_idx] != BTL_CAM_MOT_ID.NONE ) {
			SetCameraAnimation( m_tgt_data.cam_mot_id[m_cam_mot_idx] );
		}

		// For SKILL_END, PrepareByCameraMode has just subscribed RestoreSkillWork, so the saved
		// framing is written back within this same call.
		if( eventChangeCamera != null ) {
			eventChangeCamera();
			eventChangeCamera = null;
		}
	}

	//===========================================================================
	// 攻撃権が戻ってきたときのセット
	//
	// wakuingの場合
	// - ラインによって automove で目標座標計算が異なる為、順序を守ってセットするために利用
	//   ex) スキル実行中に右クリックで相手ラインで攻撃キャンセル＋目標ラインが１ラインだけだった場合
	//       (1)相手１ライン目へスキルターゲット移行
	//       (2)カメラフレーム更新
	//       (3)攻撃権が戻ってきて、ラインカメラ表示後の automoveで目標座標を、自分の先頭ラインにする
	//          なぜなら１ラインだけなので移動先ラインが他のラインが無い場合、相手なら逃げるケースがある
	//       まどろっこしい。。
	//===========================================================================
	public void SetCameraForUpdateBtlLine()
	{
		// During a skill camera the line camera is postponed; EndSkill checks the flag.
		if( IsSkillPlayMode() == true ) {
			m_skill_after_update_line = true;
		} else {
			SetCamera( BTL_CAMERA.BATTLE_UPDATE_LINE );
		}
	}
	//===========================================================================
	// スキル用
	//
	// スキルターゲット、スキル発動者として、すぐに切り替えを行わない
	//===========================================================================
	public void SetCameraForSkill(
					BTL_CAMERA id, int start_wait, 
					Transform skill_owner_trans, Transform skill_tgt_trans = null
				)
	{
		// Stores the skill transforms and sets the mode; the start wait is assigned only after
		// SetCamera, because _SetCamera resets it to zero.
		m_skill_owner_trans = skill_owner_trans;
		m_skill_tgt_trans 	= skill_tgt_trans;

		// Keeps an earlier SKILL_END subscription from firing on this change.
		eventChangeCamera -= RestoreSkillWork;

		// スキルカメラを設定
		if( id == BTL_CAMERA.NONE ) {
			id = BTL_CAMERA.SKILL_NORMAL;
		}

		// 次フレームのSkillCameraの目標位置になるように、一旦目標を移動させる
		if(id == BTL_CAMERA.SKILL_NORMAL || id == BTL_CAMERA.SKILL_RANGE) {
			// The owner position becomes the camera target through a coroutine that waits until
			// the user stops moving the camera.
			MoveTargetPos( skill_owner_trans.position );
		}

		// BATTLE_START ⇒ BATTLE_UPDATE_LINE by前View判定のため、ここで保持する
		if( m_mode == BTL_CAMERA.BATTLE_UPDATE_LINE ) {
			// Remembers that the skill began on the line camera, so EndSkill goes back to it.
			m_skill_after_update_line = true;
		}

		// カメラセット
		SetCamera( id );

		// 待ち時間
		m_skill_start_wait = start_wait;
	}

	//===========================================================================
	// スキル開始用
	//===========================================================================
	// スキルマーク表示中に使用
	// - スキル開始しても途中でキャンセルとか使われる前に使用して退避しておく
	//===========================================================================
	public void ReadySkill( Vector3 hero_pos )
	{
		// Saves framing, centres on the hero and tilts by SKILL_CAMERA_ANG_X; repeat calls keep
		// the first saved framing.
		SetSkillWork();
		MoveTargetPos( hero_pos );
		SetAddAngleX(SKILL_CAMERA_ANG_X);
	}

	//===========================================================================
	// 終了
	//
	// - (BATTLE_UPDATE_LINE or other) ⇒ BATTLE_UPDATE_LINE執り直す ⇒ (BATTLE_UPDATE_LINE ⇒ other戻す)
	//===========================================================================
	public void EndSkill()
	{
		// Returning to the line camera restores only the saved size, then ramps the rate from 0.01
		// back to the row rate over about EXCEL_FRAME_RATE frames.
		if(m_skill_after_update_line == true) {
			// カメラモードBATTLE_UPDATE_LINEにして、平衡固定なのが嫌なので一時保存しとく
			SetCamera( BTL_CAMERA.BATTLE_UPDATE_LINE );

			if( m_skill_work != null ) {
				m_tgt_data.size = m_skill_work.size;
			}
			float increment_rate = m_tgt_data.rate / BtlDef.EXCEL_FRAME_RATE;
			SetChangeRateSmoothly( 0.01f, m_tgt_data.rate, increment_rate );

			// 現在の位置を目標に設定し、カメラスキルによる画面退避データを捨てる
			ClearSkillWork();

			// Cleared so the next skill decides its return path afresh.
			m_skill_after_update_line = false;

		} else {
			// カメラによる画面退避中か判定
			if(	IsSkillReady() || IsSkillPlayMode() ) {
				// Still in a skill state, so the camera is left alone.
				return;
			}

			// SKILL_END restores the saved framing through the RestoreSkillWork callback.
			if( m_skill_work != null ) {
				SetCamera( BTL_CAMERA.SKILL_END );
			}
		}
	}

	//===========================================================================
	public void CancelSkill()
	{
		// 攻撃権が返ってきた場合
		if( m_mode == BTL_CAMERA.BATTLE_UPDATE_LINE )
		{
			// Attack control has returned to the line camera, so the saved framing is dropped.
			m_skill_work = null;

		} else {

			// スキル再生中
			if( IsSkillPlayMode() == true ) {
				// Prefers the skill target, then the owner, as the new centre.
				if( m_skill_tgt_trans != null ) {
					MoveTargetPos( m_skill_tgt_trans.position );
				} else if( m_skill_owner_trans != null ) {
					MoveTargetPos( m_skill_owner_trans.position );
				}

				// スキルカメラ中
			} else {
				if( m_skill_work != null ) {
					SetCamera( BTL_CAMERA.SKILL_CANCEL );
				}
			}
		}
	}
	//===========================================================================
	// スキルターゲットカメラ中の判定
	//===========================================================================
	public bool IsSkillPlayMode()
	{
		// True for the six skill modes listed.
		return ( m_mode == BTL_CAMERA.SKILL_NORMAL 
		      || m_mode == BTL_CAMERA.SKILL_NORMAL_ACTION
		      || m_mode == BTL_CAMERA.SKILL_RANGE
		      || m_mode == BTL_CAMERA.SKILL_RANGE_ACTION
		      || m_mode == BTL_CAMERA.SKILL_SHOOT			//< ムービー中の射撃時の演出を追加
		      || m_mode == BTL_CAMERA.SKILL_SHOOT_ACTION	//< ムービー中の射撃時の演出を追加
		       );
	}

	//===========================================================================
	// スキルカメラからUpdateBtlLineカメラになったときに戻す
	//===========================================================================
	public void SetCameraTargetPos(float width, float height, float off_width, float off_height)
	{
		// オフセット
		m_add_height = height + off_height;
		// Sets the accumulated offsets outright; _MoveTargetPos passes zeros to clear them.
		m_add_width  = width  + off_width;
	}

	//===========================================================================
	// 回転判定に使う値を逆算する
	//===========================================================================
	public void SetInverseData()
	{
		// 移動ベクトルを算出
		m_tgt_pos = m_camera.transform.position;

		Vector3 cam_pos = m_tgt_pos;

		// Inverts Exec_GAME's placement: the position equals R·(w,h,d) − forward·dist, so
		// −(position + forward·dist) rotated back by R⁻¹ gives −(w,h,d).
		Vector3 v1 = -cam_pos - m_camera.transform.forward * m_data.dist;
		Vector3 v2 = Quaternion.Inverse(m_camera.transform.rotation) * v1;

		m_data.width  = -v2.x;
		m_data.height = -v2.y;
		m_data.depth  = -v2.z;

		m_tgt_data.width  = -v2.x;
		m_tgt_data.height = -v2.y;
		m_tgt_data.depth  = -v2.z;

		// Leaves the scripted mode, for example after a drag during battle start, and stops
		// automatic re-centring.
		m_mode = m_inverse_next_mode;
		m_zoom_move_enable = false;
	}

	//===========================================================================
	// カメラが動いていいか
	//===========================================================================
	public bool CanMoveCamera()
	{
		// リザルト表示中はロックする
		if( m_tgt_data.lock_flag == 1 || DragMovable == false ) {
			// A lock_flag of 1 or DragMovable set to false blocks all user movement.
			return false;
		}
		return true;
	}

	//===========================================================================
	// カメラの初期設定
	//===========================================================================
	public void SetInitCamera()
	{
		// PvP takes priority over the fort check when choosing the first camera.
		BTL_CAMERA cam_no = BTL_CAMERA.NONE;
		if( BtlMain.GetBtlMain().IsPvPBattle() ) {
			cam_no = BTL_CAMERA.BATTLE_INIT_PVP;
		} else {
			cam_no = BtlMain.GetBtlMain().IsFortBattle() ?
						BTL_CAMERA.BATTLE_INIT_FORT : BTL_CAMERA.BATTLE_INIT;
		}

		// 座標を強制的にセット
		SetForceCamera(cam_no);

		// 強制的にカメラを許す
		Exec_GAME( true );
	}

	//===========================================================================
	/** カメラアニメーションセット */
	//===========================================================================
	public void SetCameraAnimation(BTL_CAM_MOT_ID cam_mot_id)
	{
		// The motion id is used directly as the index into the name table.
		string cam_mot_name = CBtlCamMotionName.s_btl_cam_motion_name_tbl[(int)cam_mot_id];
		m_camera_anim_obj.animation.Play( cam_mot_name );
	}

	//===========================================================================
	// x軸方向の調整値を足す
	//===========================================================================
	public void SetAddAngleX(float add_ang_x)
	{
		// Overwrites the tilt; it is not cumulative.
		m_add_ang_x = add_ang_x;
	}

	//===========================================================================
	// 変更前最後の状態を保持する、もしくは変数の初期化をする
	//===========================================================================
	private void PrepareByCameraMode()
	{
		switch(m_mode)
		{
			case BTL_CAMERA.BATTLE_NORMAL:        // 通常
				break;

			case BTL_CAMERA.BATTLE_INIT_PVP:      // 初期
				// PVPカメラは広域なので、カメラ初期位置を中心にする
				ExecAutoMove(new Vector3(0f,0f,0f), m_tgt_data.offset_width, m_tgt_data.offset_height);
				break;

			case BTL_CAMERA.BATTLE_WAIT_QUEST:    // クエスト選択待ち（船のみ）
				if( BtlMain.GetBtlMain().IsShipBattle() ) {
					// 複数ラインかどうかを調べる
					bool is_one_line;
					BtlLineManager line_mng = BtlMain.GetBtlMain().GetBtlPlayer(PLAYER_TYPE.ENEMY).m_line_manager;
					// The enemy player's line manager decides this; with a single line the mode
					// jumps straight to quest-ready, re-entering _SetCamera.
					is_one_line = !line_mng.HasMultiLine();

					// １ラインのみの場合はクエスト選択カメラに切り替える
					if( is_one_line ) {
						SetForceCamera(BTL_CAMERA.BATTLE_READY_QUEST);
					}
				}
				break;

			//===========================================================================
			// バトルスタート用：反転して目標にする
			//===========================================================================
			case BTL_CAMERA.BATTLE_START:         // バトル開始（船） バトル開始時に接近開始表現に切り替え
			case BTL_CAMERA.BATTLE_START_FORT:    // バトル開始（砦） バトル開始時に接近開始表現に切り替え
				{
					// ピンチ操作されたら通常カメラモードに戻す
					
					Action<Vector2, Vector2, float> initial_camera_finish = null;
					// Removes itself on the first pinch; if the camera is still in a start mode it
					// drops to BATTLE_NORMAL, which stops the start zoom in ExecByBtlCameraMode.
					initial_camera_finish = delegate( Vector2 finger_pos1, Vector2 finger_pos2, float delta )
					{
						eventPinchMove -= initial_camera_finish;
						if( m_mode != BTL_CAMERA.BATTLE_START && m_mode != BTL_CAMERA.BATTLE_START_FORT ) {
							return;
						}
						m_mode = BTL_CAMERA.BATTLE_NORMAL;
						m_inverse_next_mode = BTL_CAMERA.BATTLE_NORMAL;
					};
					eventPinchMove += initial_camera_finish;

					// ズームサイズ計算
					m_zoom_size = GetBtlStartZoomSize();

					// バトル開始時の距離を得る
					Vector3 player_front = BtlMain.GetBtlMain().GetBtlPlayerAD( AD_TYPE.ATTACK ).m_ship_manager.CalcMyFrontLine();
					// Both fronts come from the attacking side's ship manager; their distance at
					// this moment is the reference for the zoom ratio.
					Vector3 enemy_front  = BtlMain.GetBtlMain().GetBtlPlayerAD( AD_TYPE.ATTACK ).m_ship_manager.CalcEnemyFrontLine();
					m_initial_dist    = Vector3.Distance( player_front, enemy_front );
					// The zoom begins from the current eased size.
					m_initial_size    = m_data.size;


					// カメラの値を逆に設定しカメラは引いた状態から始める
					// カメラスキルでSetCameraが呼ばれると、計算してくれるがここでも算出しておく
					m_inverse_next_mode = m_mode;
					// Makes SetInverseData keep the start mode if the camera is back-solved before
					// any pinch.
					break;
				}

			// スキル終了
			case BTL_CAMERA.SKILL_END:           
				// コールバックセット
				eventChangeCamera += RestoreSkillWork;
				break;
		}
	}

	//===========================================================================
	// 特殊カメラ処理（時間軸変更したら演出に合わせて変更する）
	//===========================================================================
	private void ExecByBtlCameraMode()
	{	
		switch( m_mode )
		{
			case BTL_CAMERA.BATTLE_START:               // バトル開始
			case BTL_CAMERA.BATTLE_START_FORT:          // 砦バトル開始
			{
				// Skipped outside battle mode, while skills are stopped, or when either side has
				// no live ships.
				if(BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE ) {
					break;
				}
				if( BtlMain.GetBtlMain().m_skill_manager.m_skill_stop ) {
					break;
				}

				BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayerAD( AD_TYPE.ATTACK );
				if( player.m_ship_manager.LiveCount < 1 ) {
					break;
				}

				BtlPlayer enemy = BtlMain.GetBtlMain().GetBtlPlayerAD( AD_TYPE.DEFENSE );
				if( enemy.m_ship_manager.LiveCount < 1 ) {
					break;
				}

				// ラインの最前列を取って距離を見て、近い下さに合わせてズームする
				Vector3 player_front = player.m_ship_manager.CalcMyFrontLine();
				Vector3 enemy_front  = enemy.m_ship_manager.CalcMyFrontLine();

				// Once the size is at or below the zoom size, no further zoom is applied.
				if( m_data.size > m_zoom_size ) {
					float      delta    = Vector3.Distance( player_front, enemy_front );
					// The ratio runs from 0 at the start distance to 1 when the fronts meet; for
					// example, distance 40 to 20, size 30 and zoom 17 give 23.5. A negative ratio
					// clamps to the start size.
					float      rate     = 1.0f - (delta / m_initial_dist);
			 		float      zoom     = Mathf.Lerp( m_initial_size, m_zoom_size, rate );

					// Only lowers the target, so the view never widens again if the lines
					// separate.
					if( m_data.size > zoom ) {
						m_tgt_data.size = zoom;
					}
				}

				// 開始時移動
				if( m_zoom_move_enable ) {
					// Centres on the midpoint of the fronts, moving at most 2 units from the
					// current target per frame.
					Vector3 pos  = Vector3.Lerp( player_front, enemy_front, 0.5f );
					ExecAutoMove(pos, 0f, 0f, 2.0f );
				}
				break;
			}

			//========================================================================
			// ラインの距離でズーム ※ ラインの距離　⇒ DEFへみよう、ATTが期待値
			//========================================================================
			case BTL_CAMERA.BATTLE_UPDATE_LINE:         // ライン更新
			{
				// Same guards as the battle-start branch.
				if(BtlMain.GetBtlMain().m_mode != BATTLE_MODE.BATTLE ) {
					break;
				}
				if( BtlMain.GetBtlMain().m_skill_manager.m_skill_stop ) {
					break;
				}

				BtlPlayer player = BtlMain.GetBtlMain().GetBtlPlayerAD( AD_TYPE.ATTACK );
				if( player.m_ship_manager.LiveCount < 1 ) {
					break;
				}
				BtlPlayer enemy = BtlMain.GetBtlMain().GetBtlPlayerAD( AD_TYPE.DEFENSE );
				if( enemy.m_ship_manager.LiveCount < 1 ) {
					break;
				}

				Vector3 player_front  = player.m_ship_manager.CalcMyFrontLine();
				Vector3 enemy_front   = enemy.m_ship_manager.CalcMyFrontLine();

				// Keeps the midpoint of both fronts centred, capped at 2 units per frame.
				Vector3 pos = Vector3.Lerp( player_front, enemy_front, 0.5f );
				ExecAutoMove(pos, 0f, 0f, 2.0f );


				// バトル再開時用　ラインカメラへ切り替わってからのズーム値変更処理
				// ＊ calc_change_rate で SetChangeRateSmoothly　で開始時点rateからの増分計算を行ってる
				ExecChangeRateSmoothly();
				// Continues any rate ramp started by EndSkill.
				break;
			}

			// 通常
			case BTL_CAMERA.BATTLE_NORMAL:
				break;

			// スキルシーンの場合
			case BTL_CAMERA.SKILL_SHOOT_ACTION:
				// スキルマネージャーの設定ターゲットが対象になる
				if( m_skill_manager.m_skill_stop == false
				 && m_skill_tgt_trans )
				{
					// Follows the row's target only while skills run and a skill target exists.
					ExecAutoMove( GetTargetPosition(m_tgt_data.target_type), m_tgt_data.offset_width, m_tgt_data.offset_height );
				}
				break;

			default:
				// ターゲットが存在する場合座標の取得
				if( m_tgt_data.target_type != CAMERA_TARGET_TYPE.NONE ) {
					// Rows with a target type follow it every frame with the row's offsets.
					ExecAutoMove( GetTargetPosition(m_tgt_data.target_type), m_tgt_data.offset_width, m_tgt_data.offset_height );
				}
				break;
		}
	}

	//===========================================================================
	// スキルワークに保存しておく
	// 既に退避してあったら上書きしない（現在の位置＋サイズ）
	//===========================================================================
	private void SetSkillWork()
	{
		// A snapshot already held is kept, so a snapshot taken before cancel or re-entry is
		// preserved.
		if( m_skill_work == null ) {
			m_skill_work = new SkillWorkData();
			m_skill_work.height = m_data.height;
			m_skill_work.width  = m_data.width;
			m_skill_work.size   = m_data.size;
		}
	}

	//===========================================================================
	// スキルワークで退避してあるデータを書き戻す
	//===========================================================================
	private void RestoreSkillWork()
	{
		// With a snapshot, the saved framing becomes the target; without one, the current values
		// become the target, so framing stays where it is.
		if( m_skill_work != null ) {
			m_tgt_data.width  = m_skill_work.width;
			m_tgt_data.height = m_skill_work.height;
			m_tgt_data.size   = m_skill_work.size;
			ClearSkillWork();

		} else {
			// スキルフラグ関係ないライン表示だけ（スキル完了後）
			m_tgt_data.width  = m_data.width;
			m_tgt_data.height = m_data.height;
			m_tgt_data.size   = m_data.size;
		}
	}

	//===========================================================================
	// 退避してあるデータ削除
	//===========================================================================
	private void ClearSkillWork()
	{
		m_skill_work = null;
	}

	//===========================================================================
	// スキル中である
	//===========================================================================
	private bool IsSkillReady()
	{
		// Ready means the manager is stopped with no skill playing; Exec_GAME then freezes the
		// frame count and eases at 0.5.
		return	m_skill_manager.m_skill_stop &&
				m_skill_manager.IsSkillPlaying() == false;
	}

	//===========================================================================
	// 目標位置を移動する
	//===========================================================================
	private void MoveTargetPos( Vector3 target_pos )
	{
		// Restarts the wait-then-move coroutine for the new position.
		StopCoroutine( _MoveTargetPos(Vector3.zero) );
		StartCoroutine( _MoveTargetPos(target_pos) );
	}

	private IEnumerator _MoveTargetPos( Vector3 target_pos ){
		// 移動が終了するのを待つ
		while( IsMoving() ) {
			yield return null;
		}

		// Clears the accumulated offsets, so the new centre is exact.
		SetCameraTargetPos( 0f, 0f, 0f, 0f );

		// 移動開始
		ExecAutoMove( target_pos );
	}

	//===========================================================================
	// ターゲット座標の取得
	//===========================================================================
	private Vector3 GetTargetPosition(CAMERA_TARGET_TYPE type)
	{
		// Unlisted types fall through to the world origin.
		switch( type ) {
		case CAMERA_TARGET_TYPE.ATTACK_INIT_POS:		// 自陣初期位置
			return BtlMain.GetBtlMain().GetBtlPlayer( PLAYER_TYPE.PLAYER ).InitPos();
		case CAMERA_TARGET_TYPE.DEFENSE_INIT_POS:	// 敵陣初期位置
			return BtlMain.GetBtlMain().GetBtlPlayer( PLAYER_TYPE.ENEMY ).InitPos();
		case CAMERA_TARGET_TYPE.DEFENSE_END_LINE:	// 敵陣最終位置
			return BtlMain.GetBtlMain().GetBtlPlayer( PLAYER_TYPE.ENEMY ).m_ship_manager.CalcMyEndLine();
		case CAMERA_TARGET_TYPE.SKILL_TARGET:	    // スキルターゲット
			return m_skill_tgt_trans.position;
		case CAMERA_TARGET_TYPE.SKILL_OWNER:	    // スキル発動者
			return m_skill_owner_trans.position;
		}

		return Vector3.zero;
	}

	//===========================================================================
	// バトル開始時の移動用の距離を取得する
	//===========================================================================
	private float GetBtlStartZoomSize()
	{
		// Fort and monster battles keep the row's own size.
		if( BtlMain.GetBtlMain().IsFortBattle()
		||  BtlMain.GetBtlMain().IsMonsterBattle()) {
			return m_tgt_data.size;
		}

		// Sums lines over every player; two players with two lines each give 4, so the size is 17
		// + 15 = 32.
		int  count = 0;
		foreach( BtlPlayer player in BtlMain.GetBtlMain().m_player ) {
			count += player.m_ship_manager.BtlLineCount;
		}

		return MIN_ZOOM_SIZE + ZOOM_SIZE_PER_LINE * (count - 1);
	}

	//===========================================================================
	// 更新に使うRatio
	//===========================================================================
	private float GetRate()
	{
		// SKILL_END eases faster at higher time speed; rate 0.2 at speed 2 gives 0.4.
		if( m_mode == BTL_CAMERA.SKILL_END ) {
			return m_tgt_data.rate * BtlDef.TIME_SPEED;
		}
		return m_tgt_data.rate;
	}

	//===========================================================================
	// カメラの変更のタイミングを取得する
	//===========================================================================
	private int GetChangeFrame()
	{
		// Skill and SKILL_END timers shrink with time speed; 60 frames at speed 3 gives
		// round(19.8) = 20, plus the start wait.
		int frame = m_tgt_data.time;

		// スキルだけ時間速度に合わせる
		if( IsSkillPlayMode()                      ||
		    m_mode == BTL_CAMERA.SKILL_END ) {
			switch( BtlDef.TIME_SPEED )
			{
				case 1:	break;
				case 2:	frame = Mathf.RoundToInt( frame * 0.5f ); break;
				case 3:	frame = Mathf.RoundToInt( frame * 0.33f ); break;
			}
		}
		// A row time of 0 with a start wait still produces a non-zero change frame.
		return frame + m_skill_start_wait;
	}

	//==================================================================================================================
	// Input イベント
	//==================================================================================================================
	public override void OnDrag( Vector2 delta )
	{
		if( eventDrag != null ) {
			eventDrag(delta);
		}
		// ドラッグで移動禁止はスキル移動で使うの
		if( CanMoveCamera() ) {
			base.OnDrag(delta);

			// The offset from the base class's constraint is removed from the drag result and the
			// momentum stopped, which keeps the drag inside the allowed area.
			Vector3 cons = CalculateConstrainOffset();
			if (cons.sqrMagnitude > 0.00001f)
			{
				m_transform.position -= cons;
				m_momentum = Vector2.zero;
			}
		}
	}
	public override void OnPress( bool sw )
	{
		if( eventPress != null ) {
			eventPress(sw);
		}
		// ドラッグで移動禁止はスキル移動で使うの
		if( CanMoveCamera() ) {
			base.OnPress(sw);
		}
	}

	public override void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		// After the base zoom, both sizes are synced to the real size, so easing does not undo the
		// pinch.
		if( eventPinchMove != null ) {
			eventPinchMove(fingerPos1, fingerPos2, delta);
		}
		base.OnPinchMove(fingerPos1, fingerPos2, delta);

		// 目標もズームするようにする
		m_tgt_data.size = m_camera.orthographicSize;
		m_data.size = m_camera.orthographicSize;
	}

	/// <summary>
	/// Forwards clicks to eventClick listeners.
	/// </summary>
	private void OnClick()
	{
		if( eventClick != null ) {
			eventClick();
		}
	}

	/// <summary>
	/// Forwards drag starts to eventDragStart listeners.
	/// </summary>
	private void OnDragStart()
	{
		if( eventDragStart != null ) {
			eventDragStart();
		}
	}
}
