// Stand-in for NGUI's TweenPosition: src only switches it on and off; it does not animate.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
}
