/*
 * Tab for the items held under key 17 that have a nonzero count. A usable item gets a use button
 * that leads to a ship upgrade. Any other item shows how to get it, with a button that jumps to a
 * map when a quest is known. The count text shows held drawings against the requirement for a
 * ship's next level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemBoxTabDrawing : ItemBoxTab
{
	private Dictionary< int , SvQuestData > m_quests = new Dictionary< int , SvQuestData >();
	
	public override void LoadItemData()
	{
		if( UserDataManager.Items.ContainsKey( 17 ) == true )
		{
			m_items = UserDataManager.Items[ 17 ];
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

			if( ItemUtil.CanUse( item ) == true )
			{
				cell.SetCompleteBG();
				cell.SetButtonText( ItemUtil.GetUseButtonText( item ) );
				cell.AddButtonDelegate( OnClickButtonDelegate );
			}
			else
			{
				string method_str;

				// 行き先。
				SvQuestData quest = ItemUtil.GetMethodString(item, out method_str);
				cell.SetButtonText(Localization.Get("ITEM_BOX_BUTTON_GET_METHOD") + "\n" + method_str);

				if (quest != null)
				{
					// Remembered so the click handler can route to this quest.
					m_quests[item.id] = quest;
					cell.AddButtonDelegate(OnClickButtonDelegate);
				}
				else
				{
					// private button
					cell.DisableButton();
				}
			}
			
			// Takes the smallest nonzero requirement among owned ships of this id that are above
			// level 0 and below the cap; for example, needs of 30 and 50 show "n/30". When no ship
			// matches, int.MaxValue becomes 0.
			int max_req_drawings = int.MaxValue;
			foreach( var ship in UserDataManager.Ships.Values )
			{
				if( ship.level > 0 && ship.level < SimDef.SHIP_LEVEL_MAX )
				{
					if( ship.ship_id == item.id )
					{
						var level_data = BaseDataManager.GetSvShipLevelData( item.id , ship.level + 1 );
						if( level_data.req_drawings != 0 )
						{
							if( level_data.req_drawings < max_req_drawings )
							{
								max_req_drawings = level_data.req_drawings;
							}
						}
					}
				}
			}
			if( max_req_drawings == int.MaxValue )
			{
				max_req_drawings = 0;
			}
			cell.SetNumFractional( item.num , max_req_drawings );
		}
		
		return m_items.Count > 0;
	}

	public override void OnClickButtonDelegate( GameObject go )
	{
		base.OnClickButtonDelegate( go );
		
		// The button sits two levels below the row's root, which holds the ItemBoxCell.
		ItemBoxCell cell = go.transform.parent.parent.GetComponent< ItemBoxCell >();
		var item = cell.GetItem();

		if( ItemUtil.CanUse( item ) == true )
		{
			// 艦船強化
			
			long user_ship_id = 0;
			// Picks the first matching ship whose next-level requirement the held count meets.
			foreach( var ship in UserDataManager.Ships.Values )
			{
				if( ship.level > 0 && ship.level < SimDef.SHIP_LEVEL_MAX )
				{
					if( ship.ship_id == item.id )
					{
						var level_data = BaseDataManager.GetSvShipLevelData( item.id , ship.level + 1 );
						if( level_data.req_drawings != 0 )
						{
							if( item.num >= level_data.req_drawings )
							{
								user_ship_id = ship.key;
								break;
							}
						}
					}
				}
			}
			// 見つからない場合強化不可
			if( user_ship_id == 0 )
			{
				return;
			}
			// The box is closed before the upgrade window opens; the action then upgrades the ship
			// on the field if found, or else in the dock.
			m_close_callback();
			
			Action action = () => 
			{
				SimShip user_ship = SimMain.GetSimMain().GetFleetSetManager.GetSimShip( user_ship_id ) ;
				if ( user_ship != null )
				{
					SimMain.GetSimMain().GetFleetSetManager.StartUpgradeUserShip( user_ship );
				}
				else
				{
					SimMain.GetSimMain().GetFleetSetManager.StartUpgradeUserShipInDock( user_ship_id );
				}
			};
			ShipUpgradeInfoWindow.Open( user_ship_id , action );
		}
		else
		{
			if( m_quests.ContainsKey( item.id ) == true )
			{
				// Sceneが切り替わるので、ボックスを閉じる必要がない。
				// カレントが海域マップの場合は、現在の海域にいく。

				if (m_quests[item.id].type == 8 || m_quests[item.id].type == 7)
				{
					SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.event_map));
				}
				else if (m_quests[item.id].type == 9)
				{
					SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.expedition_map));
				}
				else
				{
					QuestUtil.JumpAreaMap(m_quests[item.id].id);
				}

			}
		}
	}
}
