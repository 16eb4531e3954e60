/*
 * Throws the object to the side away from x = 0, upward and forward, with a random spin, and
 * destroys it after flyTime. Update applies a downward pull of 20 per second to the velocity each
 * frame.
 */
using UnityEngine;

/// <summary>
/// 被导弹、护盾或击毁后：把物体抛起、甩出，一会儿后销毁
/// </summary>
public class CarFly : MonoBehaviour
{
    public float flyTime = 1.5f;

    private Vector3 velocity;
    private Vector3 spin;

    void Start()
    {
        float side = transform.position.x >= 0 ? 1f : -1f;
        // The upward speed of 12 falls by 20 per second, so the object peaks at 0.6 s and comes
        // back to its start height at 1.2 s.
        velocity = new Vector3(side * 6f, 12f, 20f);
        spin = new Vector3(Random.Range(180f, 360f), 0f, side * Random.Range(180f, 360f));
        Destroy(gameObject, flyTime);
    }

    void Update()
    {
        velocity.y -= 20f * Time.deltaTime;
        transform.position += velocity * Time.deltaTime;
        transform.Rotate(spin * Time.deltaTime);
    }
}
