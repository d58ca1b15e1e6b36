// Stand-in for NGUI's UIGrid: lays its active children out in cells, row after row from the top left.
using UnityEngine;

[AddedOnGetComponent]
public class UIGrid : MonoBehaviour
{
    // Cell size in pixels (a scene's inspector values; these are the defaults).
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // Cells in a row; 0 lays the children out in one column.
    public int maxPerLine = 0;

    // In NGUI the grid then keeps its scroll view's content inside the panel; the scripts only switch it
    // off around a reposition, so the stand-in keeps the flag and nothing more.
    public bool keepWithinPanel;

    // Setting it lays the children out at once.
    public bool repositionNow
    {
        set
        {
            if (value)
                Reposition();
        }
    }

    private void Reposition()
    {
        int perLine = maxPerLine > 0 ? maxPerLine : 1;
        int index = 0;
        Transform grid = transform;
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform child = grid.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            int column = index % perLine;
            int row = index / perLine;
            child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
            index++;
        }
    }
}
