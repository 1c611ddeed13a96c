/*
 * Plays the free gacha result direction. Hero results are converted to items and placed first,
 * followed by the other items. A GachaDirection_Free is created for them, and IsPlaying stays true
 * until its end event calls back here and then the stored callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GachaDirectionPlayer_Free : MonoBehaviour, IGachaDirectionPlayer {
	private Action eventDirectionEnd;
	private bool is_playing;
	public bool IsPlaying { get { return this.is_playing; } }
	// Off for the premium result: the heroes are revealed, and only what is not a hero is listed.
	public bool m_list_heroes = true;

	public void Play(GameGachaExecResponse resp)
	{
		SvItemData[] hero_items = ItemUtil.ConvertUserHeroData2ItemData(resp.heroes);
		// The list is sized to hold both arrays. Heroes come first, so they are shown before the
		// other items.
		List<SvItemData> items = new List<SvItemData>(hero_items.Length + resp.items.Length);
		items.AddRange(hero_items);
		items.AddRange(resp.items);
		Play(items.ToArray());
	}

	public void Play(SvItemData[] items)
	{
		//【v2.1.0　ガチャ】Freeガチャ用の演出を新設
		var d = GachaDirection_Free.Create();
		d.m_list_heroes = m_list_heroes;
		d.Begin(items);
		d.eventDirectionEnd += OnEnd;

		is_playing = true;
	}

	public void SetEndEvent(System.Action callback)
	{
		// This replaces any earlier callback, so only one end callback is kept.
		eventDirectionEnd = callback;
	}

	private void OnEnd()
	{
		// IsPlaying is cleared before the callback runs, so the callback already sees playback as
		// finished.
		this.is_playing = false;
		if (null != this.eventDirectionEnd)
		{
			eventDirectionEnd();
		}
	}
}
