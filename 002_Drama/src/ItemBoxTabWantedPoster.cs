/*
 * Tab for the items held under key 18 that have a nonzero count, shown against the hero's
 * wanted_poster value from heroList for the item's id. A usable item has a button tied to the
 * SIM_Scout tutorial trigger that leads to the scout scene. Any other item gets a quest jump only
 * when the quest's area is open for the user and has a map entry. The static jump helpers can also
 * be called from outside the tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemBoxTabWantedPoster : ItemBoxTab
{
	private Dictionary< int , SvQuestData > m_quests = new Dictionary< int , SvQuestData >();

	public override void LoadItemData()
	{
		if( UserDataManager.Items.ContainsKey( 18 ) == true )
		{
			m_items = UserDataManager.Items[ 18 ];
		}

		base.LoadItemData();
	}

	public override bool CreateCell( UnityEngine.Object prefab , Transform parent )
	{
		if( m_items == null )
		{
			return false;
		}

		if( base.CreateCell( prefab , parent ) == false )
		{
			return false;
		}
		
		foreach( var item in m_items.Values )
		{
			if( item.num == 0 )
			{
				continue;
			}

			var cell = CreateCellOne( prefab , parent , item );
			var hero_data = BaseDataManager.GetBaseData().heroList[ item.id ];

			if( ItemUtil.CanUse( item ) == true )
			{
				cell.SetLock( TutorialIngameDef.SIM_Scout );
				cell.SetCompleteBG();
				cell.SetButtonText( ItemUtil.GetUseButtonText( item ) );
				cell.AddButtonDelegate( OnClickButtonDelegate );
			}
			else
			{
				string method_str;

				// 行き先。
				SvQuestData quest = ItemUtil.GetMethodString( item , out method_str );
				cell.SetButtonText( Localization.Get( "ITEM_BOX_BUTTON_GET_METHOD" ) + "\n" + method_str );

				if( quest != null )
				{
					// まだ行ったことのない海域の可能性もある
					bool area_open = UserDataManager.Areas.ContainsKey( quest.area_id );
					SvMapData mapData = Array.Find( BaseDataManager.GetBaseData().mapList , i => i.area_id == quest.area_id );
					// Both checks must pass; otherwise the button is disabled.
					bool map_open = area_open && mapData != null;
					if( map_open == true )
					{
						m_quests[ item.id ] = quest;
						cell.AddButtonDelegate( OnClickButtonDelegate );
					}
					else
					{
						cell.DisableButton();
					}
				}
				else
				{
					// private button
					cell.DisableButton();
				}
			}

			cell.SetNumFractional( item.num , hero_data.wanted_poster );
		}

		return m_items.Count > 0;
	}
	
	public override void OnClickButtonDelegate( GameObject go )
	{
		base.OnClickButtonDelegate( go );

		ItemBoxCell cell = go.transform.parent.parent.GetComponent< ItemBoxCell >();
		var item = cell.GetItem();

		// Items with no stored quest pass null, so a usable item still goes to scout.
		SvQuestData quest_data = ! m_quests.ContainsKey( item.id ) ? null : m_quests[ item.id ];

		EvalJumpQuest( item, quest_data );
	}


	public static void EvalJumpQuest( SvItemData item, SvQuestData quest, bool scoutJumpEnable = true )
	{
		// Passing scoutJumpEnable as false skips the scout jump and falls through to the quest
		// jump.
		if( ItemUtil.CanUse( item ) == true && scoutJumpEnable != false )
		{
			SceneManager.ChangeScene( SceneUtil.GetSceneChangeParam( Scene.scout ) );
		}
		else if( quest != null )
		{
			EvalJumpQuestDialog( quest );
		}
	}

	public static void EvalJumpQuestDialog( SvQuestData quest )
	{
		// The area title is set as the dialog's format string before either jump shows its confirm
		// dialog.
		DialogBase.SetContextFormatStrings( new string[]
			{
				DataTableManager.GetData< MapArea >( quest.area_id ).GetTitle()	
			} );
		
		bool isPlayable = QuestUtil.CanPlayQuest( quest.id );
		if( isPlayable == false )
		{
			// 準備中の出撃マップへ遷移するというのを
			// とりあえず海域遷移にする。
			
			// 準備中のクエスト
			QuestUtil.JumpAreaMap( quest.id , true, DIALOG_KIND.QUEST_JUMP_ITEM_CONFIRM );
		}
		else
		{
			// 存在するクエスト
			QuestUtil.JumpQuestMap( quest.id , true, DIALOG_KIND.QUEST_JUMP_ITEM_CONFIRM );
		}
	}
}
