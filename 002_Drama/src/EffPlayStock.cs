/*
 * Holds one slot for a timed effect playback driven by an EffectPlayData row. The slot is free
 * while eff_play_id is 0. Exec advances frame, and once it reaches the row's start frame, READY
 * spawns the effect through the battle effect manager at a position and rotation derived from
 * node_trans and the row's offsets, then sets scale and speed and switches to PLAY. PLAY re-places
 * follow-type effects each frame and calls End once the end frame passes or the manager reports
 * the effect finished. End releases the effect and frees the slot. Every manager call goes through
 * wrappers that do nothing while TestDefine.TEST_MODE is set.
 */
using UnityEngine;

[System.Serializable]
public class EffPlayStock{
	public EffectPlayData eff_play_data = null;
	public int eff_play_id; 	//	1...
	public EFF_PLAY_STATE state;
	public float frame;
	public int eff_idx, eff_uniq;
	public float rot_y;
	public Vector3 offset_pos;
	public float offset_rot_y;
	public Transform node_trans = null;
	public float chara_scale;
	public float hit_scale;
	public BtlEffect btl_effect = null;
	public bool no_time_stop;
	public bool is_st_change;

	//--------------------------------------------------
	//	初期化
	//--------------------------------------------------

	public void Init(){
		eff_play_id = 0; 	//	1...
		state = EFF_PLAY_STATE.NONE;
		frame = 0;
		
		eff_idx = -1;
		eff_uniq = -1;
		
		rot_y = 0;
		offset_pos = Vector3.zero;
		offset_rot_y = 0;
		node_trans = null;
		
		chara_scale = 1f;
		hit_scale = 1f;
		
		btl_effect = null;
		no_time_stop = false;
		is_st_change = false;
	}

	public void Exec(){
		// READY and PLAY are both checked in the same call, so when READY spawns the effect and
		// switches to PLAY, the first PLAY update runs in that same Exec.
		if (state == EFF_PLAY_STATE.READY) {
			ExecEffectPlay_READY ();
		}
		if (state == EFF_PLAY_STATE.PLAY) {
			ExecEffectPlay_PLAY ();
		}
		// The frame counter is in data-table frames: elapsed frame time times EXCEL_FRAME_RATE. It
		// stops once End has cleared eff_play_id, so a freed slot keeps frame at 0.
		if (eff_play_id != 0) {
			frame += BtlFunc.GetFrameTime(no_time_stop) * BtlDef.EXCEL_FRAME_RATE;
		}
	}

	//--------------------------------------------------
	//	プレイ
	//--------------------------------------------------

	public void CalcEffectPlayMatrix( ref Vector3 out_pos, ref Quaternion out_qua, Vector3 base_pos, Quaternion base_qua, Vector3 offset_pos, Quaternion offset_qua ){
		out_pos = Vector3.zero;
		out_qua = Quaternion.identity;
		
		Matrix4x4 mtx = Matrix4x4.identity;
		var m_ofset = Matrix4x4.TRS (offset_pos, Quaternion.identity, Vector3.one);
		var m_base    = Matrix4x4.TRS (base_pos, offset_qua, Vector3.one);
		Quaternion offset_qua2 = Quaternion.identity;
		offset_qua2 = Quaternion.Euler( eff_play_data.rx+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_RX
		                               , eff_play_data.ry+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_RY
		                               , eff_play_data.rz+BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_RZ );
		mtx = m_base * m_ofset;
		Quaternion wk_qua = base_qua * offset_qua2;
		
		out_pos = mtx.GetColumn(3);
		out_qua = wk_qua;
	}
	
