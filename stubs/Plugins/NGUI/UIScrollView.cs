// Stand-in for NGUI's UIScrollView: scrolled content under a clipping panel, with the bounds of that content.
using UnityEngine;

[AddedOnGetComponent]
public class UIScrollView : MonoBehaviour
{
    private Vector3 mStartPosition;
    private bool mStarted;

    private void Awake()
    {
        mStartPosition = transform.localPosition;
        mStarted = true;
    }

    // The panel on the scroll view's own object.
    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    // Scrolls back to where the view started.
    public void ResetPosition()
    {
        if (mStarted)
            transform.localPosition = mStartPosition;
    }

    // The box around the scroll view's active descendants, in the scroll view's own space: each one's
    // position, and a widget's rectangle (width x height about its position). Rotation is not applied.
    public virtual Bounds bounds
    {
        get
        {
            bool any = false;
            Bounds box = new Bounds(Vector3.zero, Vector3.zero);
            Collect(transform, Vector3.zero, Vector3.one, ref any, ref box);
            return box;
        }
    }

    private static void Collect(Transform parent, Vector3 origin, Vector3 scale, ref bool any, ref Bounds box)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            Vector3 local = child.localPosition;
            Vector3 position = origin + new Vector3(local.x * scale.x, local.y * scale.y, local.z * scale.z);
            Vector3 childScale = new Vector3(scale.x * child.localScale.x, scale.y * child.localScale.y, scale.z * child.localScale.z);

            Add(position, ref any, ref box);
            UIWidget widget = child.GetComponent<UIWidget>();
            if (widget != null)
            {
                Vector3 half = new Vector3(widget.width * 0.5f * childScale.x, widget.height * 0.5f * childScale.y, 0f);
                Add(position - half, ref any, ref box);
                Add(position + half, ref any, ref box);
            }
            Collect(child, position, childScale, ref any, ref box);
        }
    }

    private static void Add(Vector3 point, ref bool any, ref Bounds box)
    {
        if (!any)
        {
            box = new Bounds(point, Vector3.zero);
            any = true;
        }
        else
            box.Encapsulate(point);
    }
}
