/*
 * Runs the selection screen for training and evolving heroes. The player picks a base hero, then
 * material heroes or items, and confirms through a chain of yes/no dialogs before a food-cost
 * server request is sent. SetMode is the hub: it records the previous mode, rebinds the click
 * handlers of the hero list, material list and base window, and rebuilds the consumed ids, cost
 * and button state from the material list. Open resets state and starts the open clip, and Update
 * polls the Animation to fire OnOpened and OnClosed once a clip stops. The static composing flag
 * blocks input and closing from ExecCompose until a failed consume or the result window's finish
 * callback clears it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Compose;

/**
 * 合成選択処理
 */
public class ComposeSelect : MonoBehaviour, IComposeComponent
{
	#region Constants
	/// <summary>
	/// Clip names looked up in m_animation; Update watches these to detect when opening or closing
	/// has finished.
	/// </summary>
	private const string OPEN_ANIMATION  = "ComposeSelectEnter";
	private const string CLOSE_ANIMATION = "ComposeSelectExit";

	/// <summary>
	/// Any material hero whose rarity is at or above this value makes WarningRareHero ask for
	/// confirmation.
	/// </summary>
	private const int WARNING_RARITY = 3;
	/// <summary>
	/// A crew member must be strictly above this rarity to switch the crew warning to its rare-crew
	/// text, so rarity 4 does not count and 5 does.
	/// </summary>
	private const int WARNING_CREW_RARITY = 4;
	#endregion

	#region Serialize Variables
	[SerializeField] private Animation m_animation          = null;
	
	/// <summary>
	/// Child components that SetMode rebinds on every mode change, each getting the current type,
	/// mode and a click handler from this class.
	/// </summary>
	[SerializeField] public  ComposeHeroList   m_hero_list        = null;
	[SerializeField] public  ComposeBaseHero   m_base_hero_window = null;
	[SerializeField] public  ComposeMaterial   m_material_list    = null;
	[SerializeField] public  ComposeResult     m_result           = null;
	
	/// <summary>
	/// Its onClick is assigned in Awake to OnClickExecButton, which starts the warning dialog
	/// chain.
	/// </summary>
	[SerializeField] public	 UIEventListener   m_upgrade_listener = null;
	[SerializeField] public	 UIButton	       m_upgrade_button   = null;
	[SerializeField] private UILabel           m_upgrade_label    = null;
	[SerializeField] private UICustomLabel     m_upgrade_cost     = null;
	
	/// <summary>
	/// Cost label format; {0} receives the SimFunc.GetResourcesStr text for the cost, so a cost of
	/// 0 still shows the icon tag with the formatted zero.
	/// </summary>
	private string m_def_button_str = "<icon=font_food_icon_24> {0}";
	#endregion

	#region Member
	/// <summary>
	/// Set by OpenAnimation and Close, and cleared in Update once the matching clip stops, so each
	/// open or close callback runs once.
	/// </summary>
	private bool m_is_opening = false;
	private bool m_is_closing = false;

	private ComposeSelectMode m_mode;
	/// <summary>
	/// Holds the mode that was active before the last SetMode; Close returns to it when leaving the
	/// hero info panel.
	/// </summary>
	private ComposeSelectMode m_mode_back;
	private ComposeSelectType m_type;

	private ComposeMain m_main;
	
	private SvUserHeroData m_base_hero = null;
	/// <summary>
	/// These four lists are rebuilt from scratch by OnConsumeHerosSelected on every selection
	/// change, and ExecCompose sends their contents.
	/// </summary>
	private List<long> m_consume_hero_ids = null;
	private List<int>  m_consume_item_ids = null;
	private List<SvUserHeroData> m_consume_hero_datas = null;
	private List<SvItemTrainingData> m_consume_item_datas = null;
	private HeroInfoContent m_hero_info = null;

	/// <summary>
	/// Food cost of the pending compose: set from the rarity table for evolution and from
	/// ComposeUtil totals for training.
	/// </summary>
	private int  m_consume_resource = 0;
	
	/// <summary>
	/// Static so IsComposing can be read without an instance; the value is shared by every instance
	/// of this screen.
	/// </summary>
	private static bool m_is_composing = false;
	
	/// <summary>
	/// Invoked after a base hero is picked in Base mode.
	/// </summary>
	public Action m_base_selected_callback = null;	//選択された時のコールバック

	/// <summary>
	/// Unlike m_consume_item_datas, this list is only appended to by OnConsumeHerosSelected and is
	/// emptied only by Close; the combine response passes it to the tracker.
	/// </summary>
	private List<SvItemTrainingData> _consumeItemsList;

	/// <summary>
	/// Upgrade button state saved when the hero info panel opens; Close puts it back when leaving
	/// HeroInfo mode.
	/// </summary>
	private bool m_hero_info_button_backup = false;

	#endregion

	#region Unity Standard Methods
	/**
	 * 初期化。
	 */
	private void Awake()
	{
		// The result window stays hidden until a successful server response activates it.
		m_result.gameObject.SetActive(false);

		m_upgrade_listener.onClick = OnClickExecButton;

		_consumeItemsList = new List<SvItemTrainingData>();
	}

