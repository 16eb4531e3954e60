/*
 * Drives the player's motorcycle. Each frame it turns the steering value and speed mode stored by
 * SetMotoParams into a lateral steer factor and a forward speed. The physics step then writes
 * these into the rigidbody velocity and a yaw/roll rotation, or runs a slow stop or a crash slide
 * instead. Reset or ResetBySaveMe must run before play, because they load the per-category speed
 * range and acceleration multipliers that SpeedControl reads. It also adds score per frame from
 * speed and gear, swaps looping engine clips on the attached AudioSource by input state, and
 * reacts to collisions and pickup triggers by starting props or calling GameControl.Accident.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MotorAI : MonoBehaviour
{
    #region Static Fields

    /// <summary>
    /// Static, so every MotorAI instance shares the speed range; Reset overwrites it from the
    /// chosen category, and until then it is 0.
    /// </summary>
    private static float minSpeed = 0f;

    #endregion

    #region Static Fields

    /// <summary>
    /// Shared like minSpeed; SetNitrogenSpeed raises it for a boost and SetDefaultSpeed puts back
    /// the value saved in orimaxSpeed.
    /// </summary>
    private static float maxSpeed;

    #endregion

    #region Fields

    private AudioClip slow;
    private AudioClip speedup;
    private AudioClip start;

    private AudioClip N2o;
    private float currentSpeed;                                                         //当前速度

    /// <summary>
    /// The pre-boost speed and cap saved by SetNitrogenSpeed, so SetDefaultSpeed can return to
    /// them; orimaxSpeed is also seeded by ChangeMaxSpeedByMotorCategory.
    /// </summary>
    private float oricurSpeed;
    private float orimaxSpeed;

    private float swing;
    /// <summary>
    /// SpeedControl also accepts 0, which pins speed to minSpeed; any other value leaves speed as
    /// it is and only recomputes the gear.
    /// </summary>
    private int speedStatus;                                                            //速度控制（加速 1，减速 2）
    private int direction;                                                              //方向控制（左 1，右 2）

    private float acceleration;                                                         //加速度
    private float deceleration;                                                         //减速度

    private float rotationSpeed;                                                        //转速
    /// <summary>
    /// laststeer, microoperationfactor and horizonspeed carry over between frames in
    /// DirectionControl: the previous steer input, the running sum of recent steer changes, and the
    /// resulting lateral factor that FixedUpdate scales by 0.7.
    /// </summary>
    private float laststeer;                                                            //微操作用变量
    private float microoperationfactor;                                                 //微操作用变量
    private float horizonspeed;                                                         //微操作用变量
    private float steerdelta;                                                           //微操作用变量

    /// <summary>
    /// Recomputed by SpeedControl in each unpaused frame and used as a score multiplier and an
    /// audio condition; GetGear reports the initial 0 as 1.
    /// </summary>
    private int gear;//挡的级数，1,2,3,4,5五个级数
    private float playTime;
    private float playDistance;
    /// <summary>
    /// These flags record which looping clip AudioControl last started, so it switches clips only
    /// when the state changes instead of restarting a clip every frame.
    /// </summary>
    private bool playSlow;
    private bool playSpeedUp;
    private bool playN2o;

    /// <summary>
    /// Set per category by AccelerationByMotorCategory: increaseConst1 to 3 scale acceleration in
    /// the lower, middle and upper thirds of the speed range, and brakeConst scales deceleration.
    /// </summary>
    private float increaseConst1;
    private float increaseConst2;
    private float increaseConst3;
    private float brakeConst;
    /// <summary>
    /// Cached in Update only after the start signal; GetCurrentPosition returns this copy, not the
    /// live transform.
    /// </summary>
    private Vector3 currentPosition = Vector3.zero;

    /// <summary>
    /// Positive only while a slow stop is running; Reset sets -1 to mean none, and SpeedDownStop
    /// seeds it with the current forward velocity.
    /// </summary>
    private float speedDownStopSpeed;

    #endregion

    #region Unity Methods

    void Awake()
    {
        // Registering lets other code fetch this component through
        // ComponentFactory.Get<MotorAI>(), as the trigger handlers below do.
        ComponentFactory.Register(this);
    }

    void Start()
    {
        // Clears the acceleration input and the audio flags, then loads the clips before playing,
        // so the idle clip exists when playMotoStart assigns it.
        InputController.isAcceleration = false;
        //加载声音资源
        playSlow = false;
        playSpeedUp = false;
        initAudio();

        //播放启动声音
        playMotoStart();
    }

    #endregion

    #region Reset

    /// <summary>
    /// Prepares a new run for the given category: sets the shared speed range and the multipliers,
    /// places the moto at the main start facing 180 degrees, and starts it at minSpeed.
    /// </summary>
    public void Reset(int motorCategory)
    {
        ChangeMaxSpeedByMotorCategory(motorCategory);
        AccelerationByMotorCategory(motorCategory);

        transform.position = Config.motoPositionInMain;
        transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        currentSpeed = minSpeed;

        // At multiplier 1, acceleration crosses the whole range in 2 s and deceleration in 1 s;
        // with min 10 and max 30, acceleration is 10 and deceleration 20 per second.
        acceleration = (maxSpeed - minSpeed) / 2;
        deceleration = (maxSpeed - minSpeed) / 1;

        // Empties the list of props in use, so no prop state from an earlier run affects braking,
        // triggers or pickups.
        Config.useItemTypeList.Clear();

        ComponentFactory.Get<StaticObstacleGen>().SetDefaultParticle();
        // Gravity stays off during normal riding; only the crash branch of FixedUpdate turns it
        // back on.
        transform.rigidbody.useGravity = false;

        // Any value that is not positive keeps the slow-stop branch of FixedUpdate inactive.
        speedDownStopSpeed = -1f;
    }

    /// <summary>
    /// Revival path: it reloads only the multipliers and keeps the static speed range from the last
    /// Reset. It puts the moto at the z where the accident happened, with x and y set to 0.
    /// </summary>
    public void ResetBySaveMe(int motorCategory)
    {
        AccelerationByMotorCategory(motorCategory);

        transform.position = new Vector3(0, 0, Config.accidentOccurPosition);
        transform.rotation = new Quaternion(0, 180, 0, 0);
        Config.useItemTypeList.Clear();

        ComponentFactory.Get<StaticObstacleGen>().SetDefaultParticle();
        transform.rigidbody.useGravity = false;
    }

    #endregion

    void Update()
    {
		if (!Config.isPlayPaused)
		{
			// Play time leaves out the time spent in save-me, and distance is simply the z
			// position.
			Config.currentPlayTime = Time.time - Config.playStartTime - Config.saveMeTotlaTime;
			Config.currentPlayDistance = this.transform.position.z;
			CalculateScore();
			// Past 2.4 units on either side of x = 0 this raises a warning flag for the message
			// system; the flag is not cleared here.
			if (transform.position.x > 2.4 || transform.position.x < -2.4)
			{
				MessageSys.isPlayBecareful = true;
			}

			// Inputs are turned into horizonspeed and currentSpeed here, in Update, and
			// FixedUpdate applies them in the next physics step.
			DirectionControl(swing);
			SpeedControl(speedStatus);
		}

        // Position caching and audio switching start only after the start signal; until then the
        // idle clip from Start keeps playing.
        if (!Config.isMotoStarted) return;
        currentPosition = transform.position;
        AudioControl();
    }

    void FixedUpdate()
    {
        if (!Config.isMotoStarted) return;  // 等待开赛信号
        if (speedDownStopSpeed > 0)
        {
            // Each step keeps (1 - 0.7*deltaTime) of the speed, so 10 becomes about 9.86 at a
            // deltaTime of 0.02, and the velocity points straight ahead.
            speedDownStopSpeed = Mathf.Lerp(speedDownStopSpeed, 0, Time.deltaTime * 0.7f);
            this.currentSpeed = speedDownStopSpeed;
            this.transform.rigidbody.velocity = new Vector3(0, 0, this.currentSpeed);

            // Turns the moto back toward its 180 degree heading while it slows.
            this.transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 180, 0), Time.deltaTime * 5);
        }		

        // 物理碰撞后每帧控制方向
        else if (!Config.isCrash)
        {
            // Lateral velocity grows with both steer and speed: horizonspeed 0.5 at speed 20 gives
            // rotationSpeed 0.35 and v3x 7, which is inside the ±8 clamp.
            rotationSpeed = horizonspeed * 0.7f;
            float v3x = rotationSpeed * currentSpeed;
            if (v3x > 8) { v3x = 8; }
            if (v3x < -8) { v3x = -8; }
            this.transform.rigidbody.velocity = new Vector3(v3x, 0, currentSpeed);
            // Yaw and roll both come from rotationSpeed squared times v3x times 1200, each clamped
            // to ±20 degrees; with the numbers above, 0.1225*7*1200 is about 1029, so both clamp
            // to 20.
            float ro = rotationSpeed * rotationSpeed * v3x * 1200;
            float ro2 = ro;
            float x = 20;
            float y = 20;
            if (ro > x) { ro = x; }
            if (ro < -x) { ro = -x; }
            if (ro2 > y) { ro2 = y; }
            if (ro2 < -y) { ro2 = -y; }
            // Adds the 180 degree base heading that the moto uses along the road.
            ro = ro + 180;
            // The turn rate scales with speed: at speed 20 the slerp factor is 5 times deltaTime.
            this.transform.rotation = Quaternion.Slerp(transform.rotation,
                                                       Quaternion.AngleAxis(ro, Vector3.up) * Quaternion.AngleAxis(ro2, Vector3.forward),
                                                       Time.deltaTime * currentSpeed / 4f);
        }
        else
        {
            // Crash slide: once speed has reached 0, nothing more is done.
            if (currentSpeed == 0) return;
            transform.rotation = Quaternion.Slerp(transform.rotation, new Quaternion(1, 1, 0, 0), Time.deltaTime);
            // The moto loses 2% of its speed per physics step and snaps to 0 below 5, which ends
            // the slide.
            currentSpeed -= currentSpeed / 50;
            if (currentSpeed < 5f) currentSpeed = 0;
            // Gravity is switched on for the crash, so the moto is no longer held at its riding
            // height.
            transform.rigidbody.useGravity = true;
            transform.rigidbody.velocity = new Vector3(0, 0, currentSpeed);
        }
    }

    public void SpeedDownStop()
    {
        // Uses the actual rigidbody z velocity; the slow stop begins only if that velocity is
        // positive and the moto has started.
        speedDownStopSpeed = GetCurrentSpeed();
    }

    #region Audio Methods

    /// <summary>
    /// 根据选择的摩托车设置摩托车声音
    /// </summary>
    void initAudio()
    {
        // Each clip is loaded only if it is still null, so calling this again keeps the clips
        // already loaded.
        if (start == null)
        {
            start = Resource.LoadResource(@"Sound/idling") as AudioClip;
        }
        if (slow == null)
        {
            slow = Resource.LoadResource(@"Sound/gameBg") as AudioClip;
        }
        if (speedup == null)
        {
            // The speed-up clip depends on the selected moto index; indices 3 to 5 share one clip,
            // and any other index leaves speedup null.
            switch (GameConfig.Motos.CurrentIndex)
            {
                case 0:
                    speedup = Resource.LoadResource(@"Sound/motoSpeedUp") as AudioClip;
                    break;
                case 1:
                    speedup = Resource.LoadResource(@"Sound/motoSpeedUp2") as AudioClip;
                    break;
                case 2:
                    speedup = Resource.LoadResource(@"Sound/motoSpeedUp3") as AudioClip;
                    break;
                case 3:
                    speedup = Resource.LoadResource(@"Sound/motoSpeedUp4") as AudioClip;
                    break;
                case 4:
                    speedup = Resource.LoadResource(@"Sound/motoSpeedUp4") as AudioClip;
                    break;
                case 5:
                    speedup = Resource.LoadResource(@"Sound/motoSpeedUp4") as AudioClip;
                    break;
            }
        }
        if (N2o == null)
        {
            N2o = Resource.LoadResource(@"Sound/N2o") as AudioClip;
        }
    }

    #endregion

    #region Move Control

    public void SetMotoParams(float swing, int direction, int speedStatus)
    {
        // Only stores the inputs; Update applies them in the next unpaused frame through
        // DirectionControl and SpeedControl.
        this.speedStatus = speedStatus;
        this.swing = swing;
        this.direction = direction;
    }

    public float GetSwing()
    {
        return swing;
    }


    /// <summary>
    /// 速度控制（最低速 0，加速 1，减速 2），并计算挡位
    /// </summary>
    /// <param name="speedStatus"></param>
    void SpeedControl(int speedStatus)
    {
        switch (speedStatus)
        {
            case 0:
                currentSpeed = minSpeed;
                break;
            case 1:
                if (currentSpeed != maxSpeed)
                {
                    // Acceleration is staged by thirds of the range. With min 10 and max 40,
                    // speeds up to 20 use increaseConst1 and up to 30 use increaseConst2. Above
                    // that, increaseConst3 applies, and the result is capped at maxSpeed.
                    if (currentSpeed - minSpeed <= (maxSpeed - minSpeed) / 3)
                    {
                        currentSpeed += acceleration * Time.deltaTime * increaseConst1;
                    }
                    else if (currentSpeed - minSpeed <= (maxSpeed - minSpeed) * 2 / 3)
                    {
                        currentSpeed += acceleration * Time.deltaTime * increaseConst2;
                    }
                    else
                    {
                        currentSpeed += acceleration * Time.deltaTime * increaseConst3;
                    }
                    if (currentSpeed > maxSpeed)
                    {
                        currentSpeed = maxSpeed;
                    }
                }
                break;
            case 2:
                // Braking has no effect while Nitrogen is listed in useItemTypeList.
                if (!Config.useItemTypeList.Contains(PropType.Nitrogen))
                {
                    if (currentSpeed != minSpeed)
                    {
                        // Decreases by deceleration times brakeConst per second and stops at
                        // minSpeed.
                        currentSpeed -= deceleration * Time.deltaTime * brakeConst;
                        if (currentSpeed < minSpeed)
                        {
                            currentSpeed = minSpeed;
                        }
                    }
                }
                break;
        }

        // Gear comes from the speed's place in the range. With min 10 and max 30: 10 is gear 1, 20
        // is gear 2, 25 is gear 3, 29 is gear 4 and 30 is gear 5.
        if (currentSpeed <= minSpeed)
        {
            gear = 1;
        }
        else if (currentSpeed > minSpeed && (currentSpeed - minSpeed) <= (maxSpeed - minSpeed) / 2)
        {
            gear = 2;
        }
        else if (currentSpeed > (maxSpeed - minSpeed) / 2 && (currentSpeed - minSpeed) <= (maxSpeed - minSpeed) * 3 / 4)
        {
            gear = 3;
        }
        else if (currentSpeed > (maxSpeed - minSpeed) * 3 / 4 && (currentSpeed - minSpeed) < (maxSpeed - minSpeed))
        {
            gear = 4;
        }
        else if (currentSpeed >= maxSpeed)
        {
            gear = 5;
        }
    }

    #endregion

    #region Info Methods

    void CalculateScore()
    {
        // Score is speed × deltaTime × gear × a per-moto factor, with 10% extra in gear 5. Moto 0
        // at speed 20 in gear 5 for 0.02 s adds 0.02*20*5*1.5*1.1 = 3.3.
        if (!Config.isCrash)
        {
            float addScore = 0;
            switch (GameConfig.Motos.CurrentIndex)
            {
                case 0:
                    if (gear == 5)
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 1.5f * 1.1f;
                    }
                    else
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 1.5f;
                    }
                    break;
                case 1:
                    if (gear == 5)
                    {
                        addScore += Time.deltaTime * currentSpeed * gear * 1.7f * 1.1f;
                    }
                    else
                    {
                        addScore += Time.deltaTime * currentSpeed * gear * 1.7f;
                    }
                    break;
                case 2:
                    if (gear == 5)
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 2.0f * 1.1f;
                    }
                    else
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 2.0f;
                    }
                    break;
                case 3:
                    // For indices 3 to 5, once distance passes 200 the gear-5 bonus no longer
                    // applies; index 5 also carries an extra 1.1 on every branch.
                    if (Config.currentPlayDistance > 200f)
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 2.2f * 1f;
                    }
                    else if (gear == 5)
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 2.2f * 1.1f;
                    }
                    else
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 2.2f;
                    }
                    break;
                case 4:
                    if (Config.currentPlayDistance > 200f)
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 2.2f * 1f;
                    }
                    else if (gear == 5)
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 2.2f * 1.1f;
                    }
                    else
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 2.2f;
                    }
                    break;
                case 5:
                    if (Config.currentPlayDistance > 200f)
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 2.2f * 1f * 1.1f;
                    }
                    else if (gear == 5)
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 2.2f * 1.1f * 1.1f;
                    }
                    else
                    {
                        addScore = Time.deltaTime * currentSpeed * gear * 2.2f * 1.1f;
                    }
                    break;
            }

            // Outside normal races, the score gains 5% per scene index and is also added to the
            // player's ranking entry; scene index 2 turns 3.3 into 3.63.
            if (Config.competitionType != RaceCategory.Normal)
            {
                addScore += addScore * 0.05f * GameConfig.Scenes.CurrentIndex;

                Config.currentPlayScore += addScore;
                RankingControl.Myself.Score += addScore;
            }
            else
            {
                Config.currentPlayScore += addScore;
            }
        }
    }

    #endregion

    #region Audio

    void AudioControl()
    {
        // With sound off, the source is stopped and all clip switching is skipped; below that, a
        // crash or game over stops it, pause pauses it, and main play resumes it if it is not
        // playing.
        if (!Config.isPlaySound)
        {
            if (base.audio.isPlaying)
            {
                base.audio.Stop();
            }
            return;
        }

        if (Config.isCrash || Config.CurrentMode == GameMode.GameOverMode)
        {
            if (base.audio.isPlaying)
            {
                base.audio.Stop();
            }
        }
        if (Config.CurrentMode == GameMode.PauseMode)
        {
            if (base.audio.isPlaying)
            {
                base.audio.Pause();
            }
        }
        if (Config.CurrentMode == GameMode.MainPlayMode)
        {
            if (!base.audio.isPlaying)
            {
                base.audio.Play();
            }
        }

        //声音控制 慢 1 2 1(N2o) 3 4 5
        if (!InputController.isAcceleration && !playSlow&&!InputController.isN2o&&!MessageSys.isPlayReady&&Config.isMotoStarted)
        {
            // Switches to the looping slow clip when neither acceleration nor boost input is set
            // and the ready message is over; playSlow keeps this from restarting every frame.
            base.audio.Stop();
            base.audio.clip = slow;
            base.audio.loop = true;
            base.audio.Play();
            playSlow = true;
            playN2o = false;
            playSpeedUp = false;
        }
        else if (InputController.isAcceleration && !playSpeedUp && gear > 1 && gear <= 5&&!InputController.isN2o&&!MessageSys.isPlayReady&&!MessageSys.isPlayGo)
        {
            // The speed-up clip needs acceleration input and a gear from 2 to 5, and waits until
            // both the ready and go messages are gone.
            base.audio.Stop();
            base.audio.clip = speedup;
            base.audio.loop = true;
            base.audio.Play();
            playSlow = false;
            playN2o = false;
            playSpeedUp = true;
        }
        else if (InputController.isN2o && !playN2o&&!MessageSys.isPlayReady&&!MessageSys.isPlayGo)
        {
            // The nitrogen clip takes over whenever the boost input is set, whatever the gear.
            base.audio.Stop();
            base.audio.clip = N2o;
            base.audio.loop = true;
            base.audio.Play();
            playSlow = false;
            playN2o = true;
            playSpeedUp = false;
        }
    }

    void playMotoStart()
    {
        //加载strat声音播放
        base.audio.Stop();
        base.audio.clip = start;
        base.audio.loop = true;
        base.audio.Play();
        // Leaves all three flags false, so the first AudioControl branch whose conditions hold
        // replaces the idle clip once play begins.
        playSlow = false;
        playN2o = false;
        playSpeedUp = false;
    }

    #endregion

    #region NitrogenSpeed Methodss

    public void SetNitrogenSpeed(float maxNitrogenSpeed)
    {
        // Raises both speed and cap to the boost value only when the moto is below it, saving the
        // old pair first; if the moto is already faster, nothing is saved and a later
        // SetDefaultSpeed restores the pair saved earlier.
        if (currentSpeed < maxNitrogenSpeed)
        {
            oricurSpeed = currentSpeed;
            orimaxSpeed = maxSpeed;

            currentSpeed = maxNitrogenSpeed;
            maxSpeed = maxNitrogenSpeed;
        }
    }
    public void SetDefaultSpeed()
    {
        // oricurSpeed is set only by SetNitrogenSpeed, so before any boost this restores a speed
        // of 0; orimaxSpeed is also seeded by ChangeMaxSpeedByMotorCategory.
        currentSpeed = oricurSpeed;
        maxSpeed = orimaxSpeed;
    }

    #endregion

    #region Get Methodss

    public float GetCurrentSpeed()
    {
        // Reads the rigidbody's z velocity rather than currentSpeed, so it reflects what physics
        // actually applied.
        return transform.rigidbody.velocity.z;
    }

    public int GetGear()
    {
        // gear is 0 until SpeedControl first runs; in that case this stores and returns 1.
        if (gear == 0)
        {
            gear = 1;
        }
        return gear;
    }

    public UnityEngine.Vector3 GetCurrentPosition()
    {
        // Returns the position cached in Update after the start signal, not the live transform.
        return currentPosition;
    }

    public float GetMinSpeed()
    {
        return minSpeed;
    }

    #endregion

    public void DisableTrigger(bool onOfoff)
    {
        // true turns the collider into a trigger, so contacts arrive at OnTriggerEnter/Exit
        // instead of OnCollisionEnter; the props set it, and OnTriggerExit from a car clears it.
        this.gameObject.collider.isTrigger = onOfoff;
    }

    #region Direction Control

    void DirectionControl(float steer)
    {
        // Builds horizonspeed from the steer input plus the sum of recent steer changes, then
        // smooths it toward the scaled steer.
        float steerVelocity = steer - laststeer;
        steerdelta = Mathf.Abs(steerVelocity);
        laststeer = steer;
        microoperationfactor += steerdelta;
        float steerAbs = Mathf.Abs(steer);
        float horizonspeedAbs = Mathf.Abs(horizonspeed);

        // Below 0.2, steer is scaled by 0.8 plus its size, so 0.1 becomes 0.09.
        if (steerAbs < 0.2)
        {
            steerdelta = 0;
            steer *= 0.8f + steerAbs;
        }
        // Above 0.7, steer is scaled by 0.3 plus its size, so 0.8 becomes 0.88, and the previous
        // lateral magnitude is dropped.
        if (steerAbs > 0.7)
        {
            horizonspeedAbs = 0;
            steerdelta = 0;
            steer *= 0.3f + steerAbs;
        }
        // The magnitude is the previous lateral magnitude plus |steer| times half the accumulated
        // changes; the next line gives it the sign of steer.
        horizonspeed = horizonspeedAbs + steerAbs * microoperationfactor / 2;         // 侧滑控制
        if (steer < 0) horizonspeed = -horizonspeed;
        // Moves 10*deltaTime of the way toward the scaled steer, which is 20% at a deltaTime of
        // 0.02.
        horizonspeed = Mathf.Lerp(horizonspeed, steer, Time.deltaTime * 10);
        // Shrinks the accumulated changes to 10*deltaTime of their value each frame, so only
        // recent steering counts.
        microoperationfactor = Mathf.Lerp(0, microoperationfactor, Time.deltaTime * 10);
    }

    #endregion

    #region Trigger

    void OnCollisionEnter(Collision col)
    {
        // Only in main play does hitting a car- or road-tagged object count as an accident; while
        // the collider is a trigger these contacts reach OnTriggerEnter, where only road tags
        // cause one.
        if (Config.CurrentMode != GameMode.MainPlayMode)
        {
            return;
        }
        if (col.gameObject.tag == GameObjectTagName.car.ToString() || col.gameObject.tag == GameObjectTagName.road.ToString())
        {
            GameControl.Accident();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag.Equals(GameObjectTagName.road.ToString()) 
            && Config.CurrentMode == GameMode.MainPlayMode)
        {
            GameControl.Accident();
        }
        // Dispatches on the touched object's name. Each pickup branch requires no crash, sets
        // BgSoundSys.audio_mode to 3 and starts a prop. The boss-bomb check after this chain runs
        // on its own.
        if (col.gameObject.name.Contains("baoshi") && !Config.isCrash)
        {
            col.gameObject.SetActive(false);
            BgSoundSys.audio_mode = 3;
            PlayerGameStatusSys.SetInt(GameDataKey.Emerald.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Emerald.ToString()) + 1);
        }
        else if (col.gameObject.name.Contains("danqi") && !Config.isCrash)
        {
            // If Nitrogen is already listed, isUseItemAndPublicByNitrogen is raised before the
            // entry is removed and the prop restarted.
            if (Config.useItemTypeList.Contains(PropType.Nitrogen))
            {
                Config.isUseItemAndPublicByNitrogen = true;
            }

            col.gameObject.SetActive(false);
            BgSoundSys.audio_mode = 3;

            Config.useItemTypeList.Remove(PropType.Nitrogen);
            Page17MainPage.StartProp(PropType.Nitrogen);
            ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Nitrogen, true, true);

            // The collider becomes a trigger during the boost, so cars give no physical contact;
            // OnTriggerExit restores it after leaving a car once no Nitrogen or Invincible entry
            // remains.
            ComponentFactory.Get<MotorAI>().DisableTrigger(true);
            InputController.isN2o = true;
        }
        else if (col.gameObject.name.Contains("dunpai") && !Config.isCrash)
        {
            if (Config.useItemTypeList.Contains(PropType.Invincible))
            {
                Config.isUseItemAndPublicByInvincible = true;
            }

            col.gameObject.SetActive(false);
            BgSoundSys.audio_mode = 3;

            Config.useItemTypeList.Remove(PropType.Invincible);
            Page17MainPage.StartProp(PropType.Invincible);
            ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Invincible, true, true);

            ComponentFactory.Get<MotorAI>().DisableTrigger(true);
        }
        else if (col.gameObject.name.Contains("xitieshi") && !Config.isCrash)
        {
            if (Config.useItemTypeList.Contains(PropType.Lodestone))
            {
                Config.isUseItemAndPublicByLodestone = true;
            }

            col.gameObject.SetActive(false);
            BgSoundSys.audio_mode = 3;

            // This pickup neither removes a list entry nor switches the collider to a trigger.
            Page17MainPage.StartProp(PropType.Lodestone);
            ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Lodestone, true, true);
        }
        else if (col.gameObject.name.Contains("baoxiang") && !Config.isCrash)
        {
            // Random.Range with ints returns 0 to 99: 0 to 39 spawns missiles, 40 to 69 gives
            // Nitrogen and 70 to 99 gives Invincible. Boss mode forces 0, so it always gives
            // missiles.
            var randam = UnityEngine.Random.Range(0, 100);
            if (GameConfig.Modes.CurrentType == ModeType.Boss)
            {
                randam = 0;
            }
            if (randam < 40)
            {
                UnityEngine.Object item_fractions_boom = Resources.Load("Props/PropsGIft/TianLei");

                GameObject newItem01 = null;
                GameObject newItem02 = null;
                GameObject newItem03 = null;
                GameObject newItem04 = null;
                GameObject newItem05 = null;
                GameObject newItem06 = null;

                Vector3 mainMotorposition = ComponentFactory.Get<MotorAI>().GetCurrentPosition();

                // Six slots, all 0.6 above the moto: three across at x -1, 0 and +1 at the moto's
                // z, and the same three 10 units behind.
                Vector3 position01 = new Vector3(mainMotorposition.x + 1.0f, mainMotorposition.y + 0.6f, mainMotorposition.z);
                Vector3 position02 = new Vector3(mainMotorposition.x, mainMotorposition.y + 0.6f, mainMotorposition.z);
                Vector3 position03 = new Vector3(mainMotorposition.x - 1.0f, mainMotorposition.y + 0.6f, mainMotorposition.z);

                Vector3 position04 = new Vector3(mainMotorposition.x + 1.0f, mainMotorposition.y + 0.6f, mainMotorposition.z - 10);
                Vector3 position05 = new Vector3(mainMotorposition.x, mainMotorposition.y + 0.6f, mainMotorposition.z - 10);
                Vector3 position06 = new Vector3(mainMotorposition.x - 1.0f, mainMotorposition.y + 0.6f, mainMotorposition.z - 10);

                // 默认1个导弹
                if (GameConfig.Motos.Current.MissileNum != 4)
                {
                    // MissileNum picks the slots: 1 gives center front, 2 adds center back, 3
                    // gives the front row, 4 the four side slots, 5 the front row plus the back
                    // sides, and 6 all six.
                    newItem02 = (GameObject)Instantiate(item_fractions_boom, position02, Quaternion.identity);
                }

                if (GameConfig.Motos.Current.MissileNum == 2 || GameConfig.Motos.Current.MissileNum == 6)
                {
                    newItem05 = (GameObject)Instantiate(item_fractions_boom, position05, Quaternion.identity);
                }

                if (GameConfig.Motos.Current.MissileNum > 2)
                {
                    newItem01 = (GameObject)Instantiate(item_fractions_boom, position01, Quaternion.identity);
                    newItem03 = (GameObject)Instantiate(item_fractions_boom, position03, Quaternion.identity);
                }

                if (GameConfig.Motos.Current.MissileNum > 3)
                {
                    newItem04 = (GameObject)Instantiate(item_fractions_boom, position04, Quaternion.identity);
                }

                if (GameConfig.Motos.Current.MissileNum >= 4)
                {
                    newItem06 = (GameObject)Instantiate(item_fractions_boom, position06, Quaternion.identity);
                }
            }
            else if (randam >= 40 && randam < 70) // 氮气
            {
                if (Config.useItemTypeList.Contains(PropType.Nitrogen))
                {
                    Config.isUseItemAndPublicByNitrogen = true;
                }

                BgSoundSys.audio_mode = 3;
                Config.useItemTypeList.Remove(PropType.Nitrogen);
                Page17MainPage.StartProp(PropType.Nitrogen);
                ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Nitrogen, true, true);

                ComponentFactory.Get<MotorAI>().DisableTrigger(true);
                InputController.isN2o = true;
            }
            else //  无敌
            {
                if (Config.useItemTypeList.Contains(PropType.Invincible))
                {
                    Config.isUseItemAndPublicByInvincible = true;
                }

                BgSoundSys.audio_mode = 3;
                Config.useItemTypeList.Remove(PropType.Invincible);
                Page17MainPage.StartProp(PropType.Invincible);
                ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Invincible, true, true);

                ComponentFactory.Get<MotorAI>().DisableTrigger(true);
            }

            // The chest is hidden whatever the roll was.
            col.gameObject.SetActive(false);
        }
        else if (col.gameObject.name.Contains("jiasudai") && !Config.isCrash)
        {
            if (Config.useItemTypeList.Contains(PropType.Nitrogen))
            {
                Config.isUseItemAndPublicByNitrogen = true;
            }
            BgSoundSys.audio_mode = 3;

            Config.useItemTypeList.Remove(PropType.Nitrogen);
            // This pickup passes an extra true to StartProp and GenerateItems, and the touched
            // object is left active.
            Page17MainPage.StartProp(PropType.Nitrogen, true);
            ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Nitrogen, true, true, true);

            ComponentFactory.Get<MotorAI>().DisableTrigger(true);
            InputController.isN2o = true;
        }

        // 触碰到boss的炸弹
		if (col.gameObject.tag.Equals(GameObjectTagName.BossBoom.ToString()) 
			&& !StaticObstacleGen.isInvincibleActive
			&& !InputController.isN2o 
			 && Config.CurrentMode == GameMode.MainPlayMode)
        {
            // A boss bomb counts only without invincibility or boost and only in main play. It
            // spawns an explosion 2 units ahead that is destroyed after 3 seconds, destroys the
            // bomb, then raises the accident.
            var position = ComponentFactory.Get<MotorAI>().GetCurrentPosition();
            Vector3 effectspawn = new Vector3(position.x, position.y, position.z + 2f);
            UnityEngine.Object exploEffect = Resources.Load("Props/Detonator", typeof(UnityEngine.Object));
            GameObject effect = Instantiate(exploEffect, effectspawn, Quaternion.identity) as GameObject;

            Destroy(col.gameObject);
            Destroy(effect, 3);
            // 更新状态为碰撞
            GameControl.Accident();
        }
    }

    void OnTriggerExit(Collider col)
    {
        // Leaving a car restores solid collisions only when neither Nitrogen nor Invincible
        // remains in useItemTypeList.
        if (col.gameObject.tag == GameObjectTagName.car.ToString())
        {
            if (!Config.useItemTypeList.Contains(PropType.Nitrogen)
                && !Config.useItemTypeList.Contains(PropType.Invincible))
            {
                ComponentFactory.Get<MotorAI>().DisableTrigger(false);
            }
        }
    }

    #endregion


    void AccelerationByMotorCategory(int motorCategory)
    {

        // Indices outside 0 to 5 throw, so Reset and ResetBySaveMe fail for them.
        switch (motorCategory){
            case 0 :
                increaseConst1 = 1.5f;
                increaseConst2 = 0.7f;
                increaseConst3 = 0.3f;
                brakeConst = 0.5f;
                break;

            case 1 :
                increaseConst1 = 1.8f;
                increaseConst2 = 0.9f;
                increaseConst3 = 0.4f;
                brakeConst = 1.0f;
                break;
                
            case 2 :
                increaseConst1 = 2.1f;
                increaseConst2 = 1.1f;
                increaseConst3 = 0.5f;
                brakeConst = 1.5f;
                break;

            case 3 :
                increaseConst1 = 3.0f;
                increaseConst2 = 1.3f;
                increaseConst3 = 0.8f;
                brakeConst = 2.5f;
                break;

            case 4 :
                increaseConst1 = 2.1f;
                increaseConst2 = 1.1f;
                increaseConst3 = 0.5f;
                brakeConst = 1.5f;
                break;

            case 5 :
                increaseConst1 = 2.4f;
                increaseConst2 = 1.3f;
                increaseConst3 = 0.6f;
                brakeConst = 1.5f;
                break;

            default :
                throw new Exception("Unknown motorCategory");
            
        }
        
    }

    void ChangeMaxSpeedByMotorCategory(int motorCategory)
    {
        if (motorCategory != (GameConfig.Motos.Count-1))
            {
                // Interpolates by upgrade level toward the next category, then divides by 3.6;
                // MinSpeed 36, next 54, MaxMotoLevel 6 and Level 3 give (36 + 18/6*3)/3.6 = 12.5.
                minSpeed = (GameConfig.Motos[motorCategory].MinSpeed + (GameConfig.Motos[motorCategory+1].MinSpeed - GameConfig.Motos[motorCategory].MinSpeed)/Config.MaxMotoLevel * GameConfig.Motos[motorCategory].Level) / 3.6f;
                maxSpeed = (GameConfig.Motos[motorCategory].MaxSpeed + (GameConfig.Motos[motorCategory+1].MaxSpeed - GameConfig.Motos[motorCategory].MaxSpeed)/Config.MaxMotoLevel * GameConfig.Motos[motorCategory].Level)/ 3.6f;
            }
            else
            {
                // The last category has no next entry, so each level adds 2 before the same 3.6
                // division.
                minSpeed = (GameConfig.Motos[motorCategory].MinSpeed + 2*GameConfig.Motos[motorCategory].Level) / 3.6f;
                maxSpeed = (GameConfig.Motos[motorCategory].MaxSpeed + 2*GameConfig.Motos[motorCategory].Level) / 3.6f;
            }

        // Seeds orimaxSpeed so SetDefaultSpeed has a cap to restore, and derives the boost cap
        // from the new maximum times nitorgenSpeedRatio.
        orimaxSpeed = maxSpeed;
        Config.nitrogenMaxSpeed = maxSpeed * Config.nitorgenSpeedRatio;
        
    }
}
