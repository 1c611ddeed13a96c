using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the premium draw result: each hero drawn is revealed, and only what is not a hero is
/// listed at the end (GachaDirection_Free without m_list_heroes). Reports when it ends through the
/// callback set in SetEndEvent.
/// </summary>
public class GachaDirectionPlayer_Rare : MonoBehaviour, IGachaDirectionPlayer
{
	private Action eventDirectionEnd;

	public bool IsPlaying { get; private set; }

	public void Play(GameGachaExecResponse resp)
	{
		List<SvItemData> items = new List<SvItemData>(ItemUtil.ConvertUserHeroData2ItemData(resp.heroes));
		items.AddRange(resp.items);
		var d = GachaDirection_Free.Create();
		d.m_list_heroes = false;
		d.Begin(items.ToArray());
		d.eventDirectionEnd += OnEnd;

		IsPlaying = true;
	}

	public void SetEndEvent(Action callback)
	{
		eventDirectionEnd = callback;
	}

	private void OnEnd()
	{
		IsPlaying = false;
		if (eventDirectionEnd != null)
		{
			eventDirectionEnd();
		}
	}
}
