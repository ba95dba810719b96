// Stand-in for the FXMaker plug-in's NcEffectBehaviour, the base of its effect scripts.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
}
