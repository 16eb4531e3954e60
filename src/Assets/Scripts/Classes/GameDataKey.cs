/// <summary>
/// Lists the keys for persisted player and game state. TaskSystem passes GiveEmeraldTime.ToString()
/// to PlayerGameStatusSys, so at least that key is used by its name, and a renamed member would
/// read and write a different key than before. Values are implicit and count up from zero in
/// declaration order, so inserting a member shifts the number of every member after it. The entries
/// cover current selections, prop counts, purchase totals, login and reward flags, settings,
/// currencies, play statistics, analytics counters and ranking data.
/// </summary>
public enum GameDataKey
{
  CurrentMotoIndex,
  CurrentSceneIndex,
  Nitrogen,
  Invincible,
  Missile,
  HasUsedProp,
  UseNitrogenCount,
  UseInvincibleCount,
  UseMissileCount,
  UseMissileCar,
  PurchasePriceDay,		//每天充值金额
  PurchasePriceTotal,	//指累计充值总金额
  IsTodayAward,
  DailyLoginTicks,
  LeftHandMode,
  IsNewbiePacks,
  OnlineRewardStatus,
  AchievementsStatus,
  AwardValue,
  IsFirstPurchase,
  IsFirstPlayLevel1,
  IsFirstRefit,
  FingerConduct,
  IsPrivilegePacks,
  IsPlaySound,
  IsShake,
  CameraHorizontal,
  Gold,
  Emerald,
  CombeLoginTimes,
  GameTotalDistance,
  OverCount,
  GamePlayTotalTime,
  PerfectOverCarCount,
  PlayCount,
  GiveEmeraldTime,
  gainGold,
  GoldByPresent,
  GoldByPurchase,
  GoldByCollect,
  GoldByGameOver,
  //================microsoft.do.分析用================
  SaveMeCount,
  GoldPlayStartTime,
  EmeraldByPresent,
  EmeraldByPurchase,
  NearestPurGoldCount,
  NearestPurGoldTime,			//指离上次购买金币礼包成功后，进入游戏的时间
  NearestPurEmeraldCount,
  NearestPurEmeraldTime,		//指离上次购买宝石礼包成功后，进入游戏的时间
  NearestPurProductTime,		//指离上次购买任何一个礼包成功后，进入游戏的时间
  PurchaseTotalPrice,			//指累计充值总金额
  //==============================================
  CurrentMaxLevel,
  ShareDayTime,
  ShareCount,
  ShareIsFirst,
  TestDrive,
  BestScore,
  HasShowRewardToday,
  CompetitionGoldStartTime,
  CompetitionJewelStartTime,
  PersonName,
  PersonIndex,

  MyWorldRankingTime,          //上次记录世界排名的时间点
  MyWorldRanking,
  PeopleRaceRankingTime,       //上次记录全民竞速排名的时间点
  PeopleRaceRanking,
  PKRaceCount,                 //点击挑战拨打电话的身份验证码
  IsJoinPkGold,            //是否参加金币精英竞速
  IsJoinPkJewel,           //是否参加琥珀精英竞速
  TotalRankingScore,  //总排名分数
  IsTodayFirstLottery,    //今日首次抽奖
}
