// Stand-in for the EasyTouch joystick plug-in: the joystick events the game listens to, fired by the host.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    public delegate void JoystickMoveHandler(MovingJoystick move);
    public delegate void JoystickMoveEndHandler(MovingJoystick move);

    public static event JoystickMoveHandler On_JoystickMove;
    public static event JoystickMoveEndHandler On_JoystickMoveEnd;

    /// <summary>The stick named joystickName is held at axis (x, y in -1..1).</summary>
    public static void Fire(string joystickName, Vector2 axis)
    {
        if (On_JoystickMove != null)
        {
            On_JoystickMove(new MovingJoystick(joystickName, axis));
        }
    }

    /// <summary>The stick named joystickName is released.</summary>
    public static void FireEnd(string joystickName)
    {
        if (On_JoystickMoveEnd != null)
        {
            On_JoystickMoveEnd(new MovingJoystick(joystickName, Vector2.zero));
        }
    }
}

public class MovingJoystick
{
    public string joystickName;
    public Vector2 joystickAxis;

    public MovingJoystick(string joystickName, Vector2 joystickAxis)
    {
        this.joystickName = joystickName;
        this.joystickAxis = joystickAxis;
    }
}
