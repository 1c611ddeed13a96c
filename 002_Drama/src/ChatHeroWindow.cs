/*
 * A hero info dialog opened from chat, built on SimpleHeroInfoWindow. One CreateAndOpen builds a
 * temporary hero record from raw id, rarity, level, evolution and awakening values; the other
 * looks up a hero the player owns. Both set the title from the unit type and hero name, then open
 * the window, which is destroyed when it closes.
 */
using UnityEngine;

public class ChatHeroWindow : SimpleHeroInfoWindow
{
	/// <summary>
	/// ウィンドウを生成して開く.
	/// </summary>
	/// <returns></returns>
	public static ChatHeroWindow CreateAndOpen(int hero_id, int hero_rarity, int hero_lv, int evo_num, bool awoken)
	{
		var window = WindowBase.Create<ChatHeroWindow>( "Assets/Resources/Prefabs/Interfaces/Sim/chat_hero_window.prefab", PANEL_TYPE.UI_DIALOG, sideOverwrite:UIAnchor.Side.Center );

		// hero_rarity indexes heroRarityList directly and only supplies the initial slot count for
		// the converted record.
		var hero_data = BaseDataManager.GetBaseData().heroRarityList[ hero_rarity ];
		int slot_num = hero_data.init_slot_num;
		var user_hero = HeroUtil.Convert2UserData( hero_id, hero_lv, hero_rarity, evo_num, slot_num, awoken );

		window.SetHero( user_hero, awoken, 0 );
		string hero_name = HeroUtil.GetName(hero_id);
		string fmt = Localization.Get("SCOUT_INFO_WINDOW_TITLE_HERO");
		string unittype = HeroUtil.GetUnitTypeName(hero_id);
		window.SetTitle( string.Format( fmt ,unittype,hero_name) );

		window.Open();

		return window;
	}

	/// <summary>
	/// ウィンドウを生成して開く.
	/// </summary>
	/// <param name="user_hero_id"></param>
	/// <returns></returns>
	public static ChatHeroWindow CreateAndOpen(long user_hero_id)
	{
		var window = WindowBase.Create<ChatHeroWindow>( "Assets/Resources/Prefabs/Interfaces/Sim/chat_hero_window.prefab", PANEL_TYPE.UI_DIALOG, sideOverwrite:UIAnchor.Side.Center );
		// An unknown id still opens the window, only without a hero or title set.
		if( UserDataManager.Heroes.ContainsKey( user_hero_id ) )
		{
			var user_hero = UserDataManager.Heroes[ user_hero_id ];
			window.SetHero( user_hero, HeroUtil.IsAwoken(user_hero.hero_id), HeroUtil.GetCrewNum(user_hero.user_hero_id) );
			string hero_name = HeroUtil.GetName(user_hero.hero_id);
			string fmt = Localization.Get("SCOUT_INFO_WINDOW_TITLE_HERO");
			string unittype = HeroUtil.GetUnitTypeName(user_hero.hero_id);
			window.SetTitle( string.Format( fmt ,unittype,hero_name) );
		}

		window.Open();

		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		// Assigned after base.Awake, so it replaces whatever value the base set there.
		m_open_default = true;
	}

	public override void Open()
	{
		base.Open();
	}
	public override void DestroyWindow()
	{
		base.DestroyWindow();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}
}
