/*
 * Drives the hero half of the crew settings screen: it shows the chosen hero's name, level, rarity
 * bar, model preview and skill bonus, and lays out one crew icon for each slot the hero owns. A
 * fixed pool of icons is built once in Awake and reused. Each Setup or Reset moves the needed
 * icons from the scroll view into the grid and hides the rest. Picking an icon opens a crew info
 * panel whose show and hide tweens are queued through m_proc while its effect animation plays, and
 * the panel's release and reinforce buttons open dialogs through CrewSettingWindow.Instance.
 * SelectedUserCrewID holds the open crew, or 0 when the panel is closed.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrewSettingHeroPart : MonoBehaviour
{
	[SerializeField] private UILabel					m_hero_name			= null;
	[SerializeField] private UILabel					m_hero_level		= null;
	[SerializeField] private UISprite					m_hero_rarity		= null;
	[SerializeField] private CharacterModelPreviewTexture	m_hero_preview	= null;
	[SerializeField] private UICrewSkillBonusLabel		m_hero_skill_bonus	= null;
	
	[SerializeField] private UILabel					m_have_crew			= null;
	[SerializeField] private UIScrollView				m_scroll			= null;
	[SerializeField] private UIGrid						m_grid				= null;
	
	[SerializeField] private GameObject					m_crew_info			= null;
	[SerializeField] private TweenAlpha					m_tween_alpha		= null;
	[SerializeField] private TweenPosition				m_tween_pos			= null;
	[SerializeField] private UISprite					m_info_eff			= null;
	[SerializeField] private UILabel					m_crew_name			= null;
	[SerializeField] private UILabel					m_release_label		= null;
	[SerializeField] private UILabel					m_reinforce_label	= null;
	[SerializeField] private UICrewSkillBonusLabel		m_crew_skill_bonus	= null;
	[SerializeField] private UIButton					m_release_button	= null;
	[SerializeField] private UIButton					m_reinforce_button	= null;
	[SerializeField] private UIEventListener			m_info_close_button	= null;
	
	[SerializeField] private UIEventListener			m_hero_select_button	= null;
	
	/// <summary>
	/// Runs one deferred step each frame from Update; PlayAnimCrewInfo uses it to wait until the
	/// info animation has finished.
	/// </summary>
	private Procedure m_proc = new Procedure();
	
	/// <summary>
	/// Width of the rarity sprite for one rarity step, read once in Awake so that repeated
	/// SetRarity calls scale from the same base instead of compounding.
	/// </summary>
	private int										init_rarity_width		= 0;
	
	/// <summary>
	/// Pool of every icon built in CreateCrewIcons. m_using_crew_icon_list holds the first slot_num
	/// of them that are shown for the current hero, and all selection and tutorial lookups walk
	/// only that list.
	/// </summary>
	private List<CrewIcon>							m_crew_icon_list		= null;
	private List<CrewIcon>							m_using_crew_icon_list	= null;
	
	/// <summary>
	/// Hero picker menu, created on the first hero button press, reused after that, and destroyed
	/// in OnClosed.
	/// </summary>
	private SelectTabMenu	m_select_tab_menu		= null;
	
	public long SelectedUserCrewID {
		get {
			return m_select_user_crew_id;
		}
		set {
			m_select_user_crew_id = value;
		}
	}
	private long m_select_user_crew_id			= 0;
	
	public CharacterModelPreviewTexture Preview {
		get { return m_hero_preview; }
	}
	
	/// <summary>
	/// True while the info panel's effect animation or its slide tween runs; the panel buttons
	/// ignore clicks until it turns false.
	/// </summary>
	private bool IsPlayingAnimation {
		get { return m_crew_info.animation.isPlaying || m_tween_pos.enabled; }
	}
	
	private void Awake()
	{
		init_rarity_width = m_hero_rarity.width;
		
		UIEventListener.Get(m_release_button.gameObject).onClick				= OnReleaseButton;
		UIEventListener.Get(m_reinforce_button.gameObject).onClick				= OnReinforceButton;
		m_info_close_button.onClick												= OnInfoCloseButton;
		
		m_hero_select_button.onClick											= OnHeroButton;
		
		CreateCrewIcons();
	}
	
	private void CreateCrewIcons()
	{
		m_crew_icon_list		= new List<CrewIcon>();
		m_using_crew_icon_list	= new List<CrewIcon>();
		
		int max_rarity					= 6; // 最大レアリティ
		// The pool is sized for the largest slot count, read from the rarity table entry at index
		// max_rarity, so SetCrewList can index any hero's slots without creating icons later.
		SvHeroRarityData max_rarity_data= BaseDataManager.GetBaseData().heroRarityList[max_rarity];
		int max_slot					= max_rarity_data.max_slot_num; // スロット数が最大のキャラ＝6スロット
		
		for (int i=0; i<max_slot; ++i) {
			CrewIcon icon			= CrewIcon.Create();
			// Each icon starts empty, allows a single selection and reports clicks to
			// OnSelectCrew; it waits inactive under the scroll view until a hero needs it.
			icon.SetCrew(null, true);
			icon.eventClicked		= OnSelectCrew;
			icon.SelectMode			= CrewIcon.Marker.Single;
			m_crew_icon_list.Add(icon);
			
			icon.transform.parent	= m_scroll.transform;
			icon.gameObject.SetActive(false);
		}
	}
	
	private void Update()
	{
		m_proc.Execute();
	}
	
	public void Setup(long user_hero_id)
	{
		SvUserHeroData hero_data	= UserDataManager.Heroes[user_hero_id];
		
		SetName(user_hero_id);
		SetLevel(hero_data);
		SetRarity(hero_data);
		SetPreview(hero_data);
		
		SetCrewList(hero_data);
		
		// Setup always closes the info panel and clears SelectedUserCrewID, whereas Reset tries to
		// keep the current selection.
		CloseCrewInfo();
		m_hero_skill_bonus.SetHeroBonus(user_hero_id);
	}
	
	// 横持ち対応の為 再セットアップ 今の所、入れ替え機能もなし
	public void Reset(long user_hero_id)
	{
		SvUserHeroData hero_data	= UserDataManager.Heroes[user_hero_id];
		SetCrewList(hero_data);
		SetPreview(hero_data);
		
		m_hero_skill_bonus.SetHeroBonus(user_hero_id);
		
		// Runs after SetCrewList, which cleared every icon's selection, so the previous choice
		// comes back only if its icon is still shown.
		CheckCrewInfo();
	}
	
	/// <summary>
	/// If a shown icon still holds a non-zero SelectedUserCrewID, that icon is marked selected
	/// again and the panel contents are refreshed without replaying the tween; otherwise the panel
	/// closes and the id resets to 0.
	/// </summary>
	private void CheckCrewInfo()
	{
		foreach (CrewIcon icon in m_using_crew_icon_list) {
			if (icon.UserCrewId != 0 && icon.UserCrewId == SelectedUserCrewID) {
				icon.SelectedNum = 1;
				SetCrewInfo(SelectedUserCrewID);
				return;
			}
		}
		
		CloseCrewInfo();
	}
	
	private void SetName(long user_hero_id)
	{
		m_hero_name.text			= HeroUtil.GetName(user_hero_id);
	}
	
	private void SetLevel(SvUserHeroData hero_data)
	{
		string localize_text		= Localization.Get("CREW_SET_HERO_LEVEL");
		m_hero_level.text			= string.Format(localize_text, hero_data.level);
	}
	
	private void SetRarity(SvUserHeroData hero_data)
	{
		// Example: an initial width of 20 and rarity 3 give a width of 60.
		m_hero_rarity.width			= init_rarity_width * hero_data.rarity;
	}
	
	private void SetPreview(SvUserHeroData hero_data)
	{
		// The preview is built from the hero id, rarity and the hero's current crew list.
		SvUserCrewData[] soldiers	= UserDataManager.Soldiers[hero_data.user_hero_id].crew_list;
		m_hero_preview.CreateHero(hero_data.hero_id, soldiers, hero_data.rarity);
	}
	
	// クローズ時 ( FullWindow Destroy前 )
	public void OnClosed()
	{
		m_hero_preview.Destroy(); // キャンセル時にも呼ばれる
		
		if (m_select_tab_menu != null) {
			UIManager.DestroyUIObject(m_select_tab_menu.gameObject);
		}
	}
	
	private void SetCrewList(SvUserHeroData hero_data)
	{
		string localize_text= Localization.Get("CREW_SET_HEROES_CREW");
		m_have_crew.text	= string.Format(localize_text, HeroUtil.GetName(hero_data.user_hero_id));
		
		// Every icon first goes back under the scroll view and is hidden, so icons left over from
		// a hero with more slots don't stay in the grid.
		InitializeCrewIconList();
		
		List<SvUserCrewData> soldiers		= SortCrewList(hero_data.user_hero_id);
		m_using_crew_icon_list				= new List<CrewIcon>();
		// Requires slot_num to be no larger than the pool. Slots past the end of the sorted crew
		// get a null crew and show as empty; for example, slot_num 4 with 2 crews gives two filled
		// icons and two empty ones.
		for (int i=0;i<hero_data.slot_num;++i) {
			SvUserCrewData crew				= (soldiers.Count <= i) ? null : soldiers[i];
			m_crew_icon_list[i].gameObject.SetActive(true);
			// Moving the icon under the grid is what lets the grid lay it out; its scale is set
			// back to one after the move.
			m_crew_icon_list[i].transform.parent = m_grid.transform;
			m_crew_icon_list[i].transform.localScale = Vector3.one;
			m_crew_icon_list[i].SetCrew(crew, true);
			m_using_crew_icon_list.Add(m_crew_icon_list[i]);
		}
		
		// The scroll view is reset only after the grid has finished repositioning, so it measures
		// the new layout.
		m_grid.repositionNow = true;
		m_grid.onReposition = delegate {
			m_scroll.ResetPosition();
		};
	}
	
	private void InitializeCrewIconList()
	{
		foreach (CrewIcon icon in m_crew_icon_list) {
			icon.SelectedNum	= 0;
			
			icon.transform.parent	= m_scroll.transform;
			icon.gameObject.SetActive(false);
		}
	}
	
	private List<SvUserCrewData> SortCrewList(long user_hero_id)
	{
		// Copies the stored crews into a new list, so sorting leaves the stored array's order
		// unchanged.
		List<SvUserCrewData> list		= new List<SvUserCrewData>();
		
		foreach (SvUserCrewData soldier in UserDataManager.Soldiers[user_hero_id].crew_list) {
			list.Add(soldier);
		}
		
		list.Sort(Sort);
		
		return list;
	}
	
	/// <summary>
	/// Sorts by higher level first, then higher rarity, then lower user_crew_id. The weights work
	/// only while the rarity difference times 100 stays below 10000. The id term is 0 only when
	/// the ids are equal.
	/// </summary>
	private int Sort(SvUserCrewData a, SvUserCrewData b)
	{
		// Example: with equal levels, a at rarity 3 with id 10 and b at rarity 4 with id 2 give 0
		// + 100 + 1 = 101, so b comes first.
		int result					= 0;
		result						+= (b.level - a.level) * 10000;
		result						+= (b.rarity - a.rarity) * 100; // いらない気もする
		result						+= (a.user_crew_id < b.user_crew_id) ? -1 : ((a.user_crew_id > b.user_crew_id) ? 1 : 0); // unityがリストの準存を保証してないので
		return result;
	}
	
	private void OnSelectCrew(IconBase icon_base)
	{
		CrewIcon crewicon			= (CrewIcon)icon_base;
		
		// Walks every shown icon so that at most one stays selected. Clicking the icon that is
		// already selected turns it off and leaves flag false.
		bool flag					= false;
		foreach (CrewIcon icon in m_using_crew_icon_list) {
			if (icon == crewicon) {
				if (icon.SelectedNum == 0) {
					icon.SelectedNum		= 1;
					flag					= true;
				}
				else {
					icon.SelectedNum		= 0;
					flag					= false;
				}
			}
			else {
				icon.SelectedNum		= 0;
			}
		}
		
		if (flag) {
			OpenCrewInfo(crewicon.UserCrewId);
		}
		else {
			CloseCrewInfo();
		}
		
		// Any open confirm dialog is closed on every icon click, whichever way the selection went.
		CrewSettingWindow.Instance.Dialog.Close();
	}
	
	public void OpenCrewInfo(long user_crew_id)
	{
		SelectedUserCrewID		= user_crew_id;
		
		// Panel contents are filled right after the show tween starts, and the effect sprite is
		// hidden; SetEff(true) is what plays the animation that PlayAnimCrewInfo waits on.
		PlayAnimCrewInfo(true);
		SetCrewInfo(user_crew_id);
		SetEff(false);
		
		CrewSettingWindow.Instance.CrewPart.SetButton(-1);
	}
	
	public void CloseCrewInfo()
	{
		// 0 means that no crew is open; CheckCrewInfo skips icons whose id is 0.
		SelectedUserCrewID		= 0;
		
		PlayAnimCrewInfo(false);
		
		foreach (CrewIcon icon in m_using_crew_icon_list) {
			icon.SelectedNum		= 0;
		}
		CrewSettingWindow.Instance.CrewPart.SetButton(-1);
	}
	
	private void SetCrewInfo(long user_crew_id)
	{
		SetCrewName(user_crew_id);
		SetReleaseButton(user_crew_id);
		SetReinforceButton(user_crew_id);
		
		m_crew_skill_bonus.SetCrewBonus(user_crew_id);
	}
	
	private void SetCrewName(long user_crew_id)
	{
		// An id that is not in the user's crew table shows the not-set text.
		if (UserDataManager.Crews.ContainsKey(user_crew_id)) {
			m_crew_name.text			= UserDataManager.Crews[user_crew_id].name;
		}
		else {
			m_crew_name.text			= Localization.Get("CREW_SET_NOT_SET");
		}
	}
	
	private void SetReinforceButton(long user_crew_id)
	{
		m_reinforce_label.text		= Localization.Get("CREW_SET_REINFORCE");
		bool flag					= false;
		// Reinforce is enabled only for an existing crew below the level from
		// CrewUtil.GetCrewMaxLevel; release is enabled for any existing crew.
		if (UserDataManager.Crews.ContainsKey(user_crew_id)) {
			int max_level				= CrewUtil.GetCrewMaxLevel (1);
			if (UserDataManager.Crews[user_crew_id].level < max_level) { // 最大強化レベル
				flag						= true;
			}
		}
		m_reinforce_button.isEnabled	= flag;
	}
	
	private void SetReleaseButton(long user_crew_id)
	{	
		m_release_label.text		= Localization.Get("CREW_SET_REMOVE");	
		bool flag					= false;
		if (UserDataManager.Crews.ContainsKey(user_crew_id)) {
			flag						= true;
		}
		m_release_button.isEnabled	= flag;
	}
	
	private void PlayAnimCrewInfo(bool forward)
	{
		// While the effect animation plays, the tween request is deferred to WaitAnimation. Only
		// the first request made while a wait is pending is kept; later requests during the same
		// wait are dropped.
		if (m_crew_info.animation.isPlaying) {
			if (m_proc.Func == null) {
				m_wait_forward		= forward;
				m_proc.Func			= WaitAnimation;
			}
			return;
		}
		
		m_tween_alpha.Play(forward);
		m_tween_pos.Play(forward);
	}
	
	/// <summary>
	/// Direction remembered for the deferred tween.
	/// </summary>
	private bool m_wait_forward				= false;
	
	private void WaitAnimation()
	{
		if (m_crew_info.animation.isPlaying) return; // まだアニメ中
		
		// The step is cleared before replaying, so the replayed call is not deferred again once
		// the animation has stopped.
		m_proc.Func			= null;
		PlayAnimCrewInfo(m_wait_forward);
	}
	
	public void SetEff(bool active)
	{
		m_info_eff.gameObject.SetActive(active);
		if (active) {
			m_crew_info.animation.Play();
		}
	}
	
	/// <summary>
	/// Frames the selected icon or, if none is selected, the first empty slot; if neither exists,
	/// every frame is turned off.
	/// </summary>
	public void SetSelectFrameCrew(bool active)
	{
		CrewIcon crewicon			= null;
		
		foreach (CrewIcon icon in m_using_crew_icon_list) {
			
			if (icon.SelectedNum == 1) {
				crewicon				= icon;
				break;
			}
			else if (icon.UserCrewId == 0 && crewicon == null) {
				crewicon				= icon;
			}
		}
		
		foreach (CrewIcon icon in m_using_crew_icon_list) {
			
			if (crewicon == null) {
				icon.SetSelectFrame(false);
			}
			else if (icon == crewicon) {
				icon.SetSelectFrame(active);
			}
			else {
				icon.SetSelectFrame(false);
			}
		}
		
		// When framing is on and the grid fits without vertical scrolling, the scroll view is
		// disabled so it stays still; turning framing off always enables it again.
		if (active) {
			if (!m_scroll.shouldMoveVertically) {
				m_scroll.enabled			= false;
			}
		}
		else {
			m_scroll.enabled			= true;
		}
	}
	
	private void OnInfoCloseButton(GameObject go)
	{
		if (IsPlayingAnimation) return;
		SeManager.PlayCancel();
		CloseCrewInfo();
		CrewSettingWindow.Instance.Dialog.Close();
	}
	
	private void OnReleaseButton(GameObject go)
	{
		if (IsPlayingAnimation) return;
		// Release goes ahead only while the count of unset crews is below the user's crew_max;
		// otherwise a cancel sound plays and a notice with only an OK button opens.
		if (UserDataManager.Crews.ContainsKey(SelectedUserCrewID)) {
			// 開放してる感じがなかったので。
			if (CrewUtil.GetUnsetCrewCount() < UserDataManager.Param.crew_max) {
				SeManager.PlaySelect();
				CrewSettingWindow.Instance.Dialog.OpenReleaseCrew( SelectedUserCrewID);
			}else{
				SeManager.PlayCancel();
				CantRelease();
			}
		}
	}
	
	public void TestReleaseAll() // こんぐらち用
	{
		// Collects every shown slot that holds an existing crew and opens one dialog for all of
		// them; no dialog opens if no slot holds one.
		List<long> user_crew_ids		= new List<long>();
		foreach (CrewIcon icon in m_using_crew_icon_list) {
			if (UserDataManager.Crews.ContainsKey(icon.UserCrewId)) {
				user_crew_ids.Add(icon.UserCrewId);
			}
		}
		
		if (0 < user_crew_ids.Count) {
			SeManager.PlaySelect();
			CrewSettingWindow.Instance.Dialog.OpenReleaseAll( user_crew_ids.ToArray());
		}
	}
	
	private void CantRelease()
	{
		UIDialogData dialog_data = new UIDialogData(Localization.Get("CREW_SET_CANT_REMOVE_CONFIRM"),
													Localization.Get("CREW_SET_CANT_REMOVE_CONFIRM_TEXT"),
													DialogBase.Type.Confirm,
													Localization.Get("DIALOG_BUTTON_OK"),Localization.Get("DIALOG_BUTTON_OK"));
		DialogMessage.Open(dialog_data,null);
	}
	
	private void OnReinforceButton(GameObject go)
	{
		if (IsPlayingAnimation) return;
		if (UserDataManager.Crews.ContainsKey(SelectedUserCrewID)) {
			SeManager.PlaySelect();
			// The label first shows the bonus after the next reinforcement; the CloseEvent set
			// below restores the current bonus when the dialog closes.
			m_crew_skill_bonus.SetCrewBonusNextPlus(SelectedUserCrewID);
			
			System.Action action = delegate {
				m_crew_skill_bonus.SetCrewBonus(SelectedUserCrewID);
			};
			
			CrewSettingWindow.Instance.Dialog.OpenReinforceHeroesCrew(SelectedUserCrewID);
			CrewSettingWindow.Instance.Dialog.CloseEvent = action;
		}
	}
	
	private void OnHeroButton(GameObject go)
	{
		// Ignored while the preview is fading.
		if (m_hero_preview.IsFading) {
			return;
		}
		
		if (m_select_tab_menu == null) {
			m_select_tab_menu	= SelectTabMenu.CreateTabMenu(gameObject, PANEL_TYPE.UI_DIALOG);
		}
		
		// リスト項目選択時アクション
		System.Action<SelectTabItemPart> action1		= delegate (SelectTabItemPart item){
			// Choosing a hero in the list rebuilds this part through CrewSettingWindow.ResetWindow
			// and then closes the menu.
			ChangeHero(item.m_tab_item_data.personal_id);
			if (m_select_tab_menu != null) {
				m_select_tab_menu.CloseAndDestroy();
			}
		};
		
		System.Action<SelectTabItemPart> action2		= delegate (SelectTabItemPart item){
			
			// 友達詳細画面起動
			ChatHeroWindow.CreateAndOpen(item.m_tab_item_data.personal_id);
		};
			
		// The window's current hero id and both callbacks are passed in again each time the menu
		// opens.
		m_select_tab_menu.SetCrewSettingHeroList(CrewSettingWindow.Instance.SelectedUserHeroID, action1, action2);
		m_select_tab_menu.OpenAnim();
	}
	
	private void ChangeHero(long user_hero_id)
	{
		CrewSettingWindow.Instance.ResetWindow(user_hero_id);
	}
	
	public CrewIcon GetTutorialEmptyCrewIcon()
	{
		// Returns the first shown slot without a crew, or null when every shown slot holds one.
		foreach (var icon in m_using_crew_icon_list) {
			if (icon.UserCrewId == 0)  return icon;
		}
		return null;
	}
	
	public CrewIcon GetTutorialUpgradableCrewIcon()
	{
		foreach (var icon in m_using_crew_icon_list) {
			// Returns the first shown crew whose level is below the CREW_MAX_LEVEL define value,
			// or null.
			if (UserDataManager.Crews.ContainsKey(icon.UserCrewId) && UserDataManager.Crews[icon.UserCrewId].level < BaseDataManager.GetDefineData(DefineDataType.CREW_MAX_LEVEL)) {
				return icon;
			}
		}
		return null;
	}
	
	public GameObject GetTutorialReinforceButton()
	{
		// Swaps the button's click handler for the tutorial version; OnTutorialReinforceButton
		// puts the normal handler back once the tutorial dialog has opened.
		UIEventListener.Get(m_reinforce_button.gameObject).onClick = OnTutorialReinforceButton;
		return m_reinforce_button.gameObject;
	}
	
	private void OnTutorialReinforceButton(GameObject go)
	{
		if (IsPlayingAnimation) return;
		if (UserDataManager.Crews.ContainsKey(SelectedUserCrewID)) {
			SeManager.PlaySelect();
			m_crew_skill_bonus.SetCrewBonusNextPlus(SelectedUserCrewID);
			
			System.Action action = delegate {
				m_crew_skill_bonus.SetCrewBonus(SelectedUserCrewID);
			};
			
			CrewSettingWindow.Instance.Dialog.OpenReinforceTutorial(SelectedUserCrewID);
			CrewSettingWindow.Instance.Dialog.CloseEvent = action;
			// Restoring the normal handler here means the tutorial dialog opens once; if no crew
			// was selected, the tutorial handler stays in place.
			UIEventListener.Get(m_reinforce_button.gameObject).onClick = OnReinforceButton;
		}
	}
	
	public void TutorialSealedButtons()
	{
		// Disables the colliders on the hero button and on each shown crew icon so they take no
		// touches; TutorialReleaseButtons turns the same set back on.
		m_hero_select_button.gameObject.collider.enabled = false;
		foreach (var icon in m_using_crew_icon_list) {
			icon.gameObject.collider.enabled = false;
		}
	}
	
	public void TutorialReleaseButtons()
	{
		m_hero_select_button.gameObject.collider.enabled = true;
		foreach (var icon in m_using_crew_icon_list) {
			icon.gameObject.collider.enabled = true;
		}
	}
}
