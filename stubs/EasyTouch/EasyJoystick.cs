// Stand-in for the EasyTouch plug-in's EasyJoystick: its static move events. Nothing drives a
// joystick headless, so they are never raised (the keyboard drives the bike instead).
// Compiled with the game, not in Stubs.csproj: the events carry MovingJoystick, which is in src.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    public delegate void JoystickMoveHandler(MovingJoystick move);
    public delegate void JoystickMoveEndHandler(MovingJoystick move);

    public static event JoystickMoveHandler On_JoystickMove;
    public static event JoystickMoveEndHandler On_JoystickMoveEnd;
}
