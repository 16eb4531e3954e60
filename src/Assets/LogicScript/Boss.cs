/*
 * Drives a boss that first appears 140 units ahead of the player's bike (MotorAI). It then matches
 * the bike's forward speed, adding a small random offset to keep the gap near 15–18 units. While
 * in pursuit, it drifts between three lateral positions and fires bomb prefabs faster as its HP
 * falls through each third. Missiles tagged "Daodan" lower the shared Config.currentBossHP, and at
 * zero the component disables itself and adds CarFly. OnEnable reloads timers and full life from
 * the current mode, and OnDisable clears the flags so the next enable places the boss again.
 */
using System;
using UnityEngine;
using UIDefines;

public class Boss : MonoBehaviour
{
    private const float minIntervalDistance = 15f;
    private const float maxIntervalDistance = 18f;
    private const float bossCreateDistance = 140f;
    private const float bossSaveMeDistance = 50f;
    /// <summary>
    /// At 0 the boss is placed on the first Update in which Time.time has moved past the enable
    /// time, because the test in Update is strict.
    /// </summary>
    private const float bossCreateSeconds = 0f;
    private const float bossHorizontalSeconds = 3f;

    public Transform HP;

    private Vector3 bossPos;
    private Vector3 motoPos;
    private GameObject detonator;
    private GameObject bossBoom;
    /// <summary>
    /// Both arrays are indexed by HP tier: above two thirds, 1 bomb every 1.5 s; above one third, 2
    /// every 1 s; above zero, 3 every 1 s.
    /// </summary>
    private int[] boomShutCount = new int[] { 1, 2, 3 };
    private float[] boomShutIntervalTime = new float[] { 1.5f, 1f, 1f };
    /// <summary>
    /// Target x values for lateral drift; set per scene in InitBossBoom and picked by
    /// bossHorizontalRandom.
    /// </summary>
    private float[] bossHorizontalOffect;
    
    private float bossHorizontalOffectTime;
    private bool isBossHorizontalStart;
    private int bossHorizontalRandom;
    private int currentBossLife;
    private int currentSenceIndex;

    private float bossSpeed;
    private float speedOffect;
    private float bossStartTime;
    private float boomStartTime;
    private bool isBossMoved;
    private bool isBossCreated;
    void Awake()
    {
        ComponentFactory.Register(this);
        HP = transform.FindChild("HP");
    }
    void Start()
    {
        detonator = (GameObject)Resources.Load("Props/Detonator");
    }

