/*
 * Extends SkillUseCheck to test passive attack skills. For the chosen hero it walks skill slots
 * from 1 upward, forcing each passive attack's trigger probability to 100 and the others to 0. It
 * then waits until the hero's current passive attack id matches. CheckPassiveChara skips healers
 * and cannoneers, and IsPassiveAttack keeps only slots with a nonzero psv_atk_id. A slot that
 * never activates, or a break, clears test_result.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;						// FileStream
using System.IO.Compression;			// GZipStream
using UnityEngine;
using UnityEditor;
using TinyJSON;

//	SKILLテスト　パッシブ攻撃チェック用　継承クラス
public class SkillUseCheckPassiveAttack : SkillUseCheck {
	//----------------------------------
	//	変数
	int		m_skill_no;					// チェック中のスキルno

	//	チェック開始
	public override IEnumerator CheckAttack(IdKey key) {
		// Restarts at slot 1 for each hero, so slot 0 is never checked here.
		m_skill_no	= 1;
		CharaHero hero = BtlMain.GetBtlMain().m_player[0].m_soldier[SKILL_USE_CHARA_IDX] as CharaHero;
		// The enemy-side soldier at ENEMY_IDX has its AI stopped before any slot is tried and
		// again after each activation.
		CharaHero enemy = BtlMain.GetBtlMain().m_player[1].m_soldier[ENEMY_IDX] as CharaHero;
		enemy.SetAIStop( true );
		bool	skill_check_end = false;
		while( !skill_check_end ) {
			// Healers and cannoneers end the loop on the first pass without counting as a failure.
			if( CheckPassiveChara( hero ) == false ) {
				skill_check_end = true;
				continue;
			}
			hero.SetAIStop( false );
			//	起動スキル
			ClHeroSkillData skill_data	= hero.m_skill_controller.m_soldier_skill_data[m_skill_no];
			// An empty slot ends this hero's check, and later slots are not examined.
			if( skill_data == null ) {
				UnityEngine.Debug.Log("   スキルがついていない");
				skill_check_end = true;
				continue;
			}
			string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
			UnityEngine.Debug.Log("   ----------- SKILL_NO : " + m_skill_no.ToString() + " : " + skill_name + " ------ ");
			skill_data = IsPassiveAttack( hero, m_skill_no );
			bool	skill_move_ok = false;
			if( skill_data != null ) {
				SetSkillInfo( hero, skill_data, m_skill_no );
				// Level 99 and the awakened state are forced on before the wait starts.
				hero.m_unit_data.lv = 99;
				hero.m_awaken = true;
				//------------
				int check_count = 10;
				int wait_count = 0;
				// Polls once per second, with wait_count running 0 to 11 until 11 > 10 breaks: up
				// to 12 checks, about 12 s. On success it waits 0.5 s, stops both AIs, and leaves
				// after that pass.
				while( skill_move_ok == false ) {
					if( CheckSkillOK( hero, skill_data ) == true ) {
						skill_move_ok = true;
						yield return new WaitForSeconds(0.5f);		// 0.5秒でスキル開始
						hero.SetAIStop( true );					// アクション効かなくしちゃう
						enemy.SetAIStop( true );
					}
					yield return new WaitForSeconds( 1.0f );
					if( wait_count > check_count ) {
						break;
					}
					wait_count ++;
				}
				//------------
				bool	skill_wait = true;
				int 	count	= 0;
				int		WAIT_SECOND = 1;
				// For count 0, 1 and 2 it waits 0.5 s each; at count 3 (> WAIT_SECOND*2 = 2) it
				// stops, giving about 1.5 s with both AIs held stopped.
				while( skill_wait == true ) {
					hero.SetAIStop( true );
					enemy.SetAIStop( true );
					//	スキルの終了まで待つ
					if( count > WAIT_SECOND*2 ) {
						skill_wait = false;
					} else {
						yield return new WaitForSeconds( 0.5f );
					}
					count ++;
				}
			} else {
				// A slot that is not a passive attack counts as moved, so it is never reported as
				// a failure.
				skill_move_ok = true;
			}
			m_skill_no	++;
			if( m_skill_no >= hero.m_skill_controller.m_soldier_skill_data.Length) {
				skill_check_end = true;
			}
			// m_skill_no has already advanced, so subtracting 1 gives the slot just checked, for
			// the logs.
			int draw_skill_no = m_skill_no - 1;
			//	スキルチェック実行中にアサートが出た
			if( TestDefine.TEST_BREAK_FLAG ) {
				Debug.LogWarning(">>>>>>>>>>>>>>>>>> ブレイクにかかった " + hero.m_name + 
									" : SKILL_NO = " + draw_skill_no.ToString() + 
									" : SKILL_ID = " + skill_data.key.id.ToString() + " : " + skill_name + "  <<<<<<<<<<<<<<<<<<<<<");
				TestDefine.TEST_BREAK_FLAG	= false;	// フラグ落として再開します
				test_result	= false;
				yield return new WaitForSeconds(3);
				yield return StartCoroutine(createBtlStartData());	// ブレイクにかかったらデータダミーを作り直す	
			}
			if( skill_move_ok == false ) {
				test_result	= false;
				Debug.LogWarning(">>>>>>>>>>>>>>>>>> スキル発動しなかった " + hero.m_name + 
									" : SKILL_NO = " + draw_skill_no.ToString() + 
									" : SKILL_ID = " + skill_data.key.id.ToString() + " : " + skill_name + "  <<<<<<<<<<<<<<<<<<<<<");
			}
		}
		yield return null;
	}
	/// <summary>
	/// Start calls this once after the first battle build, turning on the skill info display.
	/// </summary>
	public	override	void	SetTestDefine() {
		BtlDebugParam.DBGPRM.DEBUG_DRAW_SKILL_INFO	= true;
	}
	//	パッシブ白兵攻撃、キャラか
	public virtual bool	CheckPassiveChara( CharaHero hero ) {
		//	ヒーラーは白兵攻撃無い
		if( hero.m_cl_unit_type_data.unit_type == UNIT_TYPE.HEALER ) {
			UnityEngine.Debug.Log("   対象の海賊はヒーラーのためスキップ" );
			return false;
		}
		//	砲手は白兵攻撃無い
		if( hero.m_cl_unit_type_data.unit_type == UNIT_TYPE.CANNONEER ) {
			UnityEngine.Debug.Log("   対象の海賊は砲手のためスキップ" );
			return false;
		}
		return true;
	}

	//	パッシブ白兵攻撃スキルチェック
	//	引数		: CharaHero		hero		対象キャラ
	//				: int			skill_no	スキルナンバー
	//	戻り値		: ClHeroSkillData			スキルデータ
	public virtual ClHeroSkillData IsPassiveAttack( CharaHero hero, int skill_no ) {
		//	起動スキル
		ClHeroSkillData skill_data	= hero.m_skill_controller.m_soldier_skill_data[skill_no];
		if( skill_data != null ) {
			if( skill_data.psv_atk_id != 0 ) {
				return skill_data;
			}
		}
		UnityEngine.Debug.Log("    パッシブ白兵攻撃ではない" );
		return null;
	}
	//	パッシブ白兵攻撃スキルがON状態かチェック
	public	virtual	bool	CheckSkillOK( CharaHero hero, ClHeroSkillData	skill_data ) {
		// Success means the hero's current passive attack id equals this slot's psv_atk_id.
		if( hero.m_psv_attack_id_now == skill_data.psv_atk_id ) {
			UnityEngine.Debug.Log("          OK" );
			return true;
		}
		return false;
	}
	//	スキル起動確率、知覚レベルを強制設定
	public	virtual	void	SetSkillInfo( CharaHero hero, ClHeroSkillData	tgt_skill_data, int skill_no ) {
		// Only slots with a nonzero psv_atk_id change: the one at skill_no gets 100 and the rest
		// 0, leaving the target as the only nonzero one.
		for( int ii=0; ii < hero.m_skill_controller.m_soldier_skill_data.Length; ii++ ) {
			ClHeroSkillData skill_data	= hero.m_skill_controller.m_soldier_skill_data[ii];
			if( skill_data != null ) {
				if( skill_data.psv_atk_id != 0 ) {
					if( ii == skill_no ) {
						skill_data.psv_atk_prob	= 100;
					} else {
						skill_data.psv_atk_prob	= 0;
					}
				}
			}
		}
	}
}
