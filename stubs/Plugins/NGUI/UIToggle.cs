// Stand-in for NGUI's UIToggle: a check box / radio button holding an on-off state.
using UnityEngine;

[AddedOnGetComponent]
public class UIToggle : MonoBehaviour
{
    // The state the toggle takes when it starts, unless it was set before.
    public bool startsActive;

    private bool mValue;
    private bool mWasSet;

    public bool value
    {
        get { return mValue; }
        set { Set(value); }
    }

    public void Set(bool state)
    {
        mValue = state;
        mWasSet = true;
    }

    private void Start()
    {
        if (!mWasSet)
            mValue = startsActive;
    }
}
