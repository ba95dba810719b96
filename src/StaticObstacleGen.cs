/*
 * Spawns gold coins during the main play mode and applies prop effects. Each Update places at most
 * one coin, or one pair on the gold road, stepping along a lane pattern set up by SetPosition or
 * along two fixed lanes set up by SetPositionForGoldRoad. A batch ends when goldCount runs out,
 * and then nothing spawns until the next setup call. Prop counts and gold are stored in
 * PlayerGameStatusSys and flushed after each change. Active props are tracked in
 * Config.useItemTypeList, and the lodestone's 18-second window is checked only when a new coin
 * spawns.
 */
using UnityEngine;
using System.Collections.Generic;
public class StaticObstacleGen : MonoBehaviour
{
    public GameObject goldPre;
    /// <summary>
    /// Current coin positions of the two gold-road lanes; Vector3.zero means the road has not
    /// started, so the next pair is placed at Config.startPosForGoldRoad + 1.
    /// </summary>
    public static Vector3 position2 = Vector3.zero;
   public static Vector3 position1 = Vector3.zero;
   /// <summary>
   /// Position of the last coin placed outside the gold road; each new coin is derived from it.
   /// </summary>
   private Vector3 currentPosition;
   /// <summary>
   /// x coordinates of the two gold-road lanes (with xForGoldRoad2), fixed for the whole road by
   /// SetPositionForGoldRoad.
   /// </summary>
   private float xForGoldRoad1;
   private  float start;
   /// <summary>
   /// Lane pattern for normal coins: 1 drifts right, 3 drifts left, 2 zigzags between x = -2 and x
   /// = 2; any other value only advances z.
   /// </summary>
   private  int roadway;
   //路线
   private int patternGold;
   //金币图案
   private float lodestoneTime;
   private bool isLodestone;
   /// <summary>
   /// Set by SetPosition and SetPositionForGoldRoad and cleared when a batch runs out; while false
   /// no coins are spawned.
   /// </summary>
   private bool isGenerate;
   //是否生成
   private int goldCount;
   //金币个数
   private int flag;
   //标志
   private float end;
   private float xForGoldRoad2;
   /// <summary>
   /// Static flag raised by StartInvincible and lowered by StopInvincible, readable by other
   /// classes without a reference to this component.
   /// </summary>
   public static bool isInvincibleActive = false;
   private void Awake()
   {
       // Registering lets other code fetch this component through ComponentFactory.Get, the same
       // way this class fetches MotorAI.
       ComponentFactory.Register(this);
   }
   //添加物品
   public void AddItem(PropType itemType)
   {
       // Counts are stored under the enum name of the prop type, so renaming an enum value makes
       // its stored count unreachable.
       int num = PlayerGameStatusSys.GetInt(itemType.ToString())+1;
       PlayerGameStatusSys.SetInt(itemType.ToString(), num);
       PlayerGameStatusSys.Flush();
   }

   //添加物品数目
   public void AddItemCounts(PropType itemType,int count)
   {
       // Adds count to the stored value; a negative count lowers the total with no clamp, unlike
       // RemoveItem.
       int num = PlayerGameStatusSys.GetInt(itemType.ToString()) + count;
       PlayerGameStatusSys.SetInt(itemType.ToString(), num);
       PlayerGameStatusSys.Flush();
   }

   /// <summary>
   /// Runs once per frame, so while a batch is active coins spawn at one coin, or one pair, per
   /// frame.
   /// </summary>
   void Update()
   {
       if (Config.CurrentMode == GameMode.MainPlayMode)
       {
           if (Config.isEnterGoldRoad)
           {
               LoadGoldByGoldRoad();
           }
           else
           {
               // Resetting both lane positions here makes the next gold road start from its start
               // position instead of continuing the old one.
               position1 = Vector3.zero;
               position2 = Vector3.zero;
               LoadGold();
           }
       }
   }
   //减少物品
   public void RemoveItem(PropType itemType)
   {
       int num = PlayerGameStatusSys.GetInt(itemType.ToString());
       // Clamps at zero: a stored 0 is written back as 0 rather than -1.
       if (num > 0)
       {
           num -= 1;
       }
       PlayerGameStatusSys.SetInt(itemType.ToString(), num);
       PlayerGameStatusSys.Flush();
   }

