/*
 * Hosts the crew settings screen as one full window that joins the hero part, crew part and
 * confirm dialog, and lets them reach one another through the static Instance. OpenWindow stores
 * the hero id, opens the window, sets up both parts and the dialog, and hides every other
 * FullWindow by setting its panel alpha to 0. The close button sets those alphas back to 1.
 * ResetWindow switches to another hero, and ResetCrews refreshes the dialog and both parts for the
 * current hero.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrewSettingWindow : FullWindowBase
{
	private static				CrewSettingWindow			instance;
	public static CrewSettingWindow Instance {
		get { return instance; }
	}
	
	[SerializeField] private	CrewSettingHeroPart			m_hero_part			= null;
	[SerializeField] private	CrewSettingCrewPart			m_crew_part			= null;
	
	[SerializeField] private	CrewSettingConfirmDialog	m_confirm_dialog	= null;
	public CrewSettingConfirmDialog Dialog {
		get { return m_confirm_dialog; }
	}
	public CrewSettingHeroPart			HeroPart			{ get { return m_hero_part; } }
	public CrewSettingCrewPart			CrewPart			{ get { return m_crew_part; } }
	
	private										List<FullWindow>		m_other_full_window		= null;
	
	public long SelectedUserHeroID {
		get { return m_selected_user_hero_id; }
		set { m_selected_user_hero_id = value; }
	}
	private			long					m_selected_user_hero_id	= 0;
	
	protected override void Awake()
	{
		base.Awake();
		
		// The first window becomes the shared Instance; any later one destroys its own object.
		if (instance == null) {
			instance				= this;
		}
		else {
			Destroy(gameObject);
		}
	}
	
	protected override void OnDestroy()
	{
		// The instance is cleared only when the window that holds it is destroyed.
		if (instance == this) {
			instance = null;
		}
		
		base.OnDestroy();
	}
	
	protected override void OnFullWindowCloseButton(GameObject go)
	{
		// Closing is refused while the hero preview is fading.
		if (m_hero_part.Preview.IsFading) {
			return;
		}
		
		// Relies on OpenWindow having filled m_other_full_window.
		foreach (FullWindow full_window in m_other_full_window) {
			UIPanel panel = full_window.GetComponent<UIPanel>();
			if (panel != null) panel.alpha = 1.0f;
		}
		base.OnFullWindowCloseButton(go);
	}
	
	protected override void OnClosed()
	{
		base.OnClosed();
		// The hero part releases its preview and hero menu before the full window is destroyed.
		m_hero_part.OnClosed();
		
		DestroyFullWindow();
	}
	
	public static CrewSettingWindow Create()
	{
		CrewSettingWindow window	= (CrewSettingWindow)CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Sim/crew_setting.prefab", PANEL_TYPE.UI_DIALOG);
		window.AndroidBackKeyDelegate		= delegate {
			// During the tutorial the back key opens the quit confirmation instead of closing;
			// otherwise it runs the close button's own click handler.
			if(TutorialManager.IsTutorial){
				ApplicationQuitConfirmDialog.Open();
				return;
			}
			
			window.m_full_window.m_close_button.onClick(window.m_full_window.m_close_button.gameObject);
		};
		return window;
	}
	
	public void OpenWindow(long user_hero_id, System.Action<long> closed = null)
	{
		SelectedUserHeroID			= user_hero_id;
		
		SetActiveFullWindow(true);
		SetDelegate();
		
		Open();
		
		if (closed != null) {
			// The callback reads SelectedUserHeroID when the window closes, so it reports the hero
			// last chosen through ResetWindow, not the one passed here.
			System.Action action	= delegate {
				closed(SelectedUserHeroID);
			};
			ClosedDelegate			+= action;
		}
		
		m_hero_part.Setup(user_hero_id);
		m_crew_part.Setup();
		
		m_confirm_dialog.Initialize();
		
		SearchOtherFullWindow();
		
		foreach (FullWindow full_window in m_other_full_window) {
			UIPanel panel = full_window.GetComponent<UIPanel>();
			if (panel != null) panel.alpha = 0.0f;
		}
	}
	
	public void ResetCrews()
	{
		m_confirm_dialog.Close();
		
		m_hero_part.Reset(SelectedUserHeroID);
		m_crew_part.Reset();
	}
	
	public void ResetWindow(long user_hero_id)
	{
		SelectedUserHeroID			= user_hero_id;
		
		// Only the hero part and the dialog change; the crew part is not set up again.
		m_hero_part.Setup(user_hero_id);
		m_confirm_dialog.Close();
	}
	
	private void SearchOtherFullWindow()
	{
		m_other_full_window				= new List<FullWindow>();
		// Collects every FullWindow in the scene except this window's own.
		FullWindow[] fulls							= FindObjectsOfType(typeof(FullWindow)) as FullWindow[];
		foreach (FullWindow full_window in fulls) {
			if (full_window != m_full_window) {
				m_other_full_window.Add(full_window);
			}
		}
	}
	
	public void TutorialSealedButtons()
	{
		m_full_window.m_close_button.gameObject.collider.enabled = false;
		
		m_hero_part.TutorialSealedButtons();
		m_crew_part.TutorialSealedButtons();
	}
	public void TutorialReleaseButtons()
	{
		m_full_window.m_close_button.gameObject.collider.enabled = true;
		
		m_hero_part.TutorialReleaseButtons();
		m_crew_part.TutorialReleaseButtons();
	}
}
