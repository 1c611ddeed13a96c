/*
 * Runs a fade of the shared screen overlay and waits until it finishes. IN fades from the command
 * color to clear, OUT fades from clear to the color, and OUT_IN splits the duration in half across
 * both.
 */
using UnityEngine;
using System.Collections;

namespace Drama
{
	public class FadeHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			FadeCommand cmd = (FadeCommand)command;
			if( cmd.direction == FADE.IN )
			{ // 溶明
				m_prop.fade.SetColor( cmd.color );
				// millisec is converted to seconds; for example, 500 gives 0.5 seconds.
				m_prop.fade.Begin( Color.clear, cmd.millisec * 0.001f, 0.0f );
			}
			else if( cmd.direction == FADE.OUT )
			{ // 溶暗
				m_prop.fade.SetColor( Color.clear );
				m_prop.fade.Begin( cmd.color, cmd.millisec * 0.001f, 0.0f );
			}
			else if( cmd.direction == FADE.OUT_IN )
			{ // 溶暗→溶明
				m_prop.fade.SetColor( Color.clear );
				// For example, 1000 ms gives 0.5 seconds for each half.
				m_prop.fade.Begin( cmd.color, cmd.millisec * 0.001f * 0.5f, 0.0f );
			}
			
			// 終了までウェイト。
			bool fading = true;
			m_prop.fade.SetDoneDelegate( ()=> {
				// The done callback also fires after the first half; reaching the command color
				// starts the second half instead of ending the wait.
				if( cmd.direction == FADE.OUT_IN && m_prop.fade.GetColor() == cmd.color )
				{ // 溶暗が終わったら溶明を始める。
					m_prop.fade.SetColor( cmd.color );
					m_prop.fade.Begin( Color.clear, cmd.millisec * 0.001f * 0.5f, 0.0f );
					return;
				}
				fading= false;
			} );
			while( fading )
			{
				yield return null;
			}
			// Clearing the delegate keeps a later fade from running this command's callback.
			m_prop.fade.SetDoneDelegate( null );
		}

		public override bool ExecuteSkip(ICommand command)
		{
			return true;
		}
		#endregion
	}
}
