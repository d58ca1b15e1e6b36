// Stand-in for NGUI's UIPopupList: a drop-down list holding the chosen item's text.
using UnityEngine;

[AddedOnGetComponent]
public class UIPopupList : MonoBehaviour
{
    public string value { get; set; } = string.Empty;
}
