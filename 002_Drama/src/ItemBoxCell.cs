/*
 * One row of the item box: icon, name, count text and an action button. Tabs fill it by setting
 * the item and icon and then the texts, background and click handlers. The button can be enabled,
 * disabled, or tied to a tutorial lock.
 */
using UnityEngine;
using Valletor.Scripts.Audio.Objects;

public class ItemBoxCell : MonoBehaviour
{
	public Transform	m_icon_node;
	public UISprite		m_bg;
	public UILabel		m_name;
	public UILabel		m_num;
	public UIButton		m_button;
	public UILabel		m_button_text;
	public UIButtonLock_Tutorial	m_lock;
	
	private ItemIcon	m_icon;
	private SvItemData	m_item;

	private string		default_bg_name;
	
	private void Awake()
	{
		// Remembers the prefab's background sprite so SetDefaultBG can restore it after
		// SetCompleteBG.
		default_bg_name = m_bg.spriteName;
	}

	public void SetItem( SvItemData item )
	{
		m_item = item;
	}
	public SvItemData GetItem()
	{
		return m_item;
	}

	public void SetName( string name )
	{
		m_name.text = name;
	}

	public void SetNumFractional( int num , int max )
	{
		// Shows held over target, for example "3/10" after the localized prefix.
		m_num.text = Localization.Get( "ITEM_BOX_BUTTON_NUM" ) + num + "/" + max;
	}

	public void SetNumMultiply( int num )
	{
		m_num.text = Localization.Get( "ITEM_BOX_BUTTON_NUM" ) + num;
		
		if( m_icon != null )
		{
			// Only this form also refreshes the icon's own count display.
			m_icon.UpdateNum();
		}
	}

	public void SetButtonText( string text )
	{
		m_button_text.text = text;
	}

	public void EnableButton()
	{
		// Resets tweens and colors to white and forces the Normal state, undoing any earlier
		// disabled or locked look.
		var tws = m_button.GetComponents<UITweener>();
		foreach( var tw in tws )
		{
			tw.ResetToBeginning();
		}

		var buttons = m_button.GetComponents<UIButton>();
		foreach( var btn in buttons )
		{
			btn.disabledColor = Color.white;
		}
		m_button.isEnabled = true;

		if( m_lock != null )
		{
			m_lock.enabled = true;
		}
		m_button_text.color = Color.white;
		
		m_button.defaultColor = Color.white;
		m_button.disabledColor = Color.white;
		m_button.SetState( UIButtonColor.State.Normal , true );
	}

	public void DisableButton()
	{
		// Also turns off the tutorial lock, so the lock component stops acting on a button that
		// cannot be used.
		m_button.disabledSprite = "common_frame_56";
		m_button.isEnabled = false;
		if( m_lock != null )
		{
			m_lock.enabled = false;
		}
	}

	public void SetDefaultBG()
	{
		m_bg.spriteName = default_bg_name;
	}

	public void SetCompleteBG()
	{
		m_bg.spriteName = "item_box_bg";
	}

	public void SetIcon( ItemIcon icon )
	{
		var tr = icon.transform;
		tr.parent = m_icon_node;
		tr.localPosition = Vector3.zero;
		tr.localScale = Vector3.one;
		
		m_icon = icon;
	}

	public void AddButtonDelegate( UIEventListener.VoidDelegate action )
	{
		// Adds to the existing handlers, whereas SetButtonDelegate replaces them.
		UIEventListener.Get( m_button.gameObject ).onClick += action;
	}
	public void SetButtonDelegate( UIEventListener.VoidDelegate action )
	{
		UIEventListener.Get( m_button.gameObject ).onClick = action;
	}

	public void SetLock( TutorialIngameDef trigger )
	{
		var buttons = m_button.GetComponents<UIButton>();
		foreach( var btn in buttons )
		{
			// A gray disabled color shows the button as locked until the tutorial trigger fires.
			btn.disabledColor = Color.gray;
		}
		
		if( m_lock != null )
		{
			m_lock.unlockTrigger = trigger;
			m_lock.enabled = true;
		}
	}
}
