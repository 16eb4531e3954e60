/*
 * Spawns, places and recycles the moving obstacle cars. Awake loads six car templates once.
 * ProduceObstacles asks GetCar for an idle car from the shared GlobalCacheSys pool; a new instance
 * is built and registered through CreateCar only when the pool has none of that type, and the car
 * then gets its CarAI settings, pose and colliders. Helper methods pick a lane, a colour, a random
 * behaviour roll, and a spacing ahead of the cached car with the highest Z.
 * ResetMovableObstacleGen parks cached cars behind the start and frees every live cache entry,
 * while the static Clear destroys every car CreateCar made.
 */
using UnityEngine;
using System.Collections.Generic;
public class MovableObstacleGen : MonoBehaviour
{
    /// <summary>
    /// Minimum Z distance kept between this generator's own position and a newly placed car;
    /// GetCarPostion pushes any closer placement out to exactly this distance.
    /// </summary>
    public const float carDistanceForMoto = 40f;
    // Obstacle Cars
    private GameObject ClosedCar;
    private GameObject PickupCar;
    private GameObject FreightCar;
    private GameObject FireTruckCar;
    private GameObject PikaCar;
    private GameObject SchoolBus;

    /// <summary>
    /// Running Z offset, decreased by 10 each time GetCar has to build a new car.
    /// </summary>
    private int initZCount = 0;
    private int produceCarCount = 0;
    private float initCarY = 0.1f;

    private Vector3 initPosition;
    private Quaternion initRoation;

    /// <summary>
    /// Lane X positions, indexed by roadway minus one, so roadways 1, 2 and 3 map to X values of
    /// -2, 0 and 2.
    /// </summary>
    private float[] carStandardPostionX = { -2.0f, 0.0f, 2.0f };
    /// <summary>
    /// Car lengths, indexed by CarAI.size minus one; size comes from the ResourceName value, so it
    /// must be 1..3 for the spacing lookup to stay in range.
    /// </summary>
    private float[] carLength = { 2.0f, 3.0f, 7.0f };

    /// <summary>
    /// Static list shared by every generator, holding each instance CreateCar made; Clear destroys
    /// these cars and empties the list.
    /// </summary>
    private static List<GameObject> carObjs = new List<GameObject>();

    void Awake()
    {
        // Registers this instance so other components can reach it through ComponentFactory.Get.
        ComponentFactory.Register(this);

        initCarY = .1f;
        initPosition = new Vector3(0, initCarY, -50);
        initRoation = new Quaternion(0f, 180f, 0f, 0f);
        
        // Each template is fetched once here and cloned by CreateCar, so Awake must run before any
        // car is produced.
        ClosedCar = Resource.GetGameObject("CarObject/ClosedCar", OrignalObjectName.CloseCarPre);
        PickupCar = Resource.GetGameObject("CarObject/PickUpCar", OrignalObjectName.PickupCarPre);
        FreightCar = Resource.GetGameObject("CarObject/FreightCar", OrignalObjectName.FreightCarPre);
        FireTruckCar = Resource.GetGameObject("CarObject/FireTruck", OrignalObjectName.FireTruckCarPre);
        PikaCar = Resource.GetGameObject("CarObject/PikaCar", OrignalObjectName.PikaCarPre);
        SchoolBus = Resource.GetGameObject("CarObject/SchoolBus", OrignalObjectName.SchoolBusPre);
    }
    
