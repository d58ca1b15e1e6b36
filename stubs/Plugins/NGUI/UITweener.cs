// Stand-in for NGUI's UITweener: the base of the tweens; plays over a duration in Update, then runs the finish handlers.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    private float mDuration;
    private float mElapsed;
    private bool mPlaying;
    // The handlers of the current run: each Play starts with none, so a handler added for one run
    // never fires at the end of a later one.
    private List<EventDelegate> mOnFinished = new List<EventDelegate>();

    public void AddOnFinished(EventDelegate.Callback del)
    {
        mOnFinished.Add(new EventDelegate(del));
    }

    protected void Play(float duration)
    {
        mDuration = duration;
        mElapsed = 0f;
        mPlaying = true;
        mOnFinished = new List<EventDelegate>();
        enabled = true;
    }

    // Applies the tween at factor 0..1 (linear in time).
    protected abstract void OnUpdate(float factor);

    protected void Update()
    {
        if (!mPlaying)
            return;
        mElapsed += Time.deltaTime;
        float factor = mDuration > 0f ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
        OnUpdate(factor);
        if (factor >= 1f)
        {
            mPlaying = false;
            List<EventDelegate> finished = mOnFinished;
            mOnFinished = new List<EventDelegate>();
            EventDelegate.Execute(finished);
        }
    }
}
