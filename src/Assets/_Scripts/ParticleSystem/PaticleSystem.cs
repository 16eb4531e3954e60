/*
 * Drives a legacy particle effect. Each frame in main play mode, it pushes the particles sideways
 * in proportion to the MotorAI swing. The static start and stop helpers switch emission on or off
 * for every instance under the object tagged Fire1, and the time emission stayed on is added up
 * across cycles.
 */
using UnityEngine;

public class PaticleSystem : MonoBehaviour
{
    private ParticleAnimator particleAnimator;

    /// <summary>
    /// gameTime records when emission last began after a stop, and speedUpTIme adds up the seconds
    /// between each such start and the following stop.
    /// </summary>
    private float gameTime = 0;
    private float speedUpTIme = 0;
    private bool isFirst = true;

    private PropType currentItemType;
    void Awake()
    {
        ComponentFactory.Register(this);
    }

    void Start()
    {
        particleAnimator = this.gameObject.GetComponent<ParticleAnimator>();
    }
    void Update()
    {
        if (Config.CurrentMode == GameMode.MainPlayMode)
        {
            DirectionControl();
        }
    }

    /// <summary>
    /// Directions the control.
    /// </summary>
    private void DirectionControl()
    {
        float swingAngle = ComponentFactory.Get<MotorAI>().GetSwing();
        // The swing is scaled by 7 into a sideways X force, e.g. a swing of 0.5 gives 3.5.
        particleAnimator.force = new Vector3(swingAngle * 7f, 0f, 0f);
    }

    public void StopParticle()
    {
        speedUpTIme += Time.time - gameTime;
        isFirst = true;
        gameObject.particleEmitter.emit = false;
    }

    public void StartParticle()
    {
        // Only the first start after a stop records the time, so repeated starts do not restart
        // the measured interval.
        if (isFirst)
        {
            gameTime = Time.time;
            isFirst = false;
        }
        gameObject.particleEmitter.emit = true;
    }
    
    public static void StartPaticleSystem()
    {
        // Needs an object tagged Fire1 to exist, otherwise this line throws; every PaticleSystem
        // component in its children is affected.
        PaticleSystem[] particles = GameObject.FindGameObjectWithTag(GameObjectTagName.Fire1.ToString()).GetComponentsInChildren<PaticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].StartParticle();
        }
    }

    public static void StopPaticleSystem()
    {
        PaticleSystem[] particles = GameObject.FindGameObjectWithTag(GameObjectTagName.Fire1.ToString()).GetComponentsInChildren<PaticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].StopParticle();
        }
    }
}
