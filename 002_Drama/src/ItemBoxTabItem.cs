/*
 * Builds the item tab of the item box: it gathers owned items whose category maps to one of a
 * fixed set of definition types, shows one cell per item with a nonzero count, and handles each
 * cell's button. LoadItemData must run before CreateCell, since CreateCell returns false while
 * m_items is still null. A button press dispatches on the item's definition id to a server use
 * request via UseItem, to a confirmation dialog first, or to a scene change. After a successful
 * use, the count label is updated, or the window's refresh callback rebuilds the list once the
 * count reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * アイテムボックスウィンドウのアイテムタブ
 */
public class ItemBoxTabItem : ItemBoxTab
{
	private List<SvQuestData> m_quests;	// クエスト情報

	public ItemBoxTabItem()
	{
	}

	/**
	 * ディクショナリのマージ
	 */
	private void MargeDictionary( Dictionary<int, SvItemData> src, Dictionary<int, SvItemData> dst)
	{
		// Keys in dst combine category and id as category*1000+id, so equal ids from different
		// categories stay apart; for example, category 3 with id 12 becomes 3012. Ids must stay
		// below 1000 for keys to remain distinct, and a repeated key overwrites the earlier entry.
		foreach( int key in src.Keys)
		{
			dst[src[key].category*1000+key] = src[key];
		}
	}

	/**
	 * アイテムデータの読み込み
	 */
	public override void LoadItemData()
	{
		// アイテムリスト
		int[] itemList = new int[]
		{
			(int)Item.GROWTH_AP,		// AP回復
			(int)Item.GROWTH_COST_PVP,	// PvPコスト回復
			(int)Item.RESOURCE_GOLD,	// 金回復
			(int)Item.RESOURCE_FOOD,	// 食回復
			(int)Item.GROWTH_G_TICKET,	// 金チケット
			(int)Item.GROWTH_F_TICKET,	// 食チケット
			(int)Item.EQUIP_WEAPON,		// 武器
			(int)Item.EQUIP_ALMOR,		// 防具
			(int)Item.EQUIP_ACCESSORY,	// アクセサリ
		};

		// The dictionary is rebuilt on every call, so items that have left the user's inventory
		// drop out on the next load.
		m_items = new Dictionary<int, SvItemData>();

		// Each inner dictionary is handled as one category: only its first item's category is
		// looked up, and if that maps to a listed definition id, the whole inner dictionary is
		// merged.
		foreach ( Dictionary<int, SvItemData> items in UserDataManager.Items.Values )
		{
			foreach( SvItemData item in items.Values )
			{
				ClItemData data = DataTableManager.GetData< ClItemData>( item.category);
				foreach( int itemCategoryDefId in itemList)
				{
					if( data.item_def_id == itemCategoryDefId)
					{
						MargeDictionary( items, m_items);
						break;
					}
				}
				// Leaves after the first item, so each inner dictionary is tested once whether or
				// not it matched.
				break;
			}
		}
		base.LoadItemData();
	}

	/**
	 * セルの作成
	 */
	public override bool CreateCell(Object prefab, Transform parent)
	{
		if( m_items == null)
		{
			return false;
		}

		if( base.CreateCell( prefab, parent) == false)
		{
			return false;
		}
		foreach ( SvItemData item in m_items.Values )
		{
			if( item.num == 0 )
			{
				continue;	// 所持数が0なら表示しない
			}

			ItemBoxCell cell = CreateCellOne( prefab, parent, item);

			// Items that cannot be used still get a cell and a count, but no button text or
			// handler.
			if( ItemUtil.CanUse(item) == true)
			{
				if(
					item.category == (int)Item.EQUIP_WEAPON ||
					item.category == (int)Item.EQUIP_ALMOR ||
					item.category == (int)Item.EQUIP_ACCESSORY
					)
				{
					// Equipment cells additionally receive a lock tied to
					// TutorialIngameDef.SIM_Training.
					cell.SetLock( TutorialIngameDef.SIM_Training);
				}

				cell.SetButtonText( ItemUtil.GetUseButtonText( item));
				cell.AddButtonDelegate( OnClickButtonDelegate);	// UseボタンのGameObjectに渡したいからArgs(ボタンのGameObject)は渡さない
			}
			else
			{
				Debug.LogError( "使えないアイテムを持っている");
			}
			cell.SetNumMultiply( item.num);
		}
		// The result reflects the number of merged entries, including those skipped above for a
		// zero count, not the number of cells created.
		return ( m_items.Count > 0);
	}

