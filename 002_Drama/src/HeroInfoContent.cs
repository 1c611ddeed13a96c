using System;
using UnityEngine;

/// <summary>
/// Info panel of one of the player's heroes: its status, level and exp, crew slots and skills,
/// with the favourite lock, the sell button and arrows to step through a list. Lock changes are
/// kept locally and sent to the server by FavoriteHerorequest (on leaving the hero, or before a
/// sale).
/// </summary>
public class HeroInfoContent : MonoBehaviour
{
	private const string PREFAB_PATH = "Assets/Resources/Prefabs/Interfaces/Common/hero_info_content.prefab";

	[SerializeField] private HeroStatus			m_status		= null;
	[SerializeField] private UILabel			m_nickname		= null;
	[SerializeField] private ExpGauge			m_exp_gauge		= null;
	[SerializeField] private HeroInfoAttachment	m_attachment	= null;
	[SerializeField] private UIEventListener	m_lock_button	= null;
	[SerializeField] private GameObject			m_lock_on		= null;	// shown while locked
	[SerializeField] private HeroSellButton		m_sell_button	= null;
	[SerializeField] private UIEventListener	m_arrow_left	= null;
	[SerializeField] private UIEventListener	m_arrow_right	= null;

	/// <summary>
	/// Called with the hero's id after its lock was switched (the record already holds the new
	/// state).
	/// </summary>
	public Action<long>	mLockButtonDelegate;
	/// <summary>
	/// Called when the player closes the sale's result.
	/// </summary>
	public Action		mSellCompleteDelegate;
	/// <summary>
	/// Owner's veto on selling; false stops the sale.
	/// </summary>
	public Func<bool>	mCanCellDelegate;

	private long			m_user_hero_id			= 0;
	private int				m_locked_on_server		= 0;
	private bool			m_can_sell				= false;
	private bool			m_can_crew_setting		= false;
	private bool			m_can_lock				= false;
	private Action<bool>	m_arrow_callback		= null;
	private Action<long>	m_crew_setting_closed	= null;
	private ConnectBase		m_connector				= new ConnectBase();

	public long SelectedUserHeroID { get { return m_user_hero_id; } }

	public HeroInfoAttachment Attachment { get { return m_attachment; } }

	public static HeroInfoContent Create(Transform parent)
	{
		GameObject prefab = ResourceLoader.Load(PREFAB_PATH) as GameObject;
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		return obj.GetComponent<HeroInfoContent>();
	}

	private void Awake()
	{
		m_lock_button.onClick = OnClickLock;
		m_arrow_left.onClick = (GameObject go) => { OnClickArrow(false); };
		m_arrow_right.onClick = (GameObject go) => { OnClickArrow(true); };
		m_arrow_left.gameObject.SetActive(false);
		m_arrow_right.gameObject.SetActive(false);
		m_attachment.CrewSlot.eventSlotClicked = OpenCrewSetting;
	}

	/// <summary>
	/// Shows the hero; the flags allow selling, opening the crew setting from the slots and
	/// locking. crew_setting_closed gets the hero shown when the crew setting closes.
	/// </summary>
	public void Setup(long user_hero_id, bool can_sell, bool can_crew_setting, bool can_lock, Action<long> crew_setting_closed)
	{
		m_can_sell				= can_sell;
		m_can_crew_setting		= can_crew_setting;
		m_can_lock				= can_lock;
		m_crew_setting_closed	= crew_setting_closed;
		Show(user_hero_id);
	}

	/// <summary>
	/// Shows another hero with the same settings; with send_favorite the lock change of the hero
	/// left is sent first.
	/// </summary>
	public void Reset(long user_hero_id, bool send_favorite)
	{
		if (send_favorite)
		{
			FavoriteHerorequest(null);
		}
		Show(user_hero_id);
	}

	/// <summary>
	/// Shows the arrows; a press reports true for right, false for left.
	/// </summary>
	public void SetArrowButton(Action<bool> on_arrow)
	{
		m_arrow_callback = on_arrow;
		m_arrow_left.gameObject.SetActive(on_arrow != null);
		m_arrow_right.gameObject.SetActive(on_arrow != null);
	}

	/// <summary>
	/// Raises every widget under content by depth.
	/// </summary>
	public void SetDepth(GameObject content, int depth)
	{
		foreach (UIWidget widget in content.GetComponentsInChildren<UIWidget>(true))
		{
			widget.depth += depth;
		}
	}

