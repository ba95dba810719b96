// Stand-in for NGUI's UISprite: it keeps its atlas, sprite name and fill amount (clamped to 0..1).
// There is no atlas art, so a sprite's atlas data is as big as the widget.
using UnityEngine;

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public UISpriteData GetAtlasSprite()
    {
        UISpriteData data = new UISpriteData();
        data.width = width;
        data.height = height;
        return data;
    }
}