	public void ExecEffectPlay_READY(){
		// The slot waits in READY until frame reaches the row's start frame plus the debug offset,
		// so the effect spawns with that delay.
		if (
			frame >= (
				  eff_play_data.eff_start_frame
				+ BtlDebugParam.DBGPRM.EFFPL_ADD_START_FRAME
				)
			)
		{
			Vector3 vscale = Vector3.zero;
			Vector3 wk_pos = Vector3.zero;
			Vector3 wk_pos2 = Vector3.zero;
			Quaternion wk_qua = Quaternion.identity;
			switch (eff_play_data.eff_node_type) {
			case BTL_NODE_TYPE.GLOBAL:
				//	3@オフセットＸＹＺ
				float offset_x = eff_play_data.off_x + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X;
				float offset_y = eff_play_data.off_y + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y;
				float offset_z = eff_play_data.off_z + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z;
				wk_pos2.Set( offset_x, offset_y, offset_z );

				// GLOBAL places the effect at the row offset in world space, with the rotation
				// coming only from the row's rx, ry, rz.
				CalcEffectPlayMatrix( ref wk_pos2, ref wk_qua, Vector3.zero, Quaternion.identity, wk_pos2, Quaternion.identity );
				break;
			case BTL_NODE_TYPE.POS:
			case BTL_NODE_TYPE.POS_SET:
			case BTL_NODE_TYPE.POS_ROT:
			case BTL_NODE_TYPE.POS_SET_ROT:
			case BTL_NODE_TYPE.POS_NO_ROT:
			case BTL_NODE_TYPE.POS_NO_ROT_SET:
				// POS and POS_SET force yaw to 0, the NO_ROT types keep the rot_y given when the
				// slot was set, and POS_ROT and POS_SET_ROT take the node's current yaw.
				// node_trans must be non-null for all of these types.
				if( eff_play_data.eff_node_type == BTL_NODE_TYPE.POS
				|| eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_SET
				)
				{	//	通常は 0
					rot_y = 0;
				}
				else if(
				       eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_NO_ROT
				|| eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_NO_ROT_SET
				)
				{	//	回転なし
				}
				else{	//	ここだけ更新 ( *if TEN * Bomの下のブレスで上に向いてた)
					rot_y = node_trans.rotation.eulerAngles.y;
				}


				wk_pos = node_trans.position;
				
				//	3@オフセットＸＹＺ
				wk_pos2.Set(
					 eff_play_data.off_x + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X
					,eff_play_data.off_y + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y
					,eff_play_data.off_z + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z );
				
				Quaternion wk_rot  = Quaternion.Euler( 0, rot_y, 0 );
				Quaternion wk_rot2  = Quaternion.Euler( 0, rot_y, 0 );
				CalcEffectPlayMatrix( ref wk_pos2, ref wk_qua, wk_pos, wk_rot2, wk_pos2, wk_rot );
				break;
			case BTL_NODE_TYPE.MATRIX:
			// MATRIX types use the node's full rotation, both to turn the offset and as the base
			// of the result rotation.
			case BTL_NODE_TYPE.MATRIX_SET:
				wk_pos = node_trans.position;
				Quaternion wk_qua2 = node_trans.rotation;
				
				//	WKオフセットＸＹＺ
				wk_pos2.Set(
					eff_play_data.off_x + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X
					,eff_play_data.off_y + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y
					,eff_play_data.off_z + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z );
				
				Quaternion base2 = wk_qua2;
				CalcEffectPlayMatrix( ref wk_pos2, ref wk_qua, wk_pos, wk_qua2, wk_pos2, base2 );
				break;
			default:
				BtlFunc.DEBUG_BREAK();
				break;
			}
			
			// Fills eff_idx and eff_uniq with the manager's handle for the new instance. Every
			// later manager call in this class needs that pair.
			btl_effect = this.SetEffect (
				ref eff_idx, ref eff_uniq
				,eff_play_data.eff_id
				,wk_pos2, wk_qua
				,IsForceLoop()
				,IsStartPlayAnimation()
				,IsStartPlayAnimationReverse()
				,no_time_stop
			);
			
			float sx = eff_play_data.sx + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_SX;
			float sy = eff_play_data.sy + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_SY;
			float sz = eff_play_data.sz + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_SZ;
			vscale.x = sx; vscale.y = sy; vscale.z = sz;
			//if 265 キャラスケールを反映しない仕様があるので test
			if( eff_play_data.no_chara_scale == 0 ){
				vscale *= chara_scale;
			}
			//	スケール補正(羽の大きさ)
			if( eff_play_data.hit_range_scale == 1 ){
				vscale *= hit_scale;
			}
			
			SetOffsetScale(
				eff_play_data.eff_id
				,eff_idx, eff_uniq
				,vscale
			);
			//	再生速度
			SetPlaySpeed(
				eff_play_data.eff_id
				,eff_idx, eff_uniq
				,eff_play_data.speed
			);
			
			state = EFF_PLAY_STATE.PLAY;
			// With no_time_stop set, the effect's particles, animation and object are also
			// registered with the skill manager.
			if( no_time_stop ){
				BtlMain.GetBtlMain().m_skill_manager.AddSkillParticle( btl_effect.m_ps );
				BtlMain.GetBtlMain().m_skill_manager.AddSkillAnimation( btl_effect.m_anim );
				BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject( btl_effect.gameObject );
			}
		}
	}
	
