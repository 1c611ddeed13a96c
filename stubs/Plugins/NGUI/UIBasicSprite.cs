// Stand-in for NGUI's UIBasicSprite: the sprite kind, fill and flip settings shared by UISprite and
// UITexture (held, not drawn).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [HideInInspector] [SerializeField] protected Type mType = Type.Simple;
    [HideInInspector] [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [HideInInspector] [SerializeField] protected float mFillAmount = 1f;
    [HideInInspector] [SerializeField] protected bool mInvert = false;
    [HideInInspector] [SerializeField] protected Flip mFlip = Flip.Nothing;

    public virtual Type type
    {
        get { return mType; }
        set { if (mType != value) { mType = value; MarkAsChanged(); } }
    }

    public Flip flip
    {
        get { return mFlip; }
        set { if (mFlip != value) { mFlip = value; MarkAsChanged(); } }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mFillAmount != v) { mFillAmount = v; MarkAsChanged(); }
        }
    }

    public bool invert
    {
        get { return mInvert; }
        set { if (mInvert != value) { mInvert = value; MarkAsChanged(); } }
    }
}
