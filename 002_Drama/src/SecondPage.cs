/*
 * Page showing area buttons for one map series beside the dramas of the selected area. Request
 * clears both lists and stores the type. OnActivatePage turns the type into a series and quest
 * kinds, builds the buttons, selects the series' first area and lists its dramas. A button click
 * passes its stored area id to OnClick_Area, which rebuilds the drama list. Scroll positions are
 * reset one frame later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecondPage : DramaCollectionPageBase {
  [Serializable]
  public class AreaList {
    public Action< int > eventAreaSelected;
    public UIScrollView scroll;
    public UIGrid       grid;
    public GameObject   orig_button;
    public GameObject   orig_button_event;

    public void ResetPosition() {
      grid.enabled = true;
      grid.Reposition();
      scroll.ResetPosition();
    }

    public void Clear() {
      foreach ( Transform child in grid.GetChildList() ) {
        child.transform.parent = grid.transform.parent;
        UnityEngine.Object.Destroy( child.gameObject );
      }
    }

    /// <summary>
    /// Adds a button only for areas that are opened and have at least one quest. Areas with no
    /// banner get the plain button, with background index area_id - 1 (area 3 uses index 2). Areas
    /// with a banner get the event button showing that banner.
    /// </summary>
    public void CreateList( MAP_SERIES series_type ) {
      MapSeries series_data = DataTableManager.GetData< MapSeries >( (int)series_type );
      var area_ids = series_data.GetIds();

      foreach ( var area_id in area_ids ) {
        if ( !QuestUtil.IsAreaOpened( area_id ) ) { continue; } // ゲーム中登場しないエリア

        QuestListPerArea questListPerMap = BaseDataManager.GetQuestListPerMap( area_id );
        if ( questListPerMap == null || questListPerMap.m_quests.Count == 0 ) { continue; } // 一つもドラマ無いエリア
        MapArea mapArea = DataTableManager.GetData< MapArea >( area_id );
        GameObject      go;
        MapAreaJumpCell         button;
        MapSpecialEventAreaCell button_event;

        // バナー画像の文字列が無ければ
        if ( mapArea.GetBanner() == string.Empty ) {
          go = (GameObject)UnityEngine.Object.Instantiate( this.orig_button );
          button = go.GetComponent<MapAreaJumpCell>();
          button.SetBG( area_id - 1 );
          button.m_title.text = mapArea.GetTitle();
        } else {
          go = (GameObject)UnityEngine.Object.Instantiate( this.orig_button_event );
          button_event = go.GetComponent<MapSpecialEventAreaCell>();
          button_event.SetBG( mapArea.GetBanner() );
          button_event.m_title.text = mapArea.GetTitle();
        }

        go.SetActive( true );
        var listener = go.AddComponent< UIEventListener >();
        // The area id travels on the listener's parameter and is cast back to int in OnClick_Cell.
        listener.parameter = area_id;
        listener.onClick = OnClick_Cell;
        grid.AddChild( go.transform );
        go.transform.localScale = Vector3.one;
      }
      ResetPosition();
    }

    void OnClick_Cell( GameObject go ) {
      if ( eventAreaSelected != null ) {
        object param = go.GetComponent<UIEventListener>().parameter;
        // Nothing happens when no handler is set; SecondPage sets it to OnClick_Area in Awake.
        eventAreaSelected.Invoke( (int)param );
      }
    }
  } // class AreaList

  public AreaList areaList;
  public DramaList dramaList;
  public UILabel listTitle;

  TopPage.DramaType prevType;
  TopPage.DramaType reqType;

  int selectingArea;          // 選択中の章。 1章なら 1, 2章なら 2 ...
  QUEST_KIND[] selectingKind;

  void Awake() {
    this.areaList.eventAreaSelected = OnClick_Area;
    // The two templates are hidden; clones are activated individually as they are created.
    this.areaList.orig_button_event.SetActive( false );
    this.areaList.orig_button.SetActive( false );
  }

  public void Request( TopPage.DramaType type ) {
    areaList.Clear();
    dramaList.Clear();
    // The stored type is read on the next OnActivatePage.
    reqType = type;
  }

  void OnClick_Area( int area_id ) {
    // Clicking the area already shown does nothing, with no sound.
    if ( selectingArea == area_id ) { return; }
    SeManager.PlaySelect();
    this.selectingArea = area_id;
    this.dramaList.Clear();
    this.dramaList.CreateList( this.selectingArea, this.selectingKind );
    this.SetListTitle( area_id );

    // false: only the drama list is repositioned; the area buttons keep their scroll position.
    this.StartCoroutine( WaitOneFrame( false ) );
  }

  public override void OnActivatePage() {
    // Main uses the NORMAL series with MAIN quests, Event uses the EVENT series with MAIN quests,
    // and Sub uses NORMAL with SUB and SPECIAL quests. Any other type gets NORMAL and keeps the
    // previous selectingKind.
    MAP_SERIES series_area = MAP_SERIES.NORMAL;
    if ( reqType == TopPage.DramaType.Main ) {
      series_area = MAP_SERIES.NORMAL;
      selectingKind = new QUEST_KIND[]{ QUEST_KIND.MAIN };
    } else if ( reqType == TopPage.DramaType.Event ) {
      series_area = MAP_SERIES.EVENT;
      selectingKind = new QUEST_KIND[]{ QUEST_KIND.MAIN };
    } else if ( reqType == TopPage.DramaType.Sub ) {
      series_area = MAP_SERIES.NORMAL;
      selectingKind = new QUEST_KIND[]{ QUEST_KIND.SUB, QUEST_KIND.SPECIAL };
    }
    this.areaList.CreateList( series_area );
    MapSeries map = DataTableManager.GetData< MapSeries >( (int)series_area );
    // Selects the first id in the series data, whether or not that area got a button above.
    this.selectingArea = map.GetIds()[0];
    this.dramaList.CreateList( this.selectingArea, this.selectingKind );
    this.SetListTitle( this.selectingArea );

    this.StartCoroutine( WaitOneFrame( true ) );
  }

  void SetListTitle( int area_id ) {
    MapArea mapArea = DataTableManager.GetData< MapArea >( area_id );
    this.listTitle.text = mapArea.GetTitle();
  }

  IEnumerator WaitOneFrame( bool areaReposition ) {
    // UIScrollView, UIGrid の起動待ち
    yield return null;

    this.dramaList.ResetPosition();
    if ( areaReposition ) {
      this.areaList.ResetPosition();
    }
  }

  /// <summary>
  /// Both lists are emptied on leaving, so the next activation starts from empty grids.
  /// </summary>
  public override void OnDeactivatePage() {
    this.areaList.Clear();
    this.dramaList.Clear();
  }


}
