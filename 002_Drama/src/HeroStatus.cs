/*
 * Fills a hero status panel: icon, name, HP and attack with gauges, crew count, and two cannon
 * texts. One SetHero overload works out each value from master id, rarity, level and evolution
 * count through HeroUtil. The other takes the ready values from an SvUserHeroData, including slot
 * count and cannon figures. The icon is built under m_icon_node in Awake and stays hidden until
 * the first SetHero shows it. Each setter skips its work when its label is not assigned.
 */
using Valletor.Scripts.Audio.Objects;
using UnityEngine;

public class HeroStatus : MonoBehaviour
{
	[SerializeField]
	private Transform	m_icon_node;
	[SerializeField]
	private UILabel		m_name;
	[SerializeField]
	private UILabel		m_hp;
	[SerializeField]
	private UISprite	m_hp_gauge;
	[SerializeField]
	private UILabel		m_atk;
	[SerializeField]
	private UISprite	m_atk_gauge;
	[SerializeField]
	private UILabel		m_ship_skill_1;
	[SerializeField]
	private UILabel		m_ship_skill_2;
	[SerializeField]
	private UILabel		m_crew_num;

	
	// アイコン
	private HeroIcon	m_icon;
	/// <summary>
	/// Drawing depth applied to the icon on every SetHeroIcon call.
	/// </summary>
	public  int			icon_base_depth = 1;
	private void Awake()
	{
		if( m_icon_node != null )
		{
			m_icon = HeroIcon.Create();
			m_icon.transform.parent = m_icon_node;
			m_icon.transform.localPosition = Vector3.zero;
			m_icon.transform.localScale = Vector3.one;

			m_icon.gameObject.SetActive( false );
		}
	}

	public void SetHero( int hero_id , int rarity , int level , int evo_num , bool awoken , int crew = 0 , int crew_slot = 0 )
	{
		SetHeroIcon( hero_id , level , awoken );
		SetName( hero_id );
		SetHP( hero_id , rarity , level , evo_num );
		SetAtk( hero_id , rarity , level , evo_num );
		// A slot count of 0 means use the starting slot count that base data gives for this
		// rarity.
		if( crew_slot == 0 )
		{
			crew_slot = BaseDataManager.GetBaseData().heroRarityList[ rarity ].init_slot_num;
		}
		SetCrew( crew_slot , crew );
		// The master-id path works out the cannon values, while the SvUserHeroData overload uses
		// the values stored on the record.
		SetCannonSkill( hero_id , level , rarity , evo_num );
		SetCannonInterval( hero_id , level , rarity , evo_num );
	}

	public void SetHero( SvUserHeroData user_hero_data , bool awoken , int crew )
	{
		SetHeroIcon( user_hero_data , awoken );
		SetName( user_hero_data.hero_id );
		SetHP( user_hero_data.hero_id , user_hero_data.rarity , user_hero_data.level , user_hero_data.evolve_count );
		SetAtk( user_hero_data.hero_id , user_hero_data.rarity , user_hero_data.level , user_hero_data.evolve_count );
		SetCrew( user_hero_data.slot_num , crew );
		SetCannonSkill( user_hero_data.cannon_skill );
		SetCannonInterval( user_hero_data.cannon_interval );
	}
	
	// アイコンセット
	private void SetHeroIcon( int hero_id , int level , bool awoken  )
	{
		if( m_icon != null )
		{
			m_icon.SetHero( hero_id , level , awoken, false );
			m_icon.SetDepth( icon_base_depth );
			if( m_icon.gameObject.activeSelf == false )
			{
				m_icon.gameObject.SetActive( true );
			}
		}
	}

	private void SetHeroIcon( SvUserHeroData user_hero_data , bool awoken )
	{
		m_icon.SetHero( user_hero_data , awoken, false );
		m_icon.SetDepth( icon_base_depth );
		if( m_icon.gameObject.activeSelf == false )
		{
			m_icon.gameObject.SetActive( true );
		}
	}
	
	
	// 名前セット
	private void SetName( int hero_id )
	{
		if( m_name != null )
		{
			m_name.text = HeroUtil.GetName( hero_id );
		}
	}
	// HP
	private void SetHP( int hero_id , int rarity , int level , int evo_num )
	{
		if( m_hp != null && m_hp_gauge != null )
		{
			int crnt_val = HeroUtil.GetHP( hero_id , rarity , level , evo_num );
			// The maximum depends only on hero and rarity, so the gauge shows progress toward that
			// rarity's cap.
			int max_val = HeroUtil.GetMaxHP( hero_id , rarity );
			int min_val = 0;
			m_hp.text = string.Format( Localization.Get( "HERO_STATUS_HP" )  , crnt_val );
			// With min_val at 0 this is current over max; for example, 1200 of 2000 gives a fill
			// of 0.6.
			float val = ( float )( crnt_val - min_val ) / ( ( float )( max_val - min_val ) );
			m_hp_gauge.fillAmount = val;
		}
	}

	// Atk

	private void SetAtk( int hero_id , int rarity , int level , int evo_num )
	{
		if( m_atk != null && m_atk_gauge != null )
		{
			int crnt_val = HeroUtil.GetATK( hero_id , rarity , level , evo_num );
			int max_val = HeroUtil.GetMaxATK( hero_id , rarity );
			int min_val = 0;
			m_atk.text = string.Format( Localization.Get( "HERO_STATUS_ATK" ) , crnt_val );
			// Same ratio as HP; for example, an attack of 300 against a cap of 600 fills half the
			// gauge.
			float val = ( float )( crnt_val - min_val ) / ( ( float )( max_val - min_val ) );
			m_atk_gauge.fillAmount = val;
		}
	}
	
	/// <summary>
	/// The first argument is the capacity and the second the current crew, shown as {0} current and
	/// {1} max, for example 2/4.
	/// </summary>
	private void SetCrew( int crnt_slot_capacity , int crnt_slot_num )
	{
		if( m_crew_num != null )
		{
			int max_num = crnt_slot_capacity;
			int crnt_num = crnt_slot_num;
			m_crew_num.text = string.Format( Localization.Get( "HERO_STATUS_CREW" ) , crnt_num , max_num );
		}
	}
	
	// 大砲スキル
	private void SetCannonSkill( int hero_id , int level , int rarity , int evo_num )
	{
		// The value is truncated to int before it is turned into text.
		int value = (int)HeroUtil.GetHeroCannonSkillValue( hero_id , level , rarity , evo_num );
		SetCannonSkill( value );
	}
	private void SetCannonSkill( int value )
	{
		if( m_ship_skill_1 != null )
		{
			m_ship_skill_1.text = HeroUtil.GetHeroCannonSkillText( value , 0 );
		}
	}
	// 大砲クールタイム
	private void SetCannonInterval( int hero_id , int level , int rarity , int evo_num  )
	{
		// Same truncation as the skill value, passed on to the text form.
		int value = (int)HeroUtil.GetHeroCannonIntervalValue( hero_id , level , rarity , evo_num );
		SetCannonInterval( value );
	}
	private void SetCannonInterval( int value )
	{
		if( m_ship_skill_2 != null )
		{
			m_ship_skill_2.text = HeroUtil.GetHeroCannonIntervalText( value , 0 );
		}
	}

}
