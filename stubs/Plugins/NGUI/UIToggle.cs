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

    // The radio group the scene gives it (0: none): turning one on turns the others of its group off.
    public int group;

    // A press (NGUI sends OnClick): the value flips; a toggle of a group that is on stays on.
    private void OnClick()
    {
        if (group != 0 && mValue) return;
        Set(!mValue);
        if (group != 0)
            foreach (UIToggle other in FindObjectsOfType<UIToggle>())
                if (other != this && other.group == group) other.Set(false);
    }

    private void Start()
    {
        if (!mWasSet)
            mValue = startsActive;
    }
}
