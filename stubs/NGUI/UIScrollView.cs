// Stand-in for NGUI's UIScrollView: nothing is dragged headless, so onDragFinished is only kept.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;
}
