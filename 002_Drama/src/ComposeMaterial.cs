/*
 * Manages the strip of sacrifice material slots on the compose selection screen. AddMaterial makes
 * a new hero or item icon as a copy of a selected source icon and animates it into the next free
 * slot. It keeps two lists in step, index for index: the source icons and their copies. Removing
 * an entry, by clicking a copy or through RemoveFromOrg, reverses the source bookkeeping, flies
 * the copy back, destroys it and renumbers the rest. SetMode toggles the slot backgrounds and the
 * cursor per mode, using the rarity set through SetRarity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Compose;

public class ComposeMaterial : MonoBehaviour
{
	[SerializeField] private	UILabel		m_title = null;
	[SerializeField] private	UILabel		m_no_hero = null;
	[SerializeField] private	GameObject	m_cursor = null;
	[SerializeField] private	Transform[]	m_icon_roots = null;
	[SerializeField] private	UISprite[]	m_icon_bases = null;

	/// <summary>
	/// In Evolve Material mode this is both the number of visible slot backgrounds and the index
	/// into m_icon_base_name, so it must stay within 0..5.
	/// </summary>
	private	int							m_rarity;

	private	string[]					m_icon_base_name = {
		"icon_bg_02",
		"icon_bg_rarity_01",
		"icon_bg_rarity_02",
		"icon_bg_rarity_03",
		"icon_bg_rarity_04",
		"icon_bg_rarity_05",
	};

	private	Action						m_callback;

	/// <summary>
	/// Same length and order as m_material_icon_list, so one index names the same material in both
	/// lists.
	/// </summary>
	private	List<ComposeIconBase>	m_org_icon_list		= new List<ComposeIconBase>();
	private	List<IconBase>			m_material_icon_list= new List<IconBase>();


	public	void	SetMode( ComposeSelectType type ,ComposeSelectMode mode, Action callback )
	{
		m_callback = callback;
		
		switch( mode )
		{
		case ComposeSelectMode.Base:
			Reset();
			m_cursor.gameObject.SetActive(false);
			foreach( UISprite icon_base in m_icon_bases )
			{
				icon_base.gameObject.SetActive(false);
			}
			break;

		case ComposeSelectMode.Material:
			// The cursor shows only while no material has been added yet.
			m_cursor.gameObject.SetActive(m_org_icon_list.Count == 0);
			for( int i = 0; i < m_icon_bases.Length; i++ )
			{
				if( type == ComposeSelectType.Evolve )
				{
					// Example: with m_rarity 3, slots 0-2 are shown and every slot, hidden or not,
					// gets "icon_bg_rarity_03".
					m_icon_bases[i].gameObject.SetActive(i < m_rarity);
					m_icon_bases[i].spriteName = m_icon_base_name[m_rarity];
				}
				else
				{
					m_icon_bases[i].gameObject.SetActive(true);
					m_icon_bases[i].spriteName = m_icon_base_name[0];
				}
			}
			break;

		case ComposeSelectMode.HeroInfo:
			m_cursor.gameObject.SetActive(false);
			break;
		}
	}

	public	void	AddMaterial( ComposeIconBase icon )
	{
		// Once there is one entry per icon root, further additions are ignored.
		if( m_org_icon_list.Count >= m_icon_roots.Length )	{ return; }

		// Exact type check: anything that is not exactly ComposeHeroIcon is cast to
		// ComposeItemIcon.
		if( icon.GetType() == typeof( ComposeHeroIcon ) )
		{
			if( ((ComposeHeroIcon)icon).icon == null ) return;

			HeroIcon		heroIcon = HeroIcon.Create();
			SvUserHeroData	data = ((ComposeHeroIcon)icon).UserData;
			heroIcon.SetHero( data, HeroUtil.IsAwoken( data.hero_id ), true );
			heroIcon.eventClicked = OnClickIcon;
			heroIcon.transform.position = ((ComposeHeroIcon)icon).icon.transform.position;

			m_material_icon_list.Add(heroIcon);
		}
		else
		{
			if( ((ComposeItemIcon)icon).icon == null ) return;

			ItemIcon		itemIcon = IconBase.Create<ItemIcon>( IconType.Item );
			SvItemData		data = ((ComposeItemIcon)icon).SvData;
			// Lowers num on the item data; RemoveIndex and Reset raise SvData.num again when the
			// material is taken off.
			data.num--;
			itemIcon.SetItem(data);
			itemIcon.SetNoneNumFlag(false);
			itemIcon.eventClicked = OnClickIcon;
			itemIcon.transform.position = ((ComposeItemIcon)icon).icon.transform.position;

			m_material_icon_list.Add(itemIcon);
		}
		m_cursor.gameObject.SetActive(false);
		m_org_icon_list.Add( icon );
		UpdateIconList();
	}

	public	void	RemoveFromOrg( ComposeIconBase icon )
	{
		int	index = m_org_icon_list.FindIndex( o => icon == o );
		if( index >= 0 )
		{
			RemoveIndex( index );
		}
	}

	public	List<IconBase>	GetMaterialList()
	{
		return m_material_icon_list;
	}

	private	void		UpdateIconList()
	{
		for( int i = 0; i < m_org_icon_list.Count; i++ )
		{
			if( m_org_icon_list[i].GetType() == typeof( ComposeHeroIcon ) )
			{
				ComposeHeroIcon	h = (ComposeHeroIcon)m_org_icon_list[i];
				h.SelectMode	= HeroIcon.Marker.Multi;
				// Source hero icons show their 1-based slot position, so the second material gets
				// 2.
				h.SelectedNum	= i+1;
			}

			Transform	tr = m_material_icon_list[i].transform;
			tr.parent		= m_icon_roots[i];
			tr.localScale	= Vector3.one;

			// Each copy is reparented under its slot root and animated to that root; after a
			// removal, this slides the later copies one slot left.
			ComposeSelect.AutoMoveIcon( m_material_icon_list[i], m_icon_roots[i].position );
			m_material_icon_list[i].SetDepth( 5 );
		}
	}

	private	void	OnClickIcon( IconBase icon )
	{
		if( ComposeSelect.IsComposing() ) { return; }

		int	index = m_material_icon_list.FindIndex( o => icon == o );
		if( index >= 0 )
		{
			RemoveIndex( index );

			if( m_callback != null )	{ m_callback(); }
		}
	}

	private	void	RemoveIndex( int index )
	{
		Vector3	pos = Vector3.zero;
		if( m_org_icon_list[index].GetType() == typeof( ComposeHeroIcon ) )
		{
			ComposeHeroIcon	h = (ComposeHeroIcon)m_org_icon_list[index];
			h.SelectedNum = 0;
			if( h.icon != null )
			{
				pos = h.icon.transform.position;
			}
		}
		else
		{
			ComposeItemIcon	i = (ComposeItemIcon)m_org_icon_list[index];
			i.SvData.num++;
			if( i.icon != null )
			{
				pos = i.icon.transform.position;
			}
		}

		GameObject	go = m_material_icon_list[index].gameObject;
		m_material_icon_list[index].eventClicked = null;
		// The copy's click handler is cleared at once, and the copy flies back to the source icon
		// (or the world origin if the source icon is gone). It is destroyed only when that move
		// completes.
		ComposeSelect.AutoMoveIcon( m_material_icon_list[index], pos, false, () => { UnityEngine.Object.Destroy( go ); } );

		// Both lists drop the same index before renumbering, so they stay aligned.
		m_org_icon_list.RemoveAt( index );
		m_material_icon_list.RemoveAt( index );
		UpdateIconList();
	}

	public void Reset()
	{
		// The copies are destroyed immediately, and each source's selection number or item count
		// is restored, unlike Clear, which only empties the lists.
		foreach( IconBase icon in m_material_icon_list )
		{
			UnityEngine.Object.Destroy( icon.gameObject );
		}

		foreach( ComposeIconBase icon in m_org_icon_list )
		{
			if( icon.GetType() == typeof( ComposeHeroIcon ) )
			{
				ComposeHeroIcon	h = (ComposeHeroIcon)icon;
				h.SelectedNum = 0;
			}
			else
			{
				ComposeItemIcon	i = (ComposeItemIcon)icon;
				i.SvData.num++;
			}
		}

		m_material_icon_list.Clear();
		m_org_icon_list.Clear();
	}

	public void Clear()
	{
		foreach (IconBase icon in m_material_icon_list)
		{
			UnityEngine.Object.Destroy(icon.gameObject);
		}
		m_material_icon_list.Clear();
		m_org_icon_list.Clear();
	}

	public	void	SetRarity( int rarity )
	{
		m_rarity = rarity;
	}

	public	void	SetTitle( ComposeSelectType type )
	{
		m_title.text	= (type==ComposeSelectType.Evolve) ? Localization.Get( "EVOLUTION_SACRIFICE" ) : Localization.Get( "COMPOSE_SACRIFICE" );
		m_no_hero.text	= (type==ComposeSelectType.Evolve) ? Localization.Get( "EVOLUTION_NO_HERO_CONSUME" ) : Localization.Get( "COMPOSE_NO_HERO_CONSUME" );
	}

	public	Transform	GetNextNode()
	{
		// Returns the slot root the next material would occupy, or null when every slot is filled.
		if( m_material_icon_list.Count < m_icon_roots.Length )
		{
			return m_icon_roots[m_material_icon_list.Count];
		}
		return null;
	}
}
