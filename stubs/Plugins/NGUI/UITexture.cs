// Stand-in for NGUI's UITexture: a widget showing a whole texture (e.g. a player's head picture).
using UnityEngine;

[AddedOnGetComponent]
public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}
