/*
 * Builds and recycles a road. InitRoads instantiates one of five road prefabs into a static root,
 * or keeps or replaces the existing root, and shifts it back by a multiple of 640 that depends on
 * the mode. It then collects the road's named segments and lays them out 640 apart. Each time the
 * motor hits a MoveRoad trigger, RoadRenderHandler moves one segment forward to the next slot.
 * InitRoads must run before any trigger fires, because it fills roads and offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class RoadHandler : MonoBehaviour
{
    // Road Prefab
    private static GameObject roadObject = null;
    private GameObject roadPre;
    private GameObject roadDark;
    private GameObject roadPark;
    private GameObject goldRoad;

    /// <summary>
    /// Segment transforms, in a fixed order for each road; a trigger's index chooses which one
    /// RoadRenderHandler moves.
    /// </summary>
    private IList<Transform> roads = new List<Transform>();
    /// <summary>
    /// offset is the segment length and length is the Z of the most recently filled slot. Neither
    /// is set until InitRoads runs.
    /// </summary>
    private int offset;
    private int length;
    private int lastRoadIndex;

    void Awake()
    {
		ComponentFactory.Register (this);
    }

    /// <summary>
    /// Renders the road.
    /// the algorithm is move the sub road to next sub road
    /// </summary>
    /// <param name="index">Index.</param>
    public void RoadRenderHandler(int index)
    {
        // A trigger with the same index as the previous one is ignored, so entering one trigger
        // twice does not advance the road twice. Since ResetRoads sets lastRoadIndex to 0, a first
        // trigger of index 0 is ignored as well.
        if (index == lastRoadIndex)
        {
            return;
        }

        // Moves to the next slot. E.g. after a reset, index 1 sets length to 640 and puts roads[1]
        // at world Z 640; index 2 then puts roads[2] at 1280.
        length += offset;
       
        int moveIndex = 0;
        // can find the rule between road index and sub road index
        if (index == roads.Count)
        {
            moveIndex = 0;
        }
        else
        {
            moveIndex = index;
        }

        roads[moveIndex].position = new Vector3(0, 0, length);
        lastRoadIndex = index;

    }

    /// <summary>
    /// Inits the roads.
    /// </summary>
    /// <param name="roadIndex">The index of the road.</param>
    public void InitRoads(int roadIndex)
    {
        // Segment spacing in Z, used as the step by both ResetRoads and RoadRenderHandler.
        offset = 640;

        // Gold mode always uses the gold road, whatever index is passed in.
        if (GameConfig.Modes.CurrentType == ModeType.Gold)
        {
            roadIndex = 4;
        }
        // 清除老的route
        if (roadObject != null && roadObject.name != "TO DO")
        {
            Clear();  
        }  
        if (roadObject == null)
        {
            int indexCount = 0;
            GameObject road = null;
  
            switch(roadIndex)
            {
                case 0:
                    road = Resource.GetGameObject("Roads_V2/ROAD3_Park", OrignalObjectName.Road1);
                    roadObject = Instantiate(road) as GameObject;
                    // Starts the road a number of segment lengths back that depends on the mode,
                    // e.g. mode index 6 gives 6 % 4 = 2, so this road moves back 3 × 640 = 1920.
                    switch (GameConfig.Modes.CurrentIndex % 4)
                    {
                        case 0:
                            indexCount = 0;
                            break;
                        case 1:
                            indexCount = offset;
                            break;
                        case 2:
                            indexCount = offset * 3;
                            break;
                        case 3:
                            indexCount = offset * 4;
                            break;
                    }
                    break;

                case 1:
                    road = Resource.GetGameObject("Roads_V2/ROAD1_XueShan", OrignalObjectName.Road2);
                    roadObject = Instantiate(road) as GameObject;
                    switch (GameConfig.Modes.CurrentIndex % 4)
                    {
                        case 0:
                            indexCount = 0;
                            break;
                        case 1:
                            indexCount = offset;
                            break;
                        case 2:
                            indexCount = offset * 2;
                            break;
                        case 3:
                            indexCount = offset * 4;
                            break;
                    }
                    break;

                case 2:
                    road = Resource.GetGameObject("Roads_V2/ROAD2_Town", OrignalObjectName.Road3);
                    roadObject = Instantiate(road) as GameObject;
                    switch (GameConfig.Modes.CurrentIndex % 4)
                    {
                        case 0:
                            indexCount = 0;
                            break;
                        case 1:
                            indexCount = offset;
                            break;
                        case 2:
                            indexCount = offset * 3;
                            break;
                        case 3:
                            indexCount = offset * 4;
                            break;
                    }
                    break;
                case 3:
                    road = Resource.GetGameObject("Roads_V2/ROAD4_MoRi", OrignalObjectName.Road4);
                    roadObject = Instantiate(road) as GameObject;
                    // This road cycles over three mode positions instead of four, e.g. mode index
                    // 4 gives 4 % 3 = 1 and a shift of 1280.
                    switch (GameConfig.Modes.CurrentIndex % 3)
                    {
                        case 0:
                            indexCount = 0;
                            break;
                        case 1:
                            indexCount = offset * 2;
                            break;
                        case 2:
                            indexCount = offset * 3;
                            break;
                    }
                    break;
                case 4:
                    road = Resource.GetGameObject("Roads_V2/ROAD5_Gold", OrignalObjectName.Road5);
                    roadObject = Instantiate(road) as GameObject;
                    break;
            }
            // The gold road leaves indexCount at 0. A roadIndex outside 0..4 leaves roadObject
            // null, which makes this line throw.
            roadObject.transform.Translate(0,0, -indexCount);
            roadObject.tag = GameObjectTagName.road.ToString();
        } // end of if (roadObject == null)
  
        // 填充子路信息
        roads.Clear();
        // The segment order set here defines what each trigger index means. Transform.FindChild
        // returns null for a missing child name, which would make ResetRoads throw; the gold road
        // has only two segments.
        switch(roadIndex)
        {
            case 0:
                roads.Add(roadObject.transform.FindChild("Parklake"));
                roads.Add(roadObject.transform.FindChild("Parkprecipice"));
                roads.Add(roadObject.transform.FindChild("ParkTunnel"));
                roads.Add(roadObject.transform.FindChild("Parkice"));
                roads.Add(roadObject.transform.FindChild("ParkGrass"));
    
                break;
            case 1:
                roads.Add(roadObject.transform.FindChild("a"));
                roads.Add(roadObject.transform.FindChild("b"));
                roads.Add(roadObject.transform.FindChild("c"));
                roads.Add(roadObject.transform.FindChild("d"));
                roads.Add(roadObject.transform.FindChild("e"));
    
                break;
            case 2:
                roads.Add(roadObject.transform.FindChild("ShopRoad"));
                roads.Add(roadObject.transform.FindChild("BridgeRoad"));
                roads.Add(roadObject.transform.FindChild("SuidaoRoad"));
                roads.Add(roadObject.transform.FindChild("WaterRoad"));
                roads.Add(roadObject.transform.FindChild("HouseRoad"));
                break;
            case 3:
                roads.Add(roadObject.transform.FindChild("A"));
                roads.Add(roadObject.transform.FindChild("B"));
                roads.Add(roadObject.transform.FindChild("C"));
                roads.Add(roadObject.transform.FindChild("D"));
                roads.Add(roadObject.transform.FindChild("E"));
    
                break;
            case 4:
                roads.Add(roadObject.transform.FindChild("a"));
                roads.Add(roadObject.transform.FindChild("b"));
                break;
        }      
        // End of roads.Add

        ResetRoads();
    }

    /// <summary>
    /// Resets the roads.
    /// </summary>
    private void ResetRoads()
    {
        // Clearing lastRoadIndex lets the first trigger after a reset move a segment again.
        length = 0;
        lastRoadIndex = 0;
        for (int index = 0; index < roads.Count; index++)
        {
            // Segment i is placed at local Z i × 640, e.g. 0, 640, 1280, 1920 and 2560 for five
            // segments.
            length = index * offset;
            roads[index].localPosition = new Vector3(0, 0, length);
        }
        // length goes back to 0, so RoadRenderHandler's first move after a reset lands at 640.
        length = 0;
    }

    /// <summary>
    /// Clear this instance.
    /// </summary>
    private static void Clear()
    {
        //  清除route对象
        Destroy(roadObject);
        // Nulling the static reference lets InitRoads build a fresh road; Unity carries out the
        // Destroy call later in the frame.
        roadObject = null;
    }
}
