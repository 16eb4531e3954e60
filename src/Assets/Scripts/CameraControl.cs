/*
 * Positions a Unity camera that follows the motorbike fetched from ComponentFactory, choosing
 * between a high tilted view and a low level view and animating hole entry and exit, a crash shake
 * and a drift after death. SetCameraStatus records a status, its start time and the current
 * position, and LateUpdate reads these each frame to pick a behaviour. InitCameraModel sets the
 * view mode and resets the status to 0. A static boss zoom sequence, armed by ZoomInBoss,
 * overrides all of this: it freezes game time, moves to the boss using unscaled time, then pulls
 * back to the bike and restores time and audio. Boss mode forces the low level view in both init
 * methods.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
    private Transform target;
    private float cameraHeightIntoHole = 1.6f; 
    private float cameraHeight;
    private Quaternion outHoleRotation = Quaternion.Euler(new Vector3(46f, 0, 0));
    private Quaternion inHoleRotation = Quaternion.Euler(new Vector3(10f, 0, 0)); 
    private int cameraStatus;
    private float changeStartTime;
    private Vector3 crashPosition;
    private float crashSpeed;
    private float currentSpeed;
	
	void Awake(){
        // Registers with ComponentFactory so other code can fetch this instance; myTransform is
        // static, so each Awake overwrites it.
        ComponentFactory.Register(this);
        myTransform = transform;
	}

    void OnEnable() {
        // Reset runs on every enable, so re-enabling the camera cancels any boss zoom and
        // reapplies the configured view.
        Reset();
    }
	
	public void Reset(){
		
		// -1 means idle. LateUpdate runs the zoom steps only for values above 0, and 0 is the
		// armed state handled at the end of LateUpdate.
		zoomInStatus=-1;
		 
        InitCameraModel(Config.isCameraHorizontal);
    }
		
	
    /// <summary>
    /// 1 is the high tilted view and 2 the low level view. LateUpdate's hole cases branch on this,
    /// while its default case branches on IsCameraHorizontal.
    /// </summary>
    private int viewModel = 1;
    public float cameraMotoDistance1 = 3.5f;
    public float cameraMotoDistance2 = 4.5f;
    
    /// <summary>
    /// Places the camera at x 0 and keeps its current z, so LateUpdate pulls it to the bike from
    /// there. For example, view 1 puts it at height 7 tilted 46 degrees, and view 2 at height 1.6
    /// tilted 10 degrees. Setting status 0 at the end selects the default follow case.
    /// </summary>
    public void InitCameraModel(bool isCameraHorizontal)
    {
        if (GameConfig.Modes.CurrentType == ModeType.Boss)
        {
            isCameraHorizontal = true;
        }
        IsCameraHorizontal = isCameraHorizontal;
        if (isCameraHorizontal)
            viewModel = 2;
        else
            viewModel = 1;
        switch (viewModel)
        {
            case 1:
                cameraMotoDistance1 = 3.5f;
                camera.fieldOfView = 77;
                camera.farClipPlane = 200;
                cameraHeight = 7f;
                cameraHeightIntoHole = 1.6f;
                transform.rotation = Quaternion.Euler(new Vector3(46f, 0, 0));
                transform.position = new Vector3(0f, cameraHeight, camera.transform.position.z);
                break;
            case 2:		
                // In the level view the normal height equals the into-hole height, so hole
                // transitions cause no vertical movement.
                cameraHeight=1.6f;
                cameraMotoDistance2 = 3f;
                camera.fieldOfView = 77;
                camera.farClipPlane = 500f;
                transform.rotation = Quaternion.Euler(new Vector3(10f, 0, 0));
                transform.position = new Vector3(0f, cameraHeight, camera.transform.position.z);
                break;
        }
        this.cameraStatus = 0;
    }

    /// <summary>
    /// Restores the view after a revive from Config.prevCamera but leaves field of view and clip
    /// plane as they were. SetCameraStatus runs first, so crashPosition and the start time come
    /// from before the moves below. In the level view only the rotation changes. In the tilted
    /// view, prevCamera 2 sets the high pose, 1 sets the low pose, and any other value keeps the
    /// height; x and z go to 0.
    /// </summary>
    public void InitCameraModelBySaveMe(bool isCameraHorizontal)
    {
        if (GameConfig.Modes.CurrentType == ModeType.Boss)
        {
            isCameraHorizontal = true;
        }

        SetCameraStatus(Config.prevCamera);
        if (isCameraHorizontal)
        {
            viewModel = 2;
            transform.rotation = Quaternion.Euler(new Vector3(10f, 0, 0));
        }
        else
        {
            if (Config.prevCamera == 2)
            {
                transform.position = new Vector3(0f, cameraHeight, 0);
                transform.rotation = Quaternion.Euler(new Vector3(46f, 0, 0));
            }
            else if (Config.prevCamera == 1)
            {
                transform.position = new Vector3(0f, cameraHeightIntoHole, 0);
                transform.rotation = Quaternion.Euler(new Vector3(10f, 0, 0));
            }
            else
                transform.position = new Vector3(0f, transform.position.y, 0);
            viewModel = 1;
        }
    }

    /// <summary>
    /// LateUpdate treats 1 as into hole, 2 as out of hole, 3 as crash, 4 as death, and anything
    /// else as plain follow. A hole change flips IsCameraHorizontal only outside boss mode, and
    /// only when the configured view is tilted. The default follow case and the boss zoom both read
    /// that flag.
    /// </summary>
    public void SetCameraStatus(int camera_status)
    {
        if (GameConfig.Modes.CurrentType != ModeType.Boss && !Config.isCameraHorizontal)
        {
            if (camera_status == 1)
            {
                IsCameraHorizontal = true;
            }
            else if (camera_status == 2)
            {
                IsCameraHorizontal = false;
            }
        }
        if (camera_status == 4)
        {
            // currentSpeed is the value LateUpdate case 4 counts down. crashSpeed stays fixed and
            // sets the rate of decay.
            currentSpeed = crashSpeed = GameConfig.Motos.Current.MinSpeed / 3.578f;
        }
        this.cameraStatus = camera_status;
        // LateUpdate measures its transition parameter from this moment in scaled time.
        this.changeStartTime = Time.time;
        // The crash shake is applied around this fixed point each frame, so offsets do not
        // accumulate.
        crashPosition = transform.position;
    }

    public int GetCameraStatus()
    {
        return this.cameraStatus;
    }

    /// <summary>
    /// Static, so ZoomInBoss can be called without a reference and the zoom state is shared by all
    /// instances.
    /// </summary>
    private static Transform myTransform;
    public static bool IsCameraHorizontal = false;
    private static Vector3 currentPosition;
    private static Vector3 bossCameraPosition;
    static float startTime;
    static float zoomOutStartTime;
    static int zoomInStatus=-1;

    /// <summary>
    /// Only arms the sequence. At the end of the next LateUpdate, game time and audio pause and the
    /// status moves to 1, with a one-second unscaled wait before the move.
    /// </summary>
    public static void ZoomInBoss()
    {
        zoomInStatus = 0;
    }

    void LateUpdate()
    {
        // While the zoom runs, normal following is skipped. Unscaled time is used because
        // timeScale is 0.
        if (zoomInStatus > 0)
        {
            switch (zoomInStatus)
            {
                case 1:
                    if (Time.unscaledTime > startTime)
                    {
                        zoomInStatus++;
                        Vector3 bossPosition = ComponentFactory.Get<Boss>().GetBossPosition();
                        if (IsCameraHorizontal)
                        {
                            // The stop point is 6 units before the boss in the level view, and 5
                            // units before it and 2 below normal height in the tilted view.
                            bossCameraPosition = new Vector3(transform.position.x, transform.position.y, bossPosition.z - 6);
                        }
                        else
                        {
                            bossCameraPosition = new Vector3(transform.position.x, cameraHeight - 2, bossPosition.z - 5);
                        }
                    }
                    break;
                case 2:
                    // Lerps toward a point 0.5 past the stop point, so the z check below is
                    // actually crossed. A lerp aimed at the stop point itself would only approach
                    // it.
                    transform.position = Vector3.Lerp(transform.position, bossCameraPosition + Vector3.forward * 0.5f, Time.unscaledDeltaTime);
                    if (transform.position.z >= bossCameraPosition.z)
                    {
                        zoomInStatus++;
                        // Holds at the boss for half a second before pulling back.
                        zoomOutStartTime = Time.unscaledTime + 0.5f;
                    }
                    break;
                case 3:
                    if (Time.unscaledTime > zoomOutStartTime)
                    {
                        zoomInStatus++;
                        // The pull-back interpolates this copy and writes it to the transform,
                        // starting from where the approach ended.
                        currentPosition = transform.position;
                    }
                    break;
                case 4:
                    
                    target = ComponentFactory.Get<MotorAI>().transform;
                    Vector3 zoomOutPosition;
                    if (IsCameraHorizontal)
                    {
                        zoomOutPosition = new Vector3(target.position.x, cameraHeight, target.position.z - cameraMotoDistance2);
                    }
                    else
                    {
                        zoomOutPosition = new Vector3(transform.position.x, cameraHeight, target.position.z - cameraMotoDistance1);
                    }
                    // Aims 0.5 behind the follow spot so the overshoot ends the loop, as in the
                    // approach.
                    currentPosition = Vector3.Lerp(currentPosition, zoomOutPosition + Vector3.back * 0.5f, Time.unscaledDeltaTime);
                    if (currentPosition.z <= zoomOutPosition.z)
                    {
                        // Snaps to the exact follow spot, clears the sequence, and restores time,
                        // audio and the boss UI.
                        transform.position = zoomOutPosition;
                        zoomInStatus = -1;
                        Time.timeScale = 1f;
                        AudioListener.pause = false;
						ComponentFactory.Get<Page17MainPage>().EnableBossWarnning(false);
						ComponentFactory.Get<Page17MainPage>().EnableBossHP(true);
                    }
                    else
                    {
                        transform.position = currentPosition;
                    }
                    break;
            }
        }
        else
        {
            target = ComponentFactory.Get<MotorAI>().transform;

            // t is 0 at the status change and 1 after 0.8 seconds. It is not clamped here, but
            // Mathf.Lerp and Quaternion.Lerp clamp it. For example, 0.4 seconds gives t 0.5, so in
            // case 1 the height uses 0.4 of its range and the rotation half of its range.
            float t = (Time.time - changeStartTime) / 0.8f;
            Vector3 vecShake;
            float tempSpeed;
            switch (cameraStatus)
            {
                // into hole
                case 1:
                    if (viewModel == 1)
                    {
                        // After a revive into a hole, InitCameraModelBySaveMe already set the low
                        // pose, so only z tracks the bike.
                        if (Config.prevCamera == 1 && Config.isSaveMe)
                        {
                            transform.position = new Vector3(transform.position.x, transform.position.y, target.position.z - cameraMotoDistance1);
                        }
                        else
                        {
                            transform.position = new Vector3(transform.position.x, Mathf.Lerp(cameraHeight, cameraHeightIntoHole, t * 0.8f), transform.position.z);
                            transform.rotation = Quaternion.Lerp(outHoleRotation, inHoleRotation, t);
                            transform.position = new Vector3(transform.position.x, transform.position.y, target.position.z - cameraMotoDistance1);
                        }
                    }
                    else
                    {
                        transform.position = new Vector3(target.position.x, cameraHeight, target.position.z - cameraMotoDistance2);
                    }
                    break;
                // out hole
                case 2:
                    if (viewModel == 1)
                    {
                        // Once the camera is back at cameraHeight, the else branch below holds it
                        // there.
                        if (transform.position.y < cameraHeight)
                        {
                            if (Config.prevCamera == 2 && Config.isSaveMe)
                            {
                                transform.position = new Vector3(target.position.x, cameraHeight, target.position.z - cameraMotoDistance2);
                            }
                            else
                            {
                                transform.position = new Vector3(transform.position.x, Mathf.Lerp(cameraHeightIntoHole, cameraHeight, t), transform.position.z);
                                transform.rotation = Quaternion.Lerp(inHoleRotation, outHoleRotation, t);
                                transform.position = new Vector3(transform.position.x, transform.position.y, target.position.z - cameraMotoDistance1);
                            }
                        }
                        else
                        {
                            transform.position = new Vector3(transform.position.x, cameraHeight, target.position.z - cameraMotoDistance1);
                        }
                    }
                    else
                    {
                        transform.position = new Vector3(target.position.x, cameraHeight, target.position.z - cameraMotoDistance2);
                    }
                    break;
                // Crash
                case 3:
                    //Holding
                    vecShake = new Vector3(Random.Range(0f, 1f) * 0.8f - (Time.time - changeStartTime), Random.Range(0f, 1f) * 0.8f - (Time.time - changeStartTime), Random.Range(0f, 1f) * 0.8f - (Time.time - changeStartTime));

                    transform.position = crashPosition;
                    transform.position += vecShake;

                    break;
                // death
                case 4:
                    if (currentSpeed > 0)
                    {
                        // Speed falls by crashSpeed/2 per second, so the camera coasts about two
                        // seconds and travels about crashSpeed units in total.
                        tempSpeed = crashSpeed * Time.deltaTime/2;
                        currentSpeed -= tempSpeed;
                        if (currentSpeed > 0)
                        {
                            transform.position += Vector3.forward * currentSpeed * Time.deltaTime;
                        }
                    }
                    //lost power
                    break;
                // Keeps a fixed distance behind the bike. The level view also follows x, while the
                // tilted view keeps its own x.
                default:
                    if (IsCameraHorizontal)
                    {
                        transform.position = new Vector3(target.position.x, cameraHeight, target.position.z - cameraMotoDistance2);
                    }
                    else
                    {
                        transform.position = new Vector3(transform.position.x, cameraHeight, target.position.z - cameraMotoDistance1);
                    }
                    break;
            }		
        }
        // Checked after the switch, so the arming frame still draws normal following and the zoom
        // starts on the next frame.
        if (zoomInStatus==0)
        {
            Time.timeScale = 0;
            AudioListener.pause = true;
            startTime = Time.unscaledTime+1;
            zoomInStatus++;
            
        }
    }
}
