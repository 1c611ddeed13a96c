/*
 * Plays a screen animation chosen by the command's tween id and waits for its finish event. Only
 * SOFT_VIBRATION maps to a player, the serialized m_screen_shake. A skip returns true.
 */
using UnityEngine;
using System.Collections;

namespace Drama
{
	[System.Serializable]
	public class TweenHandler : CommandHandler
	{
		[SerializeField] AnimationPlayer m_screen_shake;

		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			TweenScreenCommand cmd = (TweenScreenCommand)command;
			AnimationPlayer player = null;
			switch( cmd.id_tween )
			{
			case SCREEN_MOVEMENT.SOFT_VIBRATION: player = m_screen_shake; break;
			}
			
			// 終了を待つ。
			bool playing = true;
			player.eventType = AnimationPlayer.EventType.Finish;
			player.Play();
			// The finish handler ends the loop below, and it is cleared afterwards so later plays
			// do not touch this command's flag.
			player.eventAnimationFinished = ()=>{ playing =false; };
			while( playing )
			{
				yield return null;
			}
			player.eventAnimationFinished = null;
		}
		public override bool ExecuteSkip(ICommand command)
		{
			return true;
		}
		#endregion
	}
}
