/*
 * Plays or stops background music from a BgmCommand in a single step; a skip always stops the
 * music and returns true.
 */
using UnityEngine;
using System.Collections;

namespace Drama
{
	public class BgmHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			// BGM設定
			BgmCommand bcmd = (BgmCommand)command;
			SetBgm( bcmd );
			yield break;
		}
		public override bool ExecuteSkip(ICommand command)
		{
			BgmManager.StopBGM();
			return true;
		}
		#endregion

		#region implement of private function
		private void SetBgm(BgmCommand bcmd)
		{
			// INVALID_BGM_ID is null, so a command with no BGM name stops playback instead of
			// starting a track.
			if( bcmd.BgmName == DramaDef.INVALID_BGM_ID )
			{
				BgmManager.StopBGM();
			}
			else
			{
				BgmManager.StartBGM( bcmd.BgmName );
			}
		}
		#endregion
	}
}
