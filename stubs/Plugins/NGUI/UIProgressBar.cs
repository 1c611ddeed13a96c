// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a value from 0 to 1 (optionally in
// steps) shown by a foreground widget (a filled sprite's fill amount), running onChange (with
// UIProgressBar.current set) when it changes. A scroll bar also holds the size of its bar.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public static UIProgressBar current;

    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [HideInInspector] [SerializeField] protected UIWidget mBG;
    [HideInInspector] [SerializeField] protected UIWidget mFG;
    [HideInInspector] [SerializeField] protected float mValue = 1f;
    [HideInInspector] [SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

    public UIWidget foregroundWidget { get { return mFG; } set { if (mFG != value) { mFG = value; ForceUpdate(); } } }
    public UIWidget backgroundWidget { get { return mBG; } set { if (mBG != value) { mBG = value; ForceUpdate(); } } }

    public FillDirection fillDirection
    {
        get { return mFill; }
        set { if (mFill != value) { mFill = value; ForceUpdate(); } }
    }

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float before = this.value;
            mValue = Mathf.Clamp01(value);
            if (before == this.value) return;
            ForceUpdate();
            if (current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
        }
    }

    public float alpha
    {
        get
        {
            if (mFG != null) return mFG.alpha;
            if (mBG != null) return mBG.alpha;
            return 1f;
        }
        set
        {
            if (mFG != null) mFG.alpha = value;
            if (mBG != null) mBG.alpha = value;
        }
    }

    protected bool isHorizontal { get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; } }
    protected bool isInverted { get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; } }

    protected virtual void Start() { ForceUpdate(); }

    // Shows the value on the foreground (a filled sprite's fill amount).
    public virtual void ForceUpdate()
    {
        UIBasicSprite sprite = mFG as UIBasicSprite;
        // Only a filled sprite foreground is updated in this stub; NGUI's UIProgressBar also
        // resizes other foregrounds and moves its thumb.
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
        {
            sprite.fillAmount = value;
            sprite.invert = isInverted;
        }
    }
}

/// <summary>
/// Empty in this stub; NGUI's UISlider also sets its value from presses and drags on the bar.
/// </summary>
public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider
{
    [HideInInspector] [SerializeField] protected float mSize = 1f;

    public float barSize
    {
        get { return mSize; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mSize == v) return;
            mSize = v;
            ForceUpdate();
            if (current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
        }
    }

    /// <summary>
    /// Empty in this stub; NGUI's UIScrollBar positions its foreground by value and barSize.
    /// </summary>
    public override void ForceUpdate() { }
}
