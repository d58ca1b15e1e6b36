// Stand-in for NGUI's UIInput: a text input field holding the typed text.
using UnityEngine;

[AddedOnGetComponent]
public class UIInput : MonoBehaviour
{
    private string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? string.Empty; }
    }
}