	public void ExecEffectPlay_PLAY(){
		// Only POS, POS_ROT, POS_NO_ROT and MATRIX follow the node after spawning. The _SET types,
		// GLOBAL and HIT_CENT keep the placement from READY, and any other type hits a debug
		// break.
		switch (eff_play_data.eff_node_type) {
		case BTL_NODE_TYPE.GLOBAL:
			//	何もしない(vitalモーションとかはtest)
			break;
		case BTL_NODE_TYPE.HIT_CENT:
			break;
		case BTL_NODE_TYPE.POS:
		case BTL_NODE_TYPE.POS_ROT:	//
		case BTL_NODE_TYPE.POS_NO_ROT:	//	
			Vector3 wk_pos = Vector3.zero;
			Vector3 wk_pos2= Vector3.zero;
			Vector3 wk_pos3= Vector3.zero;
			Quaternion wk_qua=Quaternion.identity;
			if( eff_play_data.eff_node_type == BTL_NODE_TYPE.POS
			){
				//	通常
				rot_y = 0;
			}
			else if(
				eff_play_data.eff_node_type == BTL_NODE_TYPE.POS_NO_ROT
			){
				//	回転なし
			}
			else{
				//	ここだけ更新
				rot_y = node_trans.rotation.eulerAngles.y;
			}

			wk_pos = node_trans.position;
			
			//	オフセットＸＹＺ
			wk_pos2.Set( eff_play_data.off_x + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X
			            ,eff_play_data.off_y + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y
			            ,eff_play_data.off_z + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z );
			
			Quaternion wk_rot  = Quaternion.Euler( 0.0001f, rot_y, 0 );
			Quaternion wk_rot2 = Quaternion.Euler( 0.0001f, rot_y, 0 );
			CalcEffectPlayMatrix( ref wk_pos3, ref wk_qua, wk_pos, wk_rot2, wk_pos2, wk_rot );
			
			SetPosRot(
				eff_play_data.eff_id
				,eff_idx, eff_uniq
				,wk_pos3,wk_qua
			);
			break;
		case BTL_NODE_TYPE.MATRIX:
			//	マトリクス(連れて行くエフェクト★★)
			Vector3 wk_pos_m   = node_trans.position;
			Quaternion wk_qua2 = node_trans.rotation;
			//	オフセットＸＹＺ
			Vector3 wk_pos2_m = Vector3.zero;
			wk_pos2_m.Set( eff_play_data.off_x + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_X
			              ,eff_play_data.off_y + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Y
			              ,eff_play_data.off_z + BtlDebugParam.DBGPRM.EFFPL_ADD_OFS_Z );
			
			Vector3 wk_pos3_m = Vector3.zero;
			Quaternion wk_qua_m=Quaternion.identity;
			Quaternion wk_rot_m = wk_qua2;
			CalcEffectPlayMatrix( ref wk_pos3_m, ref wk_qua_m, wk_pos_m, wk_qua2, wk_pos2_m, wk_rot_m );
			
			SetPosRot(
				eff_play_data.eff_id
				,eff_idx, eff_uniq
				,wk_pos3_m,wk_qua_m
			);
			break;
		
		//	セットするのは最初のみにして、あとは自分で回転させる。
		case BTL_NODE_TYPE.POS_SET:	//
			break;
		case BTL_NODE_TYPE.POS_SET_ROT:	//
			break;
		case BTL_NODE_TYPE.POS_NO_ROT_SET:	//	
			break;
		case BTL_NODE_TYPE.MATRIX_SET:
			break;
		default:
			BtlFunc.DEBUG_BREAK();
			break;
		}
		//	再生速度
		SetPlaySpeed(
			eff_play_data.eff_id
			,eff_idx, eff_uniq
			,eff_play_data.speed
		);
		
		bool is_end_ok = IsEndOK();
		if( is_end_ok ){
			End();
		}
	}
	
	//--------------------------------------------------
	//	状態の取得
	//--------------------------------------------------
	
	public bool IsForceLoop(){
		// An end frame of 0 means the row has no end of its own: the effect is created looping,
		// and only the manager or an explicit End stops it.
		if( eff_play_data.eff_end_frame == 0 ){
			return true;
		}
		return false; 
	}
	
	public bool IsStartPlayAnimation(){
		if( eff_play_data.start_play_anim == 1 ){
			return true;
		}
		return false;
	}
	public bool IsStartPlayAnimationReverse(){
		// Reverse start only applies when start animation is also on.
		if( IsStartPlayAnimation() == true && eff_play_data.start_play_anim_reverse==1){
			return true;
		}
		return false;
	}
	
