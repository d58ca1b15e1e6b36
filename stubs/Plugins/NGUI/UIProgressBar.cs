// Stand-in for NGUI's UIProgressBar: a bar showing a fill fraction between 0 and 1.
using UnityEngine;

[AddedOnGetComponent]
public class UIProgressBar : MonoBehaviour
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