	/**
	 * ボタンコールバック
	 */
	public override void OnClickButtonDelegate( GameObject go)
	{
		// The button must sit two levels below the ItemBoxCell in the hierarchy for this lookup to
		// find the cell.
		ItemBoxCell cell = go.transform.parent.parent.GetComponent<ItemBoxCell>();
		SvItemData item = cell.GetItem();
		ClItemData data = DataTableManager.GetData< ClItemData>( item.category);

		// The switch uses the definition id from the data table row for the item's category,
		// matching the list in LoadItemData; any other id does nothing.
		switch( data.item_def_id)
		{
		case (int)Item.GROWTH_AP:
			{	// 行動力回復薬
				UseItem( go, cell, item);
			}
			break;

		case (int)Item.GROWTH_COST_PVP:
			{	// PvP行動力回復薬
				// When PvP cost is already at its maximum, only a warning is shown and no request
				// is sent.
				if( UserDataManager.Param.pvp_cost >= UserDataManager.Param.pvp_cost_max)
				{	// 最大値時
					SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "ITEM_BOX_WARNING_PvP_POTION"));
				}
				else
				{
					UseItem( go, cell, item);
				}
			}
			break;

		case (int)Item.RESOURCE_GOLD:
			{	// 金回復薬
				// There are three outcomes: at gold_max a warning is shown; when gold plus item.id
				// exceeds gold_max, a yes/no dialog appears and the item is used only on a
				// positive reply; otherwise the item is used at once. In both use paths the sound
				// plays just before the request.
				if( UserDataManager.Param.gold >= UserDataManager.Param.gold_max)
				{
					SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "ITEM_BOX_WARNING_RESOURCE_TICKET_FULL"));
				}
				else if( UserDataManager.Param.gold + item.id > UserDataManager.Param.gold_max)
				{
					UIDialogData dialog_data = new UIDialogData( Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND_CAPTION"),
					                                            Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND"),
					                                            DialogBase.Type.YesNo,
					                                            Localization.Get("DIALOG_BUTTON_YES"),
					                                            Localization.Get("DIALOG_BUTTON_NO"));

					DialogMessage.Open( dialog_data, null,
					                   ( WindowResponse.Reply rep) =>
					                   {
						if( rep == WindowResponse.Reply.Positive)
						{
							SeManager.PlaySE("SIM_01");
							UseItem( go, cell, item);
						}
					},
					true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true );
				}
				else
				{
					SeManager.PlaySE("SIM_01");
					UseItem( go, cell, item);
				}
			}
			break;

		case (int)Item.RESOURCE_FOOD:
			{	// 食回復薬
				// Same three-way check as the gold case, made against food and food_max, with its
				// own sound.
				if( UserDataManager.Param.food >= UserDataManager.Param.food_max)
				{
					SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "ITEM_BOX_WARNING_RESOURCE_TICKET_FULL"));
				}
				else if( UserDataManager.Param.food + item.id > UserDataManager.Param.food_max)
				{
					UIDialogData dialog_data = new UIDialogData( Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND_CAPTION"),
					                                            Localization.Get("ITEM_BOX_WARNING_RESOURCE_TICKET_ROUND"),
					                                            DialogBase.Type.YesNo,
					                                            Localization.Get("DIALOG_BUTTON_YES"),
					                                            Localization.Get("DIALOG_BUTTON_NO"));

					DialogMessage.Open( dialog_data, null,
					                   ( WindowResponse.Reply rep) =>
					                   {
						if( rep == WindowResponse.Reply.Positive)
						{
							SeManager.PlaySE("SIM_02");
							UseItem( go, cell, item);
						}
					},
					true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true );
				}
				else
				{
					SeManager.PlaySE("SIM_02");
					UseItem( go, cell, item);
				}
			}
			break;

		case (int)Item.GROWTH_G_TICKET:
		case (int)Item.GROWTH_F_TICKET:
			{	// ガチャチケット
				// The window is asked to close before the sim ground objects are released and the
				// scene switches to the gacha.
				m_close_callback();
				SimGround.UnmanageObject();
				SceneManager.ChangeScene( SceneUtil.GetSceneChangeParam( Scene.gacha));
			}
			break;

		case (int)Item.EQUIP_WEAPON:
		case (int)Item.EQUIP_ALMOR:
		case (int)Item.EQUIP_ACCESSORY:
			{	// 装備
				// Equipment opens the compose scene directly, without the close callback used for
				// tickets.
				SceneManager.ChangeScene( SceneUtil.GetSceneChangeParam( Scene.compose));
			}
			break;
		}
	}

	/**
	 * アイテムの使用
	 */
	private void UseItem( GameObject go, ItemBoxCell cell, SvItemData item)
	{
		ConnectBase connect = new ConnectBase();

		// The collider stays off until the response arrives and is turned back on whether or not
		// the request succeeded, so repeated taps cannot send a second request meanwhile.
		go.collider.enabled = false;	// 2重起動防止
		connect.Request( GameUseItemRequest.Create( item.category, item.id),
				(bool success, ServerWebResponse response) =>
				{
					if( this == null)
					{
						return;
					}

					if( success == true)
					{
						SingletonBase< Valletor.Scripts.Trackers.ValletorTrackingController>.Instance.trackRefillItemUse( item.id, item.category);
						// The local count drops only on success; at zero the whole list is rebuilt
						// through the window, and the cell disappears because CreateCell skips
						// zero counts.
						item.num--;
						if( item.num == 0)
						{
							m_refesh_callback();
						}
						else
						{
							cell.SetNumMultiply( item.num);
						}
					}
					go.collider.enabled = true;	// 2重起動防止
				}
			);
	}
}
