using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Experience gauge of a hero: how far the exp is into the current level and what is left to the
/// next. LevelUpDirection fills it level by level after a training; LevelUpSkip jumps to the end.
/// </summary>
public class ExpGauge : MonoBehaviour
{
	/// <summary>
	/// Seconds the direction takes to fill one whole level.
	/// </summary>
	private const float LEVEL_FILL_TIME = 0.5f;

	[SerializeField] private UISprite	m_gauge		= null;	// filled by the progress in the level
	[SerializeField] private UILabel	m_next_exp	= null;	// exp left to the next level

	private Coroutine	m_direction		= null;
	private Action		m_finish		= null;
	private int			m_hero_id		= 0;
	private int			m_after_level	= 0;
	private int			m_rarity		= 0;
	private int			m_after_exp		= 0;

	/// <summary>
	/// Hides the gauge and stops a direction under way (its callbacks are dropped).
	/// </summary>
	public void DisableExp()
	{
		StopDirection();
		m_finish = null;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the hero at level with exp in total (exp counts from level 1).
	/// </summary>
	public void SetExp(int hero_id, int level, int rarity, int exp)
	{
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		if (level >= rarity_data.levelcap)
		{
			SetFill(1.0f);
			m_next_exp.text = Localization.Get("COMPOSE_EXP_MAX");
			return;
		}
		int now = HeroUtil.GetLevelRequireTotalExp(hero_id, level);
		int next = HeroUtil.GetLevelRequireTotalExp(hero_id, level + 1);
		SetFill((next > now) ? (float)(exp - now) / (next - now) : 1.0f);
		m_next_exp.text = string.Format(Localization.Get("COMPOSE_NEXT_EXP"), Mathf.Max(0, next - exp));
	}

	/// <summary>
	/// Fills the gauge from before to after; each level passed calls on_level_up, and finish is
	/// called at the end (also when skipped).
	/// </summary>
	public void LevelUpDirection(int hero_id, int before_level, int after_level, int rarity, int before_exp, int after_exp,
								 Action on_level_up, Action finish)
	{
		StopDirection();
		gameObject.SetActive(true);
		m_hero_id		= hero_id;
		m_after_level	= after_level;
		m_rarity		= rarity;
		m_after_exp		= after_exp;
		m_finish		= finish;
		m_direction		= StartCoroutine(Direction(before_level, before_exp, on_level_up));
	}

	/// <summary>
	/// Ends a direction under way at once: the gauge shows the result and finish is called.
	/// </summary>
	public void LevelUpSkip()
	{
		if (m_direction == null)
		{
			return;
		}
		StopDirection();
		SetExp(m_hero_id, m_after_level, m_rarity, m_after_exp);
		Finish();
	}

	private IEnumerator Direction(int level, int exp, Action on_level_up)
	{
		float fill = GetProgress(level, exp);
		while (level < m_after_level)
		{
			yield return StartFill(fill, 1.0f);
			level++;
			fill = 0.0f;
			if (on_level_up != null)
			{
				on_level_up();
			}
		}
		yield return StartFill(fill, GetProgress(m_after_level, m_after_exp));
		SetExp(m_hero_id, m_after_level, m_rarity, m_after_exp);
		m_direction = null;
		Finish();
	}

	private Coroutine StartFill(float from, float to)
	{
		return StartCoroutine(Fill(from, to));
	}

	private IEnumerator Fill(float from, float to)
	{
		float time = Mathf.Abs(to - from) * LEVEL_FILL_TIME;
		float t = 0.0f;
		while (t < time)
		{
			SetFill(Mathf.Lerp(from, to, t / time));
			yield return null;
			t += Time.deltaTime;
		}
		SetFill(to);
	}

	private float GetProgress(int level, int exp)
	{
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[m_rarity];
		if (level >= rarity_data.levelcap)
		{
			return 1.0f;
		}
		int now = HeroUtil.GetLevelRequireTotalExp(m_hero_id, level);
		int next = HeroUtil.GetLevelRequireTotalExp(m_hero_id, level + 1);
		return (next > now) ? Mathf.Clamp01((float)(exp - now) / (next - now)) : 1.0f;
	}

	private void SetFill(float value)
	{
		m_gauge.fillAmount = Mathf.Clamp01(value);
	}

	private void StopDirection()
	{
		if (m_direction != null)
		{
			StopAllCoroutines();
			m_direction = null;
		}
	}

	private void Finish()
	{
		Action finish = m_finish;
		m_finish = null;
		if (finish != null)
		{
			finish();
		}
	}
}
