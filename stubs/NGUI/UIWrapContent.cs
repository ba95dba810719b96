// Stand-in for NGUI's UIWrapContent: marks the parent of a scroll view's items.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
}
