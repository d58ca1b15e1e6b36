// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas.
using UnityEngine;

[AddedOnGetComponent]
public class UISprite : UIWidget
{
    // A sprite in a scene always has its atlas; the stand-in's starts empty (no art here).
    private UIAtlas mAtlas = new UIAtlas();

    public string spriteName { get; set; } = string.Empty;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }
}
