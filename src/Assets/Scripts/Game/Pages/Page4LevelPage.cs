/*
 * Builds and drives a vertically scrolling level map. Awake clones the Item0 template once per
 * scene and mode pair, lays the copies out on a sine-wave path and loads the saved gold-play start
 * times. Each OnEnable restyles unlocked levels by their ranking, moves the particle marker to a
 * level and scrolls the camera toward it, then may show a finger guide or, by chance, the
 * privilege-pack offer. Update moves the background and cloud in parallax with the camera and
 * loops two birds across the view.
 */
using UnityEngine;

public class Page4LevelPage : MonoBehaviour
{
    private const int groundHeight = 1568;
    /// <summary>
    /// Vertical spacing between consecutive level items; item i sits distance * i above Item0.
    /// </summary>
    private const int distance = 200;
    private float speedBird1 = 0.3f;
    private float speedBird2 = 0.5f;
    /// <summary>
    /// Map height used by the parallax in Update; Awake replaces it with the span from Item0 to the
    /// last clone plus 2048, so it stays 1024 when there is only one level.
    /// </summary>
    private float itemsHeight = 1024f;

    public Transform background;
    public Transform cloud;
    public Transform transCamera;
    public Transform transBird1;
    public Transform transBird2;
    public Transform levelView;
    private float bird1FlyTime;
    private float bird2FlyTime;

    private Transform transItems;
    private Transform transParticle;

    private Transform pagePrivilegePacks;

    private int unlockedLevelIndex;

    private int levelCount;
    /// <summary>
    /// Per level, true once its look is final (a gold-mode level or a ranking-0 cup), so OnEnable
    /// skips it on later passes.
    /// </summary>
    private bool[] levelStatus;
    private Transform[] levelTransform;

    public Material materialBase;
    public Material materialGold;
    public Material materialGray;
    public Material materialCopper;

    /// <summary>
    /// Last locked level tapped in a debug build; a second tap on the same one opens it.
    /// </summary>
    private int debugLevelIndex;

