// Stand-in for NGUI's UITexture: a widget showing a whole texture. It holds the texture and material.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [HideInInspector] [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
    [HideInInspector] [SerializeField] Texture mTexture;
    [HideInInspector] [SerializeField] Material mMat;
    [HideInInspector] [SerializeField] Shader mShader;

    public override Texture mainTexture
    {
        get
        {
            if (mTexture != null) return mTexture;
            return mMat != null ? mMat.mainTexture : null;
        }
        set
        {
            if (mTexture == value) return;
            mTexture = value;
            MarkAsChanged();
        }
    }

    // The editor always wires a material here; a texture without one gets a blank material, as the
    // engine stand-in does for any missing asset.
    public override Material material
    {
        get
        {
            if (mMat == null) mMat = new Material(mShader != null ? mShader : Shader.Find("Unlit/Transparent Colored"));
            return mMat;
        }
        set
        {
            if (mMat == value) return;
            mMat = value;
            MarkAsChanged();
        }
    }
}
