/*
 * Places gold pickups on the lanes and starts the nitrogen, invincible and lodestone item effects.
 * Every started item type is added to Config.useItemTypeList, and CreateGold checks that list for
 * Lodestone, so gold created after a lodestone starts is pulled as well. On the gold road, the
 * static position1 and position2 hold the last placed pair, and each SetPositionForGoldRoad call
 * continues past the farther of the two. The shield object stays in its field until StopInvincible
 * destroys it.
 */
using UnityEngine;

/// <summary>
/// 金币的摆放，道具效果（氮气、护盾、磁铁）的开始和结束
/// </summary>
public class StaticObstacleGen : MonoBehaviour
{
    /// <summary>金币预设的路径（Resources 下）</summary>
    public const string goldPath = "Props/PropsGIft/gold";

    /// <summary>金矿路两条车道上最后摆放的金币位置</summary>
    public static Vector3 position1;
    public static Vector3 position2;

    /// <summary>护盾是否生效</summary>
    public static bool isInvincibleActive = false;

    private GameObject goldPrefab;
    private GameObject shield;

    void Awake()
    {
        ComponentFactory.Register(this);
    }

    /// <summary>
    /// Forwards with speedRibbon set to false.
    /// </summary>
    public void GenerateItems(PropType type, bool use, bool fromPickup)
    {
        GenerateItems(type, use, fromPickup, false);
    }

    /// <summary>
    /// 开始道具效果；持续时间和结束由 Page17MainPage 控制
    /// </summary>
    public void GenerateItems(PropType type, bool use, bool fromPickup, bool speedRibbon)
    {
        // With use false nothing is recorded or started.
        if (!use)
        {
            return;
        }
        // The Contains check keeps each type in the list only once.
        if (!Config.useItemTypeList.Contains(type))
        {
            Config.useItemTypeList.Add(type);
        }
        switch (type)
        {
            case PropType.Nitrogen:
                ComponentFactory.Get<MotorAI>().SetNitrogenSpeed(Config.nitrogenMaxSpeed);
                PaticleSystem.StartPaticleSystem();
                break;
            case PropType.Invincible:
                isInvincibleActive = true;
                ShowShield();
                break;
            case PropType.Lodestone:
                // Gold already on the road is found by the gold tag; gold made later gets its
                // magnet from CreateGold.
                foreach (GameObject gold in GameObject.FindGameObjectsWithTag(GameObjectTagName.gold.ToString()))
                {
                    SetMagnet(gold, true);
                }
                break;
        }
    }

    /// <summary>
    /// 道具库存减一
    /// </summary>
    public void RemoveItem(PropType type)
    {
        // Stock is saved under the prop type's name and never goes below 0: a count of 0 stays 0.
        int count = PlayerGameStatusSys.GetInt(type.ToString(), 0);
        PlayerGameStatusSys.SetInt(type.ToString(), count > 0 ? count - 1 : 0);
    }

    /// <summary>
    /// 恢复普通尾焰
    /// </summary>
    public void SetDefaultParticle()
    {
        // Particles stop only when the player is not accelerating and a Fire1-tagged object
        // exists.
        if (!InputController.isAcceleration && GameObject.FindGameObjectWithTag(GameObjectTagName.Fire1.ToString()) != null)
        {
            PaticleSystem.StopPaticleSystem();
        }
    }

    public void StopInvincible()
    {
        isInvincibleActive = false;
        if (shield != null)
        {
            Destroy(shield);
            shield = null;
        }
    }

    private void ShowShield()
    {
        GameObject moto = GameObject.FindGameObjectWithTag(GameObjectTagName.MotorAI.ToString());
        // An existing shield is reused, so a second invincible does not create another one and
        // only restarts its flash timing.
        if (shield == null)
        {
            shield = Instantiate(Resources.Load(Config.ResourcePath.invincible), moto.transform.position, moto.transform.rotation) as GameObject;
            shield.transform.parent = moto.transform;
        }
        // The shield is reactivated because a reused shield may be inactive; its visible time
        // before flashing is invincibleDuration minus invincibleGuangDuration, e.g. 10 and 3 give
        // 7 s steady, then 3 s flashing.
        shield.SetActive(true);
        //最后几秒闪烁后隐藏
        shield.GetComponent<AlphaFlash>().Reset(Config.invincibleDuration - Config.invincibleGuangDuration, Config.invincibleGuangDuration);
    }

    /// <summary>
    /// 普通模式：在一条车道上摆一排金币
    /// </summary>
    public void SetPosition(Vector3 start, int roadway)
    {
        // Random.Range with ints excludes its upper bound, so the +1 lets maxGold occur, e.g. min
        // 3 and max 5 give 3, 4 or 5 coins spaced goldInvetalDistance apart along z.
        int count = Random.Range(Config.minGold, Config.maxGold + 1);
        for (int i = 0; i < count; i++)
        {
            CreateGold(new Vector3(start.x, start.y, start.z + i * Config.goldInvetalDistance));
        }
    }

    /// <summary>
    /// 金矿模式：在两条车道上接着摆下一段金币
    /// </summary>
    public void SetPositionForGoldRoad(float laneX1, float laneX2, float startZ, float endZ)
    {
        float y = ComponentFactory.Get<MotorAI>().GetCurrentPosition().y;
        // Continues one spacing past the last pair, but never before startZ, e.g. last z 100,
        // spacing 5 and startZ 120 give 120, while a last z of 130 gives 135.
        float z = GetLastPosForGoldRoad().z + Config.goldInvetalDistance;
        if (z < startZ)
        {
            z = startZ;
        }
        int count = Random.Range(Config.minGold, Config.maxGold + 1);
        // Placement also stops at endZ, so fewer than count pairs may be placed.
        for (int i = 0; i < count && z <= endZ; i++)
        {
            position1 = new Vector3(laneX1, y, z);
            position2 = new Vector3(laneX2, y, z);
            CreateGold(position1);
            CreateGold(position2);
            z += Config.goldInvetalDistance;
        }
        TaskSystem.isCreate = true;
    }

    /// <summary>
    /// 金矿路最远的金币位置，没有时为 Vector3.zero
    /// </summary>
    public Vector3 GetLastPosForGoldRoad()
    {
        // Before any gold-road placement both are Vector3.zero, so the result is zero; ties return
        // position1.
        return position1.z >= position2.z ? position1 : position2;
    }

    private void CreateGold(Vector3 position)
    {
        if (goldPrefab == null)
        {
            // The prefab is loaded once and cached for later coins.
            goldPrefab = Resources.Load(goldPath) as GameObject;
        }
        GameObject gold = Instantiate(goldPrefab, position, Quaternion.identity) as GameObject;
        SetMagnet(gold, Config.useItemTypeList.Contains(PropType.Lodestone));
    }

    private static void SetMagnet(GameObject gold, bool on)
    {
        // Every gold object must carry a Lodestone component.
        gold.GetComponent<Lodestone>().enabled = on;
    }
}
