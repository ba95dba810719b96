/*
 * Drives one traffic car on a three-lane road while the bike is running. FixedUpdate pushes it
 * forward along z, and Update does three jobs: it counts the overtake, runs the lane change with
 * its blinking turn signal, and recycles the car once the bike is more than 30 units past it. The
 * per-car settings (size, color, roadway, turn flags and startToTurnDistance) are public fields
 * that this code reads; the lane change itself rewrites roadway, isTurn and the progress flags. A
 * missile hit, or a hit by the bike while invincibility is active, disables this script and hands
 * the car to CarFly. SolveCarTrunConflict cancels turns that would run into a neighbouring car.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarAI : MonoBehaviour {
	//汽车速度
	public float speed;
	//是否拐弯的标记
	public bool isTurn;
	//拐弯方向 0表示左拐 1表示右拐
	public int turnDirection;
	//颜色 1黑色2蓝色3红色4白色5黄色
	public int color; 
	//车型 1小轿车 2大轿车 3车头 4消防车5皮卡车6大巴车
	public int size; 
	//处于哪条线道 1是最左线道 2是中间线道 3是最右线道
	public int roadway; 
	//从拐弯开始到距离摩托车多少米
	public float startToTurnDistance; 
	
	//位置转换完成吗
	public bool turnCompleted; 
	
	///灯光材质切换完成吗
	public bool changeMaterialsFinished; 
	private float turnDelay;
	//设置信号灯准备工作的间隔时间
	private float turnLightShiftDelay = 0.2f; 
	/// <summary>
	/// Seconds added up since the last blinker toggle. It is reset to 0 each time it passes
	/// turnLightShiftDelay, so the signal flips roughly five times a second.
	/// </summary>
	private float turnLightShift; 
	
	//默认情况下，不同车型的车偏移到某条道路需要的x轴坐标
	private float[] carStandardPostionX = { -2f, 0f, 2f };
	//根据汽车类型的不同，需要旋转的角度也不同
	private float rotateOffset = 4f;
	
	/// <summary>
	/// Body textures for sizes 1 to 3 are picked by color through the dictionaries filled in Start.
	/// Sizes 4 to 6 have a single body texture each, and this class never writes their body
	/// material.
	/// </summary>
	public Texture car1Black;
	public Texture car1Blue;
	public Texture car1Red;
	public Texture car1White;
	public Texture car1Yellow;//存储车1不同颜色的汽车贴图
	/// <summary>
	/// Index 0 is the frame put back after a turn and when the car is recycled; index 1 is the
	/// alternate blink frame. Every light array needs both entries.
	/// </summary>
	public Texture[] car1Light;//存储车1 变道时 车左右两侧的信号灯灯光闪烁效果 一组2图，实现一闪一灭的效果
	
	
	public Texture car2Black;
	public Texture car2Blue;
	public Texture car2Red;
	public Texture car2White;
	public Texture car2Yellow;//存储车2不同颜色的汽车贴图
	public Texture[] car2Light;
	
	
	public Texture car3Black;
	public Texture car3Blue;
	public Texture car3Red;
	public Texture car3White;
	public Texture car3Yellow;//存储车3不同颜色的汽车贴图
	public Texture[] car3Light;

	public Texture car4FireTruckCar;
	public Texture[] car4FireTruckLight;

	public Texture car5PikaCar;
	public Texture[] car5PikaLight;

	public Texture car6SchoolBus;
	public Texture[] car6SchoolBusLight;
	//开始转回原来的方向
	public bool startToRestore;
	
	//贴图字典
	Dictionary<int, Texture> car3Textures = new Dictionary<int, Texture>();
	/// <summary>
	/// Maps color codes 1 to 5 to a body texture, one map per size 1 to 3. These are instance
	/// fields, so every car fills its own maps in Start.
	/// </summary>
	Dictionary<int, Texture> car2Textures = new Dictionary<int, Texture>();
	Dictionary<int, Texture> car1Textures = new Dictionary<int, Texture>();

	/// <summary>
	/// Both update loops act only while this is true. Update clears it, and reports the car as
	/// unused to GlobalCacheSys, once the bike is more than 30 units ahead of the car.
	/// </summary>
	public bool isUsed;
	//the bike has passed this car (counted once per run of the car)
	public bool isOverCar;
	/// <summary>
	/// Bomb reads a Detonator component from this object, so the assigned explosion must carry one.
	/// </summary>
	public GameObject explosion;
	
	/// <summary>
	/// Lengths indexed by size - 1. SolveCarTrunConflict uses them to find the z gap at which two
	/// cars count as side by side.
	/// </summary>
	public static float[] carLength = { 4f, 5f, 9f };
	
	private AudioSource audioSource;
	/// <summary>
	/// Shared by every car: the first Start loads the clip from Resources and later cars reuse it.
	/// </summary>
	private static AudioClip audioExplosion = null;
	
	
	/// <summary>
	/// Wrecks the car after a missile hit. It disables the car's own collider and this script, so
	/// no further hits or updates run. It then spawns the explosion two units ahead in z, removes
	/// the missile, removes the explosion after 5 seconds and attaches CarFly, which throws the car
	/// and destroys it 6 seconds later.
	/// </summary>
	void Bomb(GameObject missile)
	{
		this.gameObject.collider.enabled = false;
		this.gameObject.GetComponent<CarAI>().enabled = false;
		this.explosion.GetComponent<Detonator>().missileExplosion = 
			Resources.Load("Sound/missileExplosion") as AudioClip;
		
		Vector3 explosionPosition = new Vector3(this.transform.position.x,
						this.transform.position.y, 
						this.transform.position.z + 2);
		GameObject go_exp = Instantiate(explosion, 
					explosionPosition, Quaternion.identity) as GameObject;
		
		Destroy(missile);								
		Destroy(go_exp, 5);
		//apply CarFly
		this.gameObject.AddComponent("CarFly");
		
	}
	
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the car advances speed units
	/// per second along +z whatever the frame rate. A car does not move before the bike starts or
	/// after it has been recycled.
	/// </summary>
	void FixedUpdate () {
/*调整汽车前进的方向*/
		if (Config.isMotoStarted && this.isUsed) { 
			this.transform.position = new Vector3(this.transform.position.x,
		                                  this.transform.position.y,	
		                                  this.transform.position.z + Time.deltaTime * this.speed);
		}		
	}
	
	//CapsuleCollider reacts from solid collider of Car to Moto, this happens OnCollision
    void OnCollisionEnter(Collision col)
    {		
    }
	
	/// <summary>
	/// Two kinds of hit are handled here: a missile, which triggers the full explosion, and the
	/// bike while invincibility is active, which only plays the sound and throws the car. Any other
	/// trigger is ignored.
	/// </summary>
	void OnTriggerEnter(Collider col)
    {
		//solid collider of Car, happens on OnTriggerEnter
		//Rock (hit with DaoDan) and Car triggers 
		if (col.gameObject.tag == GameObjectTagName.Daodan.ToString()) {
			
			Bomb(col.gameObject);
			
			//count the number of used missile car
			int count = PlayerGameStatusSys.GetInt(GameDataKey.UseMissileCar.ToString(), 0);
			// The missile-hit count is a read-increment-write on the stored UseMissileCar value,
			// so the total carries across runs.
			count += 1;
			PlayerGameStatusSys.SetInt(GameDataKey.UseMissileCar.ToString(), count);
			
	//for trigger based active LuckyInvincible item, triggers hit in Moto itself, MotorAI.cs
	//Moto (collider of Moto) and Car (solid collider of Car) triggers
		} else if (StaticObstacleGen.isInvincibleActive && 
					col.gameObject.tag == GameObjectTagName.MotorAI.ToString()) {
			// This path spawns no explosion and leaves the collider enabled; the car simply flies
			// off under CarFly with the shared explosion sound.
			this.audioSource.Play();
			
			this.gameObject.GetComponent<CarAI>().enabled = false;
			this.gameObject.AddComponent("CarFly");
		}	
    }

    /// <summary>
    /// Cancels this car's lane change, and sometimes the neighbour's, when another car is close in
    /// z. Close means the z gap is less than half the two lengths plus 1. For example, a size 1 car
    /// and a size 3 car give (4 + 9) / 2 + 1 = 7.5, so they conflict when less than 7.5 apart.
    /// Nothing happens unless this car is turning, and the method only ever clears isTurn. This car
    /// is also found by the tag search, but every rule needs the other car in a different lane, so
    /// it never cancels itself.
    /// </summary>
    void SolveCarTrunConflict()
    {
        // Every object tagged car must carry CarAI, because the cast result is used without a null
        // check.
        GameObject[] carObjs = GameObject.FindGameObjectsWithTag(GameObjectTagName.car.ToString());

        foreach (GameObject go in carObjs)
        {
            //获取这台车的CarAI脚本
            CarAI carAI = go.GetComponent("CarAI") as CarAI;
            //比较两者的z轴坐标
            float distanceZ = Mathf.Abs(this.transform.position.z - go.transform.position.z);
            //三部电车的长度和已知：
            //5+4=9 两部小汽车的长度和
            //4+9=13 一部小汽车和一部电车的长度和
            //5+9=14 一部大汽车和电车的长度和
            //并排走的两台车，如果它们之间的距离小于两辆车的长度之和，
            // 且当前这台车正在拐弯，就需要解决冲突
            if (distanceZ < (carLength[this.size - 1] + carLength[carAI.size - 1]) / 2 + 1 && this.isTurn)
            {
                //第一种情况——这台车在最左边线道
                if (this.roadway == 1)
                {
                    //对方的车在中间线道
                    if (carAI.roadway == 2)
                    {
                        //对方是否正在拐弯
                        if (carAI.isTurn == false)//没有拐弯，那么不允许这台车变道
                        {
                            // The neighbour holds lane 2, the only lane a car in lane 1 can move
                            // into, so this car gives up its turn.
                            this.isTurn = false;
                        }
                        else//对方正在拐弯，而且是向左拐弯，那么两者当前就都不能拐弯
                        {
                            // This car would move right into lane 2 while the neighbour moves left
                            // out of it toward lane 1; both turns are cancelled.
                            if (carAI.turnDirection == 0)
                            {
                                this.isTurn = false;
                                carAI.isTurn = false;
                            }
                        }
                    }
                    //对方的车在最右边线道，而且正在拐弯（不能拐弯的话一定会撞车，因此无需判断）
                    //那么这台车不允许变道
                    else if (carAI.roadway == 3 && carAI.isTurn)
                    {
                        // A car leaving lane 3 can only move left into lane 2, the same lane this
                        // car is heading for.
                        this.isTurn = false;
                    }
                }
                //第二种情况——这台车在中间线道
                else if (this.roadway == 2)
                {
                    //对方的车在最左边线道，而且这台车向左拐弯
                    if (carAI.roadway == 1 && this.turnDirection == 0)
                    {
                        // Moving left would put this car alongside the car already in lane 1, so
                        // both turns are cancelled, including the other car's.
                        this.isTurn = false;
                        carAI.isTurn = false;
                    }
                    //对方的车在最右边线道，而且这台车向右拐弯
                    else if (carAI.roadway == 3 && this.turnDirection == 1)
                    {
                        // Mirror case on the right: lane 3 is occupied, so both turns are
                        // cancelled.
                        this.isTurn = false;
                        carAI.isTurn = false;
                    }

                }
                //第三种情况——这台车在最右边线道
                else if (this.roadway == 3)
                {
                    //对方的车在中间线道
                    if (carAI.roadway == 2)
                    {
                        //对方是否正在拐弯
                        if (carAI.isTurn == false)//没有拐弯，那么不允许这台车变道
                        {
                            // Mirror of the lane 1 case: a car holding lane 2 blocks the only move
                            // out of lane 3.
                            this.isTurn = false;
                        }
                        else//对方正在拐弯，而且是向右拐弯，那么两者不能同时拐弯
                        {
                            // The neighbour moves right toward lane 3 while this car moves left
                            // into lane 2, so both stop.
                            if (carAI.turnDirection == 1)
                            {
                                this.isTurn = false;
                                carAI.isTurn = false;
                            }
                        }
                    }
                    //对方的车在最左边线道，而且正在拐弯（不能拐弯的话一定会撞车，因此无需判断）
                    //那么这台车不允许变道
                    else if (carAI.roadway == 1 && carAI.isTurn)
                    {
                        // A car leaving lane 1 can only enter lane 2, which is this car's target.
                        this.isTurn = false;
                    }
                }

            }
        }
    }
	//Use this for initialization
	void Start () {
/*初始化参数*/
	//初始化标记信息
		if(CarAI.audioExplosion == null) {
			// The clip is loaded only while the static field is still null, so later cars skip the
			// Resources lookup.
			CarAI.audioExplosion = Resources.Load("Sound/missileExplosion") as AudioClip;	
		}
		// Each car gets its own AudioSource that plays the shared clip once at half volume;
		// OnTriggerEnter plays it on an invincible hit.
		this.audioSource = this.gameObject.AddComponent<AudioSource>();
		this.audioSource.audio.clip = CarAI.audioExplosion;
		this.audioSource.loop = false;
		this.audioSource.volume = 0.5f;
		
	//初始化贴图字典，读取汽车贴图	
		//load only once at the first car set
		if (this.car1Textures.Count == 0) {
			// Dictionary.Add throws on a duplicate key, and the Count check keeps a repeated fill
			// from adding the same colors twice.
			this.car1Textures.Add(1, car1Black);
			this.car1Textures.Add(2, car1Blue);
			this.car1Textures.Add(3, car1Red);
			this.car1Textures.Add(4, car1White);
			this.car1Textures.Add(5, car1Yellow);
		}
		if (this.car2Textures.Count == 0) {
			this.car2Textures.Add(1, car2Black);
			this.car2Textures.Add(2, car2Blue);
			this.car2Textures.Add(3, car2Red);
			this.car2Textures.Add(4, car2White);
			this.car2Textures.Add(5, car2Yellow);
		}
		if (this.car3Textures.Count == 0) {
			this.car3Textures.Add(1, car3Black);
			this.car3Textures.Add(2, car3Blue);
			this.car3Textures.Add(3, car3Red);
			this.car3Textures.Add(4, car3White);
			this.car3Textures.Add(5, car3Yellow);
		}
		
	/*根据车型和颜色赋予相应的贴图*/
		switch(this.size) {
			// The indexer throws KeyNotFoundException unless color is between 1 and 5. Sizes 4 to
			// 6 match no case and keep the texture already on their material.
			case 1:
				this.transform.renderer.materials[0].mainTexture = this.car1Textures[this.color];
				break;
			case 2:
				this.transform.renderer.materials[0].mainTexture = this.car2Textures[this.color];
				break;
			case 3:
				this.transform.renderer.materials[0].mainTexture = this.car3Textures[this.color];
				break;
		}
	}

	//Update is called once per frame
	void Update () {
		//if there is moto in active, then do all this
		if (Config.isMotoStarted && this.isUsed) {
			//check if near enough for scene to be active
			if (ComponentFactory.Get<MotorAI>().GetCurrentPosition().z - this.transform.position.z <= 30f) {		
				//an overtake: the bike passes the car; a close pass from the next lane is perfect
				if (!this.isOverCar && !Config.isPlayPaused
				    && ComponentFactory.Get<MotorAI>().GetCurrentPosition().z > this.transform.position.z) {
					// Counts the overtake once per placement, the first frame the bike's z passes
					// the car's while play is not paused. The outer check keeps the car active
					// while the bike is no more than 30 units ahead, or still behind it. A lateral
					// gap between 1 (inclusive) and 1.5 also counts as perfect. For example, bike
					// x 0.7 and car x 2 give 1.3, a perfect pass; a gap of 2 counts only as a
					// normal pass.
					this.isOverCar = true;
					Config.currentPlayOverCar++;
					Config.OverCarCount++;
					PlayerGameStatusSys.SetInt(GameDataKey.OverCount.ToString(), Config.OverCarCount);
					float passX = Mathf.Abs(ComponentFactory.Get<MotorAI>().GetCurrentPosition().x - this.transform.position.x);
					if (passX >= 1f && passX < 1.5f) {
						Config.currentProfectOverCar++;
						Config.PerfectOverCarCount++;
						PlayerGameStatusSys.SetInt(GameDataKey.PerfectOverCarCount.ToString(), Config.PerfectOverCarCount);
					}
					BgSoundSys.audio_mode = 4;
				}
				
				// Because turnCompleted keeps this block running after isTurn is cleared, the
				// rotation keeps easing back and the lights are reset at the end of the turn.
				if(this.isTurn || this.turnCompleted) {
					//拐弯开始
					if(this.transform.position.z - ComponentFactory.Get<MotorAI>().GetCurrentPosition().z
									        <= startToTurnDistance) {
						//计数(这辆车的信号灯准备工作)	
						this.turnLightShift += Time.deltaTime;
						
						//拐弯方向 左拐
						if(turnDirection == 0) {
							//位置转换完成之前，汽车在拐弯
							if(!turnCompleted) {
								// Yaw grows by 6.8 degrees per second (4 × 1.7) until the car is
								// halfway to the target lane; after that only the sideways drift
								// continues until the lane is reached.
								if(!startToRestore) {
									this.transform.Rotate(0, -rotateOffset * Time.deltaTime * 1.7f, 0);
								}
								// Translate works in local space. With the car near the 180-degree
								// yaw that the restore step aims for, local right points along
								// world -x, so this lowers x, matching the <= checks below.
								this.transform.Translate(Vector3.right * Time.deltaTime * 0.8f);
							}

							//位置转换完成后，将角度重置为与z垂直
							if(startToRestore) {
								// Slerping by deltaTime each frame eases the rotation toward
								// (0,1,0,0), a 180-degree turn about y. It approaches that
								// rotation gradually; this code never snaps it exactly.
								this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
																new Quaternion(0, 1, 0, 0), Time.deltaTime);
							}
							
							// Lane 2 to lane 1: starting at x 0, straightening begins at x -1
							// (half of -2), and at x -2 the car is snapped to the lane centre and
							// marked as in lane 1.
							if(roadway == 2) {
								//如果偏离了原来的线道一半的距离，角度恢复为0，停止偏移，使汽车向前走
								if(this.transform.position.x <= carStandardPostionX[0] / 2) {
									startToRestore = true;
								}
								//到达指定位置以后的动作
								if(this.transform.position.x <= carStandardPostionX[0]) {
									//转弯状态赋值
									turnCompleted = true;
									//变量赋值
									this.transform.position = new Vector3(carStandardPostionX[0],
										                                 this.transform.position.y,
											                             this.transform.position.z);
									// Changing roadway and clearing isTurn ends the lane change;
									// later frames only finish the slerp and reset the lights.
									roadway = 1;
									isTurn = false;
								}
							} else if(roadway == 3) {
								//如果偏离了原来的线道一半的距离，角度恢复为0，停止偏移，使汽车向前走
								if(this.transform.position.x <= carStandardPostionX[2] / 2) {
									// Lane 3 to lane 2: starting at x 2, straightening begins at x
									// 1 and the car is snapped to x 0.
									startToRestore = true;
								}
								//到达指定位置以后的动作
								if(this.transform.position.x <= carStandardPostionX[1]) {
									//转弯状态赋值
									turnCompleted = true;
									//变量赋值
									this.transform.position = new Vector3(carStandardPostionX[1],
										                                 this.transform.position.y,
											                             this.transform.position.z);
									roadway = 2;
									isTurn = false;
								}
							}
						}
						//拐弯方向是右拐
						else if(turnDirection == 1) {
							//位置转换完成之前，汽车在拐弯
							if(!turnCompleted) {
								if(!startToRestore) {
									// Right turn mirrors the left one: positive yaw, and local
									// left points along world +x, so x rises toward the >= checks.
									this.transform.Rotate(0, rotateOffset * Time.deltaTime * 1.7f, 0);
								}
								this.transform.Translate(Vector3.left * Time.deltaTime * 0.8f);
							}

							//位置转换完成后，将角度重置为与z垂直
							if(startToRestore) {
								this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
																new Quaternion(0, 1, 0, 0), Time.deltaTime);
							}

							// Lane 1 to lane 2: starting at x -2, straightening begins at x -1 and
							// the car stops at x 0.
							if(roadway == 1) {
								//如果偏离了原来的线道一半的距离，角度恢复为0，停止偏移，使汽车向前走
								if(this.transform.position.x >= carStandardPostionX[0] / 2) {
									startToRestore = true;
								}
								//到达指定位置以后的动作
								if(this.transform.position.x >= carStandardPostionX[1]) {
									//转弯状态赋值
									turnCompleted = true;
									//变量赋值
									this.transform.position = new Vector3(carStandardPostionX[1],
										                                 this.transform.position.y,
											                             this.transform.position.z);			
									roadway = 2;
									isTurn = false;
								}
							} else if(roadway == 2) {
								//如果偏离了原来的线道一半的距离，角度恢复为0，停止偏移，使汽车向前走
								if(this.transform.position.x >= carStandardPostionX[2] / 2) {
									// Lane 2 to lane 3: straightening begins at x 1 and the car
									// stops at x 2.
									startToRestore = true;
								}
								//到达指定位置以后的动作
								if(this.transform.position.x >= carStandardPostionX[2]) {
									//转弯状态赋值
									turnCompleted = true;
									//变量赋值
									this.transform.position = new Vector3(carStandardPostionX[2],
										                                 this.transform.position.y,
											                             this.transform.position.z);
									roadway = 3;
									isTurn = false;
								}
							}
						}
							
						//信号灯材质切换
						//信号灯效果是一闪一灭，如果切换不过来，就不执行切换了
						if(!changeMaterialsFinished) {
						// All six size cases follow the same steps, each with its own light pair.
						// While turning, each time turnLightShift passes 0.2 s the counter is
						// zeroed and the signal on the turning side swaps frames. Once the turn is
						// complete, both sides go back to frame 0 and changeMaterialsFinished is
						// set, so this block stops writing textures. Every car needs children
						// named car_left and car_right with a renderer.
						switch(this.size) {
							case 1:							
								if(!turnCompleted) {
									//如果信号灯准备工作满足时间条件，那么进行灯光切换
									if(turnLightShift > turnLightShiftDelay) {
										//计数归0，等待下一次计数
										turnLightShift = 0f;
										
										//切换到左转弯信号灯，全亮
										if(turnDirection == 0) {
											// Comparing with frame 1 makes this a toggle: frame 1
											// becomes frame 0, and anything else, including the
											// starting texture, becomes frame 1.
											if(this.transform.FindChild("car_left").renderer.materials[0].mainTexture == car1Light[1])
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car1Light[0];
											else
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car1Light[1];
										}
										//切换到右转弯信号灯，全亮
										else if(turnDirection == 1) {
											if(this.transform.FindChild("car_right").renderer.materials[0].mainTexture == car1Light[1])
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car1Light[0];
											else
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car1Light[1];
										}
									}
								} else {
									//汽车拐弯完成，恢复灯光为不亮状态
									this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car1Light[0];
									this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car1Light[0];
									
									changeMaterialsFinished = true;
								}
								break;
							case 2:
								if(!turnCompleted) {	
									//如果信号灯准备工作满足时间条件，那么进行灯光切换
									if(turnLightShift > turnLightShiftDelay) {
										//计数归0，等待下一次计数
										turnLightShift = 0f;
										
										//切换到左转弯信号灯，全亮
										if(turnDirection == 0) {
											if(this.transform.FindChild("car_left").renderer.materials[0].mainTexture == car2Light[1])
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car2Light[0];
											else
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car2Light[1];
										}
										//切换到右转弯信号灯，全亮
										else if(turnDirection == 1) {
											if(this.transform.FindChild("car_right").renderer.materials[0].mainTexture == car2Light[1])
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car2Light[0];
											else
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car2Light[1];
										}
									}
								} else {
									//汽车拐弯完成，恢复灯光为不亮状态
									this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car2Light[0];
									this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car2Light[0];
									
									changeMaterialsFinished = true;
								}	
								break;
							case 3:
								if(!turnCompleted) {	
									//如果信号灯准备工作满足时间条件，那么进行灯光切换
									if(turnLightShift > turnLightShiftDelay) {
										//计数归0，等待下一次计数
										turnLightShift = 0f;
										
										//切换到左转弯信号灯，全亮
										if(turnDirection == 0) {
											if(this.transform.FindChild("car_left").renderer.materials[0].mainTexture == car3Light[1])
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car3Light[0];
											else
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car3Light[1];
										}
										//切换到右转弯信号灯，全亮
										else if(turnDirection == 1) {
											if(this.transform.FindChild("car_right").renderer.materials[0].mainTexture == car3Light[1])
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car3Light[0];
											else
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car3Light[1];
										}
									}
								} else {
									//汽车拐弯完成，恢复灯光为不亮状态
									this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car3Light[0];
									this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car3Light[0];
									
									changeMaterialsFinished = true;
								}	
								break;
							// Sizes 4 to 6 use their single light arrays with the same toggle.
							case 4:
								if(!turnCompleted) {
									//如果信号灯准备工作满足时间条件，那么进行灯光切换
									if(turnLightShift > turnLightShiftDelay) {
										//计数归0，等待下一次计数
										turnLightShift = 0f;
										
										//切换到左转弯信号灯，全亮
										if(turnDirection == 0) {
											if(this.transform.FindChild("car_left").renderer.materials[0].mainTexture == car4FireTruckLight[1])
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car4FireTruckLight[0];
											else
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car4FireTruckLight[1];
										}
										//切换到右转弯信号灯，全亮
										else if(turnDirection == 1) {
											if(this.transform.FindChild("car_right").renderer.materials[0].mainTexture == car4FireTruckLight[1])
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car4FireTruckLight[0];
											else
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car4FireTruckLight[1];
										}
									}
								} else {
									//汽车拐弯完成，恢复灯光为不亮状态
									this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car4FireTruckLight[0];
									this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car4FireTruckLight[0];
									
									changeMaterialsFinished = true;
								}
								break;
							case 5:	
								if(!turnCompleted) {
									
									//如果信号灯准备工作满足时间条件，那么进行灯光切换
									if(turnLightShift > turnLightShiftDelay) {
										//计数归0，等待下一次计数
										turnLightShift = 0f;
										
										//切换到左转弯信号灯，全亮
										if(turnDirection == 0) {
											if(this.transform.FindChild("car_left").renderer.materials[0].mainTexture == car5PikaLight[1])
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car5PikaLight[0];
											else
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car5PikaLight[1];
										}
										//切换到右转弯信号灯，全亮
										else if(turnDirection == 1) {
											if(this.transform.FindChild("car_right").renderer.materials[0].mainTexture == car5PikaLight[1])
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car5PikaLight[0];
											else
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car5PikaLight[1];
										}
									}
								} else {
									//汽车拐弯完成，恢复灯光为不亮状态
									this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car5PikaLight[0];
									this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car5PikaLight[0];
									
									changeMaterialsFinished = true;
								}
								break;
							case 6:	
								if(!turnCompleted) {

									//如果信号灯准备工作满足时间条件，那么进行灯光切换
									if(turnLightShift > turnLightShiftDelay) {
										//计数归0，等待下一次计数
										turnLightShift = 0f;
										
										//切换到左转弯信号灯，全亮
										if(turnDirection == 0) {
											if(this.transform.FindChild("car_left").renderer.materials[0].mainTexture == car6SchoolBusLight[1])
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car6SchoolBusLight[0];
											else
												this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car6SchoolBusLight[1];
										}
										//切换到右转弯信号灯，全亮
										else if(turnDirection == 1) {
											if(this.transform.FindChild("car_right").renderer.materials[0].mainTexture == car6SchoolBusLight[1])
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car6SchoolBusLight[0];
											else
												this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car6SchoolBusLight[1];
										}
									}
								} else {
									//汽车拐弯完成，恢复灯光为不亮状态
									this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car6SchoolBusLight[0];
									this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car6SchoolBusLight[0];
									
									changeMaterialsFinished = true;
								}
								break;
						}
						}//end of if(!changeMaterialsFinished)
					}//end of if	
				}//end of if 
			} else { //if this car is far far away, hide it
				// Recycling: the car drops out of both update loops, every box collider on it and
				// its children is disabled, and the cache marks it free by instance id. Textures
				// go back to the base body color (sizes 1 to 3) and light frame 0.
				this.isUsed = false;
				foreach (BoxCollider item in this.transform.GetComponentsInChildren<BoxCollider>()) {
					item.enabled = false;	
				}
				GlobalCacheSys.SetGameObjectIsUsed(this.transform.gameObject.GetInstanceID(), false);
				
				// Sizes 4 to 6 only reset their lights, since this class never changes their body
				// texture.
				switch(this.size) {
					case 1:
						this.transform.renderer.materials[0].mainTexture = this.car1Textures[this.color];
						this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car1Light[0];
						this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car1Light[0];
						break;
					case 2:
						this.transform.renderer.materials[0].mainTexture = this.car2Textures[this.color];
						this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car2Light[0];
						this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car2Light[0];
						break;
					case 3:
						this.transform.renderer.materials[0].mainTexture = this.car3Textures[this.color];
						this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car3Light[0];
						this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car3Light[0];
						break;
					case 4:
						this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car4FireTruckLight[0];
						this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car4FireTruckLight[0];
						break;
					case 5:
						this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car5PikaLight[0];
						this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car5PikaLight[0];
						break;
					case 6:
						this.transform.FindChild("car_left").renderer.materials[0].mainTexture = this.car6SchoolBusLight[0];
						this.transform.FindChild("car_right").renderer.materials[0].mainTexture = this.car6SchoolBusLight[0];
						break;					
				}
			}//end of if
		}//end of if
	}//end of function
}
