// Stand-in for NGUI's UIInput: it keeps the typed text (set by the engine stand-in's `type`).
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = "";
}
