/*
 * Ends playback by invoking eventFinishFade, which must be assigned, and turns typing back on in
 * DramaPlayer. A skip also invokes it but returns false.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Drama
{
	public class EndHandler : CommandHandler
	{
		public Action eventFinishFade;

		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			eventFinishFade();
			DramaPlayer.s_do_typing = true;
			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			eventFinishFade();
			return false;
		}
		#endregion
	}
}
