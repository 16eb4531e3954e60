/*
 * While enabled, moves this object each frame toward the object tagged MotorAI when that object is
 * within range on both x and z.
 */
using UnityEngine;

/// <summary>
/// 磁铁：启用时把金币吸向摩托
/// </summary>
public class Lodestone : MonoBehaviour
{
    /// <summary>吸引范围（米）</summary>
    public float range = 20f;
    /// <summary>每秒靠拢的比例</summary>
    public float pull = 10f;

    private Transform moto;

    void Update()
    {
        // The target is cached once found; until then the tag lookup repeats every frame.
        if (moto == null)
        {
            GameObject motoObj = GameObject.FindGameObjectWithTag(GameObjectTagName.MotorAI.ToString());
            if (motoObj == null)
            {
                return;
            }
            moto = motoObj.transform;
        }
        Vector3 offset = moto.position - transform.position;
        // The range test is a square on x and z; y is ignored.
        if (Mathf.Abs(offset.x) > range || Mathf.Abs(offset.z) > range)
        {
            return;
        }
        //跟上摩托的速度，再向摩托靠拢
        transform.position = Vector3.Lerp(transform.position + moto.rigidbody.velocity * Time.deltaTime, moto.position, Mathf.Clamp(pull * Time.deltaTime, 0f, 1f));
    }
}