   //保存金币
   public void SaveGold(int gold)
   {
       // Adds gold to the stored total; a negative argument lowers it.
       int num = PlayerGameStatusSys.GetInt(GameDataKey.Gold.ToString())+gold;
       PlayerGameStatusSys.SetInt(GameDataKey.Gold.ToString(), num);
       PlayerGameStatusSys.Flush();
   }
  

   //取消广
   public void CancelGenerateGuang()
   {
       // Drops pending delayed calls scheduled by GenerateItems, so a renderer toggle queued for
       // an earlier prop does not fire.
       CancelInvoke("GenerateGuangTrue");
       CancelInvoke("GenerateGuangFalse");
   }

    public void GenerateGuangFalse()
    {
        // Hides the renderer of the first object tagged Guang, if one exists; the CancelInvoke
        // afterwards also drops any other pending calls to this method.
        GameObject obj = GameObject.FindGameObjectWithTag(GameObjectTagName.Guang.ToString());
        if (obj != null)
        {
            obj.renderer.enabled = false;
        }
        CancelInvoke("GenerateGuangFalse");
    }

   //生成广
   void GenerateGuangTrue()
   {
       GameObject obj = GameObject.FindGameObjectWithTag(GameObjectTagName.Guang.ToString());
       if (obj != null)
       {
           obj.renderer.enabled = true;	 
       }
       // Cancelling by name removes every still-pending GenerateGuangTrue, so when several props
       // queued it only the earliest delay takes effect.
       CancelInvoke("GenerateGuangTrue");
   }

   //生成金币之外的时间
   public void GenerateItems(PropType itemEvent,bool flag,bool pickUp)
   {
       // Same as the four-argument overload with isJiasudai false, so nitrogen gets its full
       // duration.
       GenerateItems(itemEvent, flag, pickUp, false);
   }

   //道具生成
   public void GenerateItems(PropType itemEvent,bool flag,bool pickUp,bool isJiasudai)
   {
       switch (itemEvent)
       {
           //无敌时间
           case PropType.Invincible:
               // isUseItem is raised only for props used from the inventory (pickUp false); a
               // picked-up prop leaves it unchanged.
               if (!Config.isUseItem && !pickUp)
               {
                   Config.isUseItem = true;
               }
               StartInvincible(flag);
               // flag controls both whether Invincible joins useItemTypeList and whether the
               // renderer is shown again after 9 seconds.
               if (flag)
                   Invoke("GenerateGuangTrue", 9f);
               break;

           //加速时间
           case PropType.Nitrogen:
               if (!Config.isUseItem && !pickUp)
               {
                   Config.isUseItem = true;
               }
               SetNitrogenParticle();
               ComponentFactory.Get<MotorAI>().SetNitrogenSpeed(Config.nitrogenMaxSpeed);
               // The show is scheduled 3 seconds before nitrogen ends: with NitrogenTime 10 it
               // fires after 7 s, and with isJiasudai after 10/2 - 3 = 2 s.
               float time = GameConfig.Motos.Current.NitrogenTime - 3f;
               if (isJiasudai)
               {
                   time = GameConfig.Motos.Current.NitrogenTime/2f - 3f;
               }
               Invoke("GenerateGuangTrue", time);
               break;

           //磁铁
           case PropType.Lodestone:
               // Turns on the magnet for coins already in the scene; coins spawned later get it in
               // LoadGold while the 18-second window is open.
               GameObject[] arr = GameObject.FindGameObjectsWithTag(GameObjectTagName.gold.ToString());
               for (int i = 0; i < arr.Length; i++)
               {
                   if (arr[i] != null && arr[i].GetComponent<Lodestone>() != null)
                   {
                       arr[i].GetComponent<Lodestone>().enabled = true;
                   }
               }
               Config.useItemTypeList.Add(PropType.Lodestone);
               // Start of the 18-second lodestone window that LoadGold and LoadGoldByGoldRoad
               // check.
               lodestoneTime = Time.time;
               if (!Config.isUseItem && !pickUp)
               {
                   Config.isUseItem = true;
               }
               break;
       }
   }

