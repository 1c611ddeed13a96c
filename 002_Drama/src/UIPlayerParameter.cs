/*
 * Shows the player's name, level and experience gauge, leader hero picture and type icon, stamina,
 * gold, food and gem counts. Each frame Update compares cached values with UserDataManager and
 * calls a Set method only where they differ. Each Set method plays a GaugeAnimation from the
 * cached value to the new one and then stores the new value in the cache. The leader picture loads
 * through an enumerator that Update advances once per frame. Its bundle path is kept so it can be
 * unloaded on Close, on destroy or when the leader changes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UIPlayerParameter : SingletonBase<UIPlayerParameter>
{
	[SerializeField] private	UILabel			m_pl_name;
	[SerializeField] private	UILabel			m_level_value;
	[SerializeField] private	UISprite		m_exp_gauge;
	[SerializeField] private	UITexture		m_leader_tex;					// мҠ№м„  н…ҚмҠӨнҠё
	[SerializeField]			UISprite m_leader_type_icon;					//мҠ№м„  м Ғм„ұмқҳ мҙҲмҶҢнҳ•(мӣҗнҳ•) м•„мқҙмҪҳ
	[SerializeField] private	LeaderSetButton m_leader_button;				// лҰ¬лҚ”м„  ліҖкІҪ лІ„нҠј
	[SerializeField] private	GameObject		m_stamina_obj;
	[SerializeField] private	UISprite		m_stamina_gauge;
	[SerializeField] private	UILabel			m_stamina_max;
	[SerializeField] private	UILabel			m_stamina_now;
	[SerializeField] private	UIButton		m_stamina_button;				//гѓҳгғ«гғ—гғўгғјгғҖгғ«й·№гҒ«йЈӣгҒ¶гҒҹгӮҒгҒ®гғңгӮҝгғіпјҲжңүж–ҷжқҫжҮүеһӢгҒ®гҒҝпјү
	[SerializeField] private	GameObject		m_stamina_sub_obj;
	[SerializeField] private	UILabel			m_stamina_remain;
	[SerializeField] private	GameObject		m_gold_obj;
	[SerializeField] private	UISprite		m_gold_gauge;
	[SerializeField] private	UILabel			m_gold_max;
	[SerializeField] private	UILabel			m_gold_now;
	[SerializeField] private	UIEventListener	m_gold_button;
	[SerializeField] private	Transform		m_gold_eff_pos;
	[SerializeField] private	GameObject		m_food_obj;
	[SerializeField] private	UISprite		m_food_gauge;
	[SerializeField] private	UILabel			m_food_max;
	[SerializeField] private	UILabel			m_food_now;
	[SerializeField] private	UIEventListener	m_food_button;
	[SerializeField] private	Transform		m_food_eff_pos;
	[SerializeField] private	GameObject		m_gem_obj;
	[SerializeField] private	UILabel			m_gem_now;
	[SerializeField] private	UIButton		m_gem_button;					//гӮёгӮ§гғ й§җе ҙгҒ«йЈӣгҒ¶гӮ„гҒӨ
	[SerializeField] private	GameObject		m_resource_eff_prefab;

	/// <summary>
	/// Cached values last shown. Update compares them with UserDataManager, and each Set method
	/// overwrites them after starting its animation.
	/// </summary>
	private int m_level			= 0;
	private int	m_exp			= 0;
	private int m_stamina		= 0;
	private int m_before_stamina_max = 0;
	private int m_gold			= 0;
	private int m_before_gold_max	= 0;
	private int m_food			= 0;
	private int m_before_food_max	= 0;
	private int m_gem			= 0;

	/// <summary>
	/// Each is added by AddComponent on the first call to its Set method, so each gauge object gets
	/// one GaugeAnimation.
	/// </summary>
	private GaugeAnimation m_stamina_anim = null;
	private GaugeAnimation m_gold_anim = null;
	private GaugeAnimation m_food_anim = null;
	private GaugeAnimation m_gem_anim = null;
	
	/// <summary>
	/// Non-null while the leader texture is still loading.
	/// </summary>
	private IEnumerator<Texture2D> m_pict_loader = null;
	/// <summary>
	/// Bundle path of the leader picture now loaded; empty means there is nothing to unload.
	/// </summary>
	private string m_crnt_pict_path = string.Empty;

	private SelectTabMenu m_select_tab_menu = null;


	public UIButton GemButton
	{
		get { return m_gem_button; }
	}


	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake ();
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy ();
	}

	/// <summary>
	/// Instantiates the panel prefab under the centre anchor of the main UI panel, with unit scale
	/// and zero offset. It is returned inactive, so it stays hidden until Open.
	/// </summary>
	public static GameObject Instantiate()
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Common/common_pl_parameter.prefab";

		UnityEngine.Object go = (GameObject)ResourceLoader.Load ( path );
		GameObject prefab = (GameObject)UnityEngine.Object.Instantiate( go );
	
		Transform parent = UIManager.GetAnchorTransform( PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center );
		prefab.transform.parent = parent;
		prefab.transform.localScale = Vector3.one;
		prefab.transform.localPosition = Vector3.zero;

		prefab.SetActive(false);

		return prefab;
	}

	private void Update()
	{
		if( m_level != UserDataManager.Param.level || m_exp != UserDataManager.Param.exp )
		{
			SetLevel();
		}

		if( m_stamina != UserDataManager.Param.stamina || m_before_stamina_max != UserDataManager.Param.stamina_max )
		{
			SetStamina();
		}

		//гӮ№гӮҝгғҹгғҠгҒҢж®ӢгӮҠеӣһж•°0гҒ®жҸҸз”»жӣҙж–°
		SetStaminaRemain();

		if( m_gold != UserDataManager.Param.gold || m_before_gold_max != UserDataManager.Param.gold_max )
		{
			SetGold();
		}
		
		if( m_food != UserDataManager.Param.food || m_before_food_max != UserDataManager.Param.food_max )
		{
			SetFood();
		}

		if( m_gem != UserDataManager.Cp.cp_total )
		{
			SetGem();
		}

		// MoveNext returning false means loading has finished and Current holds the texture.
		// Clearing the loader makes this run once, and the picture then fades from alpha 0 to 1
		// over 0.2 seconds.
		if( m_leader_tex != null && m_pict_loader != null && m_pict_loader.MoveNext() == false)
		{			
			m_leader_tex.mainTexture = m_pict_loader.Current;
			m_pict_loader = null;
			m_leader_tex.alpha = 0f;
			TweenAlpha tween = TweenAlpha.Begin(m_leader_tex.gameObject, 0.2f, 1f);
			tween.SetStartToCurrentValue();
		}
	}

	void OnDestroy()
	{
		if (!string.IsNullOrEmpty(m_crnt_pict_path))
			AssetBundleData.Unload(m_crnt_pict_path, true);
	}

	/// <summary>
	/// Any scene name not listed, null included, falls to default and closes the panel.
	/// </summary>
	public static void SetActivePlayerParameter(string scene_name)
	{
		switch (scene_name)
		{
			    case "sim":
                    case "map":
                case "event_map":
				case "expedition_map":
				case "travel_map": //гғҲгғ©гғҷгғ«гӮІгғјгғҲ гӮӯгғЈгғігғҡгғјгғіghж©ҹиғҪиҝҪеҠ жҷӮгҒ«иҝҪеҠ 
				case "hard_map":	//гғҸгғјгғүгғўгғјгғүзҙ жқҗеҸ–еҫ—иҝ·е®®ж©ҹиғҪиҝҪеҠ жҷӮгҒ«иҝҪеҠ 
				{
					SingletonBase<UIPlayerParameter>.Instance.Open();
					break;
				}
				default:
				{
					SingletonBase<UIPlayerParameter>.Instance.Close();
					break;
				}
		}
	}

	public static void SetActive( bool active )
	{
		if( active )
			SingletonBase<UIPlayerParameter>.Instance.Open();
		else
			SingletonBase<UIPlayerParameter>.Instance.Close();
	}

	/// <summary>
	/// Activates the object before Setup, then refreshes every value and enables the stamina and
	/// gem buttons.
	/// </summary>
	public void Open()
	{
		gameObject.SetActive(true);

		Setup();
		SetButtonEnabled( true );
	}

	public void Close()
	{
		gameObject.SetActive(false);

		// Clearing the path after unloading lets the next SetLeader load the picture again even
		// when the leader is the same.
		if (!string.IsNullOrEmpty(m_crnt_pict_path))
		{
			AssetBundleData.Unload(m_crnt_pict_path, true);
			m_crnt_pict_path = string.Empty;
		}
	}

	public void Setup()
	{
		SetName();

		SetLevel();
		SetLeader();
		SetStamina();
		SetGold();
		SetFood();
		SetGem();
    }


	public void SetName()
	{
		m_pl_name.text = UserDataManager.Param.name;
	}

	public void SetLevel()
	{
		//гғ¬гғҷгғ« иЎЁзӨәеҪўејҸгӮ’еӨүжӣҙ
		m_level_value.text = string.Format( Localization.Get("COMMON_PLAYER_PARAM_LEVEL"), UserDataManager.Param.level );
		m_level	= UserDataManager.Param.level;

		SvUserLevelData data		= BaseDataManager.GetSvUserLevelData( m_level );
		SvUserLevelData next_data	= BaseDataManager.GetSvUserLevelData( m_level+1 );

		// The gauge stays full when either level row is missing. Example: req_exp 100 for this
		// level and 250 for the next, with exp 160, gives (160-100)/150 = 0.4. m_exp is refreshed
		// only when both rows exist.
		float current_per = 1f;

		if( data != null && next_data != null )
		{
			int level_range = next_data.req_exp - data.req_exp;

			m_exp = UserDataManager.Param.exp;

			int current_exp = m_exp - data.req_exp;

			current_per = (float)current_exp / (float)level_range;
		}

		m_exp_gauge.fillAmount = current_per;
	}
	public void SetLeader()
	{
		SvUserHeroData 	leader_data	= null;
		ClHeroData		cl_data		= null;
		ClUnitTypeData	cl_unit		= null;

		// Takes the first hero with is_leader 1 in the order Heroes.Values yields them. With no
		// leader, the picture and icon are left as they are.
		foreach (SvUserHeroData hero in UserDataManager.Heroes.Values)
		{
			if (hero.is_leader == 1)
			{		
				leader_data = hero;
				break;
			}
		}

		if (leader_data != null)
		{
			string path = HeroUtil.GetTexturePath(leader_data.hero_id, CharacterData.CHARA_TEX_SIZE.S_SIZE);

			// The bundle is reloaded only when the path differs from the one already loaded, and
			// the old bundle is unloaded first.
			if ( path != m_crnt_pict_path )
			{
				if (!string.IsNullOrEmpty( m_crnt_pict_path ))
				{
					AssetBundleData.Unload(m_crnt_pict_path, true);
				}

				m_leader_tex.mainTexture = null;
				m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>(path, true);

				m_crnt_pict_path = path;
			}

			/*иҰҡйҶ’е…өгӮўгӮӨгӮігғіиЁӯе®ҡ*/
			cl_data		= DataTableManager.GetData<ClHeroData>( leader_data.hero_id );
			cl_unit		= DataTableManager.GetData<ClUnitTypeData>( cl_data.unit_type );

			//cl_unitгҒҢnullгҒӘгӮүгӮўгӮӨгӮігғігҒӘгҒ—гҒ§иЎЁзӨәгҒҷгӮӢ
			m_leader_type_icon.gameObject.SetActive( (cl_unit != null) );
			if ( cl_unit != null )
			{
				m_leader_type_icon.spriteName = HeroUtil.GetHeroTypeIconName( leader_data.hero_id, HeroUtil.IsAwoken(cl_data.key.id) );
			}
		}

		// Reassigned on every call, so the leader-change button always runs SetLeader again.
		m_leader_button.mCompSetLeaderDelegate = () =>
		{
			SetLeader();
		};
	}

	public void SetStamina()
	{
		m_stamina_max.text = FormatMax( UserDataManager.Param.stamina_max );

		if( m_stamina_anim == null )
		{
			m_stamina_anim		= m_stamina_obj.AddComponent<GaugeAnimation>();
			m_stamina_anim.Set( m_stamina_gauge, m_stamina_now, 0f );
			
			// Only the stamina gauge sets m_max_over.
			m_stamina_anim.m_max_over = true;

			SetAnimFormat( m_stamina_anim );
		}

		// The cache starts at 0, so on the first call the animation starts from 0.
		m_stamina_anim.Play( m_stamina, UserDataManager.Param.stamina, UserDataManager.Param.stamina_max );

		m_stamina			= UserDataManager.Param.stamina;
		m_before_stamina_max	= UserDataManager.Param.stamina_max;
	}

	public void SetStaminaRemain()
	{
		string str = StaminaManager.s_stamina_remain_text;
	
		// The sub-object is hidden only when the remaining text is empty.
		m_stamina_sub_obj.SetActive( str != string.Empty );
		m_stamina_remain.text = str;
	}

	public void SetGold()
	{
		m_gold_max.text = FormatMax( UserDataManager.Param.gold_max );

		if( m_gold_anim == null )
		{
			m_gold_anim = m_gold_obj.AddComponent<GaugeAnimation>();
			m_gold_anim.Set( m_gold_gauge, m_gold_now, 0f );

			SetAnimFormat( m_gold_anim );
		}

		// When the gold shown before is above the max, no animation plays, but the cache is still
		// updated, so the next change animates from the new value.
		if( m_gold <= UserDataManager.Param.gold_max )
		{
			m_gold_anim.Play( m_gold, UserDataManager.Param.gold, UserDataManager.Param.gold_max );
		}
		m_gold		= UserDataManager.Param.gold;
		m_before_gold_max = UserDataManager.Param.gold_max;
	}

	public void SetFood()
	{
		m_food_max.text = FormatMax( UserDataManager.Param.food_max );

		if( m_food_anim == null )
		{
			m_food_anim = m_food_obj.AddComponent<GaugeAnimation>();
			m_food_anim.Set ( m_food_gauge, m_food_now, 0f );

			SetAnimFormat( m_food_anim );
		}
		if( m_food <= UserDataManager.Param.food_max )
		{
			m_food_anim.Play( m_food, UserDataManager.Param.food, UserDataManager.Param.food_max );
		}

		m_food		= UserDataManager.Param.food;
		m_before_food_max = UserDataManager.Param.food_max;
	}

	public void SetGem()
	{
		if( m_gem_anim == null )
		{
			m_gem_anim = m_gem_obj.AddComponent<GaugeAnimation>();
			// No gauge sprite is passed for gems, so only the label animates.
			m_gem_anim.Set ( null, m_gem_now, 0f );
			
			SetAnimFormat( m_gem_anim );
		}
		
		// Gems have no max in the data; 9999999 is passed as the max.
		m_gem_anim.Play( m_gem, UserDataManager.Cp.cp_total, 9999999 );
		m_gem = UserDataManager.Cp.cp_total;
	}

	private void SetAnimFormat( GaugeAnimation anim )
	{
		// "{0:#,0}" groups thousands, so 1234567 shows as 1,234,567.
		anim.SetFormat( "{0:#,0}", "{0}" );
	}

	/// <summary>
	/// Puts the grouped value into the localized max template.
	/// </summary>
	private string FormatMax( int value )
	{
		string text = Localization.Get("COMMON_PLAYER_PARAM_MAX");
		return string.Format( text, FormatText(value) );
	}

	private string FormatText( int value )
	{
		return string.Format( "{0:#,0}", value );
	}


	/// <summary>
	/// resource_type 1 places the effect at the gold position and 2 at the food position. Any other
	/// value creates nothing.
	/// </summary>
	public void	PlayResourceEffect( int resource_type )
	{
		Transform	parent_trans = null;

		if( resource_type == 1 )
		{
			parent_trans = m_gold_eff_pos;
		}
		else if( resource_type == 2 )
		{
			parent_trans = m_food_eff_pos;
		}
		
		if( parent_trans != null )
		{
			GameObject effect = Instantiate( m_resource_eff_prefab ) as GameObject;
			effect.transform.parent = parent_trans;
			effect.transform.localPosition = Vector3.zero;
			effect.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Only the stamina and gem buttons are toggled.
	/// </summary>
	public void	SetButtonEnabled( bool active )
	{
		m_stamina_button.isEnabled	= active;
		m_gem_button.isEnabled		= active;
	}
}
