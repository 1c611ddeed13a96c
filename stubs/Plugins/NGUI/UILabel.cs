// Stand-in for NGUI's UILabel: a widget showing text. It holds the text (serialized, read by the
// host's screen dump through the public `text` property), font size, alignment, effect and overflow
// settings, and lays the text out with NGUIText's fixed-pitch metrics: wrapped text, printed size,
// and the width/height of labels that resize to their text.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    [HideInInspector] [Multiline(6)] [SerializeField] protected string mText = "";
    [HideInInspector] [SerializeField] protected int mFontSize = 16;
    [HideInInspector] [SerializeField] protected NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [HideInInspector] [SerializeField] protected bool mEncoding = true;
    [HideInInspector] [SerializeField] protected int mMaxLineCount = 0;
    [HideInInspector] [SerializeField] protected Effect mEffectStyle = Effect.None;
    [HideInInspector] [SerializeField] protected Color mEffectColor = Color.black;
    [HideInInspector] [SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;
    [HideInInspector] [SerializeField] protected Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
    [HideInInspector] [SerializeField] protected int mSpacingX = 0;
    [HideInInspector] [SerializeField] protected int mSpacingY = 0;

    string mProcessedText;
    Vector2 mCalculatedSize = Vector2.zero;
    bool mShouldBeProcessed = true;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText == value) return;
            mText = value;
            MarkAsChanged();
            if (autoResizeBoxCollider) ResizeCollider();
        }
    }

    public NGUIText.Alignment alignment
    {
        get { return mAlignment; }
        set { if (mAlignment != value) { mAlignment = value; MarkAsChanged(); } }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { if (mFontSize != value) { mFontSize = value; MarkAsChanged(); } }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { if (mEffectStyle != value) { mEffectStyle = value; MarkAsChanged(); } }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { if (mEffectColor != value) { mEffectColor = value; MarkAsChanged(); } }
    }

    public Color gradientBottom
    {
        get { return mGradientBottom; }
        set { if (mGradientBottom != value) { mGradientBottom = value; MarkAsChanged(); } }
    }

    // The text as laid out: wrapped to the label's width (and cut to its lines where limited).
    public string processedText
    {
        get
        {
            if (mShouldBeProcessed) ProcessText();
            return mProcessedText;
        }
    }

    public Vector2 printedSize
    {
        get
        {
            if (mShouldBeProcessed) ProcessText();
            return mCalculatedSize;
        }
    }

    public override void MarkAsChanged()
    {
        base.MarkAsChanged();
        ProcessText();
    }

    protected override void OnStart()
    {
        base.OnStart();
        ProcessText();
    }

    // Hands this label's settings to NGUIText, for layout and for callers that measure text.
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.fontScale = 1f;
        NGUIText.rectWidth = mWidth;
        NGUIText.rectHeight = mHeight;
        NGUIText.regionWidth = mOverflow == Overflow.ResizeFreely ? 1000000 : mWidth;
        NGUIText.regionHeight = (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ? 1000000 : mHeight;
        NGUIText.maxLines = mMaxLineCount;
        NGUIText.encoding = mEncoding;
        NGUIText.spacingX = mSpacingX;
        NGUIText.spacingY = mSpacingY;

        NGUIText.Alignment a = mAlignment;
        if (a == NGUIText.Alignment.Automatic)
        {
            Vector2 po = pivotOffset;
            a = po.x == 0f ? NGUIText.Alignment.Left : po.x == 1f ? NGUIText.Alignment.Right : NGUIText.Alignment.Center;
        }
        NGUIText.alignment = a;
        NGUIText.Update();
    }

    // Lays the text out; labels that resize to their text take its printed size.
    public void ProcessText()
    {
        mShouldBeProcessed = false;
        UpdateNGUIText();
        string wrapped;
        NGUIText.WrapText(mText ?? "", out wrapped);
        mProcessedText = wrapped;
        mCalculatedSize = NGUIText.CalculatePrintedSize(wrapped);
        int w = mWidth, h = mHeight;
        if (mOverflow == Overflow.ResizeFreely)
        {
            w = Mathf.Max(minWidth, Mathf.CeilToInt(mCalculatedSize.x));
            h = Mathf.Max(Mathf.Max(minHeight, mFontSize), Mathf.CeilToInt(mCalculatedSize.y));
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            h = Mathf.Max(Mathf.Max(minHeight, mFontSize), Mathf.CeilToInt(mCalculatedSize.y));
        }
        if (w != mWidth || h != mHeight)
        {
            mWidth = w;
            mHeight = h;
            if (autoResizeBoxCollider) ResizeCollider();
        }
    }

    // Moves laid-out positions (NGUIText's, top-left origin) into the label's own space, placing the
    // text block by the pivot; returns the offset applied.
    public Vector2 ApplyOffset(BetterList<Vector3> verts, int start)
    {
        Vector2 po = pivotOffset;
        float fx = Mathf.Round(Mathf.Lerp(0f, -mWidth, po.x));
        float fy = Mathf.Round(Mathf.Lerp(printedSize.y, 0f, po.y));
        for (int i = start; i < verts.size; ++i)
        {
            verts.buffer[i].x += fx;
            verts.buffer[i].y += fy;
        }
        return new Vector2(fx, fy);
    }

    public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        base.OnFill(verts, uvs, cols);
    }
}
