/*
 * Holds the game's shared settings and per-run state as static members, so any script reads and
 * writes them directly without an instance. The nested ResourcePath and RewardDataConfig classes
 * group asset paths and reward states. The rest are constants, run counters and flags. Reset
 * zeroes the run values and re-arms the pause and start flags, while ResetForSaveme only re-arms
 * those flags and keeps the run's progress. Several integers are kept XOR-ed with 85 in private
 * fields and restored by their property getters, so callers must read and write them through the
 * properties.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;


public static class Config
{
    /// <summary>
    /// Asset path strings. Because they are const, each value is copied into the code that uses it
    /// at compile time. invincible and invincibleGift differ only by the PropsGIft folder.
    /// </summary>
    public class ResourcePath
    {
        public const string motoRoot = "Moto_V2/";
        public const string soundPath = "Sound/";
        public const string CloseCarPath = "CarObject/ClosedCar";
        public const string PickUpCarPath = "CarObject/PickUpCar";
        public const string FreightCarPath = "CarObject/FreightCar";
        public const string FireTruckCarPath = "CarObject/FireTruck";
        public const string PikaCarPath = "CarObject/PikaCar";
        public const string SchoolBusPath = "CarObject/SchoolBus";

        /// <summary>
        /// The four boss paths repeat the folder name as the object name, while BossBoomPath sits
        /// under a different folder.
        /// </summary>
        public const string Boss1Path = "Boss/Boss1/Boss1";
        public const string Boss2Path = "Boss/Boss2/Boss2";
        public const string Boss3Path = "Boss/Boss3/Boss3";
        public const string Boss4Path = "Boss/Boss4/Boss4";
        public const string BossBoomPath = "Boss/BossTianLei/BossBoom";

		public const string invincible = "Props/dunpai";
                
        public const string nitrogenGift = "Props/PropsGIft/danqi";
        public const string magnetGift = "Props/PropsGIft/xitieshi";
        public const string invincibleGift = "Props/PropsGIft/dunpai";
        public const string emeraldGift = "Props/PropsGIft/baoshi";
        public const string daodan = "Props/PropsGIft/TianLei";
        public const string Paodan = "Props/PropsGIft/fireball";
        public const string baoxiangGift = "Props/PropsGIft/baoxiang";
        public const string jiasudaiGift = "Props/PropsGIft/jiasudai";
		public const string GoldGift   = "Props/PropsGIft/biggold";

        /// <summary>
        /// The roadN numbering does not follow the ROADn folder numbers: road1 is ROAD3, road2 is
        /// ROAD1 and road3 is ROAD2, and only road4 and road5 match.
        /// </summary>
        public const string road1 = "Roads_V2/ROAD3_Park";
        public const string road2 = "Roads_V2/ROAD1_XueShan";
        public const string road3 = "Roads_V2/ROAD2_Town";
        public const string road4 = "Roads_V2/ROAD4_MoRi";
        public const string road5 = "Roads_V2/ROAD5_Gold";

    }

    /// <summary>
    /// The reward states are int constants rather than an enum, so they compare with plain int
    /// values without a cast. The two static flags are shared by every reader of this class.
    /// </summary>
    public class RewardDataConfig
    {
        public const  int NoReceive           = 0;  //未领取.
        public const  int CanReceive          = 1;  //可领取.
        public const  int HasReceived         = 2;  //已领取.
        public const  int HasEnded            = 3;  //已结束，永久不可领取.
        public static bool isOnlineXmlParseCompleted = false;

        public static bool updateRewardCount  = false;
    }


    /// <summary>
    /// Only TestDriveTag below uses this here, and it defaults to TagByNormal.
    /// </summary>
    public enum TagStatus
	{
		TagByNormal,
		TagByTest,
		TagByPurchase
	}
	
    public static float playStartTime;           //记录角色开始运动的起始时间 
    public static float saveMeTotlaTime;                                //救赎记录总的次数

    public static float accidentOccurTime = 0;                                     //发生车祸的时间
    public static float accidentOccurPosition = 0;                          //发生车祸的Z轴位置
    public static bool isPlayPaused;                            //暂停游戏状态
    public static bool isMotoStarted = false;                              //玩家是否已经开始控制摩托

    /**游戏关卡数据--------------*/
    public static bool isScoreRanking = false;
    public static bool isFirstPlayLevel1 = false;
    public static float currentPlayTime = 0;                                //游戏纪录玩家当前前行的时间
    public static float currentPlayDistance = 0;                         //游戏纪录玩家当前前行的距离
    public static float currentPlayScore = 0;                                 //游戏当前纪录的分数
    public static float currentBossHP = 0;                           //游戏纪录玩家命中boss的次数，用来换算成boss的血量
    private static int _currentPlayOverCar = 0;                            //超车的次数             
    public static int currentLevelPlayCount = 0;                          //当前关卡玩家遇到障碍物的次数，包括boos关卡
    private static int _currentProfectOverCar = 0;                        //完美超车的次数
    public static int finishStatus;                                                                 //游戏结束的星级
    public static int currentCupType = 0;                                   //放在最后，如果是没钱买摩托的话要显示一个杯 
    private static int _GoldByPlaying = 0;                                    //玩家这次玩获得的金币
    /**-----------------------*/

    /**电动测试-----------*/
    public static bool isTestDrive = false;
    public static string TestDriveMoto = "MotoName5";         //"MotoName1"为公子，"MotoName5"为女子，其他的都任选，默认为公子
    public static TagStatus TestDriveTag = TagStatus.TagByNormal;
    /**--------------*/

    /**摩托车摇杆--*/
    public static bool isJoystick = false;                                    //是否使用摇杆
    /**--------------*/

    /**女孩图像-----------*/
    public static int girlIndex = 1;

    /**比赛类型-----------*/
    public static RaceCategory competitionType = RaceCategory.Normal;

    /**比赛PK开始时间和奖励**/
    public static DateTime CompetitionPKStartTime = DateTime.MinValue;
    /// <summary>
    /// Both award arrays hold three entries. They are mutable statics, so any code can overwrite
    /// their values at run time.
    /// </summary>
    public static int[] gameAwardGold = new int[] { 30000, 10000, 5000 };
    public static int[] gameAwardEmerald = new int[] { 50, 20, 10 };

    public static GameComeType comeType = GameComeType.Gold;

    /**买摩托才加速度---*/
    public static int successBuyMotoIndex = -1;
    public static bool successBuyMoto = false;
    public static int prevCamera;

    /**卡牌电话号-----*/
    public static string telNumber1 = "000";
    public static string telNumber2 = "55550100";

    /// <summary>
    /// Each element is stored XOR-ed with 85, and the newbiePackage getter undoes this. To change
    /// an entry, XOR the intended value with 85 before writing it here.
    /// </summary>
    private static int[] _newbiePackage = new int[]
	{
        10925, 
        80, 
        80, 
        80,
        86
	};
	
	/// <summary>
	/// Builds a new decoded array on every read, so a caller can change the result without touching
	/// _newbiePackage, but every read allocates. The five indices are fixed: a shorter backing
	/// array throws IndexOutOfRangeException, and extra elements are ignored.
	/// </summary>
	public static int[] newbiePackage
	{
		get
		{
            return new int[]
            {
                _newbiePackage[0] ^ 85,
                _newbiePackage[1] ^ 85,
                _newbiePackage[2] ^ 85,
                _newbiePackage[3] ^ 85,
                _newbiePackage[4] ^ 85

            };
		}
	}
	
	/// <summary>
	/// Returns a new three-element array of 25s on each read, so changes made by one caller do not
	/// carry over to the next.
	/// </summary>
	public static int[] showGiftsRatio
	{
		get
		{
			return new int[]{25, 25, 25};
		}
	}

    /// <summary>
    /// Seven entries, each XOR-ed with 85 the same way as _newbiePackage. The getter below reads
    /// all seven by fixed index.
    /// </summary>
    private static int[] _GoldList =new int[]  //Gold, Bullet, Gold, Invincible, Gold, Nitrogen, Emerald
	{
        957,95,3053,80,5085,83,86
	};

    /// <summary>
    /// Builds a fresh decoded copy on each read, so the stored values cannot be changed through the
    /// returned array.
    /// </summary>
    public static int[] GoldList
	{
		get
		{
            return new int[]
            {
                _GoldList[0] ^ 85,
                _GoldList[1] ^ 85,
                _GoldList[2] ^ 85,
                _GoldList[3] ^ 85,
                _GoldList[4] ^ 85,
                _GoldList[5] ^ 85,
                _GoldList[6] ^ 85

            };
		}
	}
	
	/// <summary>
	/// Each call builds a fresh seven-label array, the same count as GoldList. Replacing index 4
	/// with Moto for the JinLi and KuPai channels therefore affects only that call's result.
	/// </summary>
	public static string[] GoldType
	{
		get
		{
            string[] item = new string[]{"Gold", "Missile", "Gold", "Invincible", "Gold", "Nitrogen", "Emerald"};
            if (channelId == ChannelID.JinLi || channelId == ChannelID.KuPai)
            {
                item[4] = "Moto";
            }
            return item;
		}
	}

    private static ChannelID androidChannelId = ChannelID.Unknown;

    /// <summary>
    /// The getter returns the fixed value IAB.
    /// </summary>
    public static ChannelID channelId
    {
        get 
        {
            return ChannelID.IAB;
        }
    }

    public const int MaxMotoLevel = 5;//摩托车加速等级

    public const float WaitSeconds = 2f;

    public const int showGiftPercentage = 50;

    public static int[] AwardList = new int[] { 3, 5, 15 };//奖励加速,护盾,磁铁的关卡数 

    public static AwardType CurrentAwardType = AwardType.Null;

    public static string AppID = "YOUR_APP_ID";

    /// <summary>
    /// Stores the value XOR-ed with 85 and undoes it on read. For example, setting 3 stores 3 ^ 85
    /// = 86, and reading gives 86 ^ 85 = 3. Always go through the property: currentPlayOverCar++
    /// reads, adds and re-encodes correctly, while writing the field directly would not.
    /// </summary>
    public static int currentPlayOverCar
	{
		get
		{
            return _currentPlayOverCar ^ 85;
		}
		set
		{
            _currentPlayOverCar = value ^ 85;
		}
	}

    /// <summary>
    /// Uses the same XOR-85 scheme as currentPlayOverCar, so it must also be changed only through
    /// the property.
    /// </summary>
    public static int currentProfectOverCar
	{
		get
		{
            return _currentProfectOverCar ^ 85;
		}
		set
		{
            _currentProfectOverCar = value ^ 85;
		}
	}

    /// <summary>
    /// Holds this run's gold using the same XOR-85 scheme. For example, GoldByPlaying += 10
    /// starting from 5 stores 15 ^ 85 = 90, and the next read returns 15.
    /// </summary>
    public static int GoldByPlaying
	{
		get
		{
            return _GoldByPlaying ^ 85;
		}
		set
		{
            _GoldByPlaying = value ^ 85;
		}
	}
    

    /// <summary>
    /// Sets isPlayPaused to true and isMotoStarted to false so the run waits to be started. It
    /// restores emeralds to 3 and zeroes the counters through their properties, so the XOR-85
    /// fields hold encoded zeros rather than raw ones.
    /// </summary>
    public static void Reset()                            //这个方法只有开始，再次开始和重玩，重置角色才用到，在GameStart设置。
    {
        saveMeTotlaTime = 0;

        isPlayPaused = true;
        isMotoStarted = false;

        currentEmerald = 3;
        currentPlayTime = 0;
        currentPlayDistance = 0;
        currentPlayScore = 0;
        currentPlayOverCar = 0;
        currentProfectOverCar = 0;
		
		// The cup type is 0 when the current mode has a positive time limit and 4 otherwise. For
		// example, a TimeLimit of 60 gives 0 and a TimeLimit of 0 gives 4.
		currentCupType	= (GameConfig.Modes.Current.TimeLimit > 0) ? 0 : 4;
        GoldByPlaying = 0;
        currentBossHP = 0;
        // Cleared first so that every run outside scene 0 and mode 0 ends up with false.
        isFirstPlayLevel1 = false;

        // Only scene 0 with mode 0 checks the stored flag, which defaults to true when it was
        // never saved. The first time it comes back true it is saved as false, so it is true for a
        // single run and later calls read false.
        if (GameConfig.Scenes.CurrentIndex == 0 && GameConfig.Modes.CurrentIndex == 0)
        {
            isFirstPlayLevel1 = PlayerGameStatusSys.GetBool(GameDataKey.IsFirstPlayLevel1.ToString(), true);
            if (isFirstPlayLevel1)
            {
                PlayerGameStatusSys.SetBool(GameDataKey.IsFirstPlayLevel1.ToString(), false);
            }
        }
    }

    /// <summary>
    /// Unlike Reset, this leaves score, distance, gold, emeralds and counters untouched. It only
    /// sets isSaveMe and re-arms the pause and moto-start flags.
    /// </summary>
    public static void ResetForSaveme()
    {
        isSaveMe = true;
        isPlayPaused= true;
        isMotoStarted = false;
   	}

   //---------------------以下是记录的------------------------------
    public static string appVersion = string.Empty;

    public static bool isTestMode = false;

	public static bool isCrash = false;

	public static bool isSaveMe = false;

	public static bool isSetting = false;

	public static bool isAwards = false;

	public static bool isShake = true;

    private static bool _isPlaySound = true;

    public static bool isCameraHorizontal = false;
    public static bool isLeftHandMode = false;
	
	public static string[] savemeCustomCounts = null;
	
	public static int showMotoIndex = 0;

	public static bool showQuit = false;

    /// <summary>
    /// Maps each entry to 0 if it equals "0" exactly and to 1 otherwise, joined with '#'. For
    /// example, {"0","7","0"} gives "0#1#0". An empty array gives an empty string, a null entry or
    /// "00" counts as 1, and a null array throws NullReferenceException at Length.
    /// </summary>
    public static string AwardRefresh(string[] awardList)
    {
        string tempStr = string.Empty;
        for (int i = 0; i < awardList.Length; i++)
        {
            // The first entry gets no leading '#', so separators appear only between entries.
            if (i == 0)
            {
                if (awardList[i] == "0")
                {
                    tempStr += "0";
                }
                else
                {
                    tempStr += "1";
                }
            }
            else
            {
                if (awardList[i] == "0")
                {
                    tempStr += "#0";
                }
                else
                {
                    tempStr += "#1";
                }
            }
        }
        return tempStr;
    }
    #region GameRandomMode-------------------

    public static bool isGameOver = false;
    
    #endregion----------------------------------
	
    private static string _DevicesID = null;
	
	/// <summary>
	/// Reads the device identifier once and caches it. An empty result is not cached, so the next
	/// read queries SystemInfo again.
	/// </summary>
	public static string DevicesID
	{
		get
		{   
			if(string.IsNullOrEmpty(_DevicesID))
			{
				_DevicesID = SystemInfo.deviceUniqueIdentifier;
			}
			return _DevicesID;
		}
	}
	
	/// <summary>
	/// The setter also sets the global AudioListener.volume to 1 or 0, which mutes or unmutes all
	/// audio. The field's initial true value leaves the volume alone until the setter is first
	/// called.
	/// </summary>
	public static bool isPlaySound
	{
		get
		{
			return _isPlaySound;
		}
		set
		{
			_isPlaySound = value;
			AudioListener.volume = _isPlaySound ? 1 : 0;
		}
	}

	//当前游戏进度模式
	public static GameMode CurrentMode = GameMode.None;

    private static int _currentEmerald = 3;                            //当前拥有的宝石数

    /// <summary>
    /// A plain pass-through to _currentEmerald, with no XOR unlike the counters above. Reset puts
    /// it back to 3.
    /// </summary>
    public static int currentEmerald
    {
        get
        {
            return _currentEmerald;
        }
        set
        {
            _currentEmerald = value;
        }
    }

    //道具的使用
    public static List<PropType> useItemTypeList = new List<PropType>();

    //当前救赎次数(公共道具、飞碟救赎)
    public static int currentSavemeCount = 0;

    //当前评星的颗数
    public static int RateStarCount = 0;

    //连续登录的次数
    public static int ComboLoginTimes = 0;

    //普通超车的次数
    public static int OverCarCount = 0;

    //完美超车的次数
    public static int PerfectOverCarCount = 0;

    //玩家游戏共玩的时间
    public static float GamePlayTotalTime = 0;

    public static string shareUrl = string.Empty;


    public static float nitrogenMaxSpeed = 0;
    public static bool isUseItemAndPublicByNitrogen = false;
    public static bool isUseItemAndPublicByInvincible = false;
    public static bool isUseItemAndPublicByLodestone = false;
    public static bool isUseItemAndPublicByTime = false;

	
	public const float lodestoneDuration = 18.0f;                       //磁铁的影响时间
	public const float nitrogenDuration = 10.0f;                        //氮气的影响时间
	public const float nitrogenGuangDuration = 3f;
	public const float invincibleDuration = 12.0f;                     //护盾的影响时间
	public const float invincibleGuangDuration = 3f;
	
	public const float nitorgenSpeedRatio = 1.3f;                       //氮气摩托车速度的变化玩家
	public const float missileSpeedRatio = 2.5f;							//导弹摩托车速度的变化玩家
	
	public static int minGold = 10;
	public static int maxGold = 15;
	public static float goldInvetalDistance = 2.5f;
	public static float goldDestoryDuration = 12.0f;
	public static float goldAddTime = 8.0f;
	
	public static bool isUseItem = false;
	
	public static Vector3 motoPositionInMain = new Vector3(0.0f, 0.0f, 6.0f);
	
	public static float intervalEmerald = 300;
	
	//一次障碍区产生20个宝石
	public static float intervalProps = 20;
	
	//金矿
    public static bool isEnterGoldRoad = false;
    public static float startPosForGoldRoad = 200;
    public static float endPosForGoldRoad = 100000;
	
	//金币换宝石
	public const int EmeraldToGold = 500;
	public const int NitrogenToGold = 1000;
	public const int InvincibleToGold = 600;
	public const int MissileToGold = 200;
	
	//我的金矿游戏开始时间
    public static DateTime[] GoldPlayStartTime = null;
}
