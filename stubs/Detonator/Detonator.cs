// Stand-in for the Detonator explosion plug-in: it keeps the explosion sound; nothing explodes.
using UnityEngine;

public class Detonator : MonoBehaviour
{
    public AudioClip missileExplosion;
}
