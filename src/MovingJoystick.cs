/*
 * Holds a joystick's name, axis and value, and converts the axis to a heading angle.
 */
using DG.Tweening;
using UnityEngine;

public class MovingJoystick {
    public string joystickName;

    public Vector2 joystickAxis;
    public Vector2 joystickValue;

    public EasyJoystick joystick;

    public float Axis2Angle(bool inDegree = true)
    {
        // Atan2(x, y) measures from the +y axis toward +x, so an axis of (0,1) gives 0 degrees and
        // (1,0) gives 90 degrees.
        float angle = Mathf.Atan2(joystickAxis.x, joystickAxis.y);

        if (inDegree)
        {
            return angle * Mathf.Rad2Deg;
        }

        return angle;
    }
}
