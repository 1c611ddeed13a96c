/*
 * Places, moves or removes characters in the stage slots. For STAY, Execute first closes the
 * balloon in the character's current slot and waits for it to close. It then places the character
 * and plays the requested movement on whichever slot now holds that id. ExecuteSkip does the same
 * placement without waiting and without movement. PutCharacter picks the texture through
 * SetCharacterTexture, and GetCurrentPlace finds a character by searching the slots.
 */
using UnityEngine;
using System.Collections;

namespace Drama
{
	public class PutCharaHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			PutCharaCommand cmd = (PutCharaCommand)command;

			IEnumerator itr = null;
			if( cmd.position == CHARA_POS.STAY )
			{ // 同じ場所に入れ替わる場合、古い場所を先に解放する。
				itr = DeactivateBalloon_Animation(cmd);
				// The nested enumerator is advanced here, yielding one frame per step, so the
				// balloon finishes closing before the slot changes.
				while( itr.MoveNext() )
				{
					yield return null;
				}
			}

			// 指定場所にキャラを設定。
			PutCharacter( cmd.position, cmd.IdCharacter );

			// 指定場所のキャラをアニメーションさせる。
			itr = Tween(cmd);
			while( itr.MoveNext() )
			{
				yield return null;
			}
		}
		public override bool ExecuteSkip(ICommand command)
		{
			PutCharaCommand cmd = (PutCharaCommand)command;
			if( cmd.position == CHARA_POS.STAY )
			{ // 同じ場所に入れ替わる場合、古い場所を先に解放する。
				DeactivateBalloon(cmd);
			}

			// 指定場所にキャラを設定。
			PutCharacter( cmd.position, cmd.IdCharacter );
			return true;
		}
		#endregion

		#region implement of private function
		/// <summary>
		/// Closes the balloon of the slot holding the character when the command asks for it, and
		/// returns that balloon so the caller can wait on it. Returns null when the character is
		/// not shown or no deactivation was requested.
		/// </summary>
		private TalkBalloon DeactivateBalloon(PutCharaCommand cmd)
		{
			// 外側の人物も考えての処理。
			TalkerCharacter talker_crnt;
			CHARA_POS pos_crnt;
			GetCurrentPlace( cmd.IdCharacter, out talker_crnt, out pos_crnt );
			if( talker_crnt != null )
			{
				if( cmd.deactivate_baloon )
				{
					// The cast requires the talking box to be a TalkBalloon.
					TalkBalloon balloon = (TalkBalloon)talker_crnt.TalkingBox;
					balloon.Close();
					return balloon;
				}
			}
			return null;
		}

		/// <summary>
		/// 吹き出しを閉じる。
		/// </summary>
		private IEnumerator DeactivateBalloon_Animation(PutCharaCommand cmd)
		{
			TalkBalloon balloon = DeactivateBalloon(cmd);
			if( balloon == null )
			{
				yield break;
			}

			while( balloon.IsClosing )
			{
				yield return null;
			}
		}
		
		/// <summary>
		/// The slot is looked up after placement, so a moved character tweens in its new slot; NONE
		/// movement or a character not on stage ends at once.
		/// </summary>
		private IEnumerator Tween(PutCharaCommand cmd)
		{
			if( cmd.movement == CHARA_MOVEMENT.NONE )
			{
				yield break;
			}
			TalkerCharacter crnt_place;
			CHARA_POS crnt_pos;
			GetCurrentPlace( cmd.IdCharacter, out crnt_place, out crnt_pos );
			if( crnt_place != null )
			{
				crnt_place.ExecMovement( cmd.movement );
				while( crnt_place.IsTweening )
				{
					yield return null;
				}
			}
		}

		/// <summary>
		/// Puts chara_id at pos. STAY changes nothing and an invalid id empties pos. A valid id is
		/// first removed from any other slot so it appears only once; with NONE it is then only
		/// removed.
		/// </summary>
		public void PutCharacter( CHARA_POS pos, int chara_id, bool immediate=false )
		{
			if( pos == CHARA_POS.STAY)
			{
				return;
			}
			
			if( chara_id == DramaDef.INVALID_CHARA_ID )
			{
				m_prop.characters[pos].SetCharacter( DramaDef.INVALID_CHARA_ID, null, immediate );
			}
			else
			{
				// 候補から既に登場している人物を消す。
				TalkerCharacter crnt_place;
				CHARA_POS crnt_pos;
				GetCurrentPlace( chara_id, out crnt_place, out crnt_pos );
				// For example, character 5 in LEFT put to RIGHT empties LEFT first; put to LEFT
				// again, the slot is not emptied before its texture is set.
				if( crnt_place != null && crnt_pos != pos )
				{
					crnt_place.SetCharacter( DramaDef.INVALID_CHARA_ID, null, immediate );
				}
				
				// 指定場所に人物を設定。
				if( pos != CHARA_POS.NONE )
				{
					// Both branches call SetCharacterTexture, which itself tells the crew id
					// apart.
					if( chara_id == DramaDef.DYNAMIC_CHARA_CREW_ID )
					{ // 冒険者メーカー
						SetCharacterTexture( pos, chara_id, immediate );
					}
					else
					{ // 英雄
						SetCharacterTexture( pos, chara_id, immediate );
					}
				}
			}
		}

		/// <summary>
		/// 入場演出中かどうか
		/// </summary>
		private bool ForceUnawakeningTex( int chara_id )
		{
			// True only when an entering hero exists, it has replaced this id, and either the
			// player forces the unawakened look or an awakening scene is valid.
			DramaDataManager ddm = SingletonBase<DramaDataManager>.Instance;
			if( ddm.EnteringHero == null )
			{
				return false;
			}
			// ドラマ上で入れ替わりが無い。
			if( false == ddm.EnteringHero.IsReplaced( chara_id ) )
			{
				return false;
			}
			if( DramaPlayer.s_force_main_chara_unawaken )
			{
				return true;
			}
			// 凸演出
			return HeroAwakeningScene.IsValid;
		}

		/// <summary>
		/// キャラ画像の設定
		/// </summary>
		private void SetCharacterTexture(CHARA_POS pos, int chara_id, bool immediate)
		{
			string tex;
			// The crew id uses the entering crew's base visual. Otherwise the forced case takes
			// the Normal texture; else GetHeroIdNotMob gives the hero id, falling back to chara_id
			// with Normal when it returns 0.
			if( chara_id == DramaDef.DYNAMIC_CHARA_CREW_ID )
			{ // 冒険者メーカー
				CrewWork crew = SingletonBase<DramaDataManager>.Instance.EnteringCrew;
				tex = CrewTexture.SizeL.GetBaseName( crew.CrewType, crew.Visual.BaseVisual );
			}
			else if( ForceUnawakeningTex( chara_id ) )
			{
				tex = HeroUtil.GetTextureName( chara_id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Normal );
			}
			else
			{
				int hero_id = SingletonBase<DramaDataManager>.Instance.GetHeroIdNotMob(chara_id);
				if( hero_id != 0 )
				{
					tex = HeroUtil.GetTextureName( hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE );
				}
				else
				{
					tex = HeroUtil.GetTextureName( chara_id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Normal );
				}
			}
			// The texture must already be present in m_prop.textures under this name.
			Texture2D param = m_prop.textures[tex];
			m_prop.characters[pos].SetCharacter(chara_id, param, immediate);
		}

		private void GetCurrentPlace(int chara_id, out TalkerCharacter out_place, out CHARA_POS out_pos)
		{
			// Returns the first slot whose CharacterID matches; with no match, out_place is null
			// and out_pos is NONE.
			foreach( var pair in m_prop.characters )
			{
				if( pair.Value.CharacterID == chara_id )
				{
					out_place = pair.Value;
					out_pos = pair.Key;
					return;
				}
			}
			out_place = null;
			out_pos = CHARA_POS.NONE;
		}
		#endregion
	}
}
