// Stand-in for NGUI's UIGrid: it keeps its cell height and reposition flag; items are not moved.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;
    public bool repositionNow;

    public void Reposition()
    {
        repositionNow = false;
    }
}