	/**
	 * 更新
	 */
	private void Update()
	{
		// Each flag is cleared before its callback runs, so a stopped clip triggers OnOpened or
		// OnClosed only once.
		if(m_is_opening == true && m_animation.IsPlaying(OPEN_ANIMATION) == false) {
			m_is_opening = false;
			OnOpened();
		}

		if(m_is_closing == true && m_animation.IsPlaying(CLOSE_ANIMATION) == false) {
			m_is_closing = false;
			OnClosed();
		}
	}
	#endregion

	#region Input method
	private void HeroListIconClicked(Compose.ComposeIconBase icon)
	{
		// List clicks are ignored while a compose request is in flight or the screen is closing.
		if(m_is_composing == true || m_is_closing == true) {
			return;
		}

		switch(m_mode) {
		case ComposeSelectMode.Base:
			// Exact type match, so in Base mode only hero icons can become the base; item icons do
			// nothing.
			if(icon.GetType() == typeof(Compose.ComposeHeroIcon)) {
				Compose.ComposeHeroIcon hero = (Compose.ComposeHeroIcon)icon;
				if(hero.icon == null) {
					break;
				}

				m_base_hero_window.SetHero(hero, OpenHeroInfo, false);

				// The base hero is stored before SetMode, because SetMode ends in
				// OnConsumeHerosSelected and GetRequestNum, and both read m_base_hero.
				OnBaseHeroSelected(hero.UserData);

				SetMode(ComposeSelectMode.Material);
				SeManager.PlaySelect();

				if(m_base_selected_callback != null) {
					m_base_selected_callback();
				}
			}
			break;
		case ComposeSelectMode.Material:
			if(icon.GetType() == typeof(Compose.ComposeHeroIcon)) {
				Compose.ComposeHeroIcon hero = (Compose.ComposeHeroIcon)icon;
				if(hero.icon == null) {
					break;
				}
				
				// A Single marker with count 1 marks the current base hero; clicking it clears the
				// base and returns to Base mode.
				if(hero.SelectMode == HeroIcon.Marker.Single &&
				   hero.SelectedNum == 1) {
					m_base_hero = null;
					m_base_hero_window.Reset();
					SetMode(ComposeSelectMode.Base);
					SeManager.PlayCancel();
					break;
				}
				else if(hero.SelectMode == HeroIcon.Marker.Multi &&
						hero.SelectedNum != 0) {
					m_hero_list.SetNoMoreMaterial(false);
					m_material_list.RemoveFromOrg(icon);
					OnConsumeHerosSelected(m_material_list.GetMaterialList());
					SeManager.PlayCancel();
					break;
				}
			}

			// New materials, heroes or items, are added only below the required count. For
			// example, training needs 5: with 4 picked, the fifth reaches 5 and the list is marked
			// as full.
			if(m_material_list.GetMaterialList().Count < GetRequestNum()) {
				m_material_list.AddMaterial(icon);
				if(m_material_list.GetMaterialList().Count == GetRequestNum()) {
					m_hero_list.SetNoMoreMaterial(true);
				}
				OnConsumeHerosSelected(m_material_list.GetMaterialList());
				SeManager.PlaySelect();
			}
			break;
		// In HeroInfo mode a list click switches the open panel to that hero, or opens the item
		// window for items.
		case ComposeSelectMode.HeroInfo:
			if(m_hero_info == null) {
				break;
			}

			if(icon.GetType() == typeof(Compose.ComposeHeroIcon)) {
				Compose.ComposeHeroIcon hero = (Compose.ComposeHeroIcon)icon;
				// Clicking the hero already shown does not reload the panel.
				if(m_hero_info.SelectedUserHeroID == hero.UserData.user_hero_id) {
					break;
				}

				m_hero_info.Reset(hero.UserData.user_hero_id, true);
			}
			else if(icon.GetType() == typeof(Compose.ComposeItemIcon)) {
				Compose.ComposeItemIcon item = (Compose.ComposeItemIcon)icon;
				ComposeItemWindow.Open(item.SvData.category, item.SvData.id, null);
			}			
			break;
		}
		// Runs after every branch, including the early breaks, so icon markers always match the
		// new selection.
		m_hero_list.Refresh();
	}

