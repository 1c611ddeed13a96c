/*
 * Holds one pending hero acquisition notice between a purchase request and its response.
 * ReserveInformation records the hero id, whether the hero is new and whether the hero cap is
 * already reached. StartInformation later picks the notice: the acquisition direction for a new
 * hero, the present box dialog for a known hero at the cap, or an instant message otherwise. The
 * reservation fields are reset only after the direction ends.
 */
using System.Collections;

/// <summary>
/// スカウト等からの入手案内
/// </summary>
public class PubShopHeroGet : SingletonBase<PubShopHeroGet>
{
	private HeroGetDirection m_direction;
	private int hero_id;
	private bool is_new;
	private bool hero_max;

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
		m_direction = HeroGetDirection.Create(UIAnchor.Side.Center);
	}

	private void Init()
	{
		hero_id = -1;
		is_new = false;
		hero_max = false;
	}

	public void ReserveInformation(int hero_id)
	{
		this.hero_id = hero_id;

		//新規かどうか
		if (hero_id == -1)
		{
			is_new = false;
		}
		else
		{
			// New means no unlock record exists for this id at reservation time, which is before
			// the response handler inserts the hero.
			is_new = UserDataManager.GetUnlockData(6, hero_id) == null;
		}

		//ヒーロー所持数上限か
		hero_max = UserDataManager.Param.hero_max <= UserDataManager.Heroes.Count;
	}

	public void StartInformation()
	{
		if (hero_id != -1)
		{
			if (is_new)
			{
				StartCoroutine(StartDirection(hero_id, hero_max, is_new));
			}
			else if (hero_max)
			{//既存ヒーローでヒーロー所持数上限の場合
				CommonUtil.OpenDialog_SentPresentBox();
			}
			else if(SingletonBase<UIInstantMessage>.Instance != null)
			{ //ガチャポKINGで限界値突破の時にメッセージを出す
				string message = Localization.Get("SCOUT_PURCHASED_HUMAN");
				SingletonBase<UIInstantMessage>.Instance.Add(message, ColorType.InstMessage_Accept);
			}
		}
	}

	private IEnumerator StartDirection(int hero_id, bool is_hero_max, bool is_new)
	{
		UIManager.LockTouch();
		m_direction.Load(hero_id);
		while (m_direction.IsLoading)
		{
			yield return null;
		}
		UIManager.UnlockTouch();

		var sv = BaseDataManager.GetBaseData().heroList[hero_id];
		m_direction.Begin(hero_id, sv.init_rarity, is_new);

		SeManager.PlayJingle("ME_01");

		bool waiting = true;
		// Polls until the direction raises eventEnd, so the cap dialog opens only after the
		// direction has finished.
		m_direction.eventEnd = () => waiting = false;
		while (waiting)
		{
			yield return null;
		}

		//新規ヒーローでヒーロー所持数上限に到達した場合
		if (is_hero_max)
		{
			CommonUtil.OpenDialog_SentPresentBox();
		}
		Init();
	}
}
