// Stand-in for NGUI's UIToggle (a check box); src only holds one.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
}
