// Stand-in for NGUI's UIAtlas: sprites only hand it on; there is no atlas art.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
