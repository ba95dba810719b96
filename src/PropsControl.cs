/*
 * Sits on the bike prefab; the game only switches it off (MotorGen) when the bike is made.
 */
using UnityEngine;

public class PropsControl : MonoBehaviour
{
}
