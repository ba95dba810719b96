// Stand-in for NGUI's UIPanel: it keeps its clip offset; nothing is clipped.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}