   //得到上个位置
   public Vector3 GetLastPosForGoldRoad()
   {
       return position1;
   }

   //生成金币
   void LoadGold()
   {
       //生成金币的数目
       if (goldCount <= 0 || !isGenerate)
       {
           // Integer Random.Range excludes the max, so the next batch has minGold to maxGold - 1
           // coins; clearing isGenerate stops spawning until SetPosition is called, and that batch
           // uses the count drawn here.
           goldCount = Random.Range(Config.minGold, Config.maxGold);
           isGenerate = false;
           return;
       }
       // Every coin first moves 1 unit forward and each pattern case adds
       // Config.goldInvetalDistance, so with a distance of 2 consecutive coins are 3 units apart.
       currentPosition = new Vector3(currentPosition.x, goldPre.transform.position.y, currentPosition.z + 1f);
       switch (roadway)
       {
           case 1:
               switch (flag)
               {
                   //第一个间隔
                   case 1:
                       currentPosition = new Vector3(currentPosition.x, goldPre.transform.position.y, currentPosition.z + Config.goldInvetalDistance);
                       // goldCount counts down, so the drift starts once patternGold coins remain:
                       // starting at 12 with patternGold 8, five coins go straight and the sixth
                       // drifts; a batch starting below patternGold never drifts.
                       if (goldCount == patternGold)
                       {
                           flag = 2;
                       }
                       break;

                   //第二个间隔
                   case 2:
                       currentPosition = new Vector3(currentPosition.x + 0.4f, goldPre.transform.position.y, currentPosition.z + Config.goldInvetalDistance);
                       break;

               }
               // Once the drift reaches x ≥ 1.6, lane 3 takes over with a new random flag, so the
               // coins turn back left.
               if (currentPosition.x >= 1.6f)
               {
                   roadway = 3;
                   flag = RandomPattern();
               }
               break;

           case 3:
               switch (flag)
               {
                   //第一个间隔
                   case 1:
                       currentPosition = new Vector3(currentPosition.x, goldPre.transform.position.y, currentPosition.z + Config.goldInvetalDistance);
                       if (goldCount == patternGold)
                       {
                           flag = 2;
                       }
                       break;

                   //第二个间隔
                   case 2:
                       currentPosition = new Vector3(currentPosition.x - 0.4f, goldPre.transform.position.y, currentPosition.z + Config.goldInvetalDistance);
                       break;

               }
               // Mirror of lane 1: at x ≤ -1.6 the pattern returns to lane 1 with a new random
               // flag.
               if (currentPosition.x <= -1.6f)
               {
                   roadway = 1;
                   flag = RandomPattern();
               }
               break;

           case 2:
               switch (flag)
               {
                   //第一个间隔
                   case 1:
                       currentPosition = new Vector3(currentPosition.x - 0.4f, goldPre.transform.position.y, currentPosition.z + Config.goldInvetalDistance);
                       // Lane 2 zigzags, moving 0.4 left per coin until x is -2, then with flag 2
                       // moving right until x is 2.
                       if (currentPosition.x == -2)
                       {
                           flag = 2;
                       }
                       break;

                   //第二个间隔
                   case 2:
                       currentPosition = new Vector3(currentPosition.x + 0.4f, goldPre.transform.position.y, currentPosition.z + Config.goldInvetalDistance);
                       if (currentPosition.x == 2)
                       {
                           flag = 1;
                       }
                       break;

               }
               break;
       }
       // Each coin is parented to this object, so moving or destroying it moves or destroys every
       // spawned coin.
       GameObject go = Instantiate(goldPre, currentPosition, goldPre.transform.rotation) as GameObject;
       go.transform.parent = transform;
       if (Config.useItemTypeList.Contains(PropType.Lodestone))
       {
           // Lodestone expiry is checked only here: within 18 s the new coin gets the magnet;
           // after that the magnet is switched off on every coin tagged gold and Lodestone leaves
           // the active list.
           if (Time.time - lodestoneTime < 18f)
           {
               go.GetComponent<Lodestone>().enabled = true;
           }
           else
           {
               if (Config.useItemTypeList.Contains(PropType.Lodestone))
               {
                   GameObject[] arr = GameObject.FindGameObjectsWithTag(GameObjectTagName.gold.ToString());
                   for (int i = 0; i < arr.Length; i++)
                   {
                       if (arr[i] != null && arr[i].GetComponent<Lodestone>() != null)
                       {
                           arr[i].GetComponent<Lodestone>().enabled = false;
                       }
                   }
               }
               Config.useItemTypeList.Remove(PropType.Lodestone);
           }
       }
       goldCount--;
   }