	//ヒーロー情報表示
	private void OpenHeroInfo(Compose.ComposeIconBase icon)
	{
		// Info is also blocked while the training tutorial is playing.
		if(m_is_composing == true || m_is_closing == true) {
			return;
		}

		if (TutorialManager.IsIngameTutorialPlaying (TutorialIngameDef.SIM_Training)) {
			return;
		}

		// The panel is parented under the base window, and the upgrade button is disabled while it
		// is open, with its prior state saved first.
		if(icon.GetType() == typeof(Compose.ComposeHeroIcon)) {
			SetMode(ComposeSelectMode.HeroInfo);
			Compose.ComposeHeroIcon hero = (Compose.ComposeHeroIcon)icon;

			m_hero_info = HeroInfoContent.Create(m_base_hero_window.transform);
			m_hero_info.Setup(hero.UserData.user_hero_id, true, false, true, null);
			m_hero_info.SetArrowButton(OnClickHeroInfoArrow);
			m_hero_info.mLockButtonDelegate = OnLockButton;
			m_hero_info.mSellCompleteDelegate = OnSellButton;
			m_hero_info.mCanCellDelegate = CanSellCallback;
			m_hero_info.SetDepth(m_hero_info.gameObject, 50);
			
			m_hero_info_button_backup = m_upgrade_button.isEnabled;
			m_upgrade_button.isEnabled = false;
		}
		else {
			Compose.ComposeItemIcon item = (Compose.ComposeItemIcon)icon;
			ComposeItemWindow.Open(item.SvData.category, item.SvData.id, null);
		}
	}

	private void OnClickHeroInfoArrow(bool right)
	{
		// Finds the shown hero's index and steps with wraparound. With 3 icons, right from index 2
		// gives 3, which wraps to 0; left from 0 gives -1, which wraps to 2. If the id is not
		// found, i ends at Length, so right gives 0 and left gives Length-1.
		int i = 0;

		ComposeHeroIcon[] heros = m_hero_list.GetHeroIcons();

		for(i=0; i<heros.Length; ++i) {
			if(heros[i].UserData.user_hero_id == m_hero_info.SelectedUserHeroID) {
				break;
			}
		}

		if(right == true) {
			++i;
			if(i >= heros.Length) {
				i = 0;
			}
		}
		else {
			--i;
			if(i < 0) {
				i = heros.Length - 1;
			}
		}
		
		m_hero_info.Reset(heros[i].UserData.user_hero_id, true);
	}
	
	//お気に入りロックボタンハンドラ
	private void OnLockButton(long user_hero_id)
	{
		// When the hero just became locked, it is pulled out of the materials and the cost and
		// button are recomputed. The backup is then refreshed so that Close restores the state
		// computed for the smaller material set.
		foreach(ComposeHeroIcon iterHeroIcon in m_hero_list.GetHeroIcons())
		{
			if(iterHeroIcon.UserData.user_hero_id == user_hero_id && UserDataManager.Heroes[user_hero_id].is_locked == 1)
			{
				m_material_list.RemoveFromOrg(iterHeroIcon);
				OnConsumeHerosSelected(m_material_list.GetMaterialList());
				m_hero_info_button_backup = m_upgrade_button.isEnabled;
			}
		}
		m_hero_list.Refresh();
	}
	
	//売却ボタンハンドラ
	private void OnSellButton()
	{
		// After a sale the material list is cleared, the hero list is rebuilt, the info panel is
		// destroyed and the screen returns to Base mode.
		RefreshList();
		RefreshBase();
		m_base_hero_window.Reset();
		Destroy(m_hero_info.gameObject);
		SetMode(ComposeSelectMode.Base);
	}
	
