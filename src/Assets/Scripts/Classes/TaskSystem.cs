/*
 * Spawns a run's traffic, coins, props and boss-mode content each frame, and judges when the run
 * ends. While Config.CurrentMode is MainPlayMode, Update first refreshes the traffic wave size,
 * then chooses spawners by mode type, and finally checks win and lose conditions for normal races.
 * StartTask, or StartTaskBySaveMe after a revive, must run before play so timers, cached obstacles
 * and the boss start from a known state. The spawners share the lastPosition and generationCount
 * pair and the carStandardPostionX lane table, and most placements are an offset ahead of
 * MotorAI's current z. Collaborators are fetched through ComponentFactory, where this component
 * registers itself in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskSystem : MonoBehaviour {
  /// <summary>
  /// Static gate for GoldRoadCreateGold: it is cleared once a gold-road layout is requested and
  /// nothing in this class sets it back to true.
  /// </summary>
  public static bool isCreate = true;
  /// <summary>
  /// Cars still to spawn in the current wave: CurveDiffculty refills it, BasicTask spends one per
  /// spawn, and Reset and gold-road mode set it to zero.
  /// </summary>
  private int generationCount = 0;
  /// <summary>
  /// Most recently spawned traffic car; the next car's z is measured from it, and null means place
  /// relative to the motorbike only.
  /// </summary>
  private GameObject lastPosition;
  private float curveTime = 0;
  /// <summary>
  /// Time.time of the last small-coin placement, restarted by Reset, StartTask and
  /// StartTaskBySaveMe.
  /// </summary>
  private float goldTime = 0;
  private float biggoldTime = 0;
  /// <summary>
  /// Unlike the other timers this holds accumulated play time, not Time.time, and it is saved under
  /// GiveEmeraldTime.
  /// </summary>
  private float emeraldTime = 0;
  private float propsTime = 0;
  private GameObject bigGold;
  /// <summary>
  /// Lane x positions: lanes are numbered 1 to 3 elsewhere, so lane n uses index n-1, giving x =
  /// -2, 0 and 2.
  /// </summary>
  private float[] carStandardPostionX = new float[3] { -2, 0, 2 };
  /// <summary>
  /// Indexed by (int)ResourceName - 1, because ResourceName starts at 1; ClosedCar maps to index 0,
  /// with length 2 and gap 8.
  /// </summary>
  private float[] carLength = new float[6] { 2, 3, 7, 5, 5, 5 };
  private float[] distance = new float[6] { 8, 12, 18, 12, 12, 12 };  //交通工具之间的距离
  private int carDistanceForMoto = 60;                                  //交通工具与摩托之间的距离
  /// <summary>
  /// BasicTask also uses twice this value, 80, as the farthest a car may be ahead of the bike
  /// before the next one spawns.
  /// </summary>
  private int generationDistance = 40;  //表示交通工具与交通工具之间的距离
  /// <summary>
  /// One reusable object per prop slot: GenerateProps fills slots 0, 1, 2, 5 and 6 from its roll,
  /// and slot 4 for the emerald.
  /// </summary>
  private GameObject[] propsInstance = new GameObject[7];
  /// <summary>
  /// Throttles GoldRoadCreateGold to one check per 0.1 seconds.
  /// </summary>
  private float goldTime2 = 0;

  //=====BOSS模式=======
  private GameObject bossObj;
  /// <summary>
  /// Zero means the chest clock has not started; the first GeneratePropsInBoss call stamps it.
  /// </summary>
  private float chestCreatedTime = 0;
  GameObject chestObj;
  //====================

  private void Awake() {
    // Registers with the same ComponentFactory lookup this class uses to reach MotorAI,
    // StaticObstacleGen and the other components.
    ComponentFactory.Register(this);
  }

  private void Update() {
    if ( Config.CurrentMode == GameMode.MainPlayMode ) {
      // Runs before the spawners so BasicTask sees this frame's wave count; on a gold road it also
      // forces the count to zero.
      CurveDiffculty();
      switch ( GameConfig.Modes.CurrentType ) {
        // Gold mode spawns traffic and lays gold-road coins while isEnterGoldRoad is set,
        // otherwise it falls back to timed coins.
        case ModeType.Gold: {
            BasicTask();
            if ( Config.isEnterGoldRoad == true ) {
              GoldRoadCreateGold(Config.startPosForGoldRoad, Config.endPosForGoldRoad);
            } else {
              TimeCreateGold();
            }
          }
          break;
        // Boss mode spawns no traffic and gets a timed chest instead of the usual props.
        case ModeType.Boss:
          TimeCreateGold();
          GeneratePropsInBoss();
          break;
        default:
          BasicTask();
          TimeCreateGold();
          // PerfectOverCar gets traffic and coins but no props or emeralds.
          if ( GameConfig.Modes.CurrentType != ModeType.PerfectOverCar ) {
            GenerateProps();
          }
          break;
      }
      // Only normal races are judged here, and not while play is paused.
      if ( Config.isPlayPaused == false && Config.competitionType == RaceCategory.Normal ) {
        determineGameover();
      }
    }
  }

  /// <summary>
  /// 判断游戏失败或成功
  /// </summary>
  private void determineGameover() {
    // Timed modes: passing TimeLimit loses with GameOver(-1). Otherwise the cup is the first Rank
    // index whose time is at least the current time; e.g. Rank {60, 90, 120} at 75 s gives cup 1,
    // and at 130 s the cup is left unchanged.
    if ( GameConfig.Modes.Current.TimeLimit > 0 ) {
      if ( Config.currentPlayTime > GameConfig.Modes.Current.TimeLimit ) {
        GameControl.GameOver(-1);
      } else {
        for ( int i = 0; i < GameConfig.Modes.Current.Rank.Length; i++ ) {
          if ( Config.currentPlayTime <= GameConfig.Modes.Current.Rank[i] ) {
            Config.currentCupType = i;
            break;
          }
        }
        // Reaching FinishCondation for the mode ends the run with GameOver(1); Boss mode instead
        // wins when the boss HP reaches zero or below.
        switch ( GameConfig.Modes.CurrentType ) {
          case ModeType.Distance:
            if ( Config.currentPlayDistance >= GameConfig.Modes.Current.FinishCondation ) {
              GameControl.GameOver(1);
            }
            break;
          case ModeType.OverCar:
            if ( Config.currentPlayOverCar >= GameConfig.Modes.Current.FinishCondation ) {
              GameControl.GameOver(1);
            }
            break;
          case ModeType.PerfectOverCar:
            if ( Config.currentProfectOverCar >= GameConfig.Modes.Current.FinishCondation ) {
              GameControl.GameOver(1);
            }
            break;
          case ModeType.Score:
            if ( Config.currentPlayScore >= GameConfig.Modes.Current.FinishCondation ) {
              GameControl.GameOver(1);
            }
            break;
          case ModeType.Gold:
            if ( Config.GoldByPlaying >= GameConfig.Modes.Current.FinishCondation ) {
              GameControl.GameOver(1);
            }
            break;
          case ModeType.Boss:
            if ( Config.currentBossHP <= 0 ) {
              GameControl.GameOver(1);
            }
            break;
        }
      }
    } else {
      // Untimed modes compare a progress value with Rank in order, and the first threshold met
      // sets the cup. Only meeting Rank[0] ends the run: with Rank {1000, 600, 300}, a value of
      // 700 sets cup 1 and play continues, while 1000 sets cup 0 and calls GameOver(1). Mode types
      // not listed leave the value at 0.
      int currentValue = 0;
      switch ( GameConfig.Modes.CurrentType ) {
        case ModeType.Distance:
          currentValue = (int)Config.currentPlayDistance;
          break;
        case ModeType.OverCar:
          currentValue = Config.currentPlayOverCar;
          break;
        case ModeType.PerfectOverCar:
          currentValue = Config.currentProfectOverCar;
          break;
        case ModeType.Score:
          currentValue = (int)Config.currentPlayScore;
          break;
        case ModeType.Gold:
          currentValue = Config.GoldByPlaying;
          break;
        case ModeType.Boss:
          currentValue = (int)Config.currentBossHP;
          break;
      }
      for ( int i = 0; i < GameConfig.Modes.Current.Rank.Length; i++ ) {
        if ( currentValue >= GameConfig.Modes.Current.Rank[i] ) {
          Config.currentCupType = i;
          if ( i == 0 ) {
            GameControl.GameOver(1);
          }
          break;
        }
      }
    }
  }

  #region 游戏开始初始化

  /// <summary>
  /// Clears per-run spawn state, blocks touch input for 3 seconds, reloads the emerald clock from
  /// saved play time, drops cache entries whose object is gone, reactivates cached obstacle cars
  /// and destroys any boss.
  /// </summary>
  public void Reset() {
    lastPosition = null;
    generationCount = 0;
    Config.isCrash = false;
    Config.currentSavemeCount = 0;
    Config.isUseItem = false;
    Config.isEnterGoldRoad = false;
    InputController.stopTouchTime = Time.time + 3;
    GameInfo.isFirst = true;
    InputController.isN2o = false;
    goldTime = Time.time;
    biggoldTime = Time.time;
    emeraldTime = PlayerGameStatusSys.GetFloat(GameDataKey.GiveEmeraldTime.ToString(), 0);
    // Keys are gathered first and removed after the loop, so the cache is not modified while it is
    // being enumerated.
    List<int> idList = new List<int>();
    foreach ( KeyValuePair<int, GameObjectConfig> keyValue in GlobalCacheSys.gameObjectCache ) {
      // Unity's overloaded == also reports a destroyed object as null, so entries whose object was
      // destroyed are removed too.
      if ( keyValue.Value.obj == null ) {
        idList.Add(keyValue.Key);
      } else {
        if ( keyValue.Value.cacheType == GlobalCacheType.ObstacleCar ) {
          keyValue.Value.obj.SetActive(true);
        }
      }
    }
    foreach ( int index in idList ) {
      GlobalCacheSys.gameObjectCache.Remove(index);
    }
    if ( bossObj != null ) {
      Destroy(bossObj);
      bossObj = null;
    }
  }

  /// <summary>
  /// 开始游戏
  /// </summary>
  public void StartTask() {
    // Reset runs first; the gold-road start below reads MotorAI's position only after GenerateMoto
    // and InitRoads have run.
    Reset();
    ComponentFactory.Get<CameraControl>().Reset();
    ComponentFactory.Get<MotorGen>().GenerateMoto();
    ComponentFactory.Get<RoadHandler>().InitRoads(GameConfig.Scenes.CurrentIndex);
    Config.isSaveMe = false;
    Config.CurrentMode = GameMode.MainPlayMode;
    MessageSys.isPlayTurn = false;
    MessageSys.isPlayTap = false;
    MessageSys.isPlayGo = false;
    MessageSys.isPlayBecareful = false;
    MessageSys.isPlayReady = true;
    MessageSys.isReset = false;
    Config.isEnterGoldRoad = false;
    if ( GameConfig.Modes.CurrentType == ModeType.Gold ) {
      Config.isEnterGoldRoad = true;
      // Zeroes StaticObstacleGen's stored positions; GoldRoadCreateGold treats a zero last
      // gold-road position as a reason to lay coins.
      StaticObstacleGen.position1 = Vector3.zero;
      StaticObstacleGen.position2 = Vector3.zero;
      Config.startPosForGoldRoad = ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + 50;
    } else if ( GameConfig.Modes.CurrentType == ModeType.Boss ) {
      // The boss object must exist before Boss.SetBossData is called.
      BossCreated();
      ComponentFactory.Get<Boss>().SetBossData();
    }
    goldTime = Time.time;
    // Coins left from a previous run are destroyed, while props are only hidden so their instances
    // are reused.
    GameObject[] golds = GameObject.FindGameObjectsWithTag(GameObjectTagName.gold.ToString());
    for ( int i = 0; i < golds.Length; i++ ) {
      Destroy(golds[i]);
    }
    foreach ( GameObject obj in propsInstance ) {
      if ( obj != null && obj.activeSelf ) {
        obj.SetActive(false);
      }
    }
  }

  /// <summary>
  /// 续命开始游戏
  /// </summary>
  public void StartTaskBySaveMe() {
    // A revive continues the current run without calling Reset, so traffic, distance and the
    // emerald clock carry over. It stops nitrogen and invincibility effects, empties the used-item
    // list, regenerates the bike through the save-me path, restarts both coin timers and disables
    // Lodestone on every tagged coin that has one.
    InputController.isN2o = false;
    ComponentFactory.Get<StaticObstacleGen>().SetDefaultParticle();
    ComponentFactory.Get<StaticObstacleGen>().StopInvincible();
    Config.useItemTypeList.Clear();
    Config.isCrash = false;
    Config.isSaveMe = true;
    ComponentFactory.Get<CameraControl>().Reset();
    ComponentFactory.Get<MotorGen>().GenerateMotorBySaveMe();
    ComponentFactory.Get<CameraControl>().InitCameraModelBySaveMe(Config.isCameraHorizontal);
    Config.CurrentMode = GameMode.MainPlayMode;
    goldTime = Time.time;
    biggoldTime = Time.time;
    foreach ( GameObject gold in GameObject.FindGameObjectsWithTag(GameObjectTagName.gold.ToString()) ) {
      if ( gold != null && gold.GetComponent<Lodestone>() != null ) {
        gold.GetComponent<Lodestone>().enabled = false;
      }
    }
    if ( GameConfig.Modes.CurrentType == ModeType.Boss ) {
      ComponentFactory.Get<Boss>().ResetBossData();
    }
  }

  #endregion

  #region 基本任务
  /// <summary>
  /// 基本任务生成器
  /// </summary>
  private void BasicTask() {
    // Spawns at most one car per frame, and only while the last car is no more than 80 units ahead
    // of the bike; the count drops only when a car is actually produced.
    if ( generationCount > 0 ) {
      if ( lastPosition != null ) {
        if ( lastPosition.transform.position.z - ComponentFactory.Get<MotorAI>().GetCurrentPosition().z > generationDistance * 2 ) {
          return;
        }
      }
      ResourceName carCategory = GetCarCategory();
      int roadway = GetRoadway();
      Vector3 positionVector3 = GetCarPosition(carCategory, roadway);
      Quaternion rotation = GetCarRotation(carCategory);
      int turndistance = GetTurnDistance();
      float carSpeed = GetObstacleSpeed();
      bool isTurn = GetCarBehavior();
      int turnDirection = GetTurnLeftOrRight(isTurn, roadway);
      lastPosition = ComponentFactory.Get<MovableObstacleGen>().ProduceObstacles(carCategory, carSpeed, isTurn, turnDirection, roadway, positionVector3, rotation, turndistance);
      generationCount--;
    }
  }

  /// <summary>
  /// Random.Range with ints excludes the maximum, so the roll is 1 to 10 for mode indexes below 3
  /// and 1 to 13 otherwise. Rolls 1-6 give ClosedCar, 7-9 PickupCar, 10 FreightCar, 11
  /// FireTruckCar, 12 PikaCar and 13 SchoolBus, so early modes only see the first three, at 60, 30
  /// and 10 percent.
  /// </summary>
  private ResourceName GetCarCategory() {
    int max = 0;
    if ( GameConfig.Modes.CurrentIndex < 3 ) {
      max = 11;
    } else {
      max = 14;
    }
    int carTpye = UnityEngine.Random.Range(1, max);
    if ( carTpye <= 6 ) {
      return ResourceName.ClosedCar;
    } else if ( carTpye >= 7 && carTpye <= 9 ) {
      return ResourceName.PickupCar;
    } else if ( carTpye >= 10 && carTpye < 11 ) {
      return ResourceName.FreightCar;
    } else if ( carTpye >= 11 && carTpye < 12 ) {
      return ResourceName.FireTruckCar;
    } else if ( carTpye >= 12 && carTpye < 13 ) {
      return ResourceName.PikaCar;
    } else if ( carTpye >= 13 ) {
      return ResourceName.SchoolBus;
    }
    return ResourceName.ClosedCar;
  }
  /// <summary>
  /// 获取位置
  /// </summary>
  /// <param name="carType">Car type.</param>
  /// <param name="roadway">Roadway.</param>
  private Vector3 GetCarPosition(ResourceName carType, int roadway) {
    // The offset is gap plus length for the car type, e.g. FreightCar is 18 + 7 = 25. With no last
    // car the new one goes 60 + offset ahead of the bike. If the last car is less than 35 ahead of
    // the bike, the new one goes 40 + offset ahead of the bike; otherwise it goes offset beyond
    // the last car. Example: bike at 100, last car at 130, gives 30 < 35 and z = 165.
    float other = distance[(int)carType - 1] + carLength[(int)carType - 1];
    if ( lastPosition == null ) {
      return new Vector3(carStandardPostionX[roadway - 1], 0,
	       ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + carDistanceForMoto + other);
    } else { 
      if ( lastPosition.transform.position.z - ComponentFactory.Get<MotorAI>().GetCurrentPosition().z < generationDistance - 5) {
      return new Vector3(carStandardPostionX[roadway - 1], 0,
                  ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + other  + generationDistance);
      } else {
	return new Vector3(carStandardPostionX[roadway - 1], 0, lastPosition.transform.position.z + other);
      }
    }
  }
  /// <summary>
  /// 获取旋转
  /// </summary>
  /// <returns>The car rotation.</returns>
  /// <param name="carType">Car type.</param>
  private Quaternion GetCarRotation(ResourceName carType) {
    // Every car gets the same 180 degree yaw, whatever its type.
    return Quaternion.Euler(new Vector3(0, 180, 0));
  }
  /// <summary>
  /// 转向距离
  /// </summary>
  /// <returns>The turn distance.</returns>
  private int GetTurnDistance() {
    // Integer range, so 10 to 24.
    return Random.Range(10, 25);
  }
  /// <summary>
  /// 获取车道
  /// </summary>
  private int GetRoadway() {
    // Lane number 1 to 3 inclusive.
    return Random.Range(1, 4);
  }
  /// <summary>
  /// 获取交通工具运行时的速度
  /// </summary>
  /// <returns>The obstacle speed.</returns>
  private float GetObstacleSpeed() {
    // Half the bike's minimum speed.
    return ComponentFactory.Get<MotorAI>().GetMinSpeed() * 0.5f;
  }

  /// <summary>
  /// 获取交通工具行为
  /// </summary>
  /// <returns><c>true</c>, if car behavior was gotten, <c>false</c> otherwise.</returns>
  private bool GetCarBehavior() {
    bool isturn = false;
    int gailv = 0;
    int suiji = 0;
    // Percent chance of turning, growing by 2 per scene index and per mode index; scene 2 and mode
    // 3 give 10 + 4 + 6 = 20, and the roll is 1 to 99, so 20 of 99 rolls turn.
    gailv = 10 + GameConfig.Scenes.CurrentIndex * 2 + GameConfig.Modes.CurrentIndex * 2;
    suiji = UnityEngine.Random.Range(1, 100);
    if ( gailv >= suiji ) {
      isturn = true;
    } else {
      isturn = false;
    }
    return isturn;
  }
  /// <summary>
  /// A turning car in lane 1 always gets 1 and in lane 3 always gets 0; in the middle lane it is 0
  /// or 1 at random. Cars that do not turn get 0.
  /// </summary>
  private int GetTurnLeftOrRight(bool isTurn, int roadway) {
    if ( isTurn ) {
      if ( roadway == 1 ) {
        return 1;
      } else if ( roadway == 3 ) {
        return 0;
      }
      return Random.Range(0, 2);
    }
    return 0;
  }
  #endregion

  #region 收集任务
  /// <summary>
  /// 计时任务生成金币
  /// </summary>
  private void TimeCreateGold() {
    // The coin interval depends on bike speed and is re-rolled every frame: 15-17 s below speed
    // 15, 8-9 s below 26, and 5-7 s above that. A coin placement is handed to StaticObstacleGen
    // 100 units ahead in a random lane.
    float mocorSpeed = ComponentFactory.Get<MotorAI>().GetCurrentSpeed();
    if ( mocorSpeed < 15 ) {
      Config.goldAddTime = Random.Range(15, 18);
      Config.goldDestoryDuration = 15;
    } else if ( mocorSpeed < 26 ) {
      Config.goldAddTime = Random.Range(8, 10);
      Config.goldDestoryDuration = 9;
    } else {
      Config.goldAddTime = Random.Range(5, 8);
      Config.goldDestoryDuration = 6;
    }
    if ( Time.time - goldTime > Config.goldAddTime ) {
      int roadway = GetRoadway();

      Vector3 position = new Vector3(carStandardPostionX[roadway - 1],ComponentFactory.Get<MotorAI>().GetCurrentPosition().y,
	  			     ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + 100);
      ComponentFactory.Get<StaticObstacleGen>().SetPosition(position, roadway);
      goldTime = Time.time;
    }
    // The big coin is a single reused instance, moved every 15 seconds to 60 units ahead in a
    // random lane at height 1.
    if ( Time.time - biggoldTime >= (15) ) {
      if ( bigGold == null ) {
        GameObject resource = Resource.GetGameObject("Props/PropsGIft/biggold", OrignalObjectName.BigGold);
        bigGold = Instantiate(resource) as GameObject;
      }
      biggoldTime = Time.time;
      int index = Random.Range(0, 3);

      bigGold.transform.position = new Vector3(carStandardPostionX[index], 1, ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + 60);
    }
  }

  /// <summary>
  /// 金矿模式生成金币
  /// </summary>
  private void GoldRoadCreateGold(float start, float end) {
    // Lays the gold road only if the last laid position is within 80 units ahead of the bike or is
    // zero, isCreate is still true, and the road start is within 100 units ahead. It picks two
    // different lanes, so this happens once until isCreate is set again.
    if ( Time.time - goldTime2 > 0.1f ) {
      Vector3 position = ComponentFactory.Get<MotorAI>().GetCurrentPosition();

      if ( ComponentFactory.Get<StaticObstacleGen>().GetLastPosForGoldRoad().z - position.z < 80 ||
           ComponentFactory.Get<StaticObstacleGen>().GetLastPosForGoldRoad() == Vector3.zero ) {
        if ( isCreate == true ) {
          if ( position.z + 100 > start ) {
            isCreate = false;
            int roadWay = GetRoadway();
            int otherRoad = GetRoadWayByIndex(roadWay, GetRoadway());
            ComponentFactory.Get<StaticObstacleGen>().SetPositionForGoldRoad(carStandardPostionX[roadWay - 1], carStandardPostionX[otherRoad - 1], start, end);
          }
        }
      }
      goldTime2 = Time.time;
    }
  }

  /// <summary>
  /// Re-rolls the second lane until it differs from the first; each roll has a 2 in 3 chance of
  /// ending the loop.
  /// </summary>
  private int GetRoadWayByIndex(int roadway, int roadway2) {
    while ( true ) {
      if ( roadway == roadway2 ) {
        roadway2 = GetRoadway();
      } else {
        break;
      }
    }
    return roadway2;
  }
  #endregion

  #region 生存模式

  /// <summary>
  /// boss模式创建BOSS
  /// </summary>
  private void BossCreated() {
    // Scene indexes 0 to 3 pick Boss1 to Boss4, and any other index keeps the Boss1 defaults. A
    // boss is made only when none exists, and Reset destroys it between runs.
    if ( bossObj == null ) {
      string path = "Boss/Boss1/Boss1";
      OrignalObjectName orignalName = OrignalObjectName.Boss1Pre;
      switch ( GameConfig.Scenes.CurrentIndex ) {
        case 0:
          path = "Boss/Boss1/Boss1";
          orignalName = OrignalObjectName.Boss1Pre;
          break;
        case 1:
          path = "Boss/Boss2/Boss2";
          orignalName = OrignalObjectName.Boss2Pre;
          break;
        case 2:
          path = "Boss/Boss3/Boss3";
          orignalName = OrignalObjectName.Boss3Pre;
          break;
        case 3:
          path = "Boss/Boss4/Boss4";
          orignalName = OrignalObjectName.Boss4Pre;
          break;
      }
      GameObject resource = Resource.GetGameObject(path, orignalName);
      bossObj = Instantiate(resource) as GameObject;
    }
  }



  /// <summary>
  /// 生存模式生成道具
  /// </summary>
  private void GeneratePropsInBoss() {
    // The first call only starts the clock; after that the single reused chest reappears every 10
    // seconds, 40 units ahead in a random lane at height 1.
    if ( chestCreatedTime == 0 ) {
      chestCreatedTime = Time.time;
    }
    if ( Time.time - chestCreatedTime > 10 ) {
      Vector3 vec = ComponentFactory.Get<MotorAI>().GetCurrentPosition();
      if ( chestObj == null ) {
        GameObject resource = Resource.GetGameObject("Props/PropsGIft/baoxiang", OrignalObjectName.Baoxiang);
        chestObj = Instantiate(resource) as GameObject;
      }
      chestObj.SetActive(true);
      chestObj.transform.localPosition = new Vector3(carStandardPostionX[Random.Range(0, 3)], 1, vec.z + 40);
      chestCreatedTime = Time.time;
    }
  }

  /// <summary>
  /// Every Config.intervalProps seconds it rolls 0 to 99: 0-12 uses slot 2 (InvincibleGift), 13-21
  /// slot 1 (MagnetGift), 22-29 slot 0 (NitrogenGift), 30-49 slot 5 (Jiasudai) and 50-99 slot 6
  /// (Baoxiang), which is 13, 9, 8, 20 and 50 percent. Each slot's object is made on first use and
  /// then reused.
  /// </summary>
  private void GenerateProps() {
    int roadway = 0;
    int emeraldRoadway = 0;
    if ( Time.time - propsTime >= Config.intervalProps ) {
      propsTime = Time.time;
      int propNum = 0;
      float debrisY = 0;
      int roll = Random.Range(0, 100);
      if ( roll < 30 ) {
        if ( roll <= 12 ) {
          propNum = 2;
        } else if ( roll <= 21 ) {
          propNum = 1;
        } else {
          propNum = 0;
        }
      }
      if ( roll < 50 && roll >= 30 ) {
        propNum = 5;
      }
      if ( roll >= 50 ) {
        propNum = 6;
      }
      roadway = Random.Range(0, 3);
      switch ( propNum ) {
        case 0:
          if ( propsInstance[propNum] == null ) {

            GameObject resourcePre = Resource.GetGameObject("Props/PropsGIft/danqi", OrignalObjectName.NitrogenGift);
            propsInstance[propNum] = Instantiate(resourcePre) as GameObject;

          }

          break;
        case 1:
          if ( propsInstance[propNum] == null ) {

            GameObject resourcePre = Resource.GetGameObject("Props/PropsGIft/xitieshi", OrignalObjectName.MagnetGift);
            propsInstance[propNum] = Instantiate(resourcePre) as GameObject;

          }

          break;
        case 2:
          if ( propsInstance[propNum] == null ) {

            GameObject resourcePre = Resource.GetGameObject("Props/PropsGIft/dunpai", OrignalObjectName.InvincibleGift);
            propsInstance[propNum] = Instantiate(resourcePre) as GameObject;

          }

          break;
        case 5:
          if ( propsInstance[propNum] == null ) {

            GameObject resourcePre = Resource.GetGameObject("Props/PropsGIft/jiasudai", OrignalObjectName.Jiasudai);
            propsInstance[propNum] = Instantiate(resourcePre) as GameObject;

          }

          break;
        case 6:
          if ( propsInstance[propNum] == null ) {

            GameObject resourcePre = Resource.GetGameObject("Props/PropsGIft/baoxiang", OrignalObjectName.Baoxiang);
            propsInstance[propNum] = Instantiate(resourcePre) as GameObject;

          }

          break;
      }
      // The slot 5 prop sits at road level, 0.05, and every other prop at height 1, all 60 units
      // ahead of the bike.
      if ( propNum == 5 ) {
        debrisY = 0.05f;
      } else {
        debrisY = 1.0f;
      }
      propsInstance[propNum].SetActive(true);
      propsInstance[propNum].transform.position = new Vector3(carStandardPostionX[roadway], debrisY, ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + 60);
    }
    // The emerald clock is total play time: the saved GamePlayTotalTime plus time since
    // playStartTime, so the interval runs across runs and is saved each time an emerald is placed,
    // 80 units ahead in slot 4.
    if ( Config.GamePlayTotalTime + (Time.time - Config.playStartTime) - emeraldTime >= Config.intervalEmerald ) {
      emeraldRoadway = Random.Range(0, 3);

      emeraldTime = Config.GamePlayTotalTime + (Time.time - Config.playStartTime);

      PlayerGameStatusSys.SetFloat(GameDataKey.GiveEmeraldTime.ToString(), emeraldTime);

      if ( propsInstance[4] == null ) {
        GameObject resourcePre = Resource.GetGameObject("Props/PropsGIft/baoshi", OrignalObjectName.Emerald);
        propsInstance[4] = Instantiate(resourcePre) as GameObject;

      }
      propsInstance[4].SetActive(true);
      propsInstance[4].transform.position = new Vector3(carStandardPostionX[emeraldRoadway], 1, ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + 80);
    }
  }
  #endregion

  #region 曲线难度
  /// <summary>
  /// 获取曲线难度间隔时间
  /// </summary>
  /// <returns>The curve time.</returns>
  private float RandomCurveTime() {
    // Integer range, so 4 to 7 seconds, re-rolled on every frame it is checked.
    return Random.Range(4, 8);
  }

  /// <summary>
  /// 曲线难度控制器
  /// </summary>
  private void CurveDiffculty() {
    // A gold road turns traffic off. Otherwise each refill overwrites the remaining count: normal
    // races use base 1-3 plus scene index plus half the mode index, e.g. 2 + 1 + 5/2 = 5. Other
    // race types add one per 30 s played, capped at 20, e.g. 3 + 2 + 95/30 = 8.
    if ( Config.isEnterGoldRoad ) {
      generationCount = 0;
      return;
    }
    if ( Time.time - curveTime > RandomCurveTime() ) {
      int baseCount = Random.Range(1, 4);
      if ( Config.competitionType == RaceCategory.Normal ) {
        generationCount = baseCount + GameConfig.Scenes.CurrentIndex + GameConfig.Modes.CurrentIndex / 2;
      } else {
        generationCount = baseCount + GameConfig.Scenes.CurrentIndex + (int)(Config.currentPlayTime) / 30;
        if ( generationCount > 20 ) {
          generationCount = 20;
        }
      }
      curveTime = Time.time;
    }
  }


  #endregion

  #region 普通模式中使用道具

  /// <summary>
  /// Lodestone, Nitrogen and Invincible start only if that type is not already in
  /// Config.useItemTypeList; Nitrogen and Invincible also call MotorAI.DisableTrigger(true). Other
  /// prop types do nothing here.
  /// </summary>
  public void UseItems(PropType itemEvent) {
    switch ( itemEvent ) {
      case PropType.Lodestone:
        if ( !Config.useItemTypeList.Contains(PropType.Lodestone) ) {
          ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Lodestone, true, false);
        }
        break;
      case PropType.Nitrogen:
        if ( !Config.useItemTypeList.Contains(PropType.Nitrogen) ) {
          ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Nitrogen, true, false);
          ComponentFactory.Get<MotorAI>().DisableTrigger(true);
        }
        break;
      case PropType.Invincible:
        if ( !Config.useItemTypeList.Contains(PropType.Invincible) ) {
          ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Invincible, true, false);
          ComponentFactory.Get<MotorAI>().DisableTrigger(true);
        }
        break;
    }
  }

  #endregion
}