    void Awake()
    {
        pagePrivilegePacks = transform.parent.FindChild("PagePrivilegePacks");

        UIEventListener.Get(transform.FindChild("BuyPrivilegePacks").gameObject).onClick = onClickPrivilegePacks;
        if (Localization.language != "Chinese")
        {
            transform.FindChild("BuyPrivilegePacks/Text_en").gameObject.SetActive(true);
            transform.FindChild("BuyPrivilegePacks/Text").gameObject.SetActive(false);
        }
        // The CT channel hides the buy button entirely, while MM keeps it and hides only its Text
        // child.
        if (Config.channelId == ChannelID.CT)
        {
            transform.FindChild("BuyPrivilegePacks").gameObject.SetActive(false);
        }
        else if (Config.channelId == ChannelID.MM)
        {
            transform.FindChild("BuyPrivilegePacks/Text").gameObject.SetActive(false);
        }

        // One item per scene and mode pair, with flat index = scene * Modes.Count + mode, the same
        // layout OnEnable and onClickCup use.
        levelCount = GameConfig.Scenes.Count * GameConfig.Modes.Count;

        levelStatus = new bool[levelCount];
        levelTransform = new Transform[levelCount];

        // items
        transItems = transform.FindChild("Items");
        transParticle = transItems.FindChild("Particle");

        GameObject item = transItems.FindChild("Item0").gameObject;
        levelTransform[0] = item.transform;
        UIEventListener.Get(item.transform.FindChild("ClickButton").gameObject).onClick = onClickCup;

        float boundaryHeight = item.transform.localPosition.y;
        for (int i = 1; i < levelCount; i++)
        {
            GameObject go = GameObject.Instantiate(item) as GameObject;
            levelTransform[i] = go.transform;
            go.name = "Item" + i;
            go.transform.parent = transItems;
            UIEventListener.Get(go.transform.FindChild("ClickButton").gameObject).onClick = onClickCup;

            // Items zigzag with x = sin(i) * 100 and climb 200 per level; the path point uses the
            // half step sin(i - 0.5) * 100 and sits 100 lower, between this item and the previous
            // one. For example, i = 1 gives item x ≈ 84 and point x ≈ 48.
            Vector3 position = new Vector3(Mathf.Sin((float)i) * 100, item.transform.localPosition.y + distance * i, 0);
            Vector3 pathPointPosition = new Vector3(Mathf.Sin(i - 0.5f) * 100, position.y - 100f, 0);

            go.transform.localScale = Vector3.one;
            // The parent's offset is added to the local position, and the path point is placed
            // through TransformPoint because its own parent is the clone, not Items.
            go.transform.localPosition = transItems.localPosition + position;
            GameObject pathPoint = go.transform.FindChild("PathPoint").gameObject;
            pathPoint.SetActive(true);
            pathPoint.transform.position = go.transform.parent.TransformPoint(pathPointPosition);
            go.transform.FindChild("LevelNum").GetComponent<UILabel>().text = (i + 1).ToString();
            itemsHeight = go.transform.localPosition.y - boundaryHeight + 2048;
        }

        for (int i = 0; i < GameConfig.Scenes.Count; i++)
        {
            for (int j = 0; j < GameConfig.Modes.Count; j++)
            {
                if (GameConfig.Modes[j].ModeType == ModeType.Gold)
                {
                    int index = i * GameConfig.Modes.Count + j;
                    Transform tf = transItems.FindChild("Item" + index);
                    tf.FindChild("LevelCup/lock").gameObject.SetActive(false);
                    tf.FindChild("LevelCup/gold_gold").gameObject.SetActive(true);
                }
            }
        }

        Config.GoldPlayStartTime = PlayerGameStatusSys.Get<System.DateTime[]>(GameDataKey.GoldPlayStartTime.ToString());
        // A missing or too-short saved array is replaced by one default DateTime per scene and
        // written back; those times lie far in the past, so the one-hour limit in onClickCup does
        // not block at first.
        if (Config.GoldPlayStartTime == null || Config.GoldPlayStartTime.Length < GameConfig.Scenes.Count)
        {
            Config.GoldPlayStartTime = new System.DateTime[GameConfig.Scenes.Count];
            PlayerGameStatusSys.Set(GameDataKey.GoldPlayStartTime.ToString(), Config.GoldPlayStartTime);
        }
    }

