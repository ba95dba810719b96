// Stand-in for the EasyTouch plug-in's EasyTouch: only its gesture type, which Finger holds.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public enum GestureType { None }
}
