/*
 * Runs drama script commands against a shared DramaProperty held in m_prop. Each handler casts the
 * incoming ICommand to its own command type. Execute is a coroutine for normal playback, and
 * ExecuteSkip applies the command's lasting effects at once. Handlers pass data to each other
 * through m_prop: InitHandler loads serif_data, which later text ids index; SelectionSetHandler
 * queues the choices that SelectionHandler takes and clears; the talk handlers write log records.
 * TalkHandler keeps the current talker and the last side a character spoke from across commands,
 * and NarrationHandler reuses its TalkNext coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Drama
{
	/// <summary>
	/// Reports whether strictly more than target_time seconds have passed since construction. For
	/// example, a counter of 0.15 begun at 10.0 is reached only once the clock passes 10.15. With
	/// realtime true it reads Time.realtimeSinceStartup, which ignores the time scale; otherwise it
	/// reads the scaled Time.time.
	/// </summary>
	public class TimeCounter
	{
		private float begin;

		private float target_time;

		private bool realtime;

		public bool IsReached
		{
			get
			{
				if (realtime)
				{
					return target_time < Time.realtimeSinceStartup - begin;
				}
				return target_time < Time.time - begin;
			}
		}

		public TimeCounter(float target_time, bool realtime = true)
		{
			this.realtime = realtime;
			this.target_time = target_time;
			if (realtime)
			{
				begin = Time.realtimeSinceStartup;
			}
			else
			{
				begin = Time.time;
			}
		}
	}

	/// <summary>
	/// Every derived handler dereferences m_prop, so it must be assigned before Init, Execute or
	/// ExecuteSkip. Every ExecuteSkip here returns true except SelectionHandler's for a
	/// non-skippable selection.
	/// </summary>
	public abstract class CommandHandler
	{
		public DramaProperty m_prop;

		public abstract bool NeedTapToFinishCommand
		{
			get;
		}

		public virtual void Init()
		{
		}

		public virtual void Update()
		{
		}

		public abstract IEnumerator Execute(ICommand command);

		public abstract bool ExecuteSkip(ICommand command);

		public virtual void OnFinishTapInputed()
		{
		}
	}

	public class InitHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand => false;

		public override IEnumerator Execute(ICommand command)
		{
			InitCommand init = (InitCommand)command;
			// Both paths set serif_data, so the text ids of later commands resolve against this
			// text set even while skipping.
			m_prop.serif_data = m_prop.texts[init.DramaTextName];
			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			InitCommand initCommand = (InitCommand)command;
			m_prop.serif_data = m_prop.texts[initCommand.DramaTextName];
			return true;
		}
	}

	[Serializable]
	public class PutObjHandler : CommandHandler
	{
		public UITexture m_center_small;

		private LinearColor m_small_transpearent;

		public override bool NeedTapToFinishCommand => false;

		/// <summary>
		/// Builds a fader with m_center_small as its only item and starts the image fully
		/// transparent.
		/// </summary>
		public override void Init()
		{
			base.Init();
			m_small_transpearent = new LinearColor();
			m_small_transpearent.AddItem(m_center_small);
			m_small_transpearent.SetColor(Color.clear);
		}

		public override IEnumerator Execute(ICommand command)
		{
			PutObjCommand cmd = (PutObjCommand)command;
			PutObj(cmd);
			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			PutObjCommand cmd = (PutObjCommand)command;
			PutObj(cmd);
			return true;
		}

		/// <summary>
		/// A null TexName fades the centre image from opaque to clear over 0.3 s, starting from
		/// opaque whatever its current alpha. Any other name swaps in that texture and fades it
		/// from clear to opaque. In both cases the right-hand character's balloon moves according
		/// to whether an object is shown.
		/// </summary>
		private void PutObj(PutObjCommand cmd)
		{
			if (cmd.TexName == null)
			{
				m_prop.characters[CHARA_POS.RIGHT].ChangeBalloonPosition(has_object: false);
				m_small_transpearent.from = Color.white;
				m_small_transpearent.to = Color.clear;
				m_small_transpearent.Start(0.3f);
			}
			else
			{
				m_prop.characters[CHARA_POS.RIGHT].ChangeBalloonPosition(has_object: true);
				m_center_small.mainTexture = m_prop.textures[cmd.TexName];
				m_small_transpearent.from = Color.clear;
				m_small_transpearent.to = Color.white;
				m_small_transpearent.Start(0.3f);
			}
		}

		/// <summary>
		/// Execute returns at once, so the 0.3 s fade advances only through these per-frame Update
		/// calls and stops once Ratio reaches 1.
		/// </summary>
		public override void Update()
		{
			if (!(m_small_transpearent.Ratio >= 1f))
			{
				m_small_transpearent.Update();
			}
			base.Update();
		}
	}

	public class CharaBranchSetHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand => false;

		public override IEnumerator Execute(ICommand command)
		{
			CharaBranchSetCommand cmd = (CharaBranchSetCommand)command;
			_Execute(cmd);
			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			CharaBranchSetCommand cmd = (CharaBranchSetCommand)command;
			_Execute(cmd);
			return true;
		}

		/// <summary>
		/// Checks the unlock data of kind 6 for each hero of the personal id. PRESENCE adds the tag
		/// once, at the first hero whose param_0 parses to an integer of 0 or more; a value of "-1"
		/// or a non-numeric string does not count. ABSENCE adds the tag once for each hero with no
		/// unlock data, so two such heroes add it twice.
		/// </summary>
		private void _Execute(CharaBranchSetCommand cmd)
		{
			HeroPersonalData heroPersonalData = BaseDataManager.GetHeroPersonalData(cmd.personal_id);
			foreach (SvHeroData hero in heroPersonalData.m_heroes)
			{
				SvUnlockData unlockData = UserDataManager.GetUnlockData(6, hero.id);
				if (cmd.type == CHARA_BRANCH.PRESENCE)
				{
					if (unlockData != null && int.TryParse(unlockData.param_0, out var result) && result > -1)
					{
						m_prop.chara_branch_tags.Add(cmd.tag);
						break;
					}
				}
				else if (cmd.type == CHARA_BRANCH.ABSENCE && unlockData == null)
				{
					m_prop.chara_branch_tags.Add(cmd.tag);
				}
			}
		}
	}

	public class SelectionSetHandler : CommandHandler
	{
		public override bool NeedTapToFinishCommand => false;

		/// <summary>
		/// Choices accumulate in script order until the next selection command. Queue position
		/// decides button order, and the first queued choice is the one auto-select picks.
		/// </summary>
		public override IEnumerator Execute(ICommand command)
		{
			m_prop.sel_set_pool.Add((SelectionSetCommand)command);
			yield break;
		}

		public override bool ExecuteSkip(ICommand command)
		{
			m_prop.sel_set_pool.Add((SelectionSetCommand)command);
			return true;
		}
	}

	[Serializable]
	public class SelectionHandler : CommandHandler
	{
		[SerializeField]
		private UIEventListener m_skip_btn;

		[SerializeField]
		private DramaBranchSelecter m_selector;

		private bool m_wait_for_select;

		private bool auto_select;

		public void SetAutoSelect(bool auto)
		{
			auto_select = auto;
		}

		public override bool NeedTapToFinishCommand => false;

		public override void Init()
		{
			base.Init();
			m_selector.gameObject.SetActive(value: false);
		}

		/// <summary>
		/// Takes every pooled choice and clears the pool, so the choices must be queued by earlier
		/// SelectionSet commands. An empty pool makes the auto-select index 0 throw. The skip
		/// button stays hidden while the selector is up. The coroutine yields each frame until
		/// OnSelected clears m_wait_for_select. With auto-select on, it waits 0.5 s, picks the
		/// first choice and returns without reaching the line that shows the skip button again.
		/// </summary>
		public override IEnumerator Execute(ICommand command)
		{
			m_wait_for_select = true;
			SelectionCommand sel_cmd = (SelectionCommand)command;
			sel_cmd.selections = m_prop.sel_set_pool.ToArray();
			m_prop.sel_set_pool.Clear();
			m_skip_btn.gameObject.SetActive(value: false);
			m_selector.gameObject.SetActive(value: true);
			m_selector.Set(sel_cmd, m_prop.serif_data, OnSelected);
			if (auto_select)
			{
				yield return new WaitForSeconds(0.5f);
				OnSelected(sel_cmd.selections[0]);
				yield break;
			}
			while (m_wait_for_select)
			{
				yield return null;
			}
			m_skip_btn.gameObject.SetActive(value: true);
		}

		public override bool ExecuteSkip(ICommand command)
		{
			SelectionCommand selectionCommand = (SelectionCommand)command;
			// A non-skippable choice starts a fade toward clear and returns false, so skipping
			// halts at this choice.
			if (!selectionCommand.skippable)
			{
				m_prop.fade.Begin(Color.clear, 1f, 0f);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Replaces selected_tags with only the chosen tag. It then logs the chosen option's text
		/// under the localized "YOU" label.
		/// </summary>
		private void OnSelected(SelectionSetCommand selection)
		{
			m_selector.gameObject.SetActive(value: false);
			m_prop.selected_tags.Clear();
			m_prop.selected_tags.Add(selection.tag);
			m_prop.log.AddRecord(Localization.Get("YOU"), m_prop.serif_data.texts[selection.id_text]);
			m_wait_for_select = false;
		}
	}

	[Serializable]
	public class BgHandler : CommandHandler
	{
		[SerializeField]
		private UITexture m_bg;

		private bool m_waiting_for_fade;

		public override bool NeedTapToFinishCommand => false;

		/// <summary>
		/// Returns once PutBG's fade chain has cleared m_waiting_for_fade; without a fade, it
		/// returns on the first step.
		/// </summary>
		public override IEnumerator Execute(ICommand command)
		{
			BgCommand bg = (BgCommand)command;
			PutBG(bg.BgName, bg.do_fade);
			while (m_waiting_for_fade)
			{
				yield return null;
			}
		}

		public override bool ExecuteSkip(ICommand command)
		{
			BgCommand bgCommand = (BgCommand)command;
			// Unlike PutBG, a null name here leaves the current background in place instead of
			// clearing it.
			if (bgCommand.BgName != null)
			{
				m_bg.mainTexture = m_prop.textures[bgCommand.BgName];
			}
			return true;
		}

		/// <summary>
		/// Does nothing if the target texture is already shown, and a null name means no texture.
		/// With a fade, the screen fades to black over 0.8 s. The done callback then swaps the
		/// texture, installs a second callback and fades back to clear. That second callback
		/// removes itself and releases the wait. Each delegate is set before the Begin call it
		/// belongs to, so the callback is in place when that fade finishes.
		/// </summary>
		private void PutBG(string file_name, bool do_fade)
		{
			// Clears the flag first so that a same-texture or no-fade call does not block Execute.
			m_waiting_for_fade = false;
			Texture2D change_to = null;
			if (file_name != null)
			{
				change_to = m_prop.textures[file_name];
			}
			if (!(m_bg.mainTexture == change_to))
			{
				if (do_fade)
				{
					m_waiting_for_fade = true;
					m_prop.fade.SetDoneDelegate(delegate
					{
						m_bg.mainTexture = change_to;
						m_prop.fade.SetDoneDelegate(delegate
						{
							m_prop.fade.SetDoneDelegate(null);
							m_waiting_for_fade = false;
						});
						m_prop.fade.Begin(Color.clear, 0.8f, 0f);
					});
					m_prop.fade.Begin(Color.black, 0.8f, 0f);
				}
				else
				{
					m_bg.mainTexture = change_to;
				}
			}
		}
	}

	public class NarrationHandler : CommandHandler
	{
		[HideInInspector]
		public TalkHandler m_hld_talk;

		private bool need_tap = true;

		public override bool NeedTapToFinishCommand => need_tap;

		public override IEnumerator Execute(ICommand command)
		{
			need_tap = true;
			NarrationCommand cmd = (NarrationCommand)command;
			// An id_text of -1 closes the narration box without a tap. It yields until the box
			// reports inactive.
			if (cmd.id_text == -1)
			{
				need_tap = false;
				m_prop.talkers[TALKER.NARRATION].EndTalk();
				while (m_prop.talkers[TALKER.NARRATION].IsActive)
				{
					yield return null;
				}
				yield break;
			}
			// Steps the shared TalkNext coroutine by hand, one MoveNext per frame. m_hld_talk must
			// be assigned first.
			IEnumerator itr = m_hld_talk.TalkNext(TALKER.NARRATION, command);
			while (itr.MoveNext())
			{
				yield return null;
			}
		}

		public override bool ExecuteSkip(ICommand command)
		{
			NarrationCommand narrationCommand = (NarrationCommand)command;
			// Lines with an id_text of -1 only close the box, so they produce no log record.
			if (narrationCommand.id_text != -1)
			{
				m_prop.log.AddRecord(command, m_prop.serif_data);
			}
			return true;
		}
	}

	public class TalkHandler : CommandHandler
	{
		[HideInInspector]
		public PutCharaHandler m_hdl_put_chara;

		/// <summary>
		/// The last side, LEFT or RIGHT, a character spoke from. GetAvailableTalker uses it to
		/// decide which occupied slot to reuse.
		/// </summary>
		private TALKER m_crnt_chara_pos;

		private TALKER m_crnt_talker;

		private bool enable_show_all;

		private bool need_tap = true;

		public override bool NeedTapToFinishCommand => need_tap;

		public override void Init()
		{
			base.Init();
			m_crnt_talker = TALKER.LEFT;
			m_crnt_chara_pos = TALKER.None;
		}

		public override IEnumerator Execute(ICommand command)
		{
			TalkCommand cmd = (TalkCommand)command;
			need_tap = cmd.is_need_tap;
			TALKER nextTalker = GetNextTalker(cmd);
			IEnumerator itr = TalkNext(nextTalker, command);
			while (itr.MoveNext())
			{
				yield return null;
			}
		}

		/// <summary>
		/// Mirrors the state updates of TalkNext: it places the character immediately and sets the
		/// current talker and side. This lets later non-skipped lines pick the same slots they
		/// would have picked after normal playback.
		/// </summary>
		public override bool ExecuteSkip(ICommand command)
		{
			TalkCommand cmd = (TalkCommand)command;
			TALKER nextTalker = GetNextTalker(cmd);
			CHARA_POS pos = ToPosition(nextTalker);
			m_hdl_put_chara.PutCharacter(pos, cmd.IdCharacter, immediate: true);
			m_crnt_talker = nextTalker;
			if (nextTalker == TALKER.LEFT || nextTalker == TALKER.RIGHT)
			{
				m_crnt_chara_pos = nextTalker;
			}
			m_prop.log.AddRecord(command, m_prop.serif_data);
			return true;
		}

		/// <summary>
		/// Closes the previous talker and waits until it is inactive, but only when the speaker
		/// changes. Any talker other than NARRATION casts the command to TalkCommand; if the
		/// character is not already held by a talker, it is placed in that side's slot. The
		/// coroutine waits for the talker to be ready, starts the line, records state and logs the
		/// line. Tap-to-show-all is enabled after 0.15 s of talking. A 0.1 s pause follows before
		/// the continue arrow appears.
		/// </summary>
		public IEnumerator TalkNext(TALKER next_talker, ICommand command)
		{
			enable_show_all = false;
			if (next_talker != m_crnt_talker)
			{
				m_prop.talkers[m_crnt_talker].EndTalk();
				while (m_prop.talkers[m_crnt_talker].IsActive)
				{
					yield return null;
				}
			}
			if (next_talker != TALKER.NARRATION)
			{
				TalkCommand cmd = (TalkCommand)command;
				if (GetCharacterTalker(cmd) == TALKER.None)
				{
					CHARA_POS pos = ToPosition(next_talker);
					m_hdl_put_chara.PutCharacter(pos, cmd.IdCharacter);
				}
			}
			IDramaTalker next = m_prop.talkers[next_talker];
			next.ReadyForTalk(command);
			while (!next.IsReadyToTalk)
			{
				yield return null;
			}
			next.BeginTalk(command, m_prop.serif_data);
			m_crnt_talker = next_talker;
			if (next_talker == TALKER.LEFT || next_talker == TALKER.RIGHT)
			{
				m_crnt_chara_pos = next_talker;
			}
			m_prop.log.AddRecord(command, m_prop.serif_data);
			TimeCounter timer = new TimeCounter(0.15f);
			while (next.IsTalking)
			{
				if (timer.IsReached)
				{
					enable_show_all = true;
				}
				yield return null;
			}
			timer = ((!NeedTapToFinishCommand) ? new TimeCounter(0.1f) : new TimeCounter(0.1f));
			while (!timer.IsReached)
			{
				yield return null;
			}
			if (NeedTapToFinishCommand)
			{
				m_prop.talkers[m_crnt_talker].TalkingBox.ShowArrow();
			}
			enable_show_all = false;
		}

		/// <summary>
		/// Returns the first talker whose CharacterID matches the command's character, or None when
		/// no talker holds it.
		/// </summary>
		private TALKER GetCharacterTalker(TalkCommand cmd)
		{
			TALKER result = TALKER.None;
			foreach (KeyValuePair<TALKER, IDramaTalker> talker in m_prop.talkers)
			{
				if (talker.Value.CharacterID == cmd.IdCharacter)
				{
					result = talker.Key;
					break;
				}
			}
			return result;
		}

		private TALKER GetNextTalker(TalkCommand cmd)
		{
			TALKER talker = GetCharacterTalker(cmd);
			if (talker == TALKER.None)
			{
				talker = GetAvailableTalker();
			}
			return talker;
		}

		/// <summary>
		/// Fills an empty left slot first, then an empty right one. When both are occupied, it
		/// returns (TALKER)0 if the last character spoke on the right and (TALKER)1 otherwise.
		/// </summary>
		private TALKER GetAvailableTalker()
		{
			TALKER result;
			if (m_prop.characters[CHARA_POS.LEFT].IsEmpty)
			{
				result = TALKER.LEFT;
			}
			else if (m_prop.characters[CHARA_POS.RIGHT].IsEmpty)
			{
				result = TALKER.RIGHT;
			}
			else
			{
				int num;
				if (m_crnt_chara_pos == TALKER.RIGHT)
				{
					num = 0;
				}
				else
				{
					num = 1;
				}
				result = (TALKER)num;
			}
			return result;
		}

		private CHARA_POS ToPosition(TALKER talker)
		{
			// Every talker except RIGHT, None and NARRATION included, maps to the left position.
			return (talker != TALKER.RIGHT) ? CHARA_POS.LEFT : CHARA_POS.RIGHT;
		}

		public override void OnFinishTapInputed()
		{
			SeManager.PlaySE("SIM_18", 0.5f);
			m_prop.talkers[m_crnt_talker].TalkingBox.HideArrow();
			base.OnFinishTapInputed();
		}

		/// <summary>
		/// Shows the full line only while it is still typing and 0.15 s have passed since it began,
		/// so an early tap does nothing.
		/// </summary>
		public void DisplaySerif()
		{
			if (enable_show_all && m_prop.talkers[m_crnt_talker].IsTalking)
			{
				TalkBox talkingBox = m_prop.talkers[m_crnt_talker].TalkingBox;
				talkingBox.SetText(talkingBox.TalkLines);
			}
		}

		public bool IsWaitingForTap()
		{
			return !m_prop.talkers[m_crnt_talker].IsTalking;
		}
	}

	public class TalkOutsideHandler : CommandHandler
	{
		private bool need_tap = true;

		public override bool NeedTapToFinishCommand => need_tap;

		public override IEnumerator Execute(ICommand command)
		{
			TalkOutsideCommand cmd = (TalkOutsideCommand)command;
			need_tap = cmd.is_need_tap;
			IDramaTalker talker = m_prop.talkers[TALKER.OUTSIDE];
			talker.BeginTalk(command, m_prop.serif_data);
			m_prop.log.AddRecord(command, m_prop.serif_data);
			while (talker.IsTalking)
			{
				yield return null;
			}
			if (NeedTapToFinishCommand)
			{
				m_prop.talkers[TALKER.OUTSIDE].TalkingBox.ShowArrow();
			}
		}

		public override bool ExecuteSkip(ICommand command)
		{
			m_prop.log.AddRecord(command, m_prop.serif_data);
			return true;
		}

		public override void OnFinishTapInputed()
		{
			SeManager.PlaySE("SIM_18", 0.5f);
			m_prop.talkers[TALKER.OUTSIDE].TalkingBox.HideArrow();
			base.OnFinishTapInputed();
		}
	}

	public class TalkSysHandler : CommandHandler
	{
		private bool need_tap = true;

		public override bool NeedTapToFinishCommand => need_tap;

		public override IEnumerator Execute(ICommand command)
		{
			TalkSystemCommand cmd = (TalkSystemCommand)command;
			IDramaTalker talker = m_prop.talkers[TALKER.TEXT_BOX];
			if (cmd.position == ALIGNMENT.NONE)
			{
				need_tap = false;
				talker.EndTalk();
			}
			else
			{
				need_tap = cmd.is_need_tap;
				Transform trs = talker.TalkingBox.transform;
				Transform node = m_prop.alignment_nodes[cmd.position];
				trs.parent = node;
				trs.localPosition = Vector3.zero;
				talker.BeginTalk(command, m_prop.serif_data);
				m_prop.log.AddRecord(command, m_prop.serif_data);
				while (talker.IsTalking)
				{
					yield return null;
				}
				if (NeedTapToFinishCommand)
				{
					m_prop.talkers[TALKER.TEXT_BOX].TalkingBox.ShowArrow();
				}
			}
		}

		public override bool ExecuteSkip(ICommand command)
		{
			m_prop.log.AddRecord(command, m_prop.serif_data);
			return true;
		}

		public override void OnFinishTapInputed()
		{
			SeManager.PlaySE("SIM_18", 0.5f);
			m_prop.talkers[TALKER.TEXT_BOX].TalkingBox.HideArrow();
			base.OnFinishTapInputed();
		}
	}
}
