/*
 * Owns a fixed pool of EffPlayStock slots, and a slot counts as in use while its eff_play_id is
 * nonzero. Load allocates the pool and must run before Init, Exec or any other call. SetEffectPlay
 * claims the first free slot and puts it in READY, and Exec advances every occupied slot each
 * update. The End methods, Cancel and the lookups scan the pool by play id or by slot index.
 */
using UnityEngine;

[System.Serializable]
public class EffectPlayController{
	public EffPlayStock[] m_eff_stock;	//	effect_play_controller_erea_max
	public int EFFECT_PLAY_STOCK_MAX;

	//--------------------------------------------------
	//	初期化
	//--------------------------------------------------

	public virtual void Load( int ep_stock_max ){
		EFFECT_PLAY_STOCK_MAX = ep_stock_max;
		m_eff_stock = new EffPlayStock[EFFECT_PLAY_STOCK_MAX];
		
		// Slot objects are created once here, and later reuse only resets their fields, so the
		// pool size never changes after Load.
		for( int cc=0; cc<EFFECT_PLAY_STOCK_MAX; cc++) 
		{
			m_eff_stock[cc] = new EffPlayStock();
		}
	}

	//	インスタンスのイニシャライズ
	public virtual void Init(){
		for( int cc=0; cc<EFFECT_PLAY_STOCK_MAX; cc++) 
		{
			m_eff_stock[cc].Init();
		}
	}

	//	インスタンスの更新
	public virtual void Exec(){
		//	動作
		for( int cc=0; cc<EFFECT_PLAY_STOCK_MAX; cc++) 
		{
			// Free slots are skipped, so a finished slot costs nothing until it is reused.
			if( m_eff_stock[cc].eff_play_id != 0 )
			{
				m_eff_stock[cc].Exec();
			}
		}
	}

	//--------------------------------------------------
	//	エフェクトプレイを獲得/開放 #moduel
	//--------------------------------------------------

	//	空きの取得( 安全/結びつきか必要な場合はそっち使ってね )
	public int FindEffectPlay( int _eff_play )
	{
		int ans = -1;
		// Returns the lowest-index free slot, or -1 when every slot is occupied.
		for( int cc=0; cc<EFFECT_PLAY_STOCK_MAX; cc++) 
		{
			if( m_eff_stock[cc].eff_play_id == 0 )
			{
				ans = cc;
				break;
			}
		}
		return ans;
	}

	//	エフェクトプレイのセット
	public int SetEffectPlay( int _eff_play, float rot_y, Transform node_trans, float chara_scale, float hit_scale, bool no_time_stop, bool is_st_change ){
		int set_idx = FindEffectPlay( _eff_play );

		if (set_idx == -1) {
			BtlFunc.DEBUG_WARNING ("エフェクトプレイがいっぱいです : " + _eff_play.ToString () );
		} else {
			m_eff_stock[set_idx].eff_play_data = DataTableManager.GetData<EffectPlayData>( _eff_play );
			m_eff_stock[set_idx].eff_play_id = _eff_play;
			
			m_eff_stock[set_idx].frame = 0;
			// READY makes the slot's next Exec wait for the row's start frame before spawning.
			m_eff_stock[set_idx].state = EFF_PLAY_STATE.READY;
			m_eff_stock[set_idx].eff_idx = -1;
			m_eff_stock[set_idx].eff_uniq = -1;
			m_eff_stock[set_idx].rot_y = rot_y;
			m_eff_stock[set_idx].node_trans = node_trans;
			m_eff_stock[set_idx].chara_scale = chara_scale;
			m_eff_stock[set_idx].hit_scale = hit_scale;
			m_eff_stock[set_idx].no_time_stop = no_time_stop;
			m_eff_stock[set_idx].is_st_change = is_st_change;
		}
		return set_idx;
	}

	//	キャラ ID と 再生ID を指定して終了
	public void EndEffectPlay( int eff_play_id ){
		// Ends every slot with this play id, since the same id can occupy several slots.
		for( int cc=0; cc<EFFECT_PLAY_STOCK_MAX; cc++) 
		{
			if( m_eff_stock[cc].eff_play_id == eff_play_id ){
				m_eff_stock[cc].End();
			}
		}
	}
	//	直接
	public void EndEffectPlayIdx( int idx, float fade=0 ){
		// idx is used directly as an array index, so it must be between 0 and
		// EFFECT_PLAY_STOCK_MAX - 1.
		m_eff_stock[idx].End( fade );
	}
	//	フェードで消す
	public void EndEffectPlay( int eff_play_id, float fade ){
		for( int cc=0; cc<EFFECT_PLAY_STOCK_MAX; cc++) 
		{
			if( m_eff_stock[cc].eff_play_id == eff_play_id ){
				m_eff_stock[cc].End(fade);
			}
		}
	}
	
	//	エフェクトプレイの全終了
	public void EndEffectPlayAll(){
		for( int cc=0; cc<EFFECT_PLAY_STOCK_MAX; cc++) 
		{
			if( m_eff_stock[cc].eff_play_id != 0 ){
				m_eff_stock[cc].End();
			}
		}
	}

	//	キャラが再生しているエフェクトを獲得
	public bool IsEffectPlay( int eff_play_id ){
		for( int cc=0; cc<EFFECT_PLAY_STOCK_MAX; cc++) 
		{
			if( m_eff_stock[cc].eff_play_id == eff_play_id ){
				return true;
			}
		}
		return false;
	}
	
	//	エフェクトに許可を降ろす ( 強制的にアニメーションを再生 )
	public void PlayAnimation( int eff_play_id, bool is_reverse ){
		for( int cc=0; cc<EFFECT_PLAY_STOCK_MAX; cc++) 
		{
			if( m_eff_stock[cc].eff_play_id == eff_play_id ){
				m_eff_stock[cc].PlayAnimation(is_reverse);
			}
		}
	}
	
	//--------------------------------------------------
	//	外部用 InteraFace のカバー
	//--------------------------------------------------

	//	指定するエフェクトIDにマッチしたエフェクトを探す
	public int GetEffectStockIdx(int eff_id, float play_time) {
		for (int cc = 0; cc < EFFECT_PLAY_STOCK_MAX; cc++) {
			// Returns the first occupied slot whose effect id matches, or -1 when none match.
			if (m_eff_stock[cc].eff_play_id != 0
				&& m_eff_stock[cc].eff_play_data.eff_id == eff_id ) {
				return cc;
			}
		}
		return -1;
	}
	//	idxによるデータ取得
	public int GetEffectID(int idx) {
		int eff_id = m_eff_stock[idx].eff_play_data.eff_id;
		return eff_id;
	}
	//--------------------------------------------------
	//	外部用 InteraFace 
	//--------------------------------------------------
	
	//	キャンセル
	public void CancelEffectPlay(){
		for( int cc=0; cc<EFFECT_PLAY_STOCK_MAX; cc++) 
		{
			// Ends slots immediately with no fade when their row's force value is 0 and they were
			// not set with is_st_change.
			if( m_eff_stock[cc].eff_play_id != 0
			&& (int)(m_eff_stock[cc].eff_play_data.force) == 0
			&& m_eff_stock[cc].is_st_change==false
			){
				EndEffectPlayIdx(cc,0);
			}
		}
	}
}
