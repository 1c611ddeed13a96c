/*
 * Extends a UI button with an on/off toggle that flips on each click when enableToggle is set.
 * While the toggle is on, state changes tween to the toggle colours instead of the button's own,
 * and the normal colour becomes toggleNormal. While it is off, the colour captured in Awake is
 * used again. ApplyColor runs only when ToggleValue actually changes.
 */
using UnityEngine;

public class UIButtonColorToggle : UIButton
{
	public bool enableToggle = true;

	public Color toggleNormal = Color.white;
	public Color toggleHover = new Color(225.0f / 255.0f, 200.0f / 255.0f, 150.0f/255.0f, 1);
	public Color togglePressed = new Color(183.0f / 255.0f, 163.0f / 255.0f, 123.0f / 255.0f, 1);

	private bool val = false;
	public bool startingValue = false;
	
	Color initNormalColor;

	public bool ToggleValue
	{
		get { return val; }
		set
		{
			if (val != value)
			{
				val = value;
				ApplyColor();
			}
		}
	}

	void Awake()
	{
		// Captured before OnInit, which replaces defaultColor with toggleNormal when the toggle is
		// on.
		initNormalColor = defaultColor;

		if (!mInitDone) OnInit();
		// Because val starts false, a startingValue of false never calls ApplyColor.
		ToggleValue = startingValue;
	}
	
	protected override void OnInit()
	{
		base.OnInit();
		if (ToggleValue)
		{
			defaultColor = toggleNormal;
		}
	}

	void ApplyColor()
	{
		Color c = Color.white;

		if (ToggleValue)
		{
			switch (mState)
			{
				case State.Normal:
					{
						c = toggleNormal;
						break;
					}
				case State.Hover:
					{
						c = toggleHover;
						break;
					}
				case State.Pressed:
					{
						c = togglePressed;
						break;
					}
				default:
					{
						c = mColor;
						break;
					}
			}
			defaultColor = toggleNormal;
		}
		else
		{
			switch (mState)
			{
				case State.Normal:
					{
						c = initNormalColor;
						break;
					}
				case State.Hover:
					{
						c = hover;
						break;
					}
				case State.Pressed:
					{
						c = pressed;
						break;
					}
				default:
					{
						c = mColor;
						break;
					}
			}
			defaultColor = initNormalColor;
		}

		TweenColor.Begin(tweenTarget, duration, c);
	}

	protected override void OnClick()
	{
		if (enableToggle)
			ToggleValue = !ToggleValue;
		
		base.OnClick();
	}

	public override void SetState(State state, bool immediate)
	{
		if (ToggleValue)
		{
			// Runs OnInit once, if it has not run yet, before any tween starts.
			if (!mInitDone)
			{
				mInitDone = true;
				OnInit();
			}

			if (mState != state)
			{
				mState = state;

				TweenColor tc;
				switch (mState)
				{
					case State.Hover:
						tc = TweenColor.Begin(tweenTarget, duration, toggleHover);
						break;
					case State.Pressed:
						tc = TweenColor.Begin(tweenTarget, duration, togglePressed);
						break;
					case State.Disabled:
						tc = TweenColor.Begin(tweenTarget, duration, disabledColor);
						break;
					default:
						// Normal and any unlisted state tween to mColor, not to toggleNormal.
						tc = TweenColor.Begin(tweenTarget, duration, mColor);
						break;
				}

				// An immediate change jumps the tween to its end colour and stops it.
				if (immediate && tc != null)
				{
					tc.value = tc.to;
					tc.enabled = false;
				}
			}

			// Sprites are set on every call, even when the state is unchanged.
			switch (state)
			{
				case State.Normal: SetSprite(normalSprite); break;
				case State.Hover: SetSprite(hoverSprite); break;
				case State.Pressed: SetSprite(pressedSprite); break;
				case State.Disabled: SetSprite(disabledSprite); break;
			}
		}
		else
		{
			// With the toggle off, the base button handles colours and sprites.
			base.SetState(state, immediate);
		}
	}
}
