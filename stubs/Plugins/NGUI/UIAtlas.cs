// Stand-in for NGUI's UIAtlas: the names of the sprites an atlas holds (the picture itself is art, not here).
using System.Collections.Generic;

public class UIAtlas
{
    // Filled by whoever builds the scene; empty by default.
    public List<string> spriteNames = new List<string>();

    public BetterList<string> GetListOfSprites()
    {
        BetterList<string> list = new BetterList<string>();
        foreach (string name in spriteNames)
            list.Add(name);
        return list;
    }
}
