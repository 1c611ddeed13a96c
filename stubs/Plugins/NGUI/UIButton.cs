// Stand-in for NGUI's UIWidgetContainer, UIButtonColor and UIButton. A button colours its target
// widget by state (normal, hover, pressed, disabled) through a TweenColor, swaps its sprite per state,
// and on OnClick, when enabled, runs its onClick EventDelegates. isEnabled is the collider's enabled
// state, as in NGUI (the behaviour's own enabled flag for a button without a collider).
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    protected Color mColor;
    protected bool mInitDone = false;
    protected UIWidget mWidget;
    protected State mState = State.Normal;

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    // The colour of the normal state (the target widget's colour when the button started).
    public Color defaultColor
    {
        get { if (!mInitDone) OnInit(); return mColor; }
        set
        {
            if (!mInitDone) OnInit();
            mColor = value;
            if (mState == State.Normal) UpdateColor(true);
        }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    public void ResetDefaultColor() { defaultColor = mColor; }

    void Awake()
    {
        if (!mInitDone) OnInit();
    }

    void Start()
    {
        if (!mInitDone) OnInit();
        if (!isEnabled) SetState(State.Disabled, true);
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        // Without a UIWidget on the target the normal colour is white here; NGUI reads it from the
        // target's renderer material, its Light or a child widget instead.
        if (mWidget != null) mColor = mWidget.color;
        else mColor = Color.white;
    }

    protected virtual void OnEnable()
    {
        if (mInitDone) OnHover(UICamera.IsHighlighted(gameObject));
    }

    protected virtual void OnDisable()
    {
        if (mInitDone && tweenTarget != null)
        {
            SetState(State.Normal, true);
            TweenColor tc = tweenTarget.GetComponent<TweenColor>();
            if (tc != null)
            {
                tc.value = mColor;
                tc.enabled = false;
            }
        }
    }

    protected virtual void OnHover(bool isOver)
    {
        if (!isEnabled) return;
        if (!mInitDone) OnInit();
        if (tweenTarget != null) SetState(isOver ? State.Hover : State.Normal, false);
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled || UICamera.currentTouch == null) return;
        if (!mInitDone) OnInit();
        if (tweenTarget == null) return;
        // A release always returns to Normal here; NGUI goes to Hover when the touch ends on the
        // button under a controller, or under the mouse while it still hovers the button.
        if (isPressed) SetState(State.Pressed, false);
        else SetState(State.Normal, false);
    }

    protected virtual void OnDragOver()
    {
        if (isEnabled && tweenTarget != null) SetState(State.Pressed, false);
    }

    protected virtual void OnDragOut()
    {
        if (isEnabled && tweenTarget != null) SetState(State.Normal, false);
    }

    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone)
        {
            mInitDone = true;
            OnInit();
        }
        if (mState == state) return;
        mState = state;
        UpdateColor(instant);
    }

    public void UpdateColor(bool instant)
    {
        if (tweenTarget == null) return;
        Color c;
        switch (mState)
        {
            case State.Hover: c = hover; break;
            case State.Pressed: c = pressed; break;
            case State.Disabled: c = disabledColor; break;
            default: c = mColor; break;
        }
        TweenColor tc = TweenColor.Begin(tweenTarget, duration, c);
        if (instant && tc != null)
        {
            tc.value = tc.to;
            tc.enabled = false;
        }
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public bool dragHighlight = false;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public bool pixelSnap = false;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [System.NonSerialized] UISprite mSprite;
    [System.NonSerialized] string mNormalSprite;

    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            // A button with no Collider counts as enabled here; NGUI's UIButton then looks for an
            // enabled Collider2D and reports disabled when there is none.
            if (col == null) return true;
            return col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
                SetState(value ? State.Normal : State.Disabled, false);
            }
            else enabled = value;
        }
    }

    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = mWidget as UISprite;
        if (mSprite != null) mNormalSprite = mSprite.spriteName;
    }

    protected override void OnEnable()
    {
        if (isEnabled)
        {
            if (mInitDone) base.OnEnable();
        }
        else SetState(State.Disabled, true);
    }

    protected override void OnDragOver()
    {
        if (isEnabled && (dragHighlight || UICamera.currentTouch.pressed == gameObject)) base.OnDragOver();
    }

    protected override void OnDragOut()
    {
        if (isEnabled && (dragHighlight || UICamera.currentTouch.pressed == gameObject)) base.OnDragOut();
    }

    protected virtual void OnClick()
    {
        // Every click runs onClick here; NGUI's UIButton ignores right and middle mouse clicks
        // (touch IDs -2 and -3).
        if (current == null && isEnabled)
        {
            current = this;
            try { EventDelegate.Execute(onClick); }
            finally { current = null; }
        }
    }

    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        switch (state)
        {
            case State.Normal: SetSprite(mNormalSprite); break;
            case State.Hover: SetSprite(hoverSprite); break;
            case State.Pressed: SetSprite(pressedSprite); break;
            case State.Disabled: SetSprite(disabledSprite); break;
        }
    }

    protected void SetSprite(string sp)
    {
        if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp)
        {
            mSprite.spriteName = sp;
            if (pixelSnap) mSprite.MakePixelPerfect();
        }
    }
}
