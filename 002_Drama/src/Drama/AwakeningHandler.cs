/*
 * Clears the stage for the awakening sequence. It hides the buttons, closes every balloon and
 * empties every character slot, then waits for the running fade to finish. If HeroAwakeningScene
 * reports valid, it creates the scene and waits until the scene's callback fires. On skip it
 * returns true when no sequence is valid; otherwise it starts a one-second fade to clear and
 * returns false.
 */
using UnityEngine;
using System.Collections;

namespace Drama
{
	public class AwakeningHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			m_prop.buttons.SetActive(false);

			// キャラをはける。
			foreach( var element in m_prop.characters.Values )
			{
				element.CloseBalloon();
				element.SetCharacter( DramaDef.INVALID_CHARA_ID, null, false );
			}

			// フェードイン待ち。
			while( !m_prop.fade.IsDone )
			{
				yield return null;
			}

			// 凸演出
			bool start_fadeout = true;
			if( HeroAwakeningScene.IsValid )
			{
				start_fadeout=false;
				// The callback flips the flag that the loop below polls, so Execute ends only once
				// the sequence reports back.
				HeroAwakeningScene.Create( ()=>{ start_fadeout=true;} );
			}
			// 凸演出終了待ち
			while( !start_fadeout )
			{
				yield return null;
			}
		}
		public override bool ExecuteSkip(ICommand command)
		{
			if( !HeroAwakeningScene.IsValid )
			{
				return true;
			}
			m_prop.fade.Begin( Color.clear, 1.0f, 0.0f );
			return false;
		}
		#endregion
	}
}