   //金币路线
   void LoadGoldByGoldRoad()
   {
       if (goldCount > 0 && isGenerate)
       {
           // Once either lane passes the road's end (end + 1), the method only signals TaskSystem
           // and returns without spending goldCount.
           if (position1.z > Config.endPosForGoldRoad + 1 || position2.z > Config.endPosForGoldRoad + 1)
           {
               TaskSystem.isCreate = true;
               return;
           }
           // Zero is the not-started value that Update sets; with start 100 and distance 2, pairs
           // land at z 101, 103, 105 and so on until a lane passes endPosForGoldRoad + 1.
           if (position1 == Vector3.zero)
           {
               position1 = new Vector3(xForGoldRoad1, goldPre.transform.position.y, Config.startPosForGoldRoad + 1);
               position2 = new Vector3(xForGoldRoad2, goldPre.transform.position.y, Config.startPosForGoldRoad + 1);
           }
           else 
           {
               position1 = new Vector3(xForGoldRoad1, goldPre.transform.position.y, position1.z + Config.goldInvetalDistance);
               position2 = new Vector3(xForGoldRoad2, goldPre.transform.position.y, position2.z + Config.goldInvetalDistance);
           }
           GameObject go = Instantiate(goldPre, position1, goldPre.transform.rotation) as GameObject;
           GameObject go2 = Instantiate(goldPre, position2, goldPre.transform.rotation) as GameObject;
           go.transform.parent = transform;
           go2.transform.parent = transform;
           if (Config.useItemTypeList.Contains(PropType.Lodestone))
           {
               if (Time.time - lodestoneTime < 18f)
               {
                   go.GetComponent<Lodestone>().enabled = true;
                   go2.GetComponent<Lodestone>().enabled = true;
               }
               else
               {
                   if (Config.useItemTypeList.Contains(PropType.Lodestone))
                   {
                       GameObject[] arr = GameObject.FindGameObjectsWithTag(GameObjectTagName.gold.ToString());
                       for (int i = 0; i < arr.Length; i++)
                       {
                           if (arr[i] != null && arr[i].GetComponent<Lodestone>() != null)
                           {
                               arr[i].GetComponent<Lodestone>().enabled = false;
                           }
                       }
                   }
                   Config.useItemTypeList.Remove(PropType.Lodestone);
               }
           }
           goldCount--;
       }
       else
       {
           // Batch used up: draw the next count, stop generating and signal TaskSystem, the same
           // as reaching the road's end.
           goldCount = Random.Range(Config.minGold, Config.maxGold);
           isGenerate = false;
           TaskSystem.isCreate = true;
       }
   }

