/*
 * Plays the hero-acquired presentation: a portrait, the hero's name, a type plate, one star per
 * rarity and an optional new badge. Create builds the prefab and calls Begin, which resets the
 * view, loads the portrait and installs a step in m_proc. Update runs that step until loading
 * ends, after which _Begin lays out the stars and starts the Direction coroutine. Once playback
 * ends, a tap on the full-screen collider raises eventEnd and fades the view out; the fade-out
 * handler destroys the stars and hides the root. The loaded texture file is unloaded on the next
 * Load or on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroGetDirection : MonoBehaviour 
{
	public Action eventEnd;

	[SerializeField]
	private Transform root;
	[SerializeField]
	private GameObject newIcon;
	[SerializeField]
	private GameObject starOriginalIcon;
	[SerializeField]
	private UITexture charaTexture;
	[SerializeField]
	private UIGrid starGrid;
	[SerializeField]
	private UILabel charaNameLabel;
	[SerializeField]
	private UISprite typeIcon;
	[SerializeField]
	private UISprite typeBg;

	private string tex_path;
	private bool is_loading = false;
	private UITweener[] m_tweens;
	private List<GameObject> m_stars = new List<GameObject>();
	private BoxCollider m_tap_collider;
	private UIComponentFader m_fader;

	private bool m_is_new = false;

	private Procedure m_proc = new Procedure();

	public bool IsPlaying { get; private set; }
	public bool IsLoading{ get { return is_loading; } }

	void Awake()
	{
		// タップを受ける
		m_tap_collider = gameObject.AddComponent<BoxCollider>();
		// Sized to 1.5 times the screen so taps anywhere land on it; it stays disabled until
		// Begin.
		m_tap_collider.size = new Vector3( Screen.width*1.5f, Screen.height*1.5f, 0 );
		m_tap_collider.enabled = false;

		// Collected once, including inactive children, so Init and Direction reuse the same
		// tweens.
		m_tweens = gameObject.GetComponentsInChildren<UITweener>( true );

		IsPlaying = false;

		// The fader is added here, not in Start, so Begin may be called before Start has run.
		m_fader = gameObject.AddComponent<UIComponentFader>();

		Init();
	}

	void OnDestroy()
	{
		if ( string.IsNullOrEmpty(tex_path) == false )
		{
			AssetBundleManager.UnloadFile(tex_path);
			tex_path = null;
		}
	}

	private void Init()
	{
		charaNameLabel.text = string.Empty;
		charaTexture.mainTexture = null;
		root.gameObject.SetActive( false );
		newIcon.SetActive( false );

		// Every tween and every child Animation clip is rewound to the start, so a replay begins
		// from the first frame.
		foreach ( var tween in m_tweens )
		{
			tween.ResetToBeginning();
		}

		Animation[] anims = gameObject.GetComponentsInChildren<Animation>( true );
		foreach( var anim in anims )
		{
			anim[anim.clip.name].time = 0;
			anim[anim.clip.name].normalizedTime = 0;
		}
	}

	public void Load( int hero_id )
	{
		// An inactive object loads nothing and keeps the old tex_path; Begin's step still
		// proceeds, because is_loading stays false.
		if ( !gameObject.activeSelf ) return;

		// The previous texture file is released before a new path replaces it.
		if ( string.IsNullOrEmpty(tex_path) == false )
		{
			AssetBundleManager.UnloadFile(tex_path);
		}

		SetTypeAndColor( hero_id );

		tex_path = HeroUtil.GetTexturePath( hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE );

		StartCoroutine( _Load( tex_path ) );
	}

	void SetTypeAndColor( int hero_id )
	{
		typeIcon.spriteName = HeroUtil.GetHeroTypeIconName( hero_id, HeroUtil.IsAwoken( hero_id ) );

		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[ hero_id ];

		// Colours other than the four listed keep the plain base name.
		string plate_name = "gacha_plate";
		switch ( (ColorTypeDef)hero_data.color )
		{
		case ColorTypeDef.BLUE: plate_name += "_b"; break;
		case ColorTypeDef.GREEN: plate_name += "_g"; break;
		case ColorTypeDef.RED: plate_name += "_r"; break;
		case ColorTypeDef.WHITE: plate_name += "_w"; break;
		}
		typeBg.spriteName = plate_name;
	}

	private IEnumerator _Load( string path )
	{
		// is_loading is set only when LoadFile returns true; the coroutine then waits on the
		// manager's global IsDone before reading the texture.
		if ( AssetBundleManager.LoadFile( path, false) )
		{
			is_loading = true;

			while ( AssetBundleManager.IsDone == false )
			{
				yield return null;
			}

			is_loading = false;
		}

		Texture tex = ResourceLoader.Load( path ) as Texture;

		charaTexture.mainTexture = tex;
	}

	public void Begin( int hero_id, int rare, bool is_new )
	{
		// Restores full opacity after an earlier End has faded the view out.
		m_fader.SetAlpha(1);

		m_tap_collider.enabled = true;

		IsPlaying = true;

		m_is_new = is_new;

		Init();

		Load( hero_id );

		// Runs from Update until loading ends, then starts the sequence once and clears itself;
		// hero_id and rare are captured by the lambda.
		m_proc.FuncExec = ()=>
		{
			if(is_loading)return;

			_Begin( hero_id, rare );
			m_proc.Func = null;
		};
	}

	public void End()
	{
		m_fader.StartFade(UIComponentFader.DIRECTION.OUT, 0.2f);
		m_fader.eventFadeEnd += m_fader_eventFadeEnd;
	}

	void m_fader_eventFadeEnd (UIComponentFader.DIRECTION obj)
	{
		// Fade-in ends are ignored, and the handler removes itself so one End runs the cleanup
		// only once.
		if(obj != UIComponentFader.DIRECTION.OUT)return;

		m_fader.eventFadeEnd -= m_fader_eventFadeEnd;

		m_tap_collider.enabled = false;

		foreach ( var star in m_stars )
		{
			starGrid.RemoveChild( star.transform );
			UnityEngine.Object.Destroy( star.gameObject );
		}
		m_stars.Clear();

		root.gameObject.SetActive( false );
	}

	void _Begin( int hero_id, int rare )
	{
		HeroUtil.PlayHeroVoice( hero_id, HERO_VOICE_ID.NEW_COMMER );

		root.gameObject.SetActive( true );

		for ( int i = 0; i < rare; ++i )
		{
			// Stars are made active so starGrid.Reposition lays them out, then hidden so Direction
			// can reveal them one by one.
			var star = (GameObject)UnityEngine.Object.Instantiate( starOriginalIcon );
			star.SetActive( true );
			starGrid.AddChild( star.transform );
			m_stars.Add( star );
		}
		starGrid.Reposition();
		foreach ( var star in m_stars )
		{
			star.gameObject.SetActive( false );
		}

		charaNameLabel.text = HeroUtil.GetName( hero_id );

		StartCoroutine( Direction() );
	}

	IEnumerator Direction()
	{
		foreach( var item in m_tweens )
		{
			item.PlayForward();
		}

		// IsPlaying clears after 0.8 + 0.13 per star + 0.2 if new + 0.4 seconds; for example, 5
		// stars with the new badge take 2.05 s.
		yield return new WaitForSeconds( 0.8f );

		foreach ( var star in m_stars )
		{
			SeManager.PlaySE( "BTL_34", 0.5f );
			star.gameObject.SetActive( true );
			yield return new WaitForSeconds( 0.13f );
		}

		if ( m_is_new )
		{
			yield return new WaitForSeconds( 0.2f );

			SeManager.PlaySE( "SIM_19" );

			newIcon.SetActive( true );
		}

		yield return new WaitForSeconds( 0.4f );

		IsPlaying = false;
	}

	void OnClick()
	{
		// Taps are ignored while fading, loading or playing, so the view closes only after the
		// full sequence has played.
		if ( m_fader.IsFading ) return;

		if ( IsLoading || IsPlaying ) return;

		if ( eventEnd != null )
		{
			eventEnd();
		}

		End();
	}

	void Update()
	{
		m_proc.Execute();
	}

	public static HeroGetDirection Create( UIAnchor.Side side )
	{
		GameObject prefab = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Common/hero_get_direction.prefab", PANEL_TYPE.UI_DRAMA, side );

		if ( side == UIAnchor.Side.Right )
		{
			// The right-anchored instance is shifted 320 units to the left.
			prefab.transform.localPosition += ( Vector3.right * -320f );
		}

		return prefab.GetComponent<HeroGetDirection>();
	}

	public static HeroGetDirection Create( int hero_id, int rare, bool is_new, UIAnchor.Side side )
	{
		HeroGetDirection instance = Create( side );

		instance.Begin( hero_id, rare, is_new );

		return instance;
	}
}
