// Stand-in for the EasyTouch gesture plug-in: a recogniser that reads two touches from Input once a
// frame and raises On_PinchOut / On_PinchIn (deltaPinch: how far the fingers' distance changed, in
// pixels) and On_Twist (twistAngle: degrees the fingers turned since the last frame,
// counter-clockwise positive). EasyJoystick is only a type here.
using System;
using UnityEngine;

public class Gesture
{
    public float deltaPinch;
    public float twistAngle;
}

public class EasyJoystick
{
}

public class EasyTouch
{
    public enum GestureType
    {
    }

    public static event Action<Gesture> On_PinchIn;
    public static event Action<Gesture> On_PinchOut;
    public static event Action<Gesture> On_Twist;

    static bool hadTwoTouches;
    static Vector2 lastFirst, lastSecond;

    static EasyTouch()
    {
        Engine.FrameUpdate += Recognise;
    }

    static void Recognise()
    {
        if (Input.touchCount < 2)
        {
            hadTwoTouches = false;
            return;
        }
        Vector2 first = Input.GetTouch(0).position;
        Vector2 second = Input.GetTouch(1).position;
        if (hadTwoTouches)
        {
            float distance = Distance(first, second);
            float lastDistance = Distance(lastFirst, lastSecond);
            if (distance > lastDistance)
                On_PinchOut?.Invoke(new Gesture { deltaPinch = distance - lastDistance });
            else if (distance < lastDistance)
                On_PinchIn?.Invoke(new Gesture { deltaPinch = lastDistance - distance });

            float angle = Angle(first, second) - Angle(lastFirst, lastSecond);
            if (angle > 180f) angle -= 360f;
            if (angle < -180f) angle += 360f;
            if (angle != 0f)
                On_Twist?.Invoke(new Gesture { twistAngle = angle });
        }
        hadTwoTouches = true;
        lastFirst = first;
        lastSecond = second;
    }

    static float Distance(Vector2 a, Vector2 b) =>
        (float)Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y));

    static float Angle(Vector2 a, Vector2 b) =>
        (float)(Math.Atan2(b.y - a.y, b.x - a.x) * 180.0 / Math.PI);
}
