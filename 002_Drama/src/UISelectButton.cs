/*
 * A clickable button that keeps a selected state and plays clips chosen by AnimType. Every live
 * instance is kept in a static list. Selecting one deselects every other instance whose group
 * object equals its own, which makes each group act like radio buttons. The static
 * eventSelectionChanged is raised on selection and never on deselection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LinqWrapper;
using System.Collections;

public class UISelectButton : MonoBehaviour
{
	public enum AnimType
	{
		Tap,
		Select,
		Deselect,
		Blink,
	}

	[Serializable]
	public class AnimClipDef
	{
		public AnimType type;
		public AnimationClip clip;
	}

	public object		group;
	public AnimClipDef[] animStates;
	public UIWidget sprite;

	public UISprite sprActive;
	public UISprite sprDeactive;

	public Animation anim;

	public bool selectedOnAwake;

	protected bool isSelected;
	public bool isActive = true;


	/// <summary>
	/// Blink is on layer 2, above the layer 0 clips. Every AnimType needs an entry here, or Awake
	/// throws on the lookup.
	/// </summary>
	private static Dictionary<AnimType, int> s_animLayer = new Dictionary<AnimType, int>()
	{
		{ AnimType.Blink,	2},
		{ AnimType.Tap,		0},
		{ AnimType.Select,	0},
		{ AnimType.Deselect, 0},
	};

	private static List<UISelectButton> s_list = new List<UISelectButton>();
	public static event Action<UISelectButton> eventSelectionChanged;

	public bool IsSelected
	{
		set
		{
			// Other group members are deselected before this flag is set.
			if( isSelected != value )
			{
				PlaySelectedAnimation( value );
				ApplySelectionByGroup(this);
				isSelected = value;
				if(eventSelectionChanged != null)
				{
					if(value)
						eventSelectionChanged(this);
				}
			}
		}
		get{return isSelected;}
	}

	public bool IsActive
	{
		set{SetActive( value );isActive=value;}
		get{return isActive;}
	}

	protected virtual void Awake()
	{
		// Adds a collider when none exists so that NGUI sends click and press events.
		if( collider == null ){NGUITools.AddWidgetCollider( gameObject );}

		// Runs through the property setters to apply the sprite state and the initial selection
		// before the clips in animStates are added.
		IsActive = isActive;
		IsSelected = selectedOnAwake;

		if( anim == null )
		{
			anim = gameObject.GetComponent<Animation>();
		}

		if( anim != null && animStates != null )
		{
			for( int i = 0; i < animStates.Length; ++i )
			{
				AnimClipDef def = animStates[i];
				if( def != null )
				{
					string name = def.type.ToString();
					// Each clip is named after its AnimType, the name that the playback methods
					// look up.
					anim.AddClip( def.clip, name );
					anim[name].layer = s_animLayer[def.type];
				}
			}
		}

		s_list.Add(this);
	}

	protected virtual void OnDestroy()
	{
		s_list.Remove(this);
		// Once the last button is gone, the event and all its subscribers are dropped.
		if(s_list.Count==0) eventSelectionChanged = null;
	}

	protected virtual void SetActive( bool sw )
	{
		if( sprActive   != null ) sprActive.enabled = sw;
		if( sprDeactive != null ) sprDeactive.enabled = !sw;
	}

	protected virtual void PlaySelectedAnimation( bool isSelected )
	{
		if( anim == null ){return;}

		if( isSelected )
		{
			PlayAnimation( AnimType.Select.ToString() );
			if( anim.GetClip( AnimType.Blink.ToString() ) )
			{
				anim.CrossFadeQueued( AnimType.Blink.ToString(), 0.01f, QueueMode.CompleteOthers );
				anim[AnimType.Blink.ToString()].weight = 1f;
			}
		}
		else
		{
			if( anim.GetClip( AnimType.Blink.ToString() ) )
			{
				anim.Stop( AnimType.Blink.ToString() );
			}
			PlayAnimation( AnimType.Deselect.ToString() );
		}
	}

	private IEnumerator PlayQueued( string animWaitFor, string animQueue )
	{
		while (anim.IsPlaying( animWaitFor ))
		{
			yield return null;
		}
		anim.Play( animQueue );
	}

	protected virtual void PlayAnimation( string clipName )
	{
		if( anim.GetClip( clipName ) != null )
		{
			anim.Play( clipName );
		}
	}

	protected virtual void OnClick()
	{
		if( !enabled ){return;}

		IsSelected = true;
	}

	protected virtual void OnClickNoToggle()
	{
		if( !enabled ){return;}

		if(eventSelectionChanged!=null)
		{
			eventSelectionChanged(this);
		}
	}

	protected virtual void OnPress( bool pressed )
	{
		if( !enabled ){return;}

		// Ignored while the button is selected or inactive.
		if( isSelected || !isActive ) return;

		string clipName = AnimType.Tap.ToString();
		if( anim != null && anim.GetClip( clipName ) )
		{
			// Pressing plays Tap forward; releasing plays it backward at ten times speed.
			anim[clipName].speed = pressed? 1: -10;
			anim.Play( clipName );
		}
	}

	public static UISelectButton GetSelectButton(object group)
	{
		if(group==null)return null;
		// Returns the first selected button of the group in registration order, or null.
		UISelectButton btn = s_list.FirstOrDefault(i=>i.IsSelected&&object.Equals(i.group, group));
		return btn;
	}

	protected static void ApplySelectionByGroup(UISelectButton selectedBtn)
	{
		if(selectedBtn.group==null)return;

		var others=s_list.Where(i=>i!=null&&object.Equals(i.group, selectedBtn.group));
		foreach(var i in others)
		{
			if(i==null){}
			else if( selectedBtn.GetInstanceID() != i.GetInstanceID() ) i.IsSelected = false;
		}
	}
}
