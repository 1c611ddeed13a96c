/*
 * Builds DramaCell rows from a prefab inside an NGUI grid, anchoring each new cell to the previous
 * one. One CreateList overload lists a recruited character's encounter drama, awaken drama and
 * cleared character quests. The other lists an area's cleared quests of the given kinds, with a
 * prologue and epilogue when MAIN is among them. Rows are only appended, so callers Clear first;
 * both overloads end with ResetPosition.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// ドラマの行が並んでいるリスト
/// </summary>
public class DramaList : MonoBehaviour {
  public UIScrollView scroll;
  public UIGrid       grid;
  public UnityEngine.Object button_prefab;

  public void ResetPosition() {
    grid.enabled = true;
    grid.Reposition();
    scroll.ResetPosition();
  }

  /// <summary>
  /// Each child is moved out of the grid before Destroy, because Unity destroys objects only at the
  /// end of the frame and the grid would otherwise still lay them out.
  /// </summary>
  public void Clear() {
    foreach ( Transform child in grid.GetChildList() ) {
      child.transform.parent = grid.transform.parent;
      UnityEngine.Object.Destroy( child.gameObject );
    }
  }

  bool IsValidDrama( string drama_name ) {
    // An empty name, a null name and "NONE" all mean there is no drama to play.
    return !string.IsNullOrEmpty( drama_name ) && ( drama_name != "NONE" );
  }

  /// <summary>
  /// 仲間キャラの物語。ドラマコレクションキャラ列挙
  /// </summary>
  public void CreateList( int hero_id, int personal_id ) {
    var unlock = UserDataManager.GetUnlockData( (int)UNLOCK_TYPE.HERO, hero_id );
    HeroPersonalData personalData = BaseDataManager.GetHeroPersonalData( personal_id );
    Transform prev_cell_anc = null;
    int int_val;
    // If param_0 does not parse, int_val is 0. At 0 or above the encounter drama is listed; from 1
    // up the awaken drama and the quests are added too. For example, "2" lists all three and "-1"
    // lists nothing.
    int.TryParse( unlock.param_0, out int_val );

    if ( 0 <= int_val && IsValidDrama( personalData.m_personal_data.encount_drama ) ) {
      var cell = CreateDramaCell( ref prev_cell_anc );
      string title = Localization.Get("DRAMA_COLLE_CHARA_MEET");
      cell.SetDrama( personalData.m_personal_data.encount_drama, title, string.Empty );
    }
    if ( 1 <= int_val ) {
      if ( IsValidDrama( personalData.m_personal_data.awaken_drama ) ) {
        DramaCell cell = CreateDramaCell( ref prev_cell_anc );
        string title = Localization.Get("DRAMA_COLLE_CHARA_INTRO");
        cell.SetDrama( personalData.m_personal_data.awaken_drama, title, string.Empty );
      }
      var questAllList = new List< SvQuestAllData >();
      foreach ( var questData in personalData.m_awakening_quests ) {
        var data = QuestUtil.GetUserQuestByID( questData.id );
        if ( data == null ) { continue; } // quest データ無いよ
        questAllList.Add( data );
      }

      // Only quests of type CHARACTER are listed here.
      CreateQuestCells( questAllList, new QUEST_KIND[]{ QUEST_KIND.CHARACTER }, ref prev_cell_anc );
    } // if ( 1 <= int_val ) 仲間になっていたら

    ResetPosition();
  }

  /// <summary>
  /// 遭遇系の物語
  /// </summary>
  public void CreateList( int area_id, params QUEST_KIND[] kind ) {
    // Prologue and epilogue handling is turned on only when MAIN is among the requested kinds.
    bool need_prologue = false;
    foreach ( var k in kind ) {
      if ( k == QUEST_KIND.MAIN ) {
        need_prologue = true;
        break;
      }
    }

    Transform prev_cell_anc = null;
    if ( need_prologue ) {
      MapArea  mapArea = DataTableManager.GetData<MapArea>( area_id );
      if ( IsValidDrama( mapArea.GetPrologue() ) ) {
        DramaCell cell = CreateDramaCell( ref prev_cell_anc );
        string title = Localization.Get("DRAMA_COLLE_STORY_PROLOGUE");
        cell.SetDrama( mapArea.GetPrologue(), title, string.Empty );
      }
    }
    var questAllList = QuestUtil.GetUserQuestBySeries( new int[]{area_id} );

    CreateQuestCells( questAllList, kind, ref prev_cell_anc );

    if ( need_prologue ) {
      SvQuestData quest = QuestUtil.GetFinalStoryQuest( area_id );
      // クリアしてなきゃダメだよ～
      bool show_epilogue = quest != null
        && UserDataManager.Quests.ContainsKey( quest.id )
        && UserDataManager.Quests[quest.id].is_cleared != 0;
      if ( show_epilogue ) {
        // With series [1,2,3,4] and area 3, the next id is 4. If map 4 has is_enable 1 but is not
        // in the user's Areas, the epilogue stays hidden; if is_enable is anything else, it is
        // shown.
        int next_area_id = GetNextAreaId( area_id, MAP_SERIES.NORMAL );
        // -2 means an area not in the series and hides the epilogue; -1 means the last chapter.
        if ( next_area_id == -2 ) {
          show_epilogue = false;
        } else if ( next_area_id != -1 ) {
          SvMapData map_data = Array.Find( BaseDataManager.GetBaseData().mapList,
            ( SvMapData i ) => { return i.area_id == next_area_id; } );
          // 次の章が開始フラグを持ってなきゃダメだよ～
          if ( map_data == null ) {
            show_epilogue = false;
          } else if ( map_data.is_enable == 1 && !UserDataManager.Areas.ContainsKey( next_area_id ) ) {
            show_epilogue = false;
          }
        }
      }

      if ( show_epilogue ) {
        MapArea      mapArea = DataTableManager.GetData<MapArea>( area_id );
        if ( IsValidDrama( mapArea.GetEpilogue() ) ) {
          DramaCell cell = CreateDramaCell( ref prev_cell_anc );
          string title = Localization.Get("DRAMA_COLLE_STORY_EPILOGUE");
          cell.SetDrama( mapArea.GetEpilogue(), title, string.Empty );
        }
      }
    }
    ResetPosition();
  }

  /// <summary>
  /// Returns the id after area_id in the series, -1 when area_id is last, or -2 when area_id is
  /// absent.
  /// </summary>
  int GetNextAreaId( int area_id, MAP_SERIES series ) {
    // Linear search over the series ids. For example, with [1,2,3]: 2 gives 3, 3 gives -1, and 5
    // gives -2.
    var areaIds = DataTableManager.GetData<MapSeries>( (int)series ).GetIds();
    int index_crnt = -1;
    for ( int i = 0; i < areaIds.Length; ++i ) {
      if ( area_id == areaIds[i] ) {
        if ( i + 1 < areaIds.Length ) {
          index_crnt = i + 1; // 次の章を見つけた
        } else {
          return -1;
        }
        break;
      }
    }
    if ( index_crnt != -1 ) {
      return areaIds[index_crnt];
    }
    return -2;
  }

  void CreateQuestCells( List< SvQuestAllData > quest_list, QUEST_KIND[] kind, ref Transform prev_cell_anc ) {
    // クエスト ID で整列
    quest_list.Sort( ( SvQuestAllData i, SvQuestAllData j ) => {
      return i.quest_id - j.quest_id;
    });

    foreach ( var user_data in quest_list ) {
      if ( user_data.is_cleared == 0 ) { continue; } // 終了していない物語は表示しない
      // Cleared quests missing from the base quest table are skipped.
      if ( !BaseDataManager.GetBaseData().questList.ContainsKey( user_data.quest_id ) ) { continue; }
      SvQuestData quest_data = BaseDataManager.GetBaseData().questList[ user_data.quest_id ];
      // A quest with neither a start nor an end drama has nothing to replay.
      if ( !IsValidDrama( quest_data.start_drama_name ) && !IsValidDrama( quest_data.end_drama_name ) ) { continue; }
      // A null kind array disables type filtering.
      if ( kind != null ) {
        bool matched = false;
        foreach ( var k in kind ) {
          if ( quest_data.type == (int)k ) {
            matched = true;
            break;
          }
        }
        if ( !matched ) { continue; }
      }

      DramaCell cell = CreateDramaCell( ref prev_cell_anc );
      cell.SetQuestData( user_data, quest_data );
    }
  }

  /// <summary>
  /// The first cell gets a null anchor. The ref value is then moved to this cell's next anchor, so
  /// the following cell chains after it.
  /// </summary>
  DramaCell CreateDramaCell( ref Transform prev_cell_anc ) {
    var go = (GameObject)UnityEngine.Object.Instantiate( button_prefab );
    var drama_cell = go.GetComponent< DramaCell >();
    drama_cell.SetAnchor( prev_cell_anc );
    prev_cell_anc = drama_cell.m_next_anchor;
    go.SetActive( true );
    // The clone is parented under the grid and its scale reset to one, which keeps the prefab's
    // size.
    go.transform.parent = grid.transform;
    go.transform.localScale = Vector3.one;
    return drama_cell;
  }
}
