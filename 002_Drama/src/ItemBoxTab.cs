/*
 * Base class for one item box tab. Subclasses fill m_items in LoadItemData, build rows in
 * CreateCell, and handle button clicks. The base CreateCell only starts a new cell list, so
 * overrides call it before CreateCellOne, which adds to that list. DisableTab destroys every row
 * and drops the list. The owner sets the refresh and close callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valletor.Scripts.Audio.Objects;

public class ItemBoxTab
{
	// 外から指定して使います。
	public Action				m_refesh_callback;
	public Action				m_close_callback;
	
	protected List< ItemBoxCell >				m_cells;
	protected Dictionary< int , SvItemData >	m_items;

	private UnityEngine.Object					m_prefab;

	public virtual void LoadItemData()
	{
	}

	public virtual bool CreateCell( UnityEngine.Object prefab , Transform parent )
	{
		m_cells = new List< ItemBoxCell >();
		return true;
	}

	public virtual ItemBoxCell CreateCellOne( UnityEngine.Object prefab , Transform parent , SvItemData item )
	{
		// Instantiates a row under the parent with its local transform reset, then attaches an
		// icon and a name built from the item.
		var cell_obj = ( GameObject )SceneManager.Instantiate( prefab );
		var cell_obj_tr = cell_obj.transform;
		cell_obj_tr.parent = parent;
		cell_obj_tr.localPosition = Vector3.zero;
		cell_obj_tr.localRotation = Quaternion.identity;
		cell_obj_tr.localScale = Vector3.one;
		
		var cell = cell_obj.GetComponent< ItemBoxCell >();
		cell.SetItem( item );

		var item_icon = IconBase.Create< ItemIcon >( IconType.Item );
		item_icon.SetItem( item );
		item_icon.SetButtonStyle( false );
		item_icon.Extend_TouchInfoFrame();
		cell.SetIcon( item_icon );

		cell.SetName( ItemUtil.GetItemName( item.category , item.id ) );

		// Needs m_cells from CreateCell, so CreateCellOne only works after it.
		m_cells.Add( cell );
		return cell;
	}

	public virtual void DisableTab()
	{
		if( m_cells != null )
		{
			foreach( var cell in m_cells )
			{
				UnityEngine.Object.Destroy( cell.gameObject );
			}
			m_cells = null;
		}
	}

	public virtual void OnClickButtonDelegate( GameObject go )
	{
		// Base click only plays the select sound; overrides call it first.
		SeManager.PlaySelect();
	}
}
