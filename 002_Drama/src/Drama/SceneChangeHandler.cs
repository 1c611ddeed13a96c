/*
 * Closes the left and right balloons. When a SceneManager instance exists, it parses the command's
 * scene name into the Scene enum, requests the change and waits until the change reports done. A
 * skip returns false.
 */
using UnityEngine;
using System.Collections;

namespace Drama
{
	public class SceneChangeHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			// 吹き出しを消しておく。
			foreach( var item in m_prop.talkers )
			{
				if( item.Key == TALKER.LEFT || item.Key == TALKER.RIGHT )
				{
					// The cast requires the LEFT and RIGHT talkers to be TalkerCharacter.
					TalkerCharacter tc = (TalkerCharacter)item.Value;
					tc.CloseBalloon();
				}
			}

			// シーンチェンジ。
			if( SingletonBase<SceneManager>.Instance == null )
			{
				yield break;
			}
			SceneChangeCommand cmd = (SceneChangeCommand)command;
			// Enum.Parse throws for a name that matches no Scene member.
			Scene scene = (Scene)System.Enum.Parse( typeof(Scene), cmd.scene_name );
			ChangeSceneParam param = SceneUtil.GetSceneChangeParam( scene );
			SceneManager.ChangeScene( param );
			while( !SceneManager.IsDone )
			{
				yield return null;
			}
		}
		public override bool ExecuteSkip(ICommand command)
		{
			return false;
		}
		#endregion
	}
}
