/*
 * Plays the result popup shown after training or evolution. Before enabling the object, the caller
 * fills the texts and frame with SetDisplayWidgets and hands over the material icons with
 * SetMaterialIcons. OnEnable then restarts the tweens, starts the entrance animation and launches
 * MoveIcons. MoveIcons flies the icons to the target position, fires m_icon_moved_callback, plays
 * a jingle and starts the background effect. Update polls the animations: when the entrance ends
 * it fires m_effect_start_callback and wires the OK button, and when the exit ends it fires
 * m_finish_callback and deactivates the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ComposeResult : MonoBehaviour
{
	static private	readonly string RESULT_START_ANIMATION = "ComposeResultAnime";
	static private	readonly string RESULT_END_ANIMATION = "ComposeResultExit";
	static private	readonly string GOLD_FRAME_SPRITE = "compose_frame_02";
	static private	readonly string SILVER_FRAME_SPRITE = "compose_frame_01";

	public	enum	Type
	{
		Training,
		GreatTraining,
		Evolution,
	}

	public	void	SetDisplayWidgets(
		int hero_id,
		Type type,
		int raised_level,
		int raised_slot,
		int raised_maxlevel, 
		int raised_rarity 
	)
	{
		m_type		= type;
		m_hero_id	= hero_id;

		// All optional lines are hidden first, so only those with a positive amount reappear; a
		// raise of zero or less shows nothing.
		m_desc_1_txt.gameObject.SetActive( false );
		m_desc_2_txt.gameObject.SetActive( false );
		m_desc_3_txt.gameObject.SetActive( false );
		m_exp_multi_txt.gameObject.SetActive( false );

		// レベル上限解放.
		if( type == Type.Training || type == Type.GreatTraining )
		{
			// Training uses desc 1 and 2 for level and slot; evolution puts level cap, rarity and
			// slot on desc 1 to 3.
			if( 0 < raised_level )
			{
				m_desc_1_txt.gameObject.SetActive( true );
				m_desc_1_txt.text = string.Format(Localization.Get("COMPOSE_RAISED_LEVEL"), raised_level );
			}
			if( 0 < raised_slot )
			{
				m_desc_2_txt.gameObject.SetActive( true );
				m_desc_2_txt.text = string.Format(Localization.Get("COMPOSE_RAISED_SLOT"), raised_slot );
			}
		}
		// 進化.
		else if( type == Type.Evolution )
		{
			if( 0 < raised_maxlevel )
			{
				m_desc_1_txt.gameObject.SetActive( true );
				m_desc_1_txt.text = string.Format(Localization.Get("EVOLUTION_RAISED_LEVELCAP"), raised_maxlevel );
			}
			if( 0 < raised_rarity )
			{
				m_desc_2_txt.gameObject.SetActive( true );
				m_desc_2_txt.text = string.Format(Localization.Get("EVOLUTION_RAISED_RARITY"), raised_rarity );
			}
			if( 0 < raised_slot )
			{
				m_desc_3_txt.gameObject.SetActive( true );
				m_desc_3_txt.text = string.Format(Localization.Get("COMPOSE_RAISED_SLOT"), raised_slot );
			}
		}

		if( type == Type.Training )
		{
			m_result_txt.text = Localization.Get( "COMPOSE_SUCCESS" );
			m_frame.spriteName = SILVER_FRAME_SPRITE;
			m_great = false;
		}
		else if( type == Type.GreatTraining )
		{
			// Great training is the only type that shows the EXP multiplier line, formatted with
			// the GREAT_SUCCESS_COEFFICIENT define.
			m_frame.spriteName = GOLD_FRAME_SPRITE;
			m_exp_multi_txt.gameObject.SetActive( true );
			m_exp_multi_txt.text = string.Format( Localization.Get("COMPOSE_BIG_SUCCESS_AFFECT"), BaseDataManager.GetDefineData( DefineDataType.GREAT_SUCCESS_COEFFICIENT ) );
			m_result_txt.text = Localization.Get("COMPOSE_BIG_SUCCESS");
			m_great = true;
		}
		else if( type == Type.Evolution )
		{
			m_frame.spriteName = SILVER_FRAME_SPRITE;
			m_result_txt.text = Localization.Get("EVOLUTION_SUCCESS");
			// Evolution keeps the silver frame but sets m_great, so StartBGEffect still runs the
			// background particles.
			m_great = true;
		}
	}

	public	void	SetMaterialIcons( List<IconBase> icons, Vector3 target_pos )
	{
		// Only stored here; they are read in OnEnable, so this must be called before the object is
		// activated.
		m_material_icons = icons;
		m_base_icon_pos = target_pos;
	}

	void	Awake()
	{
		m_tweener = GetComponentsInChildren<UITweener>();

		// A pool of five move effects is made once; MoveIcons pairs icon i with pool entry i.
		m_eff_icons = new ComposeEffMoveIcon[5];
		for( int i=0; i<m_eff_icons.Length; ++i )
		{
			GameObject	obj = (GameObject)Instantiate( m_icon_effect_prefab );
			obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
			m_eff_icons[i] = obj.GetComponent<ComposeEffMoveIcon>();
			m_eff_icons[i].gameObject.SetActive(false);
		}

		m_flash.gameObject.SetActive(false);
		m_evolution_effect.SetActive( false );
	}


	/************************************************************/
	/*!
	 *  表示開始時に呼ばれる
	 *
	 *  @param  none
	 *  @retval none
	 */
	/************************************************************/
	void	OnEnable()
	{
		ResetTween( m_tweener );
		StartCoroutine( MoveIcons( m_material_icons, m_base_icon_pos ) );

		foreach( ParticleSystem part in m_particle )
		{
			part.enableEmission = false;
		}

		m_bg_effect.SetActive( false );

		// Rewinds the entrance animation so it replays from the start each time the popup is
		// shown.
		m_animation[RESULT_START_ANIMATION].time = 0;
		m_animation[RESULT_START_ANIMATION].speed = 1;
		m_animation.Play( RESULT_START_ANIMATION );
		m_start_playing = true;
		m_exit_playing = false;
	}

	void	Update()
	{
		if (m_start_playing && !m_animation.IsPlaying(RESULT_START_ANIMATION))
		{
			if (m_effect_start_callback != null)
			{
				m_effect_start_callback();
			}
			m_start_playing = false;
			// OK is wired up only here, after the entrance animation has stopped; OnClickOk
			// removes it again.
			m_ok_listener.onClick = OnClickOk;
		}

		if( m_exit_playing == true && m_animation.IsPlaying( RESULT_END_ANIMATION ) == false )
		{
			if( m_finish_callback != null )
			{
				m_finish_callback();
			}
			m_exit_playing = false;
			// Deactivating ends this showing; re-enabling runs OnEnable and the whole sequence
			// again.
			gameObject.SetActive( false );
		}
	}

	IEnumerator		StartBGEffect()
	{
		if( m_great )
		{
			// 時間差で演出を行う.
			for( int i=0; i<3; ++i )
			{
				yield return null;
			}
			// Three frames are skipped before this point, so the great effect starts slightly
			// after the jingle that MoveIcons played.
			m_bg_effect.SetActive( true );
			foreach( ParticleSystem part in m_particle )
			{
				part.gameObject.SetActive( true );
				part.Play();
				part.enableEmission = true;
			}

			// Fades the background effect from alpha 0 to 1 over 0.5 seconds; the sound follows
			// after the same delay.
			TweenAlpha ta = TweenAlpha.Begin( m_bg_effect, 500*0.001f, 1 );
			ta.value = 0;
			ta.SetStartToCurrentValue();

			yield return new WaitForSeconds( 500*0.001f );
			SeManager.PlaySE( "SIM_14" );
		}

		yield return new WaitForSeconds( 200*0.001f );

		// The hero's level-up voice plays 0.2 seconds after the background effect, or 0.2 seconds
		// after the start when m_great is false.
		HeroUtil.PlayHeroVoice(m_hero_id, HERO_VOICE_ID.RESULT_LV_UP);
	}


	IEnumerator		MoveIcons( List<IconBase> icons, Vector3 dest_pos )
	{
		if( icons.Count > 0 )
		{
			// Without a parent, the icons are not moved; the moved callback still fires, but the
			// jingle and background effect are skipped.
			if( this == null || transform == null || transform.parent == null )
			{
				if( m_icon_moved_callback != null )
				{
					m_icon_moved_callback();
				}
				yield break;
			}

			for( int i = 0; i < icons.Count; ++i )
			{
				IconBase	icon = icons[i];
				icon.transform.parent = transform.parent;
				m_eff_icons[i].Set( icon, icon.transform.position, dest_pos );
			}

			for( int i = 0; i < icons.Count; ++i )
			{
				m_eff_icons[i].gameObject.SetActive( true );
				SeManager.PlaySE( "SIM_16" );
				// Effects launch one at a time, m_icon_interval apart; with the default 0.15 s,
				// five icons take 0.75 s to launch.
				yield return new WaitForSeconds( m_icon_interval );
			}

			// 最後のアイコンが戻って来るまで待機する
			int count = icons.Count;
			if (count > 5)
			{
				count = 5;
			}
			// Waits on the last used effect, clamped to the five-entry pool; three icons, for
			// example, wait on entry 2.
			ComposeEffMoveIcon	eff = m_eff_icons[count - 1];
			while (!eff.IsFinished)
			{
				yield return	null;
			}

			// リセット.
			foreach( ComposeEffMoveIcon eff_icon in m_eff_icons )
			{
				// Each pooled effect is reset and hidden, so the next showing starts from an idle
				// pool.
				eff_icon.Initialize();
				eff_icon.gameObject.SetActive( false );
			}
		}

		if( m_icon_moved_callback != null )
		{
			m_icon_moved_callback();
		}

		SeManager.PlayJingle( "ME_01", false );
		StartCoroutine( StartBGEffect() );
	}

	
	void	OnClickOk( GameObject obj )
	{
		if( m_button_callback != null )
		{
			m_button_callback();
		}

		// The exit animation is rewound before playing so it restarts from its beginning.
		m_animation[RESULT_END_ANIMATION].normalizedTime = 0;
		m_animation[RESULT_END_ANIMATION].speed = 1;
		m_animation.Play( RESULT_END_ANIMATION );
		// Lets Update detect when the exit animation stops; the listener is then cleared so
		// further taps cannot restart the exit.
		m_exit_playing = true;

		// 無効化.
		m_ok_listener.onClick = null;

		foreach( ParticleSystem part in m_particle )
		{
			part.enableEmission = false;
		}
	}

	// Tween.
	public void	ResetTween( UITweener[] tweens )
	{
		foreach( UITweener tween in tweens )
		{
			// Each tween restarts from its beginning, and its finish handlers are replaced by one
			// that deactivates the tween's object. Clearing first keeps handlers from piling up
			// across showings.
			tween.ResetToBeginning();
			tween.PlayForward();
			tween.ignoreTimeScale = true;
			tween.onFinished.Clear();
			tween.onFinished.Add( new EventDelegate( delegate() { tween.gameObject.SetActive( false ); }));
		}
	}

	public	void	FlashBasePlate()
	{
		// The flash tweens hide the flash again when they finish; for evolution, the evolution
		// animation is also rewound and played.
		m_flash.gameObject.SetActive( true );
		ResetTween( m_flash.GetComponents<UITweener>() );

		// 進化成功時
		if( m_type == Type.Evolution )
		{
			m_evolution_effect.SetActive( true );
			m_evolution_anime[m_evolution_anime.clip.name].time = 0;
			m_evolution_anime.Play();
		}

		SeManager.PlaySE( "BTL_27_b" );
	}


	/// <summary>
	/// Set by the caller; each is invoked only when non-null.
	/// </summary>
	public	System.Action	m_finish_callback;
	public	System.Action	m_button_callback;
	public	System.Action	m_effect_start_callback;
	public	System.Action	m_icon_moved_callback;

	[SerializeField] private	float				m_icon_interval = 0.15f;

	[SerializeField]			Animation			m_animation			= null;
	[SerializeField] public		UIEventListener		m_ok_listener = null;
	[SerializeField]			UIButton			m_ok_button = null;

	[SerializeField] private	UILabel				m_result_txt = null;
	[SerializeField] private	UISprite			m_frame = null;
	[SerializeField] private	GameObject			m_great_effect = null;
	[SerializeField] private	GameObject			m_bg_effect	= null;
	[SerializeField] private	UILabel				m_desc_1_txt	= null;
	[SerializeField] private	UILabel				m_desc_2_txt	= null;
	[SerializeField] private	UILabel				m_desc_3_txt	= null;
	[SerializeField] private	UILabel				m_exp_multi_txt	= null;
	[SerializeField]			 GameObject			m_icon_effect_prefab	= null;
	[SerializeField]			 GameObject			m_flash					= null;
	[SerializeField]			 ParticleSystem[]	m_particle				= null;
	[SerializeField]			 GameObject			m_evolution_effect		= null;
	[SerializeField]			 Animation			m_evolution_anime		= null;

	Animation						m_anim		= null;
	bool							m_start_playing = false;
	bool							m_exit_playing = false;
	bool							m_great = false;
	Type							m_type	= 0;
	UITweener[]						m_tweener;
	ComposeEffMoveIcon[]			m_eff_icons = null;
	List<IconBase>					m_material_icons = null;
	Vector3							m_base_icon_pos = new Vector3();
	int								m_hero_id		= 0;
}