    void OnEnable()
    {
        bossStartTime = Time.time;
        boomStartTime = Time.time;
        currentSenceIndex = GameConfig.Scenes.CurrentIndex;
        // FinishCondation serves as the boss's full life; BossHP divides by the same value for its
        // bar.
        currentBossLife = GameConfig.Modes.Current.FinishCondation;
        InitBossBoom();
    }
    void OnDisable()
    {
        isBossCreated = false;
        isBossMoved = false;
        isBossHorizontalStart = false;
    }
    private void InitBossBoom()
    {
        OrignalObjectName bossBoomName = OrignalObjectName.Boom1Pre;
        // The scene index chooses only the bomb prefab; all four listed scenes use the same -2, 0,
        // 2 offsets.
        switch (currentSenceIndex)
        {
            case 0:
                bossBoomName = OrignalObjectName.Boom1Pre;
                bossHorizontalOffect = new float[]{-2f,0f,2f};
                break;
            case 1:
                bossBoomName = OrignalObjectName.Boom2Pre;
                bossHorizontalOffect = new float[] { -2f, 0, 2f };
                break;
            case 2:
                bossBoomName = OrignalObjectName.Boom3Pre;
                bossHorizontalOffect = new float[] { -2f, 0, 2f };
                break;
            case 3:
                bossBoomName = OrignalObjectName.Boom4Pre;
                bossHorizontalOffect = new float[] { -2f, 0, 2f };
                break;
        }
        bossBoom = Resource.GetGameObject("Boss/BossTianLei/BossBoom", bossBoomName);
    }
    void Update()
    {
        // Positions are refreshed first because every gap test below compares them.
        GetObjectPos();
        if (isBossCreated)
        {
            // The gap is the boss's z minus the bike's z. Example: boss at 110 and bike at 100
            // gives 10 < 15, so a random 0.0–0.9 is added to the boss speed to pull it away.
            if (bossPos.z - motoPos.z < minIntervalDistance)
            {
                speedOffect = (UnityEngine.Random.Range(0, 10)) * 0.1f;
                BossMoved();
            }
            else if (bossPos.z - motoPos.z > maxIntervalDistance && isBossMoved)
            {
                // A gap above 18 counts only after the boss is in pursuit; the random -1.0 to -0.1
                // slows it. Between 15 and 18 with no crash, no call is made and the last velocity
                // stays.
                speedOffect = (UnityEngine.Random.Range(-10, 0)) * 0.1f;
                BossMoved();
            }
            else if (Config.isCrash)
            {
                // On a crash, BossMoved clears isBossMoved, which stops bombing and drifting until
                // a later non-crash call sets it again.
                speedOffect = 0;
                BossMoved();
            }
            if (isBossMoved)
            {
                // Thresholds use integer division. With life 10: 10/3*2 = 6 and 10/3 = 3, so HP
                // 7–10 is tier one, 4–6 tier two, 1–3 tier three.
                if (Config.currentBossHP > currentBossLife / 3 * 2)
                {
                    if (Time.time - boomStartTime > boomShutIntervalTime[0])
                    {
                        BoomShot(boomShutCount[0]);
                        boomStartTime = Time.time;
                    }
                }
                else if (Config.currentBossHP > currentBossLife / 3)
                {
                    if (Time.time - boomStartTime > boomShutIntervalTime[1])
                    {
                        BoomShot(boomShutCount[1]);
                        boomStartTime = Time.time;
                    }
                }
                else if (Config.currentBossHP > 0)
                {
                    if (Time.time - boomStartTime > boomShutIntervalTime[2])
                    {
                        BoomShot(boomShutCount[2]);
                        boomStartTime = Time.time;
                    }
                }

                // A new lane is drawn once the previous one has been held for
                // bossHorizontalSeconds. In between, BossMoved runs every frame with the same
                // target, which also refreshes the velocity.
                if (!isBossHorizontalStart)
                {
                    bossHorizontalRandom = UnityEngine.Random.Range(0, 3);
                    bossHorizontalOffectTime = Time.time;
                    isBossHorizontalStart = true;
                }
                if (isBossHorizontalStart)
                {
                    switch (bossHorizontalRandom)
                    { 
                        case 0:
                            BossMoved(bossHorizontalOffect[0]);
                            break;
                        case 1:
                            BossMoved(bossHorizontalOffect[1]);
                            break;
                        case 2:
                            BossMoved(bossHorizontalOffect[2]);
                            break;
                        default:
                            BossMoved(0);
                            break;
                    }
                    if (Time.time - bossHorizontalOffectTime > bossHorizontalSeconds)
                    {
                        isBossHorizontalStart = false;
                    }
                }
            }
        }
        // Initial placement is centred on x, 140 units ahead of the bike.
        if (Time.time - bossStartTime > bossCreateSeconds && !isBossCreated)
        {
            SetBossPosition(0, bossPos.y, motoPos.z + bossCreateDistance);
            isBossCreated = true;
        }
    }
    private void BossMoved()
    {
        BossMoved(0);
    }
    private void BossMoved(float offectX)
    {
        if (Config.isCrash)
        {
            isBossMoved = false;
        }
        else if(!isBossMoved)
        {
            isBossMoved = true;
        }

        // Boss speed copies the bike's rigidbody z velocity each call.
        bossSpeed = ComponentFactory.Get<MotorAI>().rigidbody.velocity.z;
        SetBossVelocity(bossSpeed, speedOffect);
        // Lerp with t = deltaTime*0.9 moves x a small fraction toward the target each frame; at 60
        // fps this is about 1.5%, giving a smooth slide.
        SetBossPosition(Mathf.Lerp(bossPos.x, offectX, Time.deltaTime * 0.9f), bossPos.y, bossPos.z);
    }
    private void SetBossVelocity(float speed, float offect)
    {
        // Lerp clamps t to 1, so speed ramps from 0 to the bike's speed during the first second
        // after enable and then matches it.
        float newSpeedZ = Mathf.Lerp(0f, speed, Time.time - bossStartTime);
        if (Config.isCrash)
        {
            // While crashed, speed becomes the bike's speed times (1 - deltaTime*0.7), slightly
            // below the bike's speed.
            newSpeedZ = Mathf.Lerp(speed, 0, Time.deltaTime * 0.7f);
        }
        rigidbody.velocity = new Vector3(0, 0, newSpeedZ + offect);
    }
    private void SetBossPosition(float x, float y, float z)
    {
        transform.localPosition = new Vector3(x, y, z);
        // Quaternion (0,1,0,0) is a 180° turn about Y, so the boss faces back toward the bike.
        transform.localRotation = new Quaternion(0f, 1f, 0f, 0f);
    }
    private void GetObjectPos()
    {
        motoPos = ComponentFactory.Get<MotorAI>().GetCurrentPosition(); ;
        bossPos = transform.localPosition;
    }
    public Vector3 GetBossPosition()
    {
        // Callers get Vector3.zero until the boss has been placed.
        if (isBossCreated)
        {
            return transform.localPosition;
        }
        return Vector3.zero;
    }
    public void ResetBossData()
    {
        // Puts the boss 50 units past the stored accident z.
        SetBossPosition(0, bossPos.y, Config.accidentOccurPosition + bossSaveMeDistance);
    }
    public void SetBossData()
    {
        GetObjectPos();
        // Restores full HP and re-places the boss 140 units ahead of the bike, as at creation.
        Config.currentBossHP = currentBossLife;
        SetBossPosition(0, bossPos.y, motoPos.z + bossCreateDistance);
    }
    private void BoomShot(int boomCount)
    {
        //发射 1个：左二 2个：左一右三 3个：全出 左一 左二 左三
        Vector3 pos1 = transform.FindChild("boomPos1").position;
        Vector3 pos2 = transform.FindChild("boomPos2").position;
        Vector3 pos3 = transform.FindChild("boomPos3").position;
        // Counts other than 1 to 3 spawn nothing.
        switch (boomCount)
        {
            case 1:
                Instantiate(bossBoom, pos2, Quaternion.identity);
                break;
            case 2:
                Instantiate(bossBoom, pos1, Quaternion.identity); 
                Instantiate(bossBoom, pos3, Quaternion.identity);
                break;
            case 3:
                Instantiate(bossBoom, pos1, Quaternion.identity);
                Instantiate(bossBoom, pos2, Quaternion.identity);
                Instantiate(bossBoom, pos3, Quaternion.identity);
                break;
        }
    }
    void OnTriggerEnter(Collider col)
    {
        // Hits count only while the boss is in pursuit; otherwise the missile is neither counted
        // nor destroyed here.
        if (col.gameObject.tag.Equals("Daodan") && isBossMoved)
        {
            Config.currentBossHP -= 1;
            // The clip is set on the loaded prefab before instantiating, so the spawned copy
            // carries it.
            detonator.GetComponent<Detonator>().missileExplosion = Resources.Load("Sound/missileExplosion") as AudioClip;
            //发射爆炸体
            Vector3 pos = new Vector3(bossPos.x, bossPos.y, bossPos.z + 2f);
            // The explosion spawns 2 units ahead of the boss position read this frame and is
            // removed after 3 s.
            GameObject prefab = Instantiate(detonator, pos, Quaternion.identity) as GameObject;
            Destroy(col.gameObject);
            Destroy(prefab, 3f);

            if (Config.currentBossHP <= 0)
            {
                // Disabling stops Update, so bombing and movement end; the CarFly check keeps a
                // second defeat from adding a duplicate.
                gameObject.GetComponent<Boss>().enabled = false;
                if (transform.gameObject.GetComponent<CarFly>() == null)
                {
                    transform.gameObject.AddComponent("CarFly");
                }
            }
        }
    }

}