	public bool IsEndOK(){
		//	自前の制御が効くのはねI00xxだけ、他は秒数とアニメーション制御で様子を見て貰う。
		if( eff_play_data.eff_end_frame != 0 ){
			if( frame >= (
				eff_play_data.eff_end_frame
				+ BtlDebugParam.DBGPRM.EFFPL_ADD_END_FRAME
				)
			){
				return true;
			}
		}
		if( IsEndEffect(eff_play_data.eff_id, eff_idx, eff_uniq) )	//	誰かタイミング★
		{
			return true;
		}
		return false;
	}
	
	//--------------------------------------------------
	//	再生中の終了
	//--------------------------------------------------
	
	public void End(){
		this.End( eff_play_data.fade );
	}
	/// <summary>
	/// Returns early for a slot that never had data. It asks the manager to end the instance only
	/// if the instance is still running, and then frees the slot whether or not it did.
	/// </summary>
	public void End( float fade ){
		if( eff_play_data == null ){
			return;
		}
		if( IsEndEffect(eff_play_data.eff_id, eff_idx, eff_uniq) == false ){
			EndEffect( eff_play_data.eff_id, eff_idx, eff_uniq, fade );
		}

		// Clearing eff_play_id is what makes FindEffectPlay treat this slot as free again.
		eff_play_id = 0;
		frame = 0;
		state = EFF_PLAY_STATE.NONE;
		eff_idx = -1;
	}

	//--------------------------------------------------
	//	インターフェース
	//--------------------------------------------------

	public BtlEffect SetEffect( ref int out_idx, ref int out_uniq, int eff_id, Vector3 pos, Quaternion qua, bool force_loop, bool is_play_anim=false, bool is_anim_reverse=false, bool no_time_stop=false ){
		// In test mode no effect is created and null is returned, so btl_effect stays null.
		if( TestDefine.TEST_MODE ){
			return null;
		}
		return BtlMain.GetBtlMain().m_effect_manager.SetEffect( ref out_idx,ref out_uniq, eff_id, pos, qua, force_loop, is_play_anim, is_anim_reverse, no_time_stop );
	}
	public bool IsEndEffect( int eff_id, int idx, int uniq ){
		// In test mode effects never report ending, so only the end frame can finish a slot.
		if( TestDefine.TEST_MODE ){
			return false;
		}
		return BtlMain.GetBtlMain().m_effect_manager.IsEndEffect( eff_id, idx, uniq );
	}
	public void EndEffect( int eff_id, int idx, int uniq, float fade ){
		if( TestDefine.TEST_MODE ){
			return;
		}
		BtlMain.GetBtlMain().m_effect_manager.EndEffect( eff_id, idx, uniq, fade );
	}
	public void SetPlaySpeed( int eff_id, int idx, int uniq, float spd ){
		if( TestDefine.TEST_MODE ){
			return;
		}
		BtlMain.GetBtlMain().m_effect_manager.SetPlaySpeed( eff_id, idx, uniq, spd );
	}
	public void SetPosRot( int eff_id, int idx, int uniq, Vector3 pos, Quaternion qua ){
		if( TestDefine.TEST_MODE ){
			return;
		}
		BtlMain.GetBtlMain().m_effect_manager.SetPosRot( eff_id, idx, uniq, pos, qua );
	}
	public void SetOffsetScale( int eff_id, int idx, int uniq, Vector3 scale ){
		if( TestDefine.TEST_MODE ){
			return;
		}
		BtlMain.GetBtlMain().m_effect_manager.SetOffsetScale( eff_id, idx, uniq, scale );
	}

	//	アニメーションを再生
	public void PlayAnimation( bool is_reverse ){
		if( TestDefine.TEST_MODE ){
			return;
		}
		BtlMain.GetBtlMain().m_effect_manager.PlayAnimation( eff_play_data.eff_id, eff_idx, eff_uniq, is_reverse );
	}
	//	残り時間（秒）
	public float GetRemainTime()
	{
		if( eff_play_data.eff_end_frame == 0 ){
			// Looping rows report 1000 seconds remaining.
			return 1000f;
		}
		// Remaining frames are truncated to an int before conversion. For example, end frame 60 at
		// frame 45.5 gives 14 frames.
		int rem_frame = (int)(eff_play_data.eff_end_frame + BtlDebugParam.DBGPRM.EFFPL_ADD_END_FRAME - frame);
		float ret_sec = BtlFunc.ChangeFrame2Sec( rem_frame, BtlDef.EXCEL_FRAME_RATE );
		return ret_sec;
	}
}