	//売却制限ハンドラ
	private bool CanSellCallback()
	{
		// Refuses to sell the shown hero while it is selected as base or material, and shows a
		// localized message instead.
		foreach(ComposeHeroIcon iterHeroIcon in m_hero_list.GetHeroIcons())
		{
			if(iterHeroIcon.UserData.user_hero_id == m_hero_info.SelectedUserHeroID && iterHeroIcon.SelectedNum != 0)
			{
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("HERO_SELL_CANT_SELL_IS_COMPOSE_SELECTED"));
				return false;
			}
		}
		return true;
	}
	
	//baseから外す
	private void HeroBaseIconClicked()
	{
		if(m_is_composing == true || m_is_closing == true) {
			return;
		}

		// Only acts in Material mode, where the base window holds a base hero; it clears the
		// window and goes back to Base mode.
		if(m_mode == ComposeSelectMode.Material) {
			SeManager.PlayCancel();
			m_base_hero_window.Reset();
			SetMode(ComposeSelectMode.Base);
		}
	}

	//素材を全部バックしつつ指定されたアイコンを外す
	private void HeroMaterialIconClicked()
	{
		if(m_is_composing == true || m_is_closing == true) {
			return;
		}

		// The material list's current contents are read as they stand; this recomputes the
		// consumed ids, cost and button from them and lets the hero list accept materials again.
		SeManager.PlayCancel();
		OnConsumeHerosSelected(m_material_list.GetMaterialList());
		m_hero_list.SetNoMoreMaterial(false);
		m_hero_list.Refresh();
	}
	#endregion

	#region 開閉演出
	//開くのが終わったあとに呼ばれる
	private void OnOpened()
	{
		// Each open starts in Base mode; evolution also requests its in-game tutorial.
		SetMode(ComposeSelectMode.Base);
		
		if(m_type == ComposeSelectType.Evolve) {
			TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_Evolution);
		}
	}
	
	//閉じるのが終わったあとに呼ばれる
	private void OnClosed()
	{
		// Materials are cleared only after the close clip has finished.
		m_material_list.Clear();
	}
	#endregion

	#region 閉じてから戻ってきたときに呼ばれる
	/**
	 * 戻ってきた。
	 */
	public void OnBeginScene(IComposeSequenceManager sequencer)
	{
		// Speed 0 holds the open clip at its first frame without advancing it, and m_is_opening is
		// not set, so Update does not call OnOpened here.
		m_animation[OPEN_ANIMATION].time  = 0.0f;
		m_animation[OPEN_ANIMATION].speed = 0.0f;
		m_animation.Play(OPEN_ANIMATION);
	}
	#endregion

	#region public Methods
	/**
	 * 開く
	 */
	public void Open(ComposeSelectType type, ComposeMain main)
	{
		// m_type is stored before the base window, hero list and material list are set up, because
		// each of them receives it.
		m_main = main;

		m_type = type;

		m_base_hero = null;

		m_base_hero_window.SetTitle(m_type);
		m_base_hero_window.Reset();

		// The list is built with false here, while RefreshBase rebuilds it with true after a
		// compose.
		m_hero_list.CreateList(m_type, OpenHeroInfo, false);
		m_material_list.SetTitle(m_type);

		if(type == ComposeSelectType.Evolve) {
			m_upgrade_label.text = Localization.Get("COMPOSE_EVOLUTION");
		}
		else if(type == ComposeSelectType.Training) {
			m_upgrade_label.text = Localization.Get("COMPOSE_LEVELUP");
		}
		// Cost shows zero and the button stays disabled until materials are chosen.
		SetCostLabel(0);
		m_upgrade_button.isEnabled = false;
		m_consume_resource = 0;

		StartCoroutine(OpenAnimation());
	}
	
	private IEnumerator OpenAnimation()
	{
		// Two frames pass before the clip starts, and the opening flag is set only once it is
		// playing, so Update cannot treat a not-yet-started clip as finished.
		yield return null;
		yield return null;

		m_animation[OPEN_ANIMATION].time  = 0.0f;
		m_animation[OPEN_ANIMATION].speed = 1.0f;
		m_animation.Play(OPEN_ANIMATION);

		m_is_opening = true;
		m_is_closing = false;
	}
	
	
	/**
	 * 閉じる
	 */
	public bool Close()
	{
		// Returns true only when the close animation actually starts; a refusal and leaving the
		// info panel both return false.
		if(m_is_composing == true || m_is_closing == true) {
			return false;
		}

		if(m_mode == ComposeSelectMode.HeroInfo) {
			// In HeroInfo mode, Close only leaves the panel: once the favorite request calls back,
			// the panel is destroyed and the previous mode and button state are restored.
			m_hero_info.FavoriteHerorequest (()=>{
				Destroy (m_hero_info.gameObject);
				SetMode(m_mode_back);
				m_upgrade_button.isEnabled = m_hero_info_button_backup;
			});
			return false;
		}

		// A real close shuts the lists and plays the exit clip; OnClosed clears the materials
		// after the clip ends.
		m_hero_list.Close();
		m_material_list.Reset();

		m_is_opening = false;
		m_is_closing = true;
		m_animation[CLOSE_ANIMATION].time  = 0.0f;
		m_animation[CLOSE_ANIMATION].speed = 1.0f;
		m_animation.Play(CLOSE_ANIMATION);
		// The accumulated item list is emptied on every real close.
		_consumeItemsList.Clear();
		return true;
	}
	
	/**
	 * 表示モードを変更。基本ハンドラの再設定
	 */
	public void SetMode(ComposeSelectMode mode)
	{
		// The old mode is saved first, so calling SetMode twice with the same mode leaves
		// m_mode_back equal to it.
		m_mode_back = m_mode;
		m_mode = mode;
	
		m_material_list.SetMode(m_type, m_mode, HeroMaterialIconClicked);
		m_hero_list.SetMode(m_type, m_mode, HeroListIconClicked);
		m_base_hero_window.SetMode(m_type, m_mode, HeroBaseIconClicked);

		// Every mode change ends by recomputing the consumed lists, cost and button from the
		// material list.
		OnConsumeHerosSelected(m_material_list.GetMaterialList());
	}
	#endregion
	
	#region 選択された際の処理
	private void OnBaseHeroSelected(SvUserHeroData dat)
	{
		m_base_hero = dat;
		// Evolution filters the list by the base hero's rarity and sets a fixed cost from the
		// rarity table; training passes rarity 0 to the material list.
		if(m_type == ComposeSelectType.Evolve) {
			m_hero_list.FillterEvolve(m_base_hero.rarity);
			m_material_list.SetRarity(m_base_hero.rarity);

			SetExecButton_Evolution();
		}
		else {
			m_material_list.SetRarity(0);
		}
	}

	//いくつ必要か
	private int GetRequestNum()
	{
		// Required materials: 0 with no base, evolve_req_num from the base rarity's row for
		// evolution, and a fixed 5 for training.
		if(m_base_hero == null) {
			return 0;
		}

		if(m_type == ComposeSelectType.Evolve) {
			SvHeroRarityData dat = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
			return dat.evolve_req_num;
		}
		else {
			return 5; 
		}
		
	}
	
	//素材ヒーローが選択されreturnされた場合の処理
	private void OnConsumeHerosSelected(List<IconBase> materials)
	{
		// Fresh lists on each call, so removed materials do not linger. Icons are split by exact
		// type: HeroIcon counts as a hero, and any other icon is cast to ItemIcon.
		m_consume_hero_ids  = new List<long>();
		m_consume_item_ids  = new List<int>();
		m_consume_hero_datas = new List<SvUserHeroData>();
		m_consume_item_datas = new List<SvItemTrainingData>();
		for(int i = 0; i < materials.Count; i++) {
			if(materials[i].GetType() == typeof(HeroIcon)) {
				HeroIcon hero = (HeroIcon)materials[i];
				m_consume_hero_ids.Add(hero.UserData.user_hero_id);
				m_consume_hero_datas.Add(hero.UserData);
			}
			else {
				ItemIcon item = (ItemIcon)materials[i];
				// Item training data is looked up by category and id, then stored both in the
				// per-call lists and in the accumulated _consumeItemsList.
				SvItemTrainingData snd = BaseDataManager.GetItemTraningData(item.SvData.category, item.SvData.id);
				_consumeItemsList.Add(snd);
				m_consume_item_ids.Add(snd.item_id);
				m_consume_item_datas.Add(snd);
			}
		}

		// Training cost and button come from SetExecButton_Training. Evolution keeps the cost set
		// at base selection and enables the button only on an exact count: if 2 are required, 1
		// pick disables it and 2 enable it.
		if(m_type == ComposeSelectType.Training) {
			SetExecButton_Training(m_consume_hero_datas.ToArray(), m_consume_item_datas.ToArray());
		}
		else if(m_type == ComposeSelectType.Evolve) {
			if(materials.Count == 0) {
				m_upgrade_button.isEnabled = false;
			}
			else {
				bool can_ok = (GetRequestNum() == (m_consume_hero_ids.Count + m_consume_item_ids.Count));
				m_upgrade_button.isEnabled  = can_ok;
				m_base_hero_window.SetEvolve(can_ok,
				                             ComposeUtil.GetTrainingCrewAdd(m_base_hero,
				                                                            m_consume_hero_datas.ToArray(), 
				                                                            m_consume_item_datas.ToArray()));

			}
		}
	}
	
	private void SetExecButton_Evolution()
	{
		// Indexes the rarity table by the base hero's rarity; the evolution cost does not depend
		// on which materials are chosen.
		SvHeroRarityData data = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
		m_consume_resource   = data.evolve_req_resource;
		
		SetCostLabel(m_consume_resource);
	}


	private void SetExecButton_Training(SvUserHeroData[] heros, SvItemTrainingData[] items)
	{
		//初期化されてる時はコンポーネント使わない
		if ((heros.Length + items.Length) > 0) {
			m_consume_resource = ComposeUtil.GetTrainingTotalCost(m_base_hero, heros, items);

			m_base_hero_window.SetAdditiveExp(ComposeUtil.GetTrainingTotalExp(heros, items),
			                                  ComposeUtil.GetTrainingCrewAdd(m_base_hero, heros, items));

			SetCostLabel (m_consume_resource);
			m_upgrade_button.isEnabled = true;
		}else {
			m_base_hero_window.SetAdditiveExp(0, 0);

			SetCostLabel (0);
			m_upgrade_button.isEnabled = false;
		}
	}



	/**
	 * 合成ボタン横のコスト表示を更新
	 */
	private void SetCostLabel (int total_cost)
	{
		// The resource text is formatted into m_def_button_str and applied as tagged text, so the
		// icon tag is kept.
		string _resource_str = SimFunc.GetResourcesStr(total_cost);
		string total_resource_str = string.Format(m_def_button_str, _resource_str);
		m_upgrade_cost.SetTagText(total_resource_str);
	}


	private void WarningRareHero(Action<WindowResponse.Reply> callback)
	{
		// Only hero materials are checked; if any one reaches WARNING_RARITY, a yes/no dialog
		// passes its reply to callback, otherwise callback gets Accept at once.
		bool has_rare = false;
		foreach (IconBase icon in m_material_list.GetMaterialList()) {
			if (icon.GetType () == typeof(HeroIcon)) {
				HeroIcon dat = (HeroIcon)icon;
				//星3以上ならwarning
				if (dat.UserData.rarity >= WARNING_RARITY) {
					has_rare = true;
				}
			}
		}

		//３以上選択されていたら聞く
		if (has_rare) {
			UIDialogData dialog_data = new UIDialogData (
				(m_type != ComposeSelectType.Evolve) ? 
				Localization.Get ("COMPOSE_WARNING_TITLE") : Localization.Get ("EVOLVE_WARNING_TITLE"),
				Localization.Get ("COMPOSE_WARNING_RARE_HERO"), 
				DialogBase.Type.YesNo, 
				Localization.Get ("DIALOG_BUTTON_YES"),
				Localization.Get ("DIALOG_BUTTON_NO"));
			DialogMessage.Open (dialog_data, null, callback); //set callback
		} else {
			callback (WindowResponse.Reply.Accept);
		}
	}

	//星4のクルーも見る
	private void WarningCrew(Action<WindowResponse.Reply> callback)
	{
		// Any material hero with crew triggers the dialog. The inner loop stops at the first crew
		// member above WARNING_CREW_RARITY, and the outer loop stops too, because the message is
		// then fixed.
		bool has_crew = false;
		bool has_rare_crew = false;
		foreach (IconBase icon in m_material_list.GetMaterialList()) {
			if (icon.GetType () == typeof(HeroIcon)) {
				HeroIcon dat = (HeroIcon)icon;
				//クルー確認
				if (HeroUtil.GetCrewNum (dat.UserData.user_hero_id) > 0) {
					has_crew = true;
					//そのクルーのレアを見る
					SvSoldierTeamObj team_obj = UserDataManager.Soldiers [dat.UserData.user_hero_id];
					foreach (SvUserCrewData crew in team_obj.crew_list) {
						if (crew.rarity > WARNING_CREW_RARITY) {
							has_rare_crew = true;
							break;
						}
					}
					if (has_rare_crew) break;
				}
			}
		}

		if (has_crew) {
			UIDialogData dialog_data = new UIDialogData (
				(m_type != ComposeSelectType.Evolve) ? 
				Localization.Get ("COMPOSE_WARNING_TITLE") : Localization.Get ("EVOLVE_WARNING_TITLE"),
				has_rare_crew ? Localization.Get ("COMPOSE_WARNING_MATERIAL_HERO_HAS_RARE_CREW") : 
				Localization.Get ("COMPOSE_WARNING_MATERIAL_HERO_HAS_CREW"), 
				DialogBase.Type.YesNo, 
				Localization.Get ("DIALOG_BUTTON_YES"),
				Localization.Get ("DIALOG_BUTTON_NO"));
			DialogMessage.Open (dialog_data, null, callback); //set callback
		} else {
			callback (WindowResponse.Reply.Accept);
		}
	}

	//進化の場合は常に確認
	private void WarningEvolution (Action<WindowResponse.Reply> callback)
	{
		// Evolution always asks for confirmation; training skips straight to Accept.
		if (m_type == ComposeSelectType.Evolve) {
			UIDialogData dialog_data = new UIDialogData (
				(m_type != ComposeSelectType.Evolve) ? 
				Localization.Get ("COMPOSE_WARNING_TITLE") : Localization.Get ("EVOLVE_WARNING_TITLE"),
				Localization.Get ("COMPOSE_WARNING_AFTER_EVOLUTION"), 
				DialogBase.Type.YesNo, 
				Localization.Get ("DIALOG_BUTTON_YES"),
				Localization.Get ("DIALOG_BUTTON_NO"));
			DialogMessage.Open (dialog_data, null, callback); //set callback
		} else {
			callback (WindowResponse.Reply.Accept);
		}
	}
	#endregion
	
	#region 合成ボタン関係・注意メッセージ
	private void OnClickExecButton(GameObject go)
	{
		if(m_is_closing == true) {
			return;
		}

		SeManager.PlaySelect();
		// The dialogs run in order evolution, rare hero, then crew; any reply other than Accept
		// stops the chain before ExecCompose.
		WarningEvolution ((rep) => {
			if (rep == WindowResponse.Reply.Accept) {
				WarningRareHero ((rep2) => {
					if (rep2 == WindowResponse.Reply.Accept) {
						WarningCrew ((rep3) => {
							if (rep3 == WindowResponse.Reply.Accept) {
								ExecCompose ();
							}
						});
					}
				});
			}
		});
	}
	
	private void ExecCompose()
	{
		if(m_is_closing == true) {
			return;
		}

		// Nothing is sent when no hero or item is selected; otherwise the composing flag is raised
		// before the request.
		if(m_consume_hero_ids.Count + m_consume_item_ids.Count == 0) {
			return;
		}

		m_is_composing = true;
		switch(m_type) {
		case ComposeSelectType.Training:
			// Training items are split into two id arrays by item_category; items in other
			// categories go into neither array.
			List <int> ids = new List<int> ();
			List <int> cats = new List<int> ();
			foreach(SvItemTrainingData snd in m_consume_item_datas) {
				if (snd.item_category == 100) {
					ids.Add (snd.item_id);
				} else if (snd.item_category == 300) {
					cats.Add (snd.item_id);
				}
			}
			// Consume spends the food cost and sends the request; on success the cost and buttons
			// are locked until the result finishes, and on failure the composing flag is cleared
			// so input works again.
			ResourceConsumeManager.Consume(ConsumeType.Food, m_consume_resource, (bool success) =>{
				if(success == true) {
					SetCostLabel(0);
					m_upgrade_button.isEnabled = false;
					m_base_hero_window.SetButtonEnable(false);
				}
				else {
					m_is_composing = false;
				}
			},
			                               true,
			                               GameCombineRequest.Create(m_base_hero.user_hero_id,
			                                                         m_consume_hero_ids.ToArray(),ids.ToArray(), cats.ToArray(),
			                                                         TutorialManager.IsIngameTutorialPlaying (TutorialIngameDef.SIM_Training) ? 1 : 0,
			                                                         CampaignUtil.GetCampaignID(CampaignTypeDef.COMBINE_BIG_SUCCESS_RATE)),
			                               OnConnectionResponce_Combine);

			// The tracking call is made right after the request is issued, before any consume or
			// server result is known.
			SingletonBase<Valletor.Scripts.Trackers.ValletorTrackingController>.Instance.trackTrainingTransaction(m_base_hero,ids,cats);
			break;
		case ComposeSelectType.Evolve:
			ResourceConsumeManager.Consume(ConsumeType.Food, m_consume_resource, (bool success) =>{
				if(success == true) {
					SetCostLabel(0);
					m_upgrade_button.isEnabled = false;
					m_base_hero_window.SetButtonEnable(false);
				}
				else {
					m_is_composing = false;
				}
			},
			                               true,
			                               GameEvolveRequest.Create(m_base_hero.user_hero_id,
			                                                         m_consume_hero_ids.ToArray(),
			                                                         m_consume_item_ids.ToArray()),
			                               OnConnectionResponce_Evolve);
			break;
		}

	}


	
	#endregion
	
	#region 処理コールバック
	private void OnConnectionResponce_Combine(bool success, ServerWebResponse responce)
	{
		bool is_great_success = false;

		// An unsuccessful response changes nothing here; on success the first returned hero is the
		// updated base.
		if(success == true) {
			GameCombineResponse response_result = (GameCombineResponse)responce;

			is_great_success = (response_result.is_great_success == 1);
			SvUserHeroData after_data = response_result.hero[0];

			//마케팅분석로그
			SingletonBase<Valletor.Scripts.Trackers.ValletorTrackingController>
				.Instance.trackEvolutionTransaction(m_base_hero,m_consume_hero_ids,_consumeItemsList,after_data);

			//閉じるボタン非表示
			m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = false;
			// The stored base hero is updated at once, but the consumed heroes are deleted only
			// later, inside the icon-moved callback.
			UserDataManager.UpdateHero(after_data, after_data.user_ship_id);
			//来る前に全部はがすと汚いので、くる瞬間にまわりをフェードアウトしてから消す
			m_result.m_icon_moved_callback = () => {
				m_base_hero_window.LevelUp (m_base_hero.level, after_data.level, after_data.exp, () => {
					//跡地のbase,material(消した
					foreach(long id in m_consume_hero_ids) {
						UserDataManager.DeleteHero(id);
					}

					m_base_hero = after_data;
					RefreshBase();
					m_result.FlashBasePlate();
				});
			};
			m_result.m_effect_start_callback = () => {
				RefreshList();
			};

			m_result.m_button_callback = () => {
				m_base_hero_window.LevelUpSkip(after_data.level);
			};
			
			// Added with +=, then set to null inside itself, so this handler runs once and does
			// not pile up on later composes.
			m_result.m_finish_callback += (() => {
				//閉じるボタン復活
				m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = true;
				RefreshMode();

				m_result.m_finish_callback = null;
				m_is_composing = false;
			});
			
			// The deltas are computed before m_base_hero is replaced; for example, level 10
			// becoming 14 shows 4.
			m_result.SetDisplayWidgets(m_base_hero.hero_id,
			                           is_great_success ? ComposeResult.Type.GreatTraining : ComposeResult.Type.Training,
			                           after_data.level - m_base_hero.level,
			                           after_data.slot_num - m_base_hero.slot_num,
			                           0,
			                           0);
			// The material icons are handed over before RefreshList clears the material list in
			// the effect callback.
			m_result.SetMaterialIcons(m_material_list.GetMaterialList(), 
			                          m_base_hero_window.GetIconPos());
			m_result.gameObject.SetActive(true);
		}
	}
	
	private void OnConnectionResponce_Evolve(bool success, ServerWebResponse responce)
	{
		// For evolution, both deleting the materials and updating the base hero happen in the
		// icon-moved callback, and finish returns to Base mode with no base hero.
		if(success == true) {
			GameEvolveResponse response_result = (GameEvolveResponse)responce;
			SvUserHeroData after_data = response_result.hero;
			//閉じるボタン非表示
			m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = false;
			
			//来る前に全部はがすと汚いので、くる瞬間にまわりをフェードアウトしてから消す
			m_result.m_effect_start_callback = () => {
				RefreshList();
			};

			m_result.m_icon_moved_callback = () => {
				foreach(long id in m_consume_hero_ids) {
					UserDataManager.DeleteHero(id);
				}
				UserDataManager.UpdateHero(after_data, after_data.user_ship_id);

				m_base_hero = after_data;
				RefreshBase();
				m_result.FlashBasePlate();
			};

			m_result.m_button_callback = () => {
			};
			
			m_result.m_finish_callback += (() => {
				//閉じるボタン復活
				m_main.TopBar.m_close_button.GetComponent<UIButton>().isEnabled = true;
				
				m_base_hero = null;
				m_base_hero_window.Reset();
				SetMode(ComposeSelectMode.Base);

				m_result.m_finish_callback = null;
				m_is_composing = false;
			});
			
			// The level cap and rarity deltas compare the rarity table rows before and after;
			// rarity 3 becoming 4 shows a rarity gain of 1.
			SvHeroRarityData data_befor = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
			SvHeroRarityData data_after = BaseDataManager.GetBaseData().heroRarityList[after_data.rarity];
			
			m_result.SetDisplayWidgets(m_base_hero.hero_id,
			                           ComposeResult.Type.Evolution,
			                           0,
			                           after_data.slot_num - m_base_hero.slot_num,
			                           data_after.levelcap - data_befor.levelcap,
			                           after_data.rarity - m_base_hero.rarity);
			m_result.SetMaterialIcons(m_material_list.GetMaterialList(), 
			                          m_base_hero_window.GetIconPos());
			m_result.gameObject.SetActive(true);
			
			//new_card check & set timeline
			ChatUtil.CheckTimeLine(new SvUserHeroData[] {after_data});
		}
	}
	#endregion

	#region 表示状況更新
	/**
	 * 一括リストを消す。クリア
	 */
	private void RefreshList()
	{
		// Only the material list is cleared; the hero list is rebuilt separately by RefreshBase.
		m_material_list.Clear();
	}

	/**
	 * 一括リストを再構成、base部を再構成
	 */
	private void RefreshBase()
	{
		// After rebuilding the list, the base hero's icon is re-marked Single with count 1 so it
		// reads as the base, and the base window buttons stay disabled.
		m_hero_list.CreateList(m_type, OpenHeroInfo, true);

		if(m_base_hero != null) {
			ComposeHeroIcon hero = m_hero_list.GetHeroIcon(m_base_hero);
			if(hero != null) {
				hero.SelectMode   = HeroIcon.Marker.Single;
				hero.SelectedNum  = 1;
				
				m_base_hero_window.SetHero(hero, OpenHeroInfo, true);
				m_base_hero_window.SetButtonEnable(false);
			}
		}
	}

	/**
	 * 両方、合成後の表示を行う
	 */
	private void RefreshMode()
	{
		// data_befor indexes rarity minus evolve_count; rarity 4 with evolve_count 1 reads row 3.
		// A hero at the level cap whose slots equal that row's max_slot_num goes back to Base, and
		// any other hero stays in Material mode for more training.
		SvHeroRarityData dat = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity];
		SvHeroRarityData data_befor = BaseDataManager.GetBaseData().heroRarityList[m_base_hero.rarity - m_base_hero.evolve_count];
	
		//もうレベルアップ限界だったら素材選択にしない
		if(m_base_hero.level >= dat.levelcap && m_base_hero.slot_num == data_befor.max_slot_num) {
			SetMode(ComposeSelectMode.Base);
		}
		//materialを選べるようにしてりちゃーん
		else {
			SetMode(ComposeSelectMode.Material);
		}
		
		// Base window buttons are re-enabled once the result has finished.
		m_base_hero_window.SetButtonEnable(true, OpenHeroInfo);
	}	
	#endregion

	#region スキップ時用
	/**
	 * 合成Resultウィンドウにふたたびメッセージを送る
	 */
	public void SendMessageBack()
	{
		// Simulates pressing the result window's OK button with a null GameObject, but only when a
		// handler is set.
		if(m_result.m_ok_listener.onClick != null) {
			m_result.m_ok_listener.onClick(null);
		}
	}
	#endregion

	#region 位置補正
	/**
	 * 指定したHeroIconをtargetまで移動するTweenPositionを作成
	 */
	public static void AutoMoveIcon(IconBase icon, Vector3 target, bool inverse = false, System.Action callback = null)
	{
		Transform parent = icon.transform;
		// Builds a 0.2 second world-space tween from the icon's current position to target with
		// EaseOut; callback runs when it finishes, and inverse plays it backwards.
		TweenPosition op_tween = TweenPosition.Begin(icon.gameObject, 0.2f, target);
		op_tween.worldSpace = true;
		op_tween.value = parent.position;
		op_tween.SetStartToCurrentValue();
		op_tween.method = UITweener.Method.EaseOut;
		
		EventDelegate.Add(op_tween.onFinished, delegate() {
			if(callback != null) {
				callback();
			}
		});
		op_tween.Play(!inverse);
	}
	#endregion

	/**
	 * 合成中かどうか
	 */
	public static bool IsComposing()
	{
		// Reads the static flag shared by all instances.
		return m_is_composing;
	}
}
