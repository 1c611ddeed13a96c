// Stand-in for NGUI's UISprite: a widget showing a sprite of an atlas, by name. It holds the name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [HideInInspector] [SerializeField] string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                if (string.IsNullOrEmpty(mSpriteName)) return;
                mSpriteName = "";
                MarkAsChanged();
            }
            else if (mSpriteName != value)
            {
                mSpriteName = value;
                MarkAsChanged();
            }
        }
    }
}
