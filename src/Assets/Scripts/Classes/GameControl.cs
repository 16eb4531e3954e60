/*
 * Drives one race through its steps on the shared static Config: PlayGame resets and starts it,
 * Accident or GameOver ends play and lets UISwitcher switch to the result page after a delay,
 * PlayBySaveMe resumes after a crash, and StopGame tears the race down. Two statics tie PlayGame
 * to StopGame. testDriveRestoreIndex lets StopGame put back the player's own bike. isRacing makes
 * StopGame add the play time and overtake counts to the save only once per PlayGame. GameOver does
 * nothing once the race has left MainPlayMode or crashed.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 比赛流程：开始、车祸、结束、续命、退出
/// </summary>
public static class GameControl
{
    /// <summary>车祸后切到结算界面的延时（秒）</summary>
    public const float accidentDelay = 2f;
    /// <summary>完成或超时后切到结算界面的延时（秒）</summary>
    public const float gameOverDelay = 2f;
    /// <summary>车祸镜头抖动的时间（秒），之后镜头漂移</summary>
    public const float crashShakeSeconds = 0.5f;
    /// <summary>结算界面里排名面板的名字（Page7GameOver 的子物体）</summary>
    public const string scoreRankingPanel = "ScoreRanking";

    /// <summary>
    /// Index of the bike to restore after a test drive; -1 when no swap is pending.
    /// </summary>
    private static int testDriveRestoreIndex = -1;
    /// <summary>
    /// Set by PlayGame and cleared by StopGame, so the race totals are added to the save only once.
    /// </summary>
    private static bool isRacing = false;

    public static void PlayGame()
    {
        Config.Reset();
        // Loaded from the save so that StopGame's addition builds on the stored total.
        Config.GamePlayTotalTime = PlayerGameStatusSys.GetFloat(GameDataKey.GamePlayTotalTime.ToString(), 0);
        // Adds one to the saved play count at each start, e.g. 4 becomes 5.
        PlayerGameStatusSys.SetInt(GameDataKey.PlayCount.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.PlayCount.ToString(), 0) + 1);
        if (Config.competitionType != RaceCategory.Normal)
        {
            RankingControl.Myself.Score = 0;
        }

        //试驾：本局换成试驾摩托，StopGame 时换回
        if (Config.TestDriveTag == Config.TagStatus.TagByTest)
        {
            for (int i = 0; i < GameConfig.Motos.Count; i++)
            {
                if (GameConfig.Motos[i].NameKey == Config.TestDriveMoto)
                {
                    // Only the first swap is recorded. A second PlayGame before StopGame would
                    // otherwise store the test bike as the one to restore.
                    if (testDriveRestoreIndex < 0)
                    {
                        testDriveRestoreIndex = GameConfig.Motos.CurrentIndex;
                    }
                    GameConfig.Motos.CurrentIndex = i;
                    break;
                }
            }
        }

        TaskSystem.isCreate = true;
        ComponentFactory.Get<TaskSystem>().StartTask();
        isRacing = true;
        Time.timeScale = 1;
        AudioListener.pause = false;

        GameObject page = UISwitcher.GetPage(UIPageName.Page17MainPage);
        if (page.activeSelf)
        {
            //已经是当前页面（锦标赛再来一次）：重新激活，让 OnEnable 重新初始化
            page.SetActive(false);
            page.SetActive(true);
        }
        else
        {
            UISwitcher.SwitchPage(UIPageName.Page17MainPage);
        }
        // Runs after the page is shown or re-enabled, so it comes after the page's own OnEnable.
        ComponentFactory.Get<Page17MainPage>().Reset();
    }

    public static void Accident()
    {
        Config.isCrash = true;
        Config.accidentOccurTime = Time.time;
        // Only the z coordinate of the bike's position is kept.
        Config.accidentOccurPosition = ComponentFactory.Get<MotorAI>().GetCurrentPosition().z;

        CameraControl cameraControl = ComponentFactory.Get<CameraControl>();
        Config.prevCamera = cameraControl.GetCameraStatus();
        // Camera status 3 is used for the shake; CrashCamera switches it to 4 after
        // crashShakeSeconds.
        cameraControl.SetCameraStatus(3);
        cameraControl.StartCoroutine(CrashCamera(cameraControl));

        Config.isPlayPaused = true;
        Config.CurrentMode = GameMode.GameOverMode;
        if (Config.competitionType == RaceCategory.Normal)
        {
            // Only normal races force finishStatus to 0; competitions keep the value they already
            // had.
            Config.finishStatus = 0;
        }
        ComponentFactory.Get<UISwitcher>().GameOverDelay(accidentDelay);
    }

    private static IEnumerator CrashCamera(CameraControl cameraControl)
    {
        yield return new WaitForSeconds(crashShakeSeconds);
        // The switch to status 4 is skipped if isCrash was cleared during the wait.
        if (Config.isCrash)
        {
            cameraControl.SetCameraStatus(4);
        }
    }

    public static void GameOver(int status)
    {
        // A second call, or a call after a crash, is ignored, so a race ends only once.
        if (Config.CurrentMode != GameMode.MainPlayMode || Config.isCrash)
        {
            return;
        }
        Config.finishStatus = status;
        Config.isPlayPaused = true;
        Config.CurrentMode = GameMode.GameOverMode;
        // Status 1 slows the bike to a stop; any other status leaves it moving.
        if (status == 1)
        {
            ComponentFactory.Get<MotorAI>().SpeedDownStop();
        }
        GameOverScoreRanking.SetScoreRanking();
        if (Config.isScoreRanking)
        {
            // The panel is shown only when Config.isScoreRanking is set after SetScoreRanking has
            // run.
            UISwitcher.GetPage(UIPageName.Page7GameOver).transform.FindChild(scoreRankingPanel).gameObject.SetActive(true);
        }
        ComponentFactory.Get<UISwitcher>().GameOverDelay(gameOverDelay);
    }

    public static void PlayBySaveMe()
    {
        Config.ResetForSaveme();
        ComponentFactory.Get<TaskSystem>().StartTaskBySaveMe();
        ComponentFactory.Get<Page17MainPage>().ResetBySaveme();
        UISwitcher.SwitchPage(UIPageName.Page17MainPage);
        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    public static void StopGame()
    {
        //还没切到结算界面的延时切换作废
        ComponentFactory.Get<UISwitcher>().CancelInvoke("SwitchToGameOver");
        StaticObstacleGen staticObstacleGen = ComponentFactory.Get<StaticObstacleGen>();
        staticObstacleGen.StopInvincible();
        staticObstacleGen.SetDefaultParticle();
        Config.useItemTypeList.Clear();
        ComponentFactory.Get<MotorGen>().Clear();
        ComponentFactory.Get<MovableObstacleGen>().ResetMovableObstacleGen();
        MessageSys.isReset = true;
        Config.CurrentMode = GameMode.None;
        Time.timeScale = 1;
        AudioListener.pause = false;

        if (testDriveRestoreIndex >= 0)
        {
            //试驾结束：没买下试驾摩托就换回原来的摩托
            if (!GameConfig.Motos.Current.Unlocked)
            {
                GameConfig.Motos.CurrentIndex = testDriveRestoreIndex;
            }
            // Reset after the restore check, so the next test drive records the bike chosen at
            // that time.
            testDriveRestoreIndex = -1;
        }

        if (isRacing)
        {
            isRacing = false;
            // Adds this race's time to the total loaded in PlayGame and saves it.
            Config.GamePlayTotalTime += Config.currentPlayTime;
            PlayerGameStatusSys.SetFloat(GameDataKey.GamePlayTotalTime.ToString(), Config.GamePlayTotalTime);
            // The race's overtake and perfect-overtake counts are added to the saved totals.
            PlayerGameStatusSys.SetInt(GameDataKey.OverCount.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.OverCount.ToString(), 0) + Config.currentPlayOverCar);
            PlayerGameStatusSys.SetInt(GameDataKey.PerfectOverCarCount.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.PerfectOverCarCount.ToString(), 0) + Config.currentProfectOverCar);
        }
    }
}