	/// <summary>
	/// Sends the shown hero's lock state if it changed since the server last had it, then calls
	/// callback (at once when there is nothing to send).
	/// </summary>
	public void FavoriteHerorequest(Action callback)
	{
		long user_hero_id = m_user_hero_id;
		if (!UserDataManager.Heroes.ContainsKey(user_hero_id))
		{
			if (callback != null) callback();
			return;
		}
		int is_locked = UserDataManager.Heroes[user_hero_id].is_locked;
		if (is_locked == m_locked_on_server)
		{
			if (callback != null) callback();
			return;
		}
		m_locked_on_server = is_locked;
		GameLockFavoriteHeroRequest request = GameLockFavoriteHeroRequest.Create(new long[] { user_hero_id }, new int[] { is_locked });
		m_connector.Request(request, (bool success, ServerWebResponse response) =>
		{
			if (callback != null) callback();
		});
	}

	private void Show(long user_hero_id)
	{
		m_user_hero_id = user_hero_id;
		if (!UserDataManager.Heroes.ContainsKey(user_hero_id))
		{
			return;
		}
		SvUserHeroData hero = UserDataManager.Heroes[user_hero_id];
		bool awoken = HeroUtil.IsAwoken(hero.hero_id);
		m_locked_on_server = hero.is_locked;

		m_status.SetHero(hero, awoken, HeroUtil.GetCrewNum(user_hero_id));
		m_nickname.text = HeroUtil.GetNickname(hero.hero_id);
		m_exp_gauge.gameObject.SetActive(true);
		m_exp_gauge.SetExp(hero.hero_id, hero.level, hero.rarity, hero.exp);

		m_attachment.CrewSlot.SetHero(hero, true);
		m_attachment.CrewSlot.SetButtonEnable(m_can_crew_setting);
		m_attachment.SkillList.SetHero(hero.hero_id, awoken);

		m_lock_button.gameObject.SetActive(m_can_lock);
		m_lock_on.SetActive(hero.is_locked == (int)NetworkDefine.LOCK_STATUS.LOCK);

		m_sell_button.Setup(user_hero_id, OnSellComplete, CanSell, FavoriteBeforeSell);
		if (!m_can_sell)
		{
			m_sell_button.gameObject.SetActive(false);
		}
	}

	private void OnClickLock(GameObject go)
	{
		if (!UserDataManager.Heroes.ContainsKey(m_user_hero_id))
		{
			return;
		}
		SeManager.PlaySelect();
		SvUserHeroData hero = UserDataManager.Heroes[m_user_hero_id];
		hero.is_locked = (hero.is_locked == (int)NetworkDefine.LOCK_STATUS.LOCK) ?
			(int)NetworkDefine.LOCK_STATUS.UNLOCK : (int)NetworkDefine.LOCK_STATUS.LOCK;
		m_lock_on.SetActive(hero.is_locked == (int)NetworkDefine.LOCK_STATUS.LOCK);
		if (mLockButtonDelegate != null)
		{
			mLockButtonDelegate(m_user_hero_id);
		}
	}

	private void OnClickArrow(bool right)
	{
		if (m_arrow_callback != null)
		{
			SeManager.PlaySelect();
			m_arrow_callback(right);
		}
	}

	private bool CanSell()
	{
		return mCanCellDelegate == null || mCanCellDelegate();
	}

	private void FavoriteBeforeSell(Action sell)
	{
		FavoriteHerorequest(sell);
	}

	private void OnSellComplete()
	{
		if (mSellCompleteDelegate != null)
		{
			mSellCompleteDelegate();
		}
	}

	private void OpenCrewSetting()
	{
		if (!UserDataManager.Heroes.ContainsKey(m_user_hero_id))
		{
			return;
		}
		SeManager.PlaySelect();
		CrewSettingWindow window = CrewSettingWindow.Create();
		window.OpenWindow(m_user_hero_id, (long closed_user_hero_id) =>
		{
			if (this == null)
			{
				return;
			}
			Show(UserDataManager.Heroes.ContainsKey(closed_user_hero_id) ? closed_user_hero_id : m_user_hero_id);
			if (m_crew_setting_closed != null)
			{
				m_crew_setting_closed(closed_user_hero_id);
			}
		});
	}
}