    /// <summary>
    /// Returns a car ready to drive. GetCar supplies a pooled or freshly built instance, then each
    /// CarAI field is overwritten, because a reused car still holds whatever values its previous
    /// run left.
    /// </summary>
    public GameObject ProduceObstacles(ResourceName carType, float obstaclesCarSpeed,
        bool isTurn, int turnDirection, int roadway, Vector3 carPostion, Quaternion carRotation, float startToTurnDistance)
    {   
        Transform obstacleCar = null;
        
        obstacleCar = GetCar(carType);

        // Each car template must carry a CarAI component; without one the cast yields null and the
        // first assignment below throws.
        var carAI = obstacleCar.GetComponent("CarAI") as CarAI;        
        // Set parameters for car
        carAI.speed = obstaclesCarSpeed;
        carAI.isTurn = isTurn;
        // A colour is chosen only once per instance. A value of 0 means none has been assigned
        // yet, and a recycled car keeps the colour it already has.
        if (carAI.color == 0)
        {
            carAI.color = this.RandomCarColor();
        }
        // The enum's numeric value becomes the size, which GetCarPostion uses as a 1-based index
        // into carLength.
        carAI.size = (int)carType;
        carAI.turnDirection = turnDirection;
        carAI.roadway = roadway;
        obstacleCar.position = carPostion;
        obstacleCar.rotation = carRotation;
        // The used flag and the turn, material and restore flags are reset on every reuse so a
        // pooled car starts from a fresh state.
        carAI.isUsed = true;
        carAI.turnCompleted = false;
        carAI.changeMaterialsFinished = false;
        carAI.startToRestore = false;
        carAI.startToTurnDistance = startToTurnDistance;

        // Enable box colliders and render
        BoxCollider[] boxColliders = obstacleCar.GetComponentsInChildren<BoxCollider>();
        // Every child BoxCollider is switched back on, so a recycled car collides again however it
        // was left.
        foreach (BoxCollider boxCollider in boxColliders)
        {
            boxCollider.enabled = true;   
        }
        

        obstacleCar.renderer.enabled = true;

        return obstacleCar.gameObject;
    }

    /// <summary>
    /// Builds the car with mold.
    /// </summary>
    /// <param name="carType">Car type.</param>
    private GameObject CreateCar(ResourceName carType)
    {
        // Each type is spawned at the origin, turned 180° about Y, and ProduceObstacles
        // repositions it afterwards. A type with no case leaves carObj null, so nothing is
        // registered and null is returned.
        GameObject carObj = null;
        
        // Produces car with mold 
        switch (carType)
        {
            case ResourceName.ClosedCar:
                carObj = Instantiate(ClosedCar, Vector3.zero, Quaternion.Euler(0f, 180f, 0f)) as GameObject;                
                break;

            case ResourceName.PickupCar:
                carObj = Instantiate(PickupCar, Vector3.zero, Quaternion.Euler(0f, 180f, 0f)) as GameObject;                
                break;

            case ResourceName.FreightCar:
                carObj = Instantiate(FreightCar, Vector3.zero, Quaternion.Euler(0f, 180f, 0f)) as GameObject;
                break;

            case ResourceName.FireTruckCar:
                carObj = Instantiate(FireTruckCar, Vector3.zero, Quaternion.Euler(0f, 180f, 0f)) as GameObject;
                break;

            case ResourceName.PikaCar:
                carObj = Instantiate(PikaCar, Vector3.zero, Quaternion.Euler(0f, 180f, 0f)) as GameObject;
                break;

            case ResourceName.SchoolBus:
                carObj = Instantiate(SchoolBus, Vector3.zero, Quaternion.Euler(0f, 180f, 0f)) as GameObject;
                break;
        }

        if (carObj != null)
        {

            // The new car is cached under its type so later GetCar calls can reuse it. It is also
            // parented under this generator and recorded for the static Clear.
            GlobalCacheSys.AddCacheGameObject(carObj.gameObject, carType, GlobalCacheType.ObstacleCar);
            carObj.transform.parent = transform;
            carObjs.Add(carObj);
        }

        return carObj;
    }

