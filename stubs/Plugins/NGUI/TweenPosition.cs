// Stand-in for NGUI's TweenPosition: moves an object's local position to a target over a duration.
using UnityEngine;

public class TweenPosition : UITweener
{
    private Vector3 mFrom;
    private Vector3 mTo;

    // Starts (or restarts) the object's position tween from where it is now; the component is added
    // when the object has none.
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = go.GetComponent<TweenPosition>();
        if (tween == null)
            tween = go.AddComponent<TweenPosition>();
        tween.mFrom = go.transform.localPosition;
        tween.mTo = pos;
        tween.Play(duration);
        return tween;
    }

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(mFrom, mTo, factor);
    }
}
