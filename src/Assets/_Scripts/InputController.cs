/*
 * Turns touch, keyboard, tilt or an on-screen joystick into steering and throttle calls on the
 * MotorAI. It also sets the static isAcceleration flag and the boost particles for other code to
 * read. Update polls device input only when Config.isJoystick is false. In joystick mode the
 * EasyJoystick events drive the motor, and Update only cuts acceleration once the stick's last y
 * is not positive. During the first 2 seconds after Config.playStartTime the flag and particles
 * never change, though the motor still gets steering.
 */
using System;
using UnityEngine;

public class InputController : MonoBehaviour
{
    public static bool isAcceleration;
    public static float stopTouchTime;
    public static bool isN2o = false;
    private float joyY;

    void Start()
    {
        // stopTouchTime is static, so each Start adds 3 seconds to whatever value is already
        // stored.
        stopTouchTime += 3;
    }

    void Update()
    {
        if (Config.CurrentMode == GameMode.MainPlayMode)
        {
            if (!Config.isJoystick)
            {
                GetInput();
            }
            else
            {
                if (joyY <= 0 && Time.time - Config.playStartTime > 2)
                {
                    PaticleSystem.StopPaticleSystem();
                    isAcceleration = false;
                }
            }
        }
    }

    private void GetInput()
    {
        if (Config.isCrash)
        {
            return;
        }
        float v = Input.GetAxis("Vertical");
        float h = Input.GetAxis("Horizontal");
        float acceX = Input.acceleration.x;
        // Tilt steers only when the horizontal axis is exactly 0, so keyboard or stick input takes
        // precedence.
        if (h == 0 && acceX != 0)
        {
            h = acceX;
        }
        SpeedControl(h);
    }

    private void SpeedControl(float rotation)
    {
        // Any touch anywhere, or holding W, counts as throttle; a positive steering value picks
        // direction 2, and zero or a negative value picks 1.
        if (Input.touchCount > 0 || Input.GetKey(KeyCode.W))
        {
            if (Time.time - Config.playStartTime > 2)
            {
                isAcceleration = true;
                // While a Nitrogen item is in use these particles are not started.
                if (!Config.useItemTypeList.Contains(PropType.Nitrogen))
                {
                    PaticleSystem.StartPaticleSystem();
                }
                stopTouchTime = Time.time;
            }
            if (rotation > 0)
            {
                ComponentFactory.Get<MotorAI>().SetMotoParams(rotation, 2, 1);   // 2->先右转 1->加速
            }
            else
            {
                ComponentFactory.Get<MotorAI>().SetMotoParams(rotation, 1, 1);   // 1->先左转 1->加速
            }
        }
        else
        {
            if (Time.time - Config.playStartTime > 2)
            {
                PaticleSystem.StopPaticleSystem();
                isAcceleration = false;
            }
            if (rotation > 0)
            {
                ComponentFactory.Get<MotorAI>().SetMotoParams(rotation,  2, 2);   // 2->先右转 2->减速
            }
            else
            {
                ComponentFactory.Get<MotorAI>().SetMotoParams(rotation, 1, 2);   // 1->先左转 2->减速
            }
        }
    }

    void OnEnable()
    {
        EasyJoystick.On_JoystickMove += OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd += OnJoystickMoveEnd;
    }

    void OnDisable()
    {
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
    }
    void OnDestroy()
    {
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
    }

    /// <summary>
    /// Releasing any joystick zeroes steering and requests deceleration, without the name filter or
    /// the 2-second grace that OnJoystickMove applies.
    /// </summary>
    void OnJoystickMoveEnd(MovingJoystick move)
    {
        PaticleSystem.StopPaticleSystem();
        isAcceleration = false;
        ComponentFactory.Get<MotorAI>().SetMotoParams(0, 0, 2);
    }

    void OnJoystickMove(MovingJoystick move)
    {
        if (move.joystickName != "MoveJoystick")
        {
            return;
        }
        float moveHorizontal = move.joystickAxis.x;
        float moveVertical = move.joystickAxis.y;
        // Update reads this and stops acceleration while it is 0 or below.
        joyY = moveVertical;
        // Steering is damped to a third, so a full-right stick value of 1 sends 0.333.
        moveHorizontal = moveHorizontal / 3;

        if (moveVertical > 0)
        {
            if (Time.time - Config.playStartTime > 2)
            {
                isAcceleration = true;
                if (!Config.useItemTypeList.Contains(PropType.Nitrogen))
                {
                    PaticleSystem.StartPaticleSystem();
                }
                stopTouchTime = Time.time;
            }

            if (moveHorizontal > 0)
            {
                ComponentFactory.Get<MotorAI>().SetMotoParams(moveHorizontal, 2, 1);    // 2->先右转 1->加速
            }
            else
            {
                ComponentFactory.Get<MotorAI>().SetMotoParams(moveHorizontal,  1, 1);    // 1->先左转 1->加速
            }
        }
        else
        {
            if (Time.time - Config.playStartTime > 2)
            {
                PaticleSystem.StopPaticleSystem();
                isAcceleration = false;
            }
            if (moveHorizontal > 0)
            {
                ComponentFactory.Get<MotorAI>().SetMotoParams(moveHorizontal, 2, 2);    // 2->先右转 2->减速
            }
            else
            {
                ComponentFactory.Get<MotorAI>().SetMotoParams(moveHorizontal,  1, 2);   // 1->先左转 2->减速
            }
        }
    }
}