    /// <summary>
    /// Gets a car of the given type.
    /// </summary>
    /// <returns>The car's transform.</returns>
    private Transform GetCar(ResourceName carType)
    {
        GameObject carObj = null;        
        // Tries the pool first; null means no idle car of this type exists.
        carObj = GlobalCacheSys.GetGameObject(carType);

        if (carObj == null)
        {
            // A new car is built only when the pool is empty.
            initZCount = initZCount - 10;

            Vector3 initPostion = new Vector3(initPosition.x, initPosition.y, initPosition.z + initZCount);
            carObj = CreateCar(carType);
            // Marking the new car used right away stops the next lookup from handing out the same
            // instance.
            GlobalCacheSys.SetGameObjectIsUsed(carObj.GetInstanceID(), true);
        }

        return carObj.transform;
    }

    /// <summary>
    /// Scans all cached obstacle cars and returns the one furthest ahead in Z. Because maxZ starts
    /// at 0, a car at Z 0 or below is never picked, so parked cars at negative Z are skipped and
    /// null comes back when no car has a positive Z.
    /// </summary>
    private GameObject GetObstaclesOfMaxZ()
    {
        GameObject obstaclesCar = null;
        float maxZ = 0f;

        foreach (GameObject obstacleCar in GlobalCacheSys.GetGameObjects(GlobalCacheType.ObstacleCar))
        {
            if (maxZ < obstacleCar.transform.position.z)
            {
                maxZ = obstacleCar.transform.position.z;
                obstaclesCar = obstacleCar;
            }
        }

        return obstaclesCar;
    }

    /// <summary>
    /// Gets the car postion.
    /// </summary>
    /// <returns>The car postion.</returns>
    private Vector3 GetCarPostion(CarAI current, bool isFirstCar)
    {
        // The new car is put in its lane's X position. With no car ahead, it sits
        // carDistanceForMoto in front of this generator.
        Vector3 currentCarPosition;
        GameObject prevObstacleCar = GetObstaclesOfMaxZ();

        if (prevObstacleCar == null)
        {
            currentCarPosition = new Vector3(carStandardPostionX[current.roadway - 1], initCarY, transform.position.z + carDistanceForMoto);
        }
        else
        {
            var prevCar = prevObstacleCar.GetComponent("CarAI") as CarAI;
            float zIndex = 0f;
            // The minimum gap is the sum of both cars' lengths, e.g. a size-1 car behind a size-3
            // car needs at least 2 + 7 = 9.
            float standardDistance = carLength[prevCar.size - 1] + carLength[current.size - 1];

            if (prevCar.roadway == current.roadway)
            {
                // New Z is the leading car's Z plus a random shift, clamped forward to exactly 40
                // ahead of this generator if it lands closer. E.g. with the generator at 100, the
                // leader at 120 and a shift of 9, the result is 129; that is within 40 of 100, so
                // 140 is used.
                zIndex = prevObstacleCar.transform.position.z + GetCarDistanceShift(true, isFirstCar, standardDistance);
                if (zIndex - transform.position.z < carDistanceForMoto)
                {
                    zIndex = transform.position.z + carDistanceForMoto;
                }
                currentCarPosition = new Vector3(carStandardPostionX[current.roadway - 1], initCarY, zIndex);                
            }
            else
            {
                zIndex = prevObstacleCar.transform.position.z + GetCarDistanceShift(false, isFirstCar, standardDistance);
                if (zIndex - transform.position.z < carDistanceForMoto)
                {
                    zIndex = transform.position.z + carDistanceForMoto;
                }
                currentCarPosition = new Vector3(carStandardPostionX[current.roadway - 1], initCarY, zIndex);
            }
        }

        return currentCarPosition;

    }

    private float GetCarDistanceShift(bool isOnSameWay, bool isFirstCar, float standardDistance)
    {
       float carDistanceShift = 0;

       // The first car gets a shift between 20 and 32, while later cars get 0.8 to 2 times the
       // standard gap, e.g. 7.2 to 18 for a gap of 9.
       if (isFirstCar)
        {
            carDistanceShift = Random.Range(20f, 32f);
        }
        else
        {
            carDistanceShift = Random.Range(standardDistance * 0.8f, standardDistance * 2);
        }

       // The shift never goes below the standard distance, so touching cars cannot overlap; e.g. a
       // roll of 7.2 against a standard of 9 becomes 9.
       if (carDistanceShift < standardDistance)
       {
           carDistanceShift = standardDistance;
       }
       return carDistanceShift;

    }

