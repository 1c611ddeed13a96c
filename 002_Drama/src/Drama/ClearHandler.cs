/*
 * Immediately removes characters, resets the outside talker and drops the shared texture,
 * finishing in one step; a skip returns true.
 */
using UnityEngine;
using System.Collections;

namespace Drama
{
	public class ClearHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand { get{ return false; } }

		#region implement of external request
		public override IEnumerator Execute(ICommand command)
		{
			ClearCommand cmd = (ClearCommand)command;
			// NONE clears both slots and LEFT or RIGHT clears only that slot. Any other position
			// clears no character, but the outside talker and the texture below are still reset.
			if( cmd.position == CHARA_POS.NONE )
			{
				m_prop.characters[CHARA_POS.LEFT ].ClearCharacterImmediate();
				m_prop.characters[CHARA_POS.RIGHT].ClearCharacterImmediate();
			}
			else if( cmd.position == CHARA_POS.LEFT || cmd.position == CHARA_POS.RIGHT )
			{
				m_prop.characters[cmd.position].ClearCharacterImmediate();
			}
			m_prop.talkers[TALKER.OUTSIDE].Init();
			m_prop.tex_obj.mainTexture = null;
			yield break;
		}
		public override bool ExecuteSkip(ICommand command)
		{
			return true;
		}
		#endregion
	}
}