   //产生路线的图案种类
   int RandomPattern()
   {
       // Integer Random.Range excludes the upper bound, so the result is 1 (straight first) or 2
       // (drift, or a rightward zigzag, at once).
       return Random.Range(1, 3);
   }

   //设置金币间隔之外的道具
   public void SetDefaultParticle()
   {
       //设置默认道具
       if (Config.useItemTypeList.Contains(PropType.Nitrogen))
       {
           // Acts only while Nitrogen is in useItemTypeList: it restores the default speed and
           // switches the boost particles (Fire2 emitters and the jiasu child of Fire3) back to
           // Fire1, the reverse of SetNitrogenParticle; objects tagged Fire1, Fire2 and Fire3 must
           // exist or the chained lookups throw.
           ComponentFactory.Get<MotorAI>().SetDefaultSpeed();
           PaticleSystem.StopPaticleSystem();
           ParticleEmitter[] particles = GameObject.FindGameObjectWithTag(GameObjectTagName.Fire2.ToString()).GetComponentsInChildren<ParticleEmitter>();
           for (int i = 0; i < particles.Length; i++)
           {
               particles[i].emit = false;
           }
           GameObject.FindGameObjectWithTag("Fire3").transform.FindChild("jiasu").gameObject.SetActive(false);
           GameObject.FindGameObjectWithTag(GameObjectTagName.Fire1.ToString()).GetComponentInChildren<ParticleEmitter>().emit = true;
       }
   }
   //设置粒子
   void SetNitrogenParticle()
   {
       // Marks Nitrogen active so that SetDefaultParticle will later undo these changes; the same
       // tagged objects must exist.
       Config.useItemTypeList.Add(PropType.Nitrogen);
       GameObject.FindGameObjectWithTag(GameObjectTagName.Fire1.ToString()).GetComponentInChildren<ParticleEmitter>().emit = false;
       PaticleSystem.StopPaticleSystem();
       ParticleEmitter[] particles = GameObject.FindGameObjectWithTag(GameObjectTagName.Fire2.ToString()).GetComponentsInChildren<ParticleEmitter>();
       for (int i = 0; i < particles.Length; i++)
       {
           particles[i].emit = true;
       }
       GameObject.FindGameObjectWithTag("Fire3").transform.FindChild("jiasu").gameObject.SetActive(true);
   }

   //金币间隔之外的
   public void SetPosition(Vector3 position,int roadway)
   {
       currentPosition = position;
       isGenerate = true;
       this.roadway = roadway;
       // patternGold is 6 to 9 (upper bound excluded): the number of coins left in the batch when
       // lane 1 or 3 starts to drift.
       patternGold = Random.Range(6, 10);
       flag = RandomPattern();
   }

   //路线的位置
   public void SetPositionForGoldRoad(float x1,float x2,float start,float end)
   {
       xForGoldRoad1 = x1;
       xForGoldRoad2 = x2;
       this.start = start;
       this.end = end;
       isGenerate = true;
       // Unlike SetPosition, the gold road draws its batch size here.
       goldCount = Random.Range(Config.minGold, Config.maxGold);
   }

   void StartInvincible(bool flag)
   {
       isInvincibleActive = true;
       if(flag)
       Config.useItemTypeList.Add(PropType.Invincible);
       // Expects an object tagged Invincible with a child named huzhao_01; without it the lookup
       // throws, and isInvincibleActive is already set by then.
       GameObject spt = GameObject.FindGameObjectWithTag(PropType.Invincible.ToString()).transform.FindChild("huzhao_01").gameObject;
       spt.SetActive(true);
   }

   //停止无敌状态
   public void StopInvincible()
   {
       isInvincibleActive = false;
       GameObject spt = GameObject.FindGameObjectWithTag(PropType.Invincible.ToString()).transform.FindChild("huzhao_01").gameObject;
       spt.SetActive(false);
   }
}