    void OnEnable()
    {
        for (int i = 0; i < GameConfig.Scenes.Count; i++)
        {
            for (int j = 0; j < GameConfig.Modes.Count; j++)
            {
                int index = i * GameConfig.Modes.Count + j;
                // Iteration runs in flat-index order, so unlockedLevelIndex ends at the highest
                // index restyled in this pass, or keeps its earlier value if none was restyled.
                if (!levelStatus[index] && GameConfig.Levels[i, j].IsUnlocked)
                {
                    unlockedLevelIndex = index;
                    Transform transItem = transItems.FindChild("Item" + index);
                    transItem.FindChild("LevelNum").GetComponent<UILabel>().applyGradient = true;
                    transItem.FindChild("LevelNum").GetComponent<UILabel>().color = Color.white;
                    transItem.FindChild("PathPoint").renderer.material = materialGold;
                    transItem.FindChild("LevelCup/gold_base").renderer.material = materialBase;

                    transItem.FindChild("LevelCup/lock").gameObject.SetActive(false);
                    // The cup material follows the ranking: 0 is gold and final, 1 is gray, 2 is
                    // copper and 3 hides the cup. Only ranking 0 stops these levels from being
                    // revisited on each enable.
                    if (GameConfig.Modes[j].ModeType != ModeType.Gold)
                    {
                        transItem.FindChild("LevelCup/gold_star").gameObject.SetActive(true);
                        transItem.FindChild("LevelCup/gold_star").renderer.material = materialGold;
                        switch (GameConfig.Levels[i, j].Ranking)
                        {
                            case 0:
                                levelStatus[index] = true;
                                transItem.FindChild("LevelCup/gold_cup").gameObject.SetActive(true);
                                transItem.FindChild("LevelCup/gold_cup").renderer.material = materialGold;
                                break;
                            case 1:
                                transItem.FindChild("LevelCup/gold_cup").gameObject.SetActive(true);
                                transItem.FindChild("LevelCup/gold_cup").renderer.material = materialGray;
                                break;
                            case 2:
                                transItem.FindChild("LevelCup/gold_cup").gameObject.SetActive(true);
                                transItem.FindChild("LevelCup/gold_cup").renderer.material = materialCopper;
                                break;
                            case 3:
                                transItem.FindChild("LevelCup/gold_cup").gameObject.SetActive(false);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        levelStatus[index] = true;
                        transItem.FindChild("LevelCup/gold_gold").gameObject.SetActive(true);
                        transItem.FindChild("LevelCup/gold_gold").renderer.material = materialGold;
                    }
                }
            }
        }

        transParticle.localPosition = levelTransform[unlockedLevelIndex].localPosition;
        // The marker's offset from the camera is measured in units of 1024; marker y 1500 and
        // camera y 1000 give 0.488, so the scroll is -0.488. Offsets up to 0.1 leave the camera
        // alone, and beyond 1 the camera snaps to the marker's y.
        float deltaProportion = (transParticle.localPosition.y - transCamera.localPosition.y) / 1024f;

        if (Mathf.Abs(deltaProportion) > 0.1f)
        {
            if (Mathf.Abs(deltaProportion) > 1)
            {
                transCamera.GetComponent<UIDraggableCamera>().Scroll(-0.05f);
                transCamera.localPosition = new Vector3(0, transParticle.localPosition.y, 0);
            }
            else
            {
                transCamera.GetComponent<UIDraggableCamera>().Scroll(-deltaProportion);
            }
        }

        // The random offer is tried only when the step-7 finger guide was not shown.
        // Random.Range(0, 100) yields 0 to 99, so m < 10 is a 10% chance, and it also needs the
        // IsPrivilegePacks flag (true when unset), a non-CT channel and HasNotShowing(7) returning
        // false.
        if (!ComponentFactory.Get<FingerConduct>().ShowIfNecessary(7, FingerConductType.Page6Begin))
        {
            int m = Random.Range(0, 100);
            bool pri = PlayerGameStatusSys.GetBool(GameDataKey.IsPrivilegePacks.ToString(), true);
            if (m < 10 && pri && Config.channelId != ChannelID.CT)
            {
                if(!ComponentFactory.Get<FingerConduct>().HasNotShowing(7))
                    pagePrivilegePacks.GetComponent<PagePrivilegePacks>().ShowPropSuit(PropType.Missile);
            }
        }
    }

    void OnDisable()
    {
        ComponentFactory.Get<FingerConduct>().Hide();
        if (pagePrivilegePacks.gameObject.activeSelf)
        {
            pagePrivilegePacks.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // For parallax, camera y 0 with itemsHeight 4096 gives position 1024, background y -136 -
        // 512 = -648 and cloud y -250. The cloud travels farther than the background, 1000 against
        // 544 per itemsHeight.
        float position = transCamera.localPosition.y + 1024f;
        float ratio = 544 * position / itemsHeight;
        background.localPosition = new Vector3(background.localPosition.x, -ratio - 512f, background.localPosition.z);
        float ratioCloud = 1000 * position / itemsHeight;
        cloud.localPosition = new Vector3(cloud.localPosition.x, -ratioCloud, cloud.localPosition.z);
        // Once its wait has passed, each bird drifts right and up each second by its speed. Past x
        // 400 it restarts at x -400 at a random height shifted by the cloud offset, with a new
        // speed and a wait of 2 to 7 whole seconds, because the int Random.Range excludes 8.
        if (Time.time > bird1FlyTime)
        {
            transBird1.Translate(0.5f * Time.deltaTime, speedBird1 * Time.deltaTime, 0);
            if (transBird1.localPosition.x > 400)
            {
                transBird1.localPosition = new Vector3(-400, Random.Range(-500, 300) + ratioCloud - 100, 0);
                speedBird1 = Random.Range(0.2f, 0.7f);
                bird1FlyTime = Time.time + Random.Range(2, 8);
            }
        }
        if (Time.time > bird2FlyTime)
        {
            transBird2.Translate(0.6f * Time.deltaTime, speedBird2 * Time.deltaTime, 0);
            if (transBird2.localPosition.x > 400)
            {
                transBird2.localPosition = new Vector3(-400, Random.Range(-500, 300) + ratioCloud - 100, 0);
                speedBird2 = Random.Range(0.2f, 0.5f);
                bird2FlyTime = Time.time + Random.Range(2, 8);
            }
        }
    }

    void onClickCup(GameObject go)
    {
        // The clicked object is the ClickButton child, and its parent's name is Item followed by
        // the index, so Substring(4) yields the index. With 3 modes, index 7 means scene 2, mode
        // 1.
        int index = int.Parse((go.transform.parent.name.Substring(4)));
        int sceneIndex = index / GameConfig.Modes.Count;
        int modeIndex = index % GameConfig.Modes.Count;
        if (GameConfig.Levels[index].IsUnlocked)
        {
            if (GameConfig.Modes[modeIndex].ModeType == ModeType.Gold)
            {
                // A scene's gold level can be played again only once an hour has passed since that
                // scene's saved start time.
                if ((System.DateTime.Now - Config.GoldPlayStartTime[sceneIndex]).TotalHours < 1)
                {
                    UIPublic.ShowHint(Localization.Get("GoldPlayHint"));
                    return;
                }
            }
            GameConfig.Levels.CurrentIndex = index;
            ComponentFactory.Get<FingerConduct>().CloseIfShowing();
            levelView.GetComponent<Animator>().enabled = true;
            levelView.gameObject.SetActive(true);
        }
        else
        {
            // The first mode of a scene gets the cup-count hint when the previous level's ranking
            // is below 4 (SaveRanking stores failures as 4) and the gold-cup total is under the
            // scene's requirement. Every other locked case gets the generic hint.
            if (modeIndex == 0 && GameConfig.Levels[index - 1].Ranking < 4 && GameConfig.Scenes.GoldCupCount < GameConfig.Scenes[sceneIndex].UnLockCupCount)
            {
                UIPublic.ShowHint(string.Format(Localization.Get("LevelSceneUnlockHint"), GameConfig.Scenes[sceneIndex].UnLockCupCount));
            }
            else
            {
                UIPublic.ShowHint(Localization.Get("LevelUnlockHint"));
            }
            // In debug builds only, tapping the same locked cup twice in a row opens it anyway,
            // setting the scene and mode indexes instead of Levels.CurrentIndex.
            if (Debug.isDebugBuild)
            {
                if (debugLevelIndex == index)
                {
                    UIPublic.ShowHint("Debug版本测试");
                    GameConfig.Scenes.CurrentIndex = index / GameConfig.Modes.Count;
                    GameConfig.Modes.CurrentIndex = index % GameConfig.Modes.Count;
                    ComponentFactory.Get<FingerConduct>().CloseIfShowing();
                    levelView.GetComponent<Animator>().enabled = true;
                    levelView.gameObject.SetActive(true);
                }
                else
                {
                    debugLevelIndex = index;
                }
            }
        }
    }

    void onClickPrivilegePacks(GameObject button)
    {
        pagePrivilegePacks.GetComponent<PagePrivilegePacks>().ShowPropSuit(PropType.Missile);
    }
}
