/*
 * Sorts hero lists for the compose screens and drives the panel that shows the base hero chosen
 * for training or evolution. SetMode must run before SetHero, because SetHero reads the stored
 * type to choose between an experience preview (SetAdditiveExp) and an evolution preview
 * (SetEvolve). SetHero copies the chosen list icon's hero data into the panel and spawns a
 * separate display icon. Reset later animates that icon back to the list and destroys it. Both
 * previews end in AddCrewSlot, which blinks the crew slots a compose would add, and LevelUp and
 * LevelUpSkip play or jump the experience gauge after a training result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SortWorkHeroCompose : SortWorkHero
{
	public SortWorkHeroCompose(UIGrid grid) : base(grid)
	{
	}

	/// <summary>
	/// Heroes with an ItemIcon come first, ordered by category and then by id, and those without
	/// one come after. When neither has one, the base order decides. For example, categories 2 and
	/// 3 give 2 - 3 = -1, so a sorts first.
	/// </summary>
	protected override int CompareFunc(Transform a, Transform b)
	{
		ItemIcon icon_a = a.GetComponent<ItemIcon>();
		ItemIcon icon_b = b.GetComponent<ItemIcon>();
		if (icon_a && icon_b)
		{
			if (icon_a.SvData.category == icon_b.SvData.category)
			{
				return icon_a.SvData.id - icon_b.SvData.id;
			}
			return icon_a.SvData.category - icon_b.SvData.category;
		}
		else if (icon_a && !icon_b)
		{
			return -1;
		}
		else if (!icon_a && icon_b)
		{
			return 1;
		}
		return base.CompareFunc(a, b);
	}
}

public class SortWorkHeroSortieSelect : SortWorkHero
{
	private int m_ship_color;

	public SortWorkHeroSortieSelect(UIGrid grid) : base(grid)
	{
	}

	/// <summary>
	/// Caches the ship's color from the base data so every comparison in a sort reuses it.
	/// </summary>
	public void SetShipColor(SvShipAllData ship)
	{
		this.m_ship_color = BaseDataManager.GetBaseData().shipList[ship.ship_id].color;
	}

	/// <summary>
	/// Unless the cached ship color is 4, heroes whose color equals the ship's color sort ahead of
	/// the rest. Ties, and every pair when the color is 4, fall through to the base order.
	/// </summary>
	protected override int CompareFunc(Transform a, Transform b)
	{
		if (this.m_ship_color != 4)
		{
			SvUserHeroData hero_a = base.GetUserHeroData(a);
			SvUserHeroData hero_b = base.GetUserHeroData(b);
			int a_matches = (BaseDataManager.GetBaseData().heroList[hero_a.hero_id].color != this.m_ship_color) ? 0 : 1;
			int b_matches = (BaseDataManager.GetBaseData().heroList[hero_b.hero_id].color != this.m_ship_color) ? 0 : 1;
			if (a_matches != b_matches)
			{
				// With a matching and b not, this is 0 - 1 = -1, so a comes first.
				return b_matches - a_matches;
			}
		}
		return base.CompareFunc(a, b);
	}
}

public class ComposeBaseHero : MonoBehaviour
{
	[SerializeField]
	private UILabel m_title;

	[SerializeField]
	private UILabel m_no_hero;

	[SerializeField]
	private Transform m_hero_icon_root;

	[SerializeField]
	private UILabel m_hero_name;

	[SerializeField]
	private GameObject m_cursor;

	[SerializeField]
	private HeroParameter m_parameter;

	[SerializeField]
	private UILabel m_canon_skill;

	[SerializeField]
	private UILabel m_canon_skill_add;

	[SerializeField]
	private UILabel m_canon_interval;

	[SerializeField]
	private UILabel m_canon_interval_add;

	[SerializeField]
	private HeroCrewSlot m_crew_slot;

	[SerializeField]
	private GameObject m_training_root;

	[SerializeField]
	private UILabel m_level_now;

	[SerializeField]
	private UILabel m_level_next;

	[SerializeField]
	private GameObject m_next_cursor;

	[SerializeField]
	private GameObject m_evolve_root;

	[SerializeField]
	private UILabel m_level_max_now;

	[SerializeField]
	private UILabel m_level_max_next;

	[SerializeField]
	private GameObject m_level_max_cursor;

	[SerializeField]
	private ExpGauge m_exp_gauge;

	[SerializeField]
	private ComposeLevelUp m_level_up;

	/// <summary>
	/// Set by SetMode; SetHero reads it to choose which preview to show.
	/// </summary>
	private ComposeSelectType m_type;

	/// <summary>
	/// Display icon created by SetHero inside the panel, separate from the list icon; it is null
	/// after Reset.
	/// </summary>
	private HeroIcon m_icon;

	/// <summary>
	/// Icon in the hero list that the panel's hero came from. It is kept so its selection marker
	/// can be cleared and the display icon can fly back to it.
	/// </summary>
	private Compose.ComposeHeroIcon m_list_icon;

	/// <summary>
	/// Hero shown in the panel; the previews return early while it is null.
	/// </summary>
	private SvUserHeroData m_sv_user_hero;

	private SvHeroLevelData m_sv_level_next;

	private Action m_callback;

	private Action<IconBase> m_hero_list_callback;

	/// <summary>
	/// The level-up effect stays hidden until LevelUp shows it.
	/// </summary>
	private void Start()
	{
		this.m_level_up.gameObject.SetActive(false);
	}

	/// <summary>
	/// The long-press handler is cleared before the callback from SetMode runs.
	/// </summary>
	private void OnClickedHeroIcon(IconBase icon)
	{
		this.m_icon.eventLongPush = null;
		if (this.m_callback != null)
		{
			this.m_callback();
		}
	}

	/// <summary>
	/// A null hero_icon rereads the current hero from UserDataManager.Heroes by its user_hero_id,
	/// which refreshes the panel after its data changed, so a hero must already be set. The
	/// previous list icon loses its selection mark, and the new one is marked as the single
	/// selection.
	/// </summary>
	public void SetHero(Compose.ComposeHeroIcon hero_icon, Action<Compose.ComposeIconBase> hero_list_callback, bool immediate = false)
	{
		if (hero_icon != null)
		{
			if (this.m_list_icon != null)
			{
				this.m_list_icon.SelectedNum = 0;
			}
			hero_icon.SelectMode = HeroIcon.Marker.Single;
			hero_icon.SelectedNum = 1;
			this.m_list_icon = hero_icon;
			this.m_sv_user_hero = hero_icon.UserData;
		}
		else
		{
			this.m_list_icon = null;
			this.m_sv_user_hero = UserDataManager.Heroes[this.m_sv_user_hero.user_hero_id];
		}
		// Each call replaces the display icon rather than updating it.
		if (this.m_icon != null)
		{
			UnityEngine.Object.Destroy(this.m_icon.gameObject);
		}
		this.m_icon = HeroIcon.Create();
		this.m_icon.SetHero(this.m_sv_user_hero, HeroUtil.IsAwoken(this.m_sv_user_hero.hero_id), true);
		Transform transform = this.m_icon.transform;
		transform.parent = this.m_hero_icon_root;
		transform.localScale = Vector3.one;
		// Without immediate, the icon starts at the list icon's position and
		// ComposeSelect.AutoMoveIcon moves it into the panel.
		if (immediate)
		{
			transform.localPosition = Vector3.zero;
		}
		else
		{
			transform.position = this.m_list_icon.icon.transform.position;
			ComposeSelect.AutoMoveIcon(this.m_icon, this.m_hero_icon_root.transform.position, false, null);
		}
		this.m_icon.eventClicked = new Action<IconBase>(this.OnClickedHeroIcon);
		// The lambda reads m_sv_user_hero when the press happens, so it wraps whichever hero is
		// shown at that time in a new ComposeHeroIcon.
		this.m_icon.eventLongPush = delegate(IconBase icon)
		{
			Compose.ComposeHeroIcon composeHeroIcon = new Compose.ComposeHeroIcon();
			composeHeroIcon.UserData = this.m_sv_user_hero;
			if (hero_list_callback != null)
			{
				hero_list_callback(composeHeroIcon);
			}
		};
		this.m_icon.SetDepth(5);
		this.m_hero_name.text = HeroUtil.GetName(this.m_sv_user_hero.hero_id);
		// Starting with no added experience, or with an evolution that is not ready, shows current
		// values with empty bonus labels.
		if (this.m_type == ComposeSelectType.Training)
		{
			this.SetAdditiveExp(0, 0);
		}
		else
		{
			this.SetEvolve(false, 0);
		}
	}

	/// <summary>
	/// Needs a display icon from SetHero. Disabling removes both handlers, and enabling restores
	/// the same pair that SetHero installs.
	/// </summary>
	public void SetButtonEnable(bool b, Action<Compose.ComposeIconBase> hero_list_callback = null)
	{
		this.m_icon.SetButtonStyle(b);
		if (b)
		{
			this.m_icon.eventClicked = new Action<IconBase>(this.OnClickedHeroIcon);
			this.m_icon.eventLongPush = delegate(IconBase icon)
			{
				Compose.ComposeHeroIcon composeHeroIcon = new Compose.ComposeHeroIcon();
				composeHeroIcon.UserData = this.m_sv_user_hero;
				if (hero_list_callback != null)
				{
					hero_list_callback(composeHeroIcon);
				}
			};
		}
		else
		{
			this.m_icon.eventClicked = null;
			this.m_icon.eventLongPush = null;
		}
	}

	public void Reset()
	{
		if (this.m_icon != null)
		{
			// Handlers are removed first so the icon can't be used while it flies back.
			this.m_icon.eventClicked = null;
			this.m_icon.eventLongPush = null;
			// The object is held in a local because m_icon is cleared below, before the move back
			// finishes and the destroy delegate runs.
			GameObject go = this.m_icon.gameObject;
			if (this.m_list_icon != null)
			{
				// If the list icon's own icon is gone, the target falls back to the world origin.
				Vector3 vector = Vector3.zero;
				if (this.m_list_icon.icon)
				{
					vector = this.m_list_icon.icon.transform.position;
				}
				ComposeSelect.AutoMoveIcon(this.m_icon, vector, false, delegate
				{
					UnityEngine.Object.Destroy(go);
				});
			}
			else
			{
				UnityEngine.Object.Destroy(go);
			}
			this.m_icon = null;
		}
		if (this.m_list_icon != null)
		{
			this.m_list_icon.SelectedNum = 0;
			this.m_list_icon = null;
		}
		this.m_sv_user_hero = null;
		this.m_parameter.SetHide();
		this.m_hero_name.text = string.Empty;
		this.m_canon_skill.text = string.Empty;
		this.m_canon_skill_add.text = string.Empty;
		this.m_canon_interval.text = string.Empty;
		this.m_canon_interval_add.text = string.Empty;
		this.m_crew_slot.Init();
		this.m_crew_slot.SetButtonEnable(false);
		this.m_level_now.text = string.Empty;
		this.m_next_cursor.SetActive(false);
		this.m_level_next.gameObject.SetActive(false);
		this.m_level_max_now.text = string.Empty;
		this.m_level_max_next.text = string.Empty;
		this.m_level_max_cursor.SetActive(false);
		this.m_exp_gauge.DisableExp();
	}

	/// <summary>
	/// With ready false, the current rarity is previewed and all bonuses are zero; with ready true,
	/// the next rarity is previewed. A resulting rarity outside 1 to 6 leaves the panel unchanged.
	/// </summary>
	public void SetEvolve(bool ready, int add_crew_slot = 0)
	{
		if (this.m_sv_user_hero == null)
		{
			return;
		}
		int hp = this.m_sv_user_hero.hp;
		int next_rarity = (!ready) ? this.m_sv_user_hero.rarity : (this.m_sv_user_hero.rarity + 1);
		if (next_rarity < 1 || next_rarity >= 7)
		{
			return;
		}
		// The bonus is the next rarity's maximum minus the current value; for example, hp 500 and
		// a maximum of 800 show +300.
		this.m_parameter.SetHp(this.m_sv_user_hero.hero_id, next_rarity, hp, (!ready) ? 0 : (HeroUtil.GetMaxHP(this.m_sv_user_hero.hero_id, next_rarity) - hp), Localization.Get("EVOLUTION_MAX"));
		int atk = this.m_sv_user_hero.atk;
		this.m_parameter.SetAtk(this.m_sv_user_hero.hero_id, next_rarity, atk, (!ready) ? 0 : (HeroUtil.GetMaxATK(this.m_sv_user_hero.hero_id, next_rarity) - atk), Localization.Get("EVOLUTION_MAX"));
		SvHeroRarityData svHeroRarityData = BaseDataManager.GetBaseData().heroRarityList[this.m_sv_user_hero.rarity];
		SvHeroRarityData next_rarity_data = BaseDataManager.GetBaseData().heroRarityList[next_rarity];
		int cannon_skill = this.m_sv_user_hero.cannon_skill;
		// Cannon values are evaluated at the next rarity's level cap, using the hero's current
		// rarity and evolve count.
		int cannon_skill_add = (!ready) ? 0 : (HeroUtil.GetHeroCannonSkillValue(this.m_sv_user_hero.hero_id, next_rarity_data.levelcap, this.m_sv_user_hero.rarity, this.m_sv_user_hero.evolve_count) - cannon_skill);
		this.m_canon_skill.text = Localization.Get("EVOLUTION_MAX") + HeroUtil.GetHeroCannonSkillText(cannon_skill, 0);
		this.m_canon_skill_add.text = ((cannon_skill_add <= 0) ? string.Empty : ("+" + cannon_skill_add));
		int cannon_interval = this.m_sv_user_hero.cannon_interval;
		int cannon_interval_add = (!ready) ? 0 : (HeroUtil.GetHeroCannonIntervalValue(this.m_sv_user_hero.hero_id, next_rarity_data.levelcap, this.m_sv_user_hero.rarity, this.m_sv_user_hero.evolve_count) - cannon_interval);
		this.m_canon_interval.text = Localization.Get("EVOLUTION_MAX") + HeroUtil.GetHeroCannonIntervalText(this.m_sv_user_hero.cannon_interval, 0);
		this.m_canon_interval_add.text = ((cannon_interval_add <= 0) ? string.Empty : ("+" + cannon_interval_add));
		this.m_level_max_now.text = "Lv." + svHeroRarityData.levelcap;
		this.m_level_max_next.text = ((!ready) ? string.Empty : ("Lv." + next_rarity_data.levelcap));
		this.m_level_max_cursor.SetActive(ready);
		this.m_crew_slot.SetHero(this.m_sv_user_hero, true);
		this.AddCrewSlot(add_crew_slot);
	}

	/// <summary>
	/// exp is the experience that would be added. The preview finds the level that the total
	/// reaches without passing the current rarity's level cap.
	/// </summary>
	public void SetAdditiveExp(int exp, int add_crew_slot = 0)
	{
		if (this.m_sv_user_hero == null)
		{
			return;
		}
		int total_exp = this.m_sv_user_hero.exp + exp;
		SvHeroRarityData svHeroRarityData = BaseDataManager.GetBaseData().heroRarityList[this.m_sv_user_hero.rarity];
		SvHeroData svHeroData = BaseDataManager.GetBaseData().heroList[this.m_sv_user_hero.hero_id];
		int next_level = this.m_sv_user_hero.level;
		Dictionary<int, SvHeroLevelData> heroLevelDataList = BaseDataManager.GetHeroLevelDataList(svHeroData.growth_type);
		// Walks the levels above the current one and stops at the first whose req_exp exceeds the
		// total. For example, at level 10 with a total of 1500, req_exp 1000 for level 11 and 1600
		// for level 12 give level 11. Reaching the cap stops there, and a hero already at the cap
		// skips the loop and stays at its level.
		for (int i = this.m_sv_user_hero.level + 1; i <= svHeroRarityData.levelcap; i++)
		{
			if (total_exp < heroLevelDataList[i].req_exp)
			{
				next_level = i - 1;
				break;
			}
			if (i == svHeroRarityData.levelcap)
			{
				next_level = svHeroRarityData.levelcap;
				break;
			}
		}
		this.m_exp_gauge.gameObject.SetActive(true);
		this.m_level_now.text = "Lv." + this.m_sv_user_hero.level;
		if (next_level > this.m_sv_user_hero.level)
		{
			this.m_next_cursor.SetActive(true);
			this.m_level_next.gameObject.SetActive(true);
			this.m_level_next.text = "Lv." + next_level;
		}
		else
		{
			this.m_next_cursor.SetActive(false);
			this.m_level_next.gameObject.SetActive(false);
		}
		this.m_exp_gauge.SetExp(this.m_sv_user_hero.hero_id, next_level, this.m_sv_user_hero.rarity, total_exp);
		// Each bonus is the value at the previewed level minus the current value, and the bonus
		// labels stay empty unless it is positive.
		int hp = this.m_sv_user_hero.hp;
		this.m_parameter.SetHp(this.m_sv_user_hero.hero_id, this.m_sv_user_hero.rarity, hp, HeroUtil.GetHP(this.m_sv_user_hero.user_hero_id, next_level) - hp, string.Empty);
		int atk = this.m_sv_user_hero.atk;
		this.m_parameter.SetAtk(this.m_sv_user_hero.hero_id, this.m_sv_user_hero.rarity, atk, HeroUtil.GetATK(this.m_sv_user_hero.user_hero_id, next_level) - atk, string.Empty);
		int cannon_skill = this.m_sv_user_hero.cannon_skill;
		int cannon_skill_add = HeroUtil.GetHeroCannonSkillValue(this.m_sv_user_hero.hero_id, next_level, this.m_sv_user_hero.rarity, this.m_sv_user_hero.evolve_count) - cannon_skill;
		this.m_canon_skill.text = HeroUtil.GetHeroCannonSkillText(cannon_skill, 0);
		this.m_canon_skill_add.text = ((cannon_skill_add <= 0) ? string.Empty : ("+" + cannon_skill_add));
		int cannon_interval = this.m_sv_user_hero.cannon_interval;
		int cannon_interval_add = HeroUtil.GetHeroCannonIntervalValue(this.m_sv_user_hero.hero_id, next_level, this.m_sv_user_hero.rarity, this.m_sv_user_hero.evolve_count) - cannon_interval;
		this.m_canon_interval.text = HeroUtil.GetHeroCannonIntervalText(this.m_sv_user_hero.cannon_interval, 0);
		this.m_canon_interval_add.text = ((cannon_interval_add <= 0) ? string.Empty : ("+" + cannon_interval_add));
		this.AddCrewSlot(add_crew_slot);
	}

	/// <summary>
	/// The first crew icon's color is read before the slot refresh so unchanged slots can be
	/// restored to it; this requires at least one crew icon.
	/// </summary>
	private void AddCrewSlot(int add_crew_slot)
	{
		List<UISprite> crewIcons = this.m_crew_slot.GetCrewIcons();
		Color color = crewIcons[0].color;
		// slot_num is raised only while the slot display is built and then restored, so the hero
		// data is not left changed.
		this.m_sv_user_hero.slot_num += add_crew_slot;
		this.m_crew_slot.SetHero(this.m_sv_user_hero, true);
		this.m_sv_user_hero.slot_num -= add_crew_slot;
		// The slot limit comes from the rarity the hero had before its evolutions.
		int first_rarity = this.m_sv_user_hero.rarity - this.m_sv_user_hero.evolve_count;
		SvHeroRarityData svHeroRarityData = BaseDataManager.GetBaseData().heroRarityList[first_rarity];
		for (int i = 0; i < svHeroRarityData.max_slot_num; i++)
		{
			if (i >= crewIcons.Count)
			{
				break;
			}
			// Slots from slot_num up to slot_num + add_crew_slot - 1 blink with a 0.2 second alpha
			// ping-pong; for example, slot_num 2 with add 1 blinks only index 2. Other slots have
			// their tweens stopped and their color reset.
			if (i < this.m_sv_user_hero.slot_num || i >= this.m_sv_user_hero.slot_num + add_crew_slot)
			{
				UITweener[] components = crewIcons[i].GetComponents<UITweener>();
				foreach (UITweener uitweener in components)
				{
					uitweener.enabled = false;
				}
				crewIcons[i].color = color;
			}
			else
			{
				TweenAlpha tweenAlpha = TweenAlpha.Begin(crewIcons[i].gameObject, 0.2f, 1f);
				tweenAlpha.from = 0f;
				tweenAlpha.style = UITweener.Style.PingPong;
				crewIcons[i].color = Color.white;
			}
		}
	}

	/// <summary>
	/// The per-level delegate increments its captured before_level on each call, so the label
	/// climbs one level per call. It also hides the next-level preview and shows the level-up
	/// effect. finish_callback is passed to the gauge unchanged.
	/// </summary>
	public void LevelUp(int before_level, int after_level, int exp, Action finish_callback)
	{
		this.m_exp_gauge.LevelUpDirection(this.m_sv_user_hero.hero_id, before_level, after_level, this.m_sv_user_hero.rarity, this.m_sv_user_hero.exp, exp, delegate
		{
			before_level++;
			this.m_level_now.text = "Lv." + before_level;
			this.m_next_cursor.SetActive(false);
			this.m_level_next.gameObject.SetActive(false);
			this.m_level_up.gameObject.SetActive(true);
		}, finish_callback);
	}

	/// <summary>
	/// Jumps the gauge to its end and sets the level label straight to after_level.
	/// </summary>
	public void LevelUpSkip(int after_level)
	{
		this.m_exp_gauge.LevelUpSkip();
		this.m_level_now.text = "Lv." + after_level;
	}

	/// <summary>
	/// Base mode shows the cursor and only the root that matches the type. Material and HeroInfo
	/// hide the cursor and leave both roots as they were.
	/// </summary>
	public void SetMode(ComposeSelectType type, ComposeSelectMode mode, Action callback)
	{
		this.m_type = type;
		this.m_callback = callback;
		switch (mode)
		{
		case ComposeSelectMode.Base:
			this.m_cursor.gameObject.SetActive(true);
			this.m_training_root.SetActive(type == ComposeSelectType.Training);
			this.m_evolve_root.SetActive(type == ComposeSelectType.Evolve);
			break;
		case ComposeSelectMode.Material:
			this.m_cursor.gameObject.SetActive(false);
			break;
		case ComposeSelectMode.HeroInfo:
			this.m_cursor.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Evolve uses the evolution texts, and any other type uses the compose texts.
	/// </summary>
	public void SetTitle(ComposeSelectType type)
	{
		this.m_title.text = ((type != ComposeSelectType.Evolve) ? Localization.Get("COMPOSE_BASE") : Localization.Get("EVOLUTION_BASE"));
		this.m_no_hero.text = ((type != ComposeSelectType.Evolve) ? Localization.Get("COMPOSE_NO_HERO_BASE") : Localization.Get("EVOLUTION_NO_HERO_BASE"));
	}

	public Vector3 GetIconPos()
	{
		return this.m_hero_icon_root.position;
	}
}
