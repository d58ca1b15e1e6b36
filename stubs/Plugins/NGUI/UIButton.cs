// Stand-in for NGUI's UIButton: a pressable widget with its click handlers and its normal-state sprite name.
using System.Collections.Generic;
using UnityEngine;

[AddedOnGetComponent]
public class UIButton : MonoBehaviour
{
    // What a press runs (EventDelegate.Execute(onClick)).
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public string normalSprite { get; set; } = string.Empty;
}
