// Stand-in for NGUI's UIDragScrollView: marks an item of a scroll view; nothing is dragged.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
