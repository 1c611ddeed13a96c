/*
 * Turns a weapon around the Y axis toward a target angle, then runs its queued attack actions.
 * Ready resets the state, wraps the start angle, queues the first attack and starts the rotation;
 * AddAttack can queue more afterwards. Exec must be called every frame until IsUsing turns false.
 * With a positive frame interval the angle is interpolated over that time and pauses during skill
 * stop or skill playback; otherwise it snaps and the attacks run on the first Exec.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Abarat.Data.Battle;

/// <summary>
/// 武器回転クラス.
/// </summary>
public class WeaponRotation
{
	/// <summary>
	/// Sets only the initial list capacity; AddAttack does not enforce it.
	/// </summary>
	private const int MAX_ATTACK = 3;	// 最大アタック数

	private Action<float> m_Rotate = null;	// 回転処理
	private float m_rot_time_base = 0.0f;	// 回転にかかる時間
	private List<Action> m_Attacks = null;	// 攻撃処理
	private float m_rot_timer = 0.0f;		// 回転のタイマー
	private float m_start_rot_y = 0.0f;		// 回転の開始時に必要なY軸値
	private float m_end_rot_y = 0.0f;		// 回転の終了時に必要なY軸値
	private bool m_smoothly = false;		// Y軸を回転する場合はtrue
	private bool m_exec_on = false;			// true=実行中, false=未実行

	/// <summary>
	/// 回転させて攻撃するためのクラス.
	/// </summary>
	/// <param name="Rotate">インスタンス化したオブジェクトを回転させる為に必要な処理のデリゲート.</param>
	/// <param name="interval_frame">攻撃までの回転に要する時間.</param>
	public WeaponRotation(Action<float> Rotate, int interval_frame)
	{
		m_Rotate = Rotate;
		m_rot_time_base = BtlFunc.ChangeFrame2Sec( interval_frame, BtlDef.EXCEL_FRAME_RATE );
		// A zero or negative interval selects the immediate path, so CalcLerpRate's division only
		// runs on the smooth path.
		m_smoothly = (interval_frame > 0);
		m_Attacks = new List<Action>( MAX_ATTACK );
	}

	/// <summary>
	/// 最初に呼ぶ初期化処理.
	/// 初期化処理は回転処理と攻撃処理以外を初期化する.
	/// </summary>
	public void Init()
	{
		// 初期化処理
		m_Attacks.Clear();
		m_start_rot_y = 0.0f;
		m_end_rot_y = 0.0f;
		m_rot_timer = 0.0f;
		m_exec_on = false;
	}

	/// <summary>
	/// 武器回転処理の実行.
	/// 毎フレーム呼ぶ武器回転実行用メソッド.
	/// </summary>
	public void Exec()
	{
		if( m_exec_on == false )
			return;

		if( m_smoothly == true )
			Exec_Smoothly();
		else
			Exec_Immediate();
	}

	public void Ready(Action Attack, float start_rot_y, float end_rot_y)
	{
		Init();

		// Brings the start into -180..180 with a single wrap, e.g. 270 becomes -90; end_rot_y is
		// not wrapped here.
		if( start_rot_y > 180.0f )
			start_rot_y -= 360.0f;
		else if( start_rot_y < -180.0f )
			start_rot_y += 360.0f;

		// A null attack leaves the object idle after Init, so nothing rotates.
		if( Attack == null )
			return;

		AddAttack( Attack );
		m_start_rot_y = start_rot_y;
		m_end_rot_y = CalcEndRotY( start_rot_y, end_rot_y );
		// The timer counts down from the full duration, so the rate starts at 0.
		m_rot_timer = m_rot_time_base;
		m_exec_on = true;
	}

	/// <summary>
	/// 動作中チェック
	/// </summary>
	/// <returns>動作中ならばtrueを返す.</returns>
	public bool IsUsing()
	{
		return m_exec_on;
	}

	/// <summary>
	/// 攻撃処理の追加(Max 3).
	/// 単攻撃に対して武器の枚数分の攻撃を追加する場合に呼ぶ.
	/// </summary>
	/// <param name="Attack"></param>
	public void AddAttack(Action Attack)
	{
		if( Attack != null )
			m_Attacks.Add( Attack );
	}






	/// <summary>
	/// スショスショと回転させる武器回転処理の実行.
	/// </summary>
	private void Exec_Smoothly()
	{
		// スキル停止中は何もしない.
		if( BtlMain.GetBtlMain().m_skill_manager.IsSkillStopMode() )
			return;
		if( BtlMain.GetBtlMain().m_skill_manager.IsSkillPlaying() )
			return;

		// 武器の回転
		if( m_rot_timer <= 0.0f )
		{
			// 回転が終わったら、攻撃を開始する
			foreach( Action attack in m_Attacks )
				attack();
			// Running the attacks also ends the rotation; Exec does nothing more until the next
			// Ready.
			m_exec_on = false; // 終了.
		}
		else
		{
			// 指定した時間で回転を終わらせるために、
			// タイマーを使って回転終了にかかる時間を割合に変換して補間する.
			float lerp = CalcLerpRate();
			float rot_y = Mathf.Lerp( m_start_rot_y, m_end_rot_y, lerp );
			m_Rotate( rot_y );
			// Decremented after rotating, so the first frame applies the start angle itself.
			m_rot_timer -= BtlFunc.GetFrameTime(false);
		}
	}


	/// <summary>
	/// すぐに回転が終わり攻撃する武器回転処理の実行.
	/// </summary>
	private void Exec_Immediate()
	{
		// 回転を終了させる
		m_Rotate( m_end_rot_y );

		// 攻撃を開始する
		foreach( Action attack in m_Attacks )
			attack();
		m_exec_on = false; // 終了.
	}

	/// <summary>
	/// 回転する終了角度を求める.
	/// スショスショと回転する場合に、回転方向が変わるケースが存在するため、
	/// 対策用の換算を行う.
	/// </summary>
	/// <param name="start_rot_y">回転開始角度.</param>
	/// <param name="end_rot_y">回転終了角度.</param>
	/// <returns>対策用の換算が完了した回転終了角度.</returns>
	private float CalcEndRotY(float start_rot_y, float end_rot_y)
	{
		if( m_smoothly == false )
			return end_rot_y;

		// 回転する終了角度のチェック.
		// 例えば、終了角度が170度なのに開始角度が-179度の時に、
		// 開始角度→終了角度に向けて+で回転させると(170-(-179)度)回転してしまう.
		// -で回転できないのでスショスショと回転せず、
		// ビヨヨヨーンと一回転してすぐに-179度戻るため対策する必要がある.
		float rot_diff = Mathf.Abs( end_rot_y - start_rot_y );
		// The path through ±180 degrees. E.g. start -179 and end 170 give a direct diff of 349 but
		// a wrap path of 1 + 10 = 11, so end becomes -179 - 11 = -190 and the weapon turns only 11
		// degrees.
		float redo_rot_diff = (180.0f - Mathf.Abs(start_rot_y) )
							+ (180.0f - Mathf.Abs(end_rot_y) );

		if( redo_rot_diff < rot_diff )
		{
			// From a negative start the short path decreases past -180; from zero or above it
			// increases past 180.
			if( Mathf.Sign(start_rot_y) < 0.0f )	// -なら補正
				redo_rot_diff = -redo_rot_diff;
			end_rot_y = start_rot_y + redo_rot_diff;
		}

		return end_rot_y;
	}

	private float CalcLerpRate()
	{
		// E.g. a 0.5 s base with 0.2 s left gives 1 - 0.4 = 0.6.
		return 1.0f - (m_rot_timer / m_rot_time_base);
	}

}
