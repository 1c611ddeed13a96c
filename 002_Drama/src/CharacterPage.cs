/*
 * Lists every public, non-mob hero of each character that has a nickname, and marks the ones the
 * player has unlocked. The list feeds a dynamic grid, which fills icon cells on demand through
 * ScrollInEvent. The initial selection and each icon click go through SetRightDetail.
 * SetRightDetail moves the single selection marker, then either lists that hero's dramas in
 * DramaList or shows a wanted-poster cell through AvailablePlaceCell. Each Hero record keeps the
 * icon last bound to it, so the previous selection's marker can be cleared. Activating the page
 * sets DramaPlayer's unawaken flag and repositions the scroll views a frame later; deactivating or
 * disabling the page clears the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CharacterPage : DramaCollectionPageBase {
  public UILabel totalCount;
  public UILabel dramaListTitle;
  public DramaList dramaList;
  public UIScrollView scroll_view;
  public UIDynamicContent dynamic_grid;
  public AvailablePlaceCell available_place;
  public UILabel hero_caption;

  /// <summary>
  /// One entry per listed hero, in grid order: the grid's cell index is used directly as an index
  /// into this list.
  /// </summary>
  List< Hero > m_heros;
  /// <summary>
  /// Hero whose details are on the right panel; null until the first SetRightDetail call.
  /// </summary>
  Hero crnt_selecting;

  void Awake() {
    // Deactivate also resets the cell's hero_id to 0, so the first Activate is not skipped by its
    // same-hero check.
    this.available_place.Deactivate();

    var unlocks = UserDataManager.GetUnlockDatas( (int)UNLOCK_TYPE.HERO );
    // Capacity is the full hero count, but only heroes passing the filters below are added.
    m_heros = new List< Hero >( BaseDataManager.GetBaseData().heroList.Count );

    foreach ( KeyValuePair< int, SvHeroPersonalData > pair in BaseDataManager.GetBaseData().heroPersonalList ) {
      // Characters with an empty nickname contribute no heroes at all.
      if ( pair.Value.nickname == string.Empty ) continue;

      HeroPersonalData personalData = BaseDataManager.GetHeroPersonalData( pair.Key );
      foreach ( SvHeroData heroData in personalData.m_heroes ) {
        if ( heroData.is_mob == 1 ) continue;
        if ( heroData.is_public != 1 ) continue;
        var hero = new Hero( );
        hero.hero_id = heroData.id;
        // A hero counts as possessed when the HERO unlock map has its id as a key.
        if ( unlocks.ContainsKey( heroData.id ) ) { hero.possess = true; }
        else                                      { hero.possess = false; }
        m_heros.Add( hero );
      }
    }

    // The number shown is the count of HERO unlock entries, taken from the unlock map rather than
    // from m_heros.
    this.totalCount.text  = string.Format( Localization.Get("DRAMA_COLLE_CHARA_NUM"), unlocks.Count );
    this.hero_caption.text = string.Empty;

    // One cell per hero, starting at index 0; ScrollInEvent both fills cells and pre-sets them,
    // while ScrollOutEvent does nothing.
    dynamic_grid.Initialize( m_heros.Count,
      ScrollInEvent,
      ScrollOutEvent,
      startIndex:0, preSetEvent:ScrollInEvent );
    m_heros[0].selecting = true;

    // The first hero's icon may still be null here if its cell has not been filled yet; the
    // unrecruited branch then leaves the poster panel hidden.
    SetRightDetail( m_heros[0], m_heros[0].icon );
  }

  /// <summary>
  /// Binds the hero at this index to the HeroIcon on the cell's parent transform; parents with no
  /// children are left alone. Storing the icon on the hero lets SetRightDetail clear this icon's
  /// marker later.
  /// </summary>
  void ScrollInEvent( int index, Transform parent ) {
    if ( parent.childCount > 0 ) {
      HeroIcon icon = parent.GetComponent<HeroIcon>();

      Hero hero = m_heros[index];
      hero.icon = icon;
      int heroID = hero.hero_id;

      if ( icon != null ) {
        icon.transform.localScale = Vector3.one * 0.98f;
        // Turning the object off and on again makes Unity run its OnDisable and OnEnable before it
        // is re-set for this hero.
        icon.gameObject.SetActive( false );
        icon.gameObject.SetActive( true );
        icon.LevelVisible = false;
        icon.SetHero( heroID, 1, HeroUtil.IsAwoken( heroID ) );
        // Data carries the Hero record back to OnClicked_Icon, which casts it out again.
        icon.Data = hero;
        icon.eventClicked = OnClicked_Icon;
        // Cells are reused for different indices, so the marker is re-applied from hero.selecting
        // each time.
        if ( hero.selecting == true ) {
          icon.SelectMode = HeroIcon.Marker.Single;
          icon.SelectedNum = 1;
        } else {
          icon.SelectedNum = 0;
        }

        if ( hero.possess == true ) {
          icon.GetButton().enabled = true;
          icon.SilhouetteMode = false;
          icon.FrameVisible = true;
        }
        else {
          // Heroes not yet unlocked are shown as a silhouette with no frame, and their button is
          // disabled.
          icon.GetButton().enabled = false;
          icon.SilhouetteMode = true;
          icon.FrameVisible = false;
        }
      }
    }
  }
  void ScrollOutEvent( int index, Transform parent ) {
  }

  /// <summary>
  /// Marks the clicked icon first; SetRightDetail then clears the marker of the previously selected
  /// hero.
  /// </summary>
  void OnClicked_Icon( IconBase icon_base ) {
    SeManager.PlaySelect();
    HeroIcon icon = (HeroIcon)icon_base;
    Hero hero = (Hero)icon.Data;

    icon.SelectMode = HeroIcon.Marker.Single;
    icon.SelectedNum = 1;
    SetRightDetail( hero, icon );
  }

  /// <summary>
  /// Returns at once when the same hero is chosen again. Otherwise it unmarks the previous hero
  /// through its stored icon and then fills the right panel. Unlocked heroes get a title with their
  /// name, the drama list and a caption. Others get a generic title, a hidden drama list, and the
  /// poster cell when an icon is given.
  /// </summary>
  void SetRightDetail( Hero dat, HeroIcon icon ) {
    if ( crnt_selecting != null && crnt_selecting.hero_id == dat.hero_id ) {
      return;
    }
    if ( crnt_selecting != null ) {
      crnt_selecting.icon.SelectedNum = 0;
      crnt_selecting.selecting = false;
    }
    crnt_selecting = dat;
    dat.selecting = true;

    if ( dat.possess == true ) {
      // 仲間になった一人の物語
      string fmt = Localization.Get("DRAMA_COLLE_CHARA_WHOM_STORY");
      dramaListTitle.text = string.Format( fmt, HeroUtil.GetName( dat.hero_id ));
      ListDrama( dat.hero_id );
      available_place.Deactivate();
      hero_caption.text = HeroUtil.GetCaption( dat.hero_id );
    } else {
      // 誰かが遭遇する物語
      dramaListTitle.text = Localization.Get("DRAMA_COLLE_CHARA_SOMEONE_STORY");
      dramaList.scroll.gameObject.SetActive( false );
      if ( icon != null ) {
        available_place.Activate( icon );
      }
      hero_caption.text = string.Empty;
    }
  }

  /// <summary>
  /// Looks up the hero's personal id in heroList by hero id, rebuilds the rows, and sets this hero
  /// as DramaDataManager's replacement character for replayed dramas.
  /// </summary>
  void ListDrama( int hero_id ) {
    dramaList.scroll.gameObject.SetActive( true );
    int personal_id = BaseDataManager.GetBaseData().heroList[hero_id].personal_id;
    dramaList.Clear();
    dramaList.CreateList( hero_id, personal_id );
    SingletonBase<DramaDataManager>.Instance.SetReplaceChara( hero_id );
  }

  public override void OnActivatePage() {
    this.StartCoroutine( WaitOneFrame() );
    // The flag stays set while this page is shown; OnDeactivatePage and OnDisable both clear it.
    DramaPlayer.s_force_main_chara_unawaken = true;
  }
  IEnumerator WaitOneFrame() {
    // UIScrollView, UIGrid の起動待ち
    yield return null;

    dramaList.ResetPosition();
    scroll_view.ResetPosition();
    // Runs one frame after activation, so the drama list, the hero scroll view and the grid items
    // are laid out after the grid has started.
    dynamic_grid.RefreshItem();
  }
  public override void OnDeactivatePage() {
    // Passing 0 undoes the replacement character set by ListDrama.
    SingletonBase<DramaDataManager>.Instance.SetReplaceChara( 0 );
    DramaPlayer.s_force_main_chara_unawaken = false;
  }
  void OnDisable() {
    DramaPlayer.s_force_main_chara_unawaken = false;
  }

  /// <summary>
  /// Per-hero state shared between the grid callbacks and the selection logic.
  /// </summary>
  class Hero {
    public int hero_id;
    public bool possess;
    public bool selecting;
    public HeroIcon icon;
  }

  [System.Serializable]
  public class AvailablePlaceCell {
    public ItemBoxCell cell;

    SvItemData wanted_poster;
    SvQuestData target_quest;
    GameObject duplicated_icon;
    int hero_id;

    public void Activate( HeroIcon icon ) {
      // Repeated calls for the same hero do nothing; Deactivate sets hero_id to 0, so the panel
      // can be built again afterwards.
      if ( icon.SvData.id == hero_id ) { return; }
      hero_id = icon.SvData.id;
      cell.gameObject.SetActive( true );

      if ( duplicated_icon != null ) {
        UnityEngine.Object.Destroy( duplicated_icon );
        duplicated_icon = null;
      }

      wanted_poster = UserDataManager.GetItemData( ItemCategory.WANTED_POSTER, icon.SvData.id );
      // With no poster item owned, a placeholder with num 0 and max set to the hero's required
      // poster count is shown instead.
      if ( wanted_poster == null ) {
        wanted_poster = new SvItemData();
        wanted_poster.category = (int)ItemCategory.WANTED_POSTER;
        wanted_poster.id = icon.SvData.id;
        wanted_poster.num = 0;
        wanted_poster.max = icon.SvData.wanted_poster;
      }

      // 専用クラスの IconBase として初期化などすると面倒なので Prefab から Instantiate
      duplicated_icon = (GameObject)UnityEngine.Object.Instantiate( icon.gameObject );
      // The copy is made display-only: collider off, plain button style, and drawn at depth 5.
      HeroIcon heroIcon = duplicated_icon.GetComponent<HeroIcon>();
      heroIcon.SetActiveCollider( false );
      heroIcon.SetButtonStyle( false );
      heroIcon.SetDepth( 5 );
      Vector3 scale = Vector3.one * 0.98f;
      // Hover and pressed scales match the resting scale of 0.98, so the copy never changes size.
      heroIcon.GetButtonScale().hover = scale;
      heroIcon.GetButtonScale().pressed = scale;

      cell.SetItem( wanted_poster );
      cell.SetName( Localization.Get("DRAMA_COLLE_CHARA_SOMEONE_POSTER") );
      heroIcon.transform.parent = cell.m_icon_node;
      heroIcon.transform.localPosition = Vector3.zero;
      heroIcon.transform.localScale = scale;

      // The count outline turns red when the poster item can be used, otherwise it is black.
      if ( wanted_poster != null && ItemUtil.CanUse( wanted_poster ) ) {
        cell.m_num.effectColor = Color.red;
      }
      else {
        cell.m_num.effectColor = Color.black;
      }

      // 入手方法
      string message;
      // Returns the quest that drops the poster, if any, and writes the text describing how to get
      // it into message.
      SvQuestData quest = ItemUtil.GetMethodString( wanted_poster, out message );
      cell.SetButtonText( Localization.Get("ITEM_BOX_BUTTON_GET_METHOD") + "\n" + message );
      // The button starts disabled; only the open-quest case below enables it.
      cell.DisableButton();

      // The button text is white by default. It turns gray when the poster is usable and the
      // character is a story character. Otherwise, if the quest's area is open and has a map
      // entry, the button is enabled to jump to that quest.
      if ( quest != null ) {
        bool is_open_quest = UserDataManager.Areas.ContainsKey( quest.area_id );
        SvMapData map_data = Array.Find( BaseDataManager.GetBaseData().mapList,
          ( SvMapData i ) => { return i.area_id == quest.area_id; } );
        SvHeroPersonalData personal = BaseDataManager.GetHeroPersonalData(
          icon.SvData.personal_id ).m_personal_data;
        bool is_story_complete = ItemUtil.CanUse( wanted_poster ) && personal.is_story_chara == 1;

        cell.m_button_text.color = Color.white;
        if ( is_story_complete ) {
          cell.m_button_text.color = Color.gray;

        } else if ( is_open_quest && map_data != null ) {
          this.target_quest = quest;
          cell.SetButtonDelegate( OnClicked_Button );
          cell.EnableButton();
        }

      } else {
        // ポスター入手方法変更確認を行う
        ClHeroData heroData = DataTableManager.GetData<ClHeroData>( this.hero_id );
        DateTime changedDate = TimeUtil.Now;
        if ( string.IsNullOrEmpty( heroData.poster_get_method_change_date ) == false ) {
          changedDate = DateTime.Parse( heroData.poster_get_method_change_date );
        }
        if ( TimeUtil.Now < changedDate ) {
          if ( heroData.poster_get_method1 == 0 ) {  //入手方法非表示
            cell.gameObject.SetActive( false );
            return;
          }
        } else {
          if ( heroData.poster_get_method2 == 0 ) {  //入手方法非表示
            cell.gameObject.SetActive( false );
            return;
          }
        }
      }

      // Shows the owned count against the hero's required poster count.
      cell.SetNumFractional( wanted_poster.num, icon.SvData.wanted_poster );
    }

    public void Deactivate() {
      this.hero_id = 0;
      if ( duplicated_icon != null ) {
        UnityEngine.Object.Destroy( duplicated_icon );
      }
      // The cell is hidden only if it is currently active in the hierarchy.
      if ( cell.gameObject.activeInHierarchy ) {
        cell.gameObject.SetActive( false );
      }
    }

    /// <summary>
    /// Jumps to the quest stored by Activate, together with the poster data shown.
    /// </summary>
    void OnClicked_Button( GameObject go ) {
      ItemBoxTabWantedPoster.EvalJumpQuest( wanted_poster, target_quest, false );
      SeManager.PlaySelect();
    }
  }
}