    private int RandomCarColor()
    {
        // Unity's integer Random.Range excludes its upper bound, so colours are 1..5 and never the
        // 0 that ProduceObstacles treats as unassigned.
        int randomColor = Random.Range(1, 6);
        return randomColor;
    }

    /// <summary>
    /// Random the roadway.
    /// </summary>
    /// <returns>The roadway.</returns>
    private int RandomRoadway()
    {
        // Returns 1..3 because the upper bound is exclusive, which matches the 1-based lanes of
        // carStandardPostionX.
        int roadway = Random.Range(1, 4);
        return roadway;
    }

    private bool GetCarBehavior()
    {
        bool result = false;
        int randomW = 0;
        int randomV = 0;
        // The percentage threshold grows with the scene and mode index, e.g. scene 2 and mode 1
        // give 10 + 4 + 2 = 16. The roll covers 1..99, so the result is true for 16 of the 99
        // values.
        randomW = 10 + GameConfig.Scenes.CurrentIndex * 2 + GameConfig.Modes.CurrentIndex * 2;
        
        randomV = Random.Range(1, 100);
        if (randomW >= randomV)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    public void ResetMovableObstacleGen()
    {
        // Parking rows start at -10 and step back by 10 for each live cache entry, giving Z values
        // of -20, -30 and so on.
        int initZ = -10;

        List<int> gameObjectKeys = new List<int>();
        foreach (KeyValuePair<int, GameObjectConfig> kvp in GlobalCacheSys.gameObjectCache)
        {

            // Entries whose object has been destroyed are gathered here and removed after the
            // loop, because changing a dictionary while enumerating it throws.
            if (kvp.Value.obj == null)
            {
                gameObjectKeys.Add(kvp.Key);
            }
            else
            {
                initZ = initZ - 10;
                // Each of the six car types is moved to X 0, Y 0 at its row. Entries with any
                // other resource name stay where they are, but they still use up a row and are
                // freed.
                switch (kvp.Value.resName)
                {
                    case ResourceName.ClosedCar:
                        kvp.Value.obj.transform.position = new Vector3(0, 0, initZ);
                        break;

                    case ResourceName.PickupCar:
                        kvp.Value.obj.transform.position = new Vector3(0, 0, initZ);
                        break;

                    case ResourceName.FreightCar:
                        kvp.Value.obj.transform.position = new Vector3(0, 0, initZ);
                        break;

                    case ResourceName.FireTruckCar:
                        kvp.Value.obj.transform.position = new Vector3(0, 0, initZ);
                        break;

                    case ResourceName.PikaCar:
                        kvp.Value.obj.transform.position = new Vector3(0, 0, initZ);
                        break;

                    case ResourceName.SchoolBus:
                        kvp.Value.obj.transform.position = new Vector3(0, 0, initZ);
                        break;
                }

                // Every live entry is marked unused so GetCar can hand it out again.
                GlobalCacheSys.SetGameObjectIsUsed(kvp.Value.obj.GetInstanceID(), false);
            }
        }

        foreach (int key in gameObjectKeys)
        {
            GlobalCacheSys.gameObjectCache.Remove(key);
        }
        gameObjectKeys.Clear();
    }

    public static void Clear()
    {
        // Destroys the cars built by every generator. Their cache entries remain until
        // ResetMovableObstacleGen removes the ones whose object now compares equal to null.
        foreach (GameObject car in carObjs)
        {
            Destroy(car);
        }
        carObjs.Clear();
    }

}
