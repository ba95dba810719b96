// Stand-in for NGUI's TweenAlpha: it keeps from and value; it does not animate.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
    public float from = 1f;
    public float value = 1f;
}
