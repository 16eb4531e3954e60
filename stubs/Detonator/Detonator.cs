// Stand-in for the Detonator explosion asset: holds the explosion sound the game sets and removes its object after a few seconds.
using UnityEngine;

public class Detonator : MonoBehaviour
{
    /// <summary>Sound of the explosion (set by the game before instantiating).</summary>
    public AudioClip missileExplosion;
    /// <summary>Seconds before the explosion object removes itself.</summary>
    public float destroyTime = 3f;

    void Start()
    {
        Destroy(gameObject, destroyTime);
    }
}
