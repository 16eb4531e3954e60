/*
 * On each physics step, sets the missile's forward velocity from the motorcycle's speed and
 * destroys the missile once it is more than range ahead of the motorcycle, or when no MotorAI is
 * registered.
 */
using UnityEngine;

/// <summary>
/// 导弹：以摩托速度的 Config.missileSpeedRatio 倍向前飞，飞到摩托前方 range 米外后销毁
/// </summary>
public class MissileFly : MonoBehaviour
{
    public float range = 150f;

    void FixedUpdate()
    {
        MotorAI moto = ComponentFactory.Get<MotorAI>();
        if (moto == null)
        {
            Destroy(gameObject);
            return;
        }
        // A slower motorcycle is treated as moving at its minimum speed, e.g. current 5, min 20
        // and ratio 1.5 give 30.
        float motoSpeed = Mathf.Max(moto.GetCurrentSpeed(), moto.GetMinSpeed());
        rigidbody.velocity = new Vector3(0f, 0f, motoSpeed * Config.missileSpeedRatio);
        if (transform.position.z - moto.GetCurrentPosition().z > range)
        {
            Destroy(gameObject);
        }
    }
}
