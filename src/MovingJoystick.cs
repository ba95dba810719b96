/*
 * Holds one joystick's name, axis and value, and turns the axis into a heading angle.
 */
using UnityEngine;

public class MovingJoystick
{
    public string joystickName;

    /// <summary>
    /// joystickAxis是用户移动的角度
    /// joystickValue是用户使用摇杆时对应的轴的值
    /// </summary>
    public Vector2 joystickAxis;

    public Vector2 joystickValue;

    public EasyJoystick joystick;


    public float Axis2Angle(bool inDegree = true)
    {
        // Atan2(x, y) measures from up toward right: up gives 0, right gives 90, left gives -90
        // and down gives 180 degrees.
        float rad = Mathf.Atan2(joystickAxis.x, joystickAxis.y);
        return inDegree? rad * Mathf.Rad2Deg:rad;
    }

}
