// Stand-in for NGUI's UIButton: it keeps whether it takes clicks (the engine stand-in's `click`
// skips a disabled one) and the name of its normal sprite.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public string normalSprite;
}
