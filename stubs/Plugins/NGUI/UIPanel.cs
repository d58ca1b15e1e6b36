// Stand-in for NGUI's UIPanel: the clipping rectangle of a scroll view, and how far content must move to fit in it.
using UnityEngine;

[AddedOnGetComponent]
public class UIPanel : MonoBehaviour
{
    // The clip rectangle in the panel's own space (a scene's inspector values). A zero size means the
    // panel does not clip: its rectangle is then the screen, centred on the panel.
    public Vector2 clipCenter;
    public Vector2 clipSize;

    // The offset that moves the rectangle [min, max] (panel space) inside the clip rectangle; zero when it
    // is inside already. Content wider or taller than the clip rectangle is aligned on its left or top edge.
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector2 size = clipSize;
        if (size.x <= 0f || size.y <= 0f)
            size = new Vector2(Screen.width, Screen.height);
        float left = clipCenter.x - size.x * 0.5f;
        float right = clipCenter.x + size.x * 0.5f;
        float bottom = clipCenter.y - size.y * 0.5f;
        float top = clipCenter.y + size.y * 0.5f;

        float dx;
        if (max.x - min.x > right - left) dx = left - min.x;
        else if (min.x < left) dx = left - min.x;
        else if (max.x > right) dx = right - max.x;
        else dx = 0f;

        float dy;
        if (max.y - min.y > top - bottom) dy = top - max.y;
        else if (max.y > top) dy = top - max.y;
        else if (min.y < bottom) dy = bottom - min.y;
        else dy = 0f;

        return new Vector3(dx, dy, 0f);
    }
}
