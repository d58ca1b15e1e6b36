// Stand-in for NGUI's UIWidget: the base of the drawn widgets, holding their tint and their size in pixels.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    private Color mColor = Color.white;
    protected int mWidth = 100;
    protected int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value < 0 ? 0 : value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value < 0 ? 0 : value; }
    }
}
