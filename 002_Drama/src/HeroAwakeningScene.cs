/*
 * Plays the awakening sequence for the hero whose personal id is held in
 * s_target_hero_personal_id, then shows a summary dialog and fades out. Create builds the object
 * from its prefab path and calls Begin, which starts the Load coroutine. Load resolves the hero
 * id, loads the before and after textures, hooks an animation event to reveal a hidden dialog,
 * builds that dialog and starts the presentation. Closing the dialog fades the object, runs the
 * close callback, clears the static id and replacement character, and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HeroAwakeningScene : MonoBehaviour {
	/// <summary>
	/// Set before Create; zero means nothing is pending, as IsValid shows, and it is reset to zero
	/// after the fade-out.
	/// </summary>
	public static int s_target_hero_personal_id = 0;

	private Action eventClosed;

	[SerializeField] private UITexture[] before;
	[SerializeField] private UITexture[] after;
	[SerializeField] private Animation m_animation;
	[SerializeField] private Transform		m_direction_root;
	[SerializeField] private float			dialogAppearTime	= 2.5f;

	private HeroPersonalData m_personal_data = null;
	private int m_hero_id = 0;
	private string m_tex_before_path = null;
	private string m_tex_after_path = null;
	private DialogBase m_dialog = null;

	public static bool IsValid		{ get { return s_target_hero_personal_id != 0; } }

	void Awake() {
		m_hero_id	= 0;
		// Stays hidden until Load finishes and StartDirection enables it.
		m_direction_root.gameObject.SetActive( false );
	}

	void OnDestroy		()
	{
		AssetBundleManager.UnloadFile( new string[]{ m_tex_after_path, m_tex_before_path } );
	}

	public	void	Begin		( Action eventClosed )
	{
		this.eventClosed	= eventClosed;
		StartCoroutine( Load() );
	}

	IEnumerator Load() {
		m_personal_data = BaseDataManager.GetHeroPersonalData( s_target_hero_personal_id );

		// The hero id comes from the entering hero if there is one, else from the first owned hero
		// with the target personal id, else from the first hero in the personal data.
		if( SingletonBase<DramaDataManager>.Instance.EnteringHero != null ) {
			m_hero_id = SingletonBase<DramaDataManager>.Instance.EnteringHero.hero_id;
		} else {
			foreach( SvUserHeroData svd in UserDataManager.Heroes.Values ) {
				if( svd.personal_id == s_target_hero_personal_id ) {
					m_hero_id = svd.hero_id;
					break;
				}
			}
		}

		if( m_hero_id == 0 ) {
			m_hero_id = m_personal_data.m_heroes[0].id;
		}
		
		ClHeroData clHeroData = DataTableManager.GetData<ClHeroData>( m_hero_id );
		m_tex_before_path = HeroUtil.GetTexturePath( clHeroData.character_id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Normal );
		m_tex_after_path = HeroUtil.GetTexturePath( clHeroData.character_id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Awakening );

		// Waits only when LoadFile returns true; otherwise the textures are read at once.
		bool returnVal = AssetBundleManager.LoadFile( new string[]{m_tex_before_path, m_tex_after_path}, false );
	
		if( returnVal ) {
			while( !AssetBundleManager.IsDone ) {
				yield return null;
			}
		}

		foreach( UITexture go in before ) {
			go.mainTexture = ( Texture2D )ResourceLoader.Load( m_tex_before_path );
		}

		foreach( UITexture go in after ) {
			go.mainTexture = ( Texture2D )ResourceLoader.Load( m_tex_after_path );
		}

		// The event fires at dialogAppearTime into the clip, and OpenDialog is hooked to the added
		// receiver's onAnimationEvent.
		AnimationEvent ae	= new AnimationEvent();
		ae.functionName = "OnEvent";
		ae.stringParameter = string.Empty;
		ae.time = dialogAppearTime;
		
		m_animation.clip.AddEvent( ae );

		//AnimationEventReciever - メソッドで呼び出す
		AnimationEventReciever aer = m_animation.gameObject.AddComponent<AnimationEventReciever>();
		aer.onAnimationEvent += new Action<string>( OpenDialog );

		// The dialog is built now but parked far off-screen, so OpenDialog only has to move it
		// back and open it.
		CreateDialog();
		StartDirection();
	}

	private void StartDirection() {
		m_direction_root.gameObject.SetActive( true );
		StartCoroutine( PlaySound() );

	}

	private IEnumerator PlaySound() {
		SeManager.PlayJingle( "ME_05", false );
		yield return new WaitForSeconds( 0.1f );
		SeManager.PlaySE( "SIM_17" );
	}

	private void CreateDialog() {
		// The text starts with the localized who-line. Each distinct unit type among the hero's
		// forms then adds a type line and one line per skill with awaken == 1, so two forms
		// sharing a unit type yield one type line.
		string name = DataTableManager.GetText( m_personal_data.m_personal_data.name_text_id );

		string str = string.Format( Localization.Get( "AWAKENING_WHO" ), name );

		List<int> list = new List<int>();
		foreach( SvHeroData svData in m_personal_data.m_heroes ) {
			ClHeroData clData = DataTableManager.GetData<ClHeroData>( svData.id );
			SvHeroData baseData = BaseDataManager.GetBaseData().heroList[svData.id];
			if( list.Contains( clData.unit_type ) ) {
				continue;
			}
			list.Add( clData.unit_type );

			ClUnitTypeData utData = DataTableManager.GetData<ClUnitTypeData>( clData.unit_type );
			string color = IconTagDef.Get_24( utData.unit_type, ( ColorTypeDef )baseData.color, false );
			str += name + " " + string.Format( Localization.Get( "AWAKENING_TYPE" ), color );

			foreach( SkillOneData skey in baseData.skill_data ) {
				ClHeroSkillData cdata = DataTableManager.GetData<ClHeroSkillData>( skey.skill_id );
				if( skey.awaken != 1 ) {
					continue;
				}

				SvHeroSkillData sdata = BaseDataManager.GetBaseData().heroSkillList[skey.skill_id];
				str += string.Format( Localization.Get( "AWAKENING_GET_SKILL" ), sdata.name );
				str += "\n";
			}
		}

		// Removes the newline left after the last skill line.
		str = str.TrimEnd( '\n' );

		//ダイアログ表示
		UIDialogData uiDialog = new UIDialogData();
		uiDialog.dialog_type = DialogBase.Type.NoCancel;
		uiDialog.title = string.Empty;
		uiDialog.btn_txt_accept = Localization.Get( "AWAKENING_BUTTON" );
		uiDialog.context = str;
		uiDialog.alignment = NGUIText.Alignment.Left;

		DialogBase dialog = DialogMessage.Open( uiDialog, null, OnDialogClosed, false, UIAnchor.Side.Right, PANEL_TYPE.UI_DRAMA, false );
		dialog.m_window.VisibleWall = false;
		dialog.m_window.EnableWall = false;
		dialog.m_window.EnableCloseButton = false;
		//ウィンドウ自体非表示
		dialog.m_window.transform.localPosition = Vector3.up * 10000f;

		m_dialog = dialog;
	}

	private void OpenDialog( string param ) {
		//ウィンドウ表示
		m_dialog.m_window.transform.localPosition = Vector3.zero;
		m_dialog.Open();
	}

	private void OnDialogClosed( WindowResponse.Reply rep ) {
		// A 0.5 second fade-out runs first, and fader_eventFadeEnd completes the teardown.
		UIComponentFader fader = gameObject.AddComponent<UIComponentFader>();
		fader.StartFade( UIComponentFader.DIRECTION.OUT, 0.5f );
		fader.eventFadeEnd += fader_eventFadeEnd;
	}

	private void fader_eventFadeEnd( UIComponentFader.DIRECTION obj ) {
		if( eventClosed != null ) {
			eventClosed();
		}

		// Clearing the id makes IsValid return false afterwards.
		s_target_hero_personal_id = 0;
		SingletonBase<DramaDataManager>.Instance.SetReplaceChara( 0 );

		//		ゲームオブジェクト破棄
		UIManager.DestroyUIObject( gameObject );
	}

	public static void Create( Action eventClosed ) {
		GameObject go = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/hero_awakening.prefab", PANEL_TYPE.UI_DRAMA, UIAnchor.Side.Center, null );
		HeroAwakeningScene h = go.GetComponent<HeroAwakeningScene>();
		h.Begin( eventClosed );
	}
}
