/*
 * Spawns traffic cars as obstacles ahead of the generator, reusing cached instances before making
 * new ones. ProduceObstacles gets a car through GetCar (cache first, else CreateCar, which
 * registers it in GlobalCacheSys and the static carObjs list), then resets its CarAI state and
 * places it. GetCarPostion works out a spawn point from the furthest-ahead cached car, the lane
 * and both cars' lengths. ResetMovableObstacleGen parks cached objects behind the start and frees
 * them for reuse, while Clear destroys every car created so far. Awake must run first, because it
 * loads the prefabs that CreateCar copies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//移动型障碍物生成器[控制汽车障碍物的生成],用于生成场景中的汽车
public class MovableObstacleGen : MonoBehaviour
{
    /// <summary>
    /// A spawned car is never placed less than this far in z ahead of this generator's own
    /// position.
    /// </summary>
    public const float carDistanceForMoto = 40f;
    #region 数据成员
    float initCarY;
    Vector3 initPosition;
    Quaternion initRoation;

    /// <summary>
    /// X offset for each lane, indexed by roadway minus one, so roadway must be 1 to 3.
    /// </summary>
    float[] carStandardPostionX = { -2f, 0f, 2f };
    //此数组按汽车大小(size)索引，不可改变
    float[] carLength = { 2, 3, 7 };

    /// <summary>
    /// Lowered by 10 each time GetCar has to create a car.
    /// </summary>
    int initZCount = 0;
    int produceCarCount = 0;
    /// <summary>
    /// Static, so it is shared by every generator and holds every car any of them created; Clear
    /// empties it.
    /// </summary>
    static List<GameObject> carObjs = new List<GameObject>();
    #endregion

    #region 障碍物样式
    GameObject ClosedCar = null;
    GameObject FireTruckCar = null;
    GameObject FreightCar = null;
    GameObject PickupCar = null;
    GameObject PikaCar = null;
    GameObject SchoolBus = null;
    #endregion

    #region 生命周期

    void Awake()
    {
        // Registers this instance so other code can reach it through ComponentFactory.Get.
        ComponentFactory.Register(this);
        initCarY = 0.1f;
        initPosition = new Vector3(0, initCarY, -50);
        initRoation = new Quaternion(0, 180, 0, 0);

        // Prefabs are loaded once here; CreateCar only copies them and needs these loaded.
        ClosedCar = Resource.GetGameObject("CarObject/ClosedCar", OrignalObjectName.CloseCarPre);
        PickupCar = Resource.GetGameObject("CarObject/PickUpCar", OrignalObjectName.PickupCarPre);
        FreightCar = Resource.GetGameObject("CarObject/FreightCar", OrignalObjectName.FreightCarPre);
        FireTruckCar = Resource.GetGameObject("CarObject/FireTruck", OrignalObjectName.FireTruckCarPre);
        PikaCar = Resource.GetGameObject("CarObject/PikaCar", OrignalObjectName.PikaCarPre);
        SchoolBus = Resource.GetGameObject("CarObject/SchoolBus", OrignalObjectName.SchoolBusPre);
    }

    #endregion

    #region 障碍物汽车创建、回收
    //创建障碍物型汽车[小汽车、货车、消防车]
    GameObject CreateCar(ResourceName carType)
    {
        GameObject newCar = null;
        // Every type is spawned at the origin, turned 180 degrees about y; an unlisted type leaves
        // newCar null, so nothing is cached or returned.
        switch (carType)
        {
            case ResourceName.ClosedCar:
                newCar = Instantiate(ClosedCar, Vector3.zero, Quaternion.Euler(0, 180, 0)) as GameObject;
                break;
            case ResourceName.PickupCar:
                newCar = Instantiate(PickupCar, Vector3.zero, Quaternion.Euler(0, 180, 0)) as GameObject;
                break;
            case ResourceName.FreightCar:
                newCar = Instantiate(FreightCar, Vector3.zero, Quaternion.Euler(0, 180, 0)) as GameObject;
                break;
            case ResourceName.FireTruckCar:
                newCar = Instantiate(FireTruckCar, Vector3.zero, Quaternion.Euler(0, 180, 0)) as GameObject;
                break;
            case ResourceName.PikaCar:
                newCar = Instantiate(PikaCar, Vector3.zero, Quaternion.Euler(0, 180, 0)) as GameObject;
                break;
            case ResourceName.SchoolBus:
                newCar = Instantiate(SchoolBus, Vector3.zero, Quaternion.Euler(0, 180, 0)) as GameObject;
                break;
        }

        //添加进缓存  
        if (newCar != null)
        {
            // Caching under its type lets a later GetCar reuse this instance instead of creating
            // another.
            GlobalCacheSys.AddCacheGameObject(newCar.gameObject, carType, GlobalCacheType.ObstacleCar);
            newCar.transform.parent = transform;
            carObjs.Add(newCar);
        }

        return newCar;
    }

    //清楚所有汽车
    public static void Clear()
    {
        foreach (GameObject car in carObjs)
        {
            // The cache entries still point at these destroyed objects; ResetMovableObstacleGen
            // later drops such entries once they read as null.
            Destroy(car);
        }
        carObjs.Clear();
    }

    //获取可以使用的障碍物汽车对象
    Transform GetCar(ResourceName carType)
    {
        GameObject car = null;

        //获取缓存中可用的汽车
        car = GlobalCacheSys.GetGameObject(carType);

        //没有创建一个汽车    
        if (car == null)
        {
            initZCount -= 10;
            Vector3 pos = new Vector3(initPosition.x, initPosition.y, initPosition.z + initZCount);
            car = CreateCar(carType);
            // A newly created car is marked used right away, so the cache will not hand it out
            // again.
            GlobalCacheSys.SetGameObjectIsUsed(car.GetInstanceID(), true);
        }

        return car.transform;
    }

    //获取是否应该生产带有动作的汽车
    bool GetCarBehavior()              //Using for percentage
    {
        int currentSceneIndex = GameConfig.Scenes.CurrentIndex;  //场景难度系数
        int gameModeIndex = GameConfig.Modes.CurrentIndex;       //模式难度系数

        //具体计算方式查看文档
        int percentage = 10 + currentSceneIndex * 2 + gameModeIndex * 2;

        // The integer overload excludes 100, so this gives 1 to 99. With scene index 2 and mode
        // index 1 the percentage is 16, and the result is true for 16 of the 99 values.
        int random = UnityEngine.Random.Range(1, 100);
        return percentage >= random;
    }
    #endregion

    #region 障碍物汽车的生成
    //获取汽车生成的位置[z]
    float GetCarDistanceShift(bool isOnSameWay, bool isFirstCar, float standardDistance)
    {
        float distanceShift = 0;
        // First car: a gap of 20 to 32. Others: 0.8 to 2 times the minimum. With lengths 2 and 7
        // the minimum is 9, so a draw of 7.5 is raised to 9.
        if (isFirstCar)
        {
            distanceShift = UnityEngine.Random.Range(20f, 32f);
        }
        else
        {
            distanceShift = UnityEngine.Random.Range(standardDistance * 0.8f, standardDistance * 2f);
        }

        if (distanceShift < standardDistance)
        {
            distanceShift = standardDistance;
        }

        return distanceShift;
    }

    //获取障碍物汽车的出生点
    Vector3 GetCarPostion(CarAI current, bool isFirstCar)
    {
        // With no cached car ahead of z 0, the car goes exactly carDistanceForMoto ahead in its
        // own lane.
        GameObject maxAIObj = GetObstaclesOfMaxZ();

        if (maxAIObj == null)
        {
            return new Vector3(carStandardPostionX[current.roadway - 1], initCarY, transform.position.z + carDistanceForMoto);
        }

        CarAI maxAICar = maxAIObj.GetComponent("CarAI") as CarAI;

        float carZ = 0;
        // The minimum gap is the sum of both cars' lengths, looked up by size minus one, so size
        // must be 1 to 3.
        float shiftTotal = carLength[maxAICar.size - 1] + carLength[current.size - 1];

        if (maxAICar.roadway == current.roadway)
        {
            carZ = maxAIObj.transform.position.z + GetCarDistanceShift(true, isFirstCar, shiftTotal);
            // With the generator at z 100, the furthest car at 120 and a gap of 15, carZ is 135;
            // that is only 35 ahead, so it is raised to 140.
            if (carZ - transform.position.z < carDistanceForMoto)
            {
                carZ = transform.position.z + carDistanceForMoto;
            }

            return new Vector3(carStandardPostionX[current.roadway - 1], initCarY, carZ);
        }
        else
        {
            carZ = maxAIObj.transform.position.z + GetCarDistanceShift(false, isFirstCar, shiftTotal);
            if (carZ - transform.position.z < carDistanceForMoto)
            {
                carZ = transform.position.z + carDistanceForMoto;
            }

            return new Vector3(carStandardPostionX[current.roadway - 1], initCarY, carZ);
        }
    }

    //获取车道上有障碍物汽车的最大的Z值
    GameObject GetObstaclesOfMaxZ()
    {
        GameObject result = null;
        // Since maxZ starts at 0, only cars with z above 0 qualify, and parked cars at negative z
        // are skipped.
        float maxZ = 0;
        // Scans every cached obstacle car, used or not, and keeps the one with the largest z.
        foreach (var go in GlobalCacheSys.GetGameObjects(GlobalCacheType.ObstacleCar))
        {
            if (maxZ < go.transform.position.z)
            {
                maxZ = go.transform.position.z;
                result = go;
            }
        }

        return result;
    }

    //生产一个障碍物
    //该方法的返回值提供外部调用，参数提供render处理->告诉render要创建出什么物品以及如何去他渲染那个物体
    public GameObject ProduceObstacles(ResourceName carType, float obstaclesCarSpeed, bool isTurn, int turnDirection, int roadway, Vector3 carPostion, Quaternion carRotation, float startToTurnDistance)
    {

        Transform car = GetCar(carType);

        var carCompoent = car.GetComponent("CarAI") as CarAI;
        carCompoent.speed = obstaclesCarSpeed;
        carCompoent.isTurn = isTurn;

        //颜色
        if (carCompoent.color == 0)
        {
            carCompoent.color = RandomCarColor();
        }

        //大小
        carCompoent.size = (int)carType;
        //转向方向
        carCompoent.turnDirection = turnDirection;
        //车道数
        carCompoent.roadway = roadway;

        car.position = carPostion;
        car.rotation = carRotation;

        // These flags are reset so that a reused car starts its run like a new one.
        carCompoent.isUsed = true;
        carCompoent.isOverCar = false;
        carCompoent.turnCompleted = false;
        carCompoent.changeMaterialsFinished = false;
        carCompoent.startToRestore = false;
        carCompoent.startToTurnDistance = startToTurnDistance;

        var carColliders = car.GetComponentsInChildren<BoxCollider>();
        // Colliders and renderer are switched back on so that a reused car collides and shows
        // again.
        foreach (var collider in carColliders)
        {
            collider.enabled = true;
        }

        car.renderer.enabled = true;

        return car.gameObject;
    }

    //设置汽车的随机颜色
    int RandomCarColor()
    {
        // Returns 1 to 5; the integer upper bound is excluded.
        return UnityEngine.Random.Range(1, 6);
    }

    //设置汽车的随机车道
    int RandomRoadway()
    {
        // Returns 1 to 3, which matches the indices of carStandardPostionX.
        return UnityEngine.Random.Range(1, 4);
    }
    #endregion

    //游戏结束时，重置障碍物控制器
    public void ResetMovableObstacleGen()
    {
        // The index is lowered before each use, so the first live entry goes to z -20, the next to
        // z -30, and so on, all behind the start.
        int index = -10;
        List<int> removeNullObjList = new List<int>();
        foreach (var item in GlobalCacheSys.gameObjectCache)
        {
            // Destroyed objects compare equal to null. Their keys are collected and removed after
            // the loop, because removing from the dictionary while iterating over it would throw.
            if (item.Value.obj == null)
            {
                removeNullObjList.Add(item.Key);
                continue;
            }
            index -= 10;

            switch (item.Value.resName)
            {
                case ResourceName.ClosedCar:
                    item.Value.obj.transform.position = new Vector3(0, 0, index);
                    break;
                case ResourceName.PickupCar:
                    item.Value.obj.transform.position = new Vector3(0, 0, index);
                    break;
                case ResourceName.FreightCar:
                    item.Value.obj.transform.position = new Vector3(0, 0, index);
                    break;
                case ResourceName.FireTruckCar:
                    item.Value.obj.transform.position = new Vector3(0, 0, index);
                    break;
                case ResourceName.PikaCar:
                    item.Value.obj.transform.position = new Vector3(0, 0, index);
                    break;
                case ResourceName.SchoolBus:
                    item.Value.obj.transform.position = new Vector3(0, 0, index);
                    break;
            }

            // Every live cache entry is freed, including entries whose type is not in the switch
            // and whose position is left unchanged.
            GlobalCacheSys.SetGameObjectIsUsed(item.Value.obj.GetInstanceID(), false);
        }

        foreach (var instanceID in removeNullObjList)
        {
            GlobalCacheSys.gameObjectCache.Remove(instanceID);
        }

        removeNullObjList.Clear();
    }
}
