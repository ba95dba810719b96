/*
 * Drives spawning and end-of-race checks during a race. Each frame in main play mode, Update
 * refreshes the obstacle-wave size, spawns at most one traffic car per frame through
 * MovableObstacleGen, places gold (either on timers or as a one-shot gold road through
 * StaticObstacleGen) and, in some modes, props and emeralds, then tests the mode's finish or time
 * limit. StartTask, or StartTaskBySaveMe to resume, must run first to reset shared Config flags,
 * spawn the motor and build roads. Every spawn position is measured ahead of MotorAI's current z,
 * and lanes 1–3 map to the x values in carStandardPostionX.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class TaskSystem: MonoBehaviour
{
	/// <summary>
	/// Single reused big-gold object, created on first need in TimeCreateGold and afterwards only
	/// repositioned.
	/// </summary>
	private GameObject bigGold;

	private float biggoldTime;

	/// <summary>
	/// Gap ahead of the motor for the first car of a run, when there is no previous car to space
	/// from.
	/// </summary>
	private int carDistanceForMoto = 60;

	/// <summary>
	/// Body length per car type, indexed by the ResourceName value minus one; added to the matching
	/// distance entry to space consecutive cars.
	/// </summary>
	private float[] carLength = new float[]
	{2f,3f,7f,5f,5f,5f};

	/// <summary>
	/// World x for lanes 1, 2 and 3 (index is lane minus one); shared by cars, gold, props and
	/// emeralds.
	/// </summary>
	private float[] carStandardPostionX = new float[]
	{
		-2f,0f,2f
	};

	/// <summary>
	/// Time.time when CurveDiffculty last refilled the wave.
	/// </summary>
	private float curveTime;

	private float[] distance = new float[]
	{8f,12f,18f,12f,12f,12f};

	private float emeraldTime;

	/// <summary>
	/// Cars still to spawn in the current wave; BasicTask spends one per frame and CurveDiffculty
	/// refills it.
	/// </summary>
	private int generationCount;

	/// <summary>
	/// Lookahead unit: cars spawn only while the last one is within twice this distance ahead, and
	/// are pushed at least this far out.
	/// </summary>
	private int generationDistance = 40;

	private float goldTime;

	private float goldTime2;

	private GameObject lastPosition;

	/// <summary>
	/// Prop pool by prop index: 0–2, 5 and 6 come from the random roll and 4 holds the emerald;
	/// each slot is instantiated once, then moved and reactivated.
	/// </summary>
	private GameObject[] propsInstance = new GameObject[7];

	private float propsTime;

	/// <summary>
	/// Static gate for the gold-road placement; GoldRoadCreateGold clears it after sending the
	/// road.
	/// </summary>
	public static bool isCreate = true;

	private void Awake()
	{
		// Registers this instance with ComponentFactory, the same registry this class reads
		// MotorAI and the generators from.
		ComponentFactory.Register(this);
	}

	private void BasicTask()
	{
		// Spawns only while the wave has cars left and the previous car is gone or at most 80
		// units (2 × 40) ahead of the motor, so traffic builds up in front of the player without
		// running far ahead.
		if (this.generationCount > 0 && (this.lastPosition == null || this.lastPosition.transform.position.z - ComponentFactory.Get<MotorAI>().GetCurrentPosition().z <= (float)(this.generationDistance * 2)))
		{
			ResourceName carCategory = this.GetCarCategory();
			// The lane is rolled before the turn direction because the edge lanes restrict the
			// direction.
			int roadway = this.GetRoadway();
			Vector3 carPosition = this.GetCarPosition(carCategory, roadway);
			Quaternion carRotation = this.GetCarRotation(carCategory);
			int turnDistance = this.GetTurnDistance();
			float obstacleSpeed = this.GetObstacleSpeed();
			bool carBehavior = this.GetCarBehavior();
			int turnLeftOrRight = this.GetTurnLeftOrRight(carBehavior, roadway);
			// The returned object becomes the spacing reference for the next car.
			this.lastPosition = ComponentFactory.Get<MovableObstacleGen>().ProduceObstacles(carCategory, obstacleSpeed, carBehavior, turnLeftOrRight, roadway, carPosition, carRotation, turnDistance);
			this.generationCount--;
		}
	}

	private void CurveDiffculty()
	{
		// No traffic is wanted on the gold road, so the wave is emptied on every frame spent
		// there.
		if (Config.isEnterGoldRoad)
		{
			this.generationCount = 0;
		}
		else if ((float)UnityEngine.Random.Range(4, 8) < Time.time - this.curveTime)
		{
			int baseCount = UnityEngine.Random.Range(1, 4);
			if (Config.competitionType == RaceCategory.Normal)
			{
				// Normal races grow the wave with scene and mode index: base 2, scene 1, mode 3
				// gives 2 + 1 + 1 = 4 cars.
				this.generationCount = baseCount + GameConfig.Scenes.CurrentIndex + GameConfig.Modes.CurrentIndex / 2;
			}
			else
			{
				// Other race types grow the wave with play time instead, one extra car per 30 s,
				// capped at 20: base 2, scene 1, 95 s gives 2 + 1 + 3 = 6.
				this.generationCount = baseCount + GameConfig.Scenes.CurrentIndex + (int)Config.currentPlayTime / 30;
				if (this.generationCount > 20)
				{
					this.generationCount = 20;
				}
			}
			this.curveTime = Time.time;
		}
	}

	private void determineGameover()
	{
		// With no time limit, the mode's progress is compared against the Rank thresholds; with a
		// limit, elapsed time is compared instead.
		if (GameConfig.Modes.Current.TimeLimit <= 0)
		{
			int progress = 0;
			// Progress comes from the Config counter for the mode type; any type not listed leaves
			// it at 0.
			switch (GameConfig.Modes.CurrentType)
			{
			case ModeType.Distance:
				progress = (int)Config.currentPlayDistance;
				break;
			case ModeType.OverCar:
				progress = Config.currentPlayOverCar;
				break;
			default:
				switch (GameConfig.Modes.CurrentType)
				{
				case ModeType.Score:
					progress = (int)Config.currentPlayScore;
					break;
				case ModeType.PerfectOverCar:
					progress = Config.currentProfectOverCar;
					break;
				case ModeType.Gold:
					progress = Config.GoldByPlaying;
					break;
				case ModeType.Boss:
					progress = (int)Config.currentBossDamage;
					break;
				}
				break;
			}
			// The first index whose threshold the progress reaches sets currentCupType and stops
			// the loop; if that index is 0 the race also ends with result 1. Progress below every
			// threshold leaves the cup unchanged.
			for (int i = 0; i < GameConfig.Modes.Current.Rank.Length; i++)
			{
				if (progress >= GameConfig.Modes.Current.Rank[i])
				{
					Config.currentCupType = i;
					if (i == 0)
					{
						GameControl.GameOver(1);
					}
					break;
				}
			}
		}
		else if (Config.currentPlayTime > (float)GameConfig.Modes.Current.TimeLimit)
		{
			GameControl.GameOver(-1);
		}
		else
		{
			// Here the thresholds are times: the first rank whose time is not yet exceeded becomes
			// the cup, e.g. Rank {60, 90} at 75 s gives cup 1.
			for (int i = 0; i < GameConfig.Modes.Current.Rank.Length; i++)
			{
				if (Config.currentPlayTime <= (float)GameConfig.Modes.Current.Rank[i])
				{
					Config.currentCupType = i;
					break;
				}
			}
			// Reaching the mode's FinishCondation within the limit ends the race with result 1.
			ModeType currentType = GameConfig.Modes.CurrentType;
			switch (currentType)
			{
			case ModeType.Distance:
				if (Config.currentPlayDistance >= (float)GameConfig.Modes.Current.FinishCondation)
				{
					GameControl.GameOver(1);
				}
				break;
			case ModeType.OverCar:
				if (Config.currentPlayOverCar >= GameConfig.Modes.Current.FinishCondation)
				{
					GameControl.GameOver(1);
				}
				break;
			default:
				switch (currentType)
				{
				case ModeType.Score:
					if (Config.currentPlayScore >= (float)GameConfig.Modes.Current.FinishCondation)
					{
						GameControl.GameOver(1);
					}
					break;
				case ModeType.PerfectOverCar:
					if (Config.currentProfectOverCar >= GameConfig.Modes.Current.FinishCondation)
					{
						GameControl.GameOver(1);
					}
					break;
				case ModeType.Gold:
					if (Config.GoldByPlaying >= GameConfig.Modes.Current.FinishCondation)
					{
						GameControl.GameOver(1);
					}
					break;
				case ModeType.Boss:
					if (Config.currentBossDamage >= (float)GameConfig.Modes.Current.FinishCondation)
					{
						GameControl.GameOver(1);
					}
					break;
				}
				break;
			}
		}
	}

	private void GenerateProps()
	{
		int lane = 0;
		int index = 0;
		if (Time.time - this.propsTime >= Config.intervalProps)
		{
			this.propsTime = Time.time;
			int propIndex = 0;
			float y = 0f;
			// Roll 0–99: 0–12 gives prop 2, 13–21 prop 1, 22–29 prop 0, 30–49 prop 5 and 50–99
			// prop 6, which is 13/9/8/20/50 percent.
			int roll = UnityEngine.Random.Range(0, 100);
			if (roll < 30)
			{
				if (roll <= 12)
				{
					propIndex = 2;
				}
				else if (roll <= 21)
				{
					propIndex = 1;
				}
				else
				{
					propIndex = 0;
				}
			}
			if (roll < 50 && roll >= 30)
			{
				propIndex = 5;
			}
			if (roll >= 50)
			{
				propIndex = 6;
			}
			lane = UnityEngine.Random.Range(0, 3);
			switch (propIndex)
			{
			case 0:
				if (this.propsInstance[propIndex] == null)
				{
					this.propsInstance[propIndex] = (UnityEngine.Object.Instantiate(Resource.GetGameObject("Props/PropsGIft/danqi", OrignalObjectName.NitrogenGift)) as GameObject);
				}
				break;
			case 1:
				if (this.propsInstance[propIndex] == null)
				{
					this.propsInstance[propIndex] = (UnityEngine.Object.Instantiate(Resource.GetGameObject("Props/PropsGIft/xitieshi", OrignalObjectName.MagnetGift)) as GameObject);
				}
				break;
			case 2:
				if (this.propsInstance[propIndex] == null)
				{
					this.propsInstance[propIndex] = (UnityEngine.Object.Instantiate(Resource.GetGameObject("Props/PropsGIft/dunpai", OrignalObjectName.InvincibleGift)) as GameObject);
				}
				break;
			case 5:
				if (this.propsInstance[propIndex] == null)
				{
					this.propsInstance[propIndex] = (UnityEngine.Object.Instantiate(Resource.GetGameObject("Props/PropsGIft/jiasudai", OrignalObjectName.Jiasudai)) as GameObject);
				}
				break;
			case 6:
				if (this.propsInstance[propIndex] == null)
				{
					this.propsInstance[propIndex] = (UnityEngine.Object.Instantiate(Resource.GetGameObject("Props/PropsGIft/baoxiang", OrignalObjectName.Baoxiang)) as GameObject);
				}
				break;
			}
			// Prop 5 sits almost on the road surface; the others float at height 1.
			if (propIndex == 5)
			{
				y = 0.01f;
			}
			else
			{
				y = 1f;
			}
			this.propsInstance[propIndex].SetActive(true);
			// Placed 60 units ahead of the motor in a random lane. Each slot holds only one
			// instance, so a new spawn moves the previous one.
			this.propsInstance[propIndex].transform.position = new Vector3(this.carStandardPostionX[lane], y, ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + 60f);
		}
		// Emerald timing uses accumulated play time (the stored total plus time since
		// playStartTime). The last give time is saved through PlayerGameStatusSys, so Reset
		// restores it and the interval carries over between races.
		if (Config.GamePlayTotalTime + (Time.time - Config.playStartTime) - this.emeraldTime >= Config.intervalEmerald)
		{
			index = UnityEngine.Random.Range(0, 3);
			this.emeraldTime = Config.GamePlayTotalTime + (Time.time - Config.playStartTime);
			PlayerGameStatusSys.SetFloat(GameDataKey.GiveEmeraldTime.ToString(), this.emeraldTime);
			if (this.propsInstance[4] == null)
			{
				this.propsInstance[4] = (UnityEngine.Object.Instantiate(Resource.GetGameObject("Props/PropsGIft/baoshi", OrignalObjectName.Emerald)) as GameObject);
			}
			this.propsInstance[4].SetActive(true);
			// The emerald goes 80 units ahead, further out than the other props.
			this.propsInstance[4].transform.position = new Vector3(this.carStandardPostionX[index], 1f, ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + 80f);
		}
	}

	private bool GetCarBehavior()
	{
		// Turn chance in percent rises by 2 per scene and per mode index; the roll is 1–99, so
		// scene 2 and mode 3 give 20, a 20/99 chance.
		int turnChance = 10 + GameConfig.Scenes.CurrentIndex * 2 + GameConfig.Modes.CurrentIndex * 2;
		int roll = UnityEngine.Random.Range(1, 100);
		return turnChance >= roll;
	}

	private ResourceName GetCarCategory()
	{
		int roll;
		// Modes below index 3 roll 1–10: 1–6 closed, 7–9 pickup, 10 freight. Later modes roll
		// 1–13, where 11, 12 and 13 give FireTruckCar, PikaCar and SchoolBus.
		if (GameConfig.Modes.CurrentIndex < 3)
		{
			roll = UnityEngine.Random.Range(1, 11);
		}
		else
		{
			roll = UnityEngine.Random.Range(1, 14);
		}
		if (roll <= 6)
		{
			return ResourceName.ClosedCar;
		}
		if (roll >= 7 && roll <= 9)
		{
			return ResourceName.PickupCar;
		}
		if (roll >= 10 && roll < 11)
		{
			return ResourceName.FreightCar;
		}
		if (roll >= 11 && roll < 12)
		{
			return ResourceName.FireTruckCar;
		}
		if (roll >= 12 && roll < 13)
		{
			return ResourceName.PikaCar;
		}
		if (roll >= 13)
		{
			return ResourceName.SchoolBus;
		}
		return ResourceName.ClosedCar;
	}

	private Vector3 GetCarPosition(ResourceName carType, int roadway)
	{
		// Spacing is the type's gap plus its body length.
		float spacing = this.distance[(int)carType - 1] + this.carLength[(int)carType - 1];
		if (this.lastPosition == null)
		{
			return new Vector3(this.carStandardPostionX[roadway - 1], 0f, ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + (float)this.carDistanceForMoto + spacing);
		}
		// If the last car is under 35 units ahead (generationDistance − 5), the new car goes
		// spacing + 40 ahead of the motor, e.g. spacing 10 with the last car 20 ahead gives 50.
		// Otherwise it goes spacing beyond the last car.
		if ((float)this.generationDistance - 5f > this.lastPosition.transform.position.z - ComponentFactory.Get<MotorAI>().GetCurrentPosition().z)
		{
			return new Vector3(this.carStandardPostionX[roadway - 1], 0f, ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + spacing + (float)this.generationDistance);
		}
		return new Vector3(this.carStandardPostionX[roadway - 1], 0f, this.lastPosition.transform.position.z + spacing);
	}

	private Quaternion GetCarRotation(ResourceName carType)
	{
		// Every car type gets the same 180° yaw, so it faces along −z.
		return Quaternion.Euler(new Vector3(0f, 180f, 0f));
	}

	private float GetObstacleSpeed()
	{
		// Cars move at half the motor's minimum speed.
		return ComponentFactory.Get<MotorAI>().GetMinSpeed() * 0.5f;
	}

	private int GetRoadway()
	{
		// Lanes are numbered 1–3; the int Range upper bound is exclusive.
		return UnityEngine.Random.Range(1, 4);
	}

	private int GetRoadWayByIndex(int roadway, int roadway2)
	{
		// Rerolls until the second lane differs from the first.
		while (roadway == roadway2)
		{
			roadway2 = this.GetRoadway();
		}
		return roadway2;
	}

	private int GetTurnDistance()
	{
		// Turn distance is 10–24.
		return UnityEngine.Random.Range(10, 25);
	}

	private int GetTurnLeftOrRight(bool isTurn, int roadway)
	{
		if (!isTurn)
		{
			return 0;
		}
		// Lane 1 always gets 1 and lane 3 always gets 0; only the middle lane picks at random.
		if (roadway == 1)
		{
			return 1;
		}
		if (roadway == 3)
		{
			return 0;
		}
		return UnityEngine.Random.Range(0, 2);
	}

	private void GoldRoadCreateGold(float start, float end)
	{
		// Checked at most every 0.1 s; goldTime2 advances whenever the interval passes, even if
		// nothing is placed.
		if (Time.time - this.goldTime2 > 0.1f)
		{
			Vector3 currentPosition = ComponentFactory.Get<MotorAI>().GetCurrentPosition();
			// Proceeds when the generator's last gold-road position is under 80 ahead of the motor
			// or has not been set (zero).
			if (ComponentFactory.Get<StaticObstacleGen>().GetLastPosForGoldRoad().z - currentPosition.z < 80f || ComponentFactory.Get<StaticObstacleGen>().GetLastPosForGoldRoad() == Vector3.zero)
			{
				// Sent once the motor is within 100 units of the road start, with two lanes forced
				// to differ.
				if (TaskSystem.isCreate && currentPosition.z + 100f > start)
				{
					TaskSystem.isCreate = false;
					int roadway = this.GetRoadway();
					int roadWayByIndex = this.GetRoadWayByIndex(roadway, this.GetRoadway());
					ComponentFactory.Get<StaticObstacleGen>().SetPositionForGoldRoad(this.carStandardPostionX[roadway - 1], this.carStandardPostionX[roadWayByIndex - 1], start, end);
				}
			}
			this.goldTime2 = Time.time;
		}
	}

	public void Reset()
	{
		this.lastPosition = null;
		this.generationCount = 0;
		Config.isCrash = false;
		// Starting emerald and gold depend on the channel id.
		if (Config.channelId == ChannelID.M360)
		{
			Config.currentEmerald = 3;
			Config.currentGold = 3000;
		}
		else
		{
			Config.currentEmerald = 1;
			Config.currentGold = 1000;
		}
		Config.currentSavemeCount = 0;
		Config.isUseItem = false;
		Config.isEnterGoldRoad = false;
		// Touch input is blocked for the first 3 seconds.
		InputController.stopTouchTime = Time.time + 3f;
		GameInfo.isFirst = true;
		InputController.isN2o = false;
		this.goldTime = Time.time;
		this.biggoldTime = Time.time;
		this.emeraldTime = PlayerGameStatusSys.GetFloat(GameDataKey.GiveEmeraldTime.ToString(), 0f);
		// Destroyed cache entries (obj compares null) are collected and removed after the loop,
		// because removing them during the foreach would invalidate the enumerator; surviving
		// temporary entries are reactivated.
		List<int> lostKeys = new List<int>();
		foreach (KeyValuePair<int, GameObjectConfig> current in GlobalCacheSys.gameObjectCache)
		{
			if (current.Value.obj == null)
			{
				lostKeys.Add(current.Key);
			}
			else if (current.Value.cacheType == GlobalCacheType.TemporaryCache)
			{
				current.Value.obj.SetActive(true);
			}
		}
		foreach (int key in lostKeys)
		{
			GlobalCacheSys.gameObjectCache.Remove(key);
		}
	}

	private float RandomCurveTime()
	{
		return (float)UnityEngine.Random.Range(4, 8);
	}

	public void StartTask()
	{
		// Order matters: Reset clears state, and the motor is generated before its position is
		// read for the gold-road start.
		this.Reset();
		ComponentFactory.Get<CameraControl>().Reset();
		ComponentFactory.Get<MotorGen>().GenerateMoto();
		ComponentFactory.Get<RoadHandler>().InitRoads(GameConfig.Scenes.CurrentIndex);
		Config.isSaveMe = false;
		Config.CurrentMode = GameMode.MainPlayMode;
		MessageSys.isPlayTurn = false;
		MessageSys.isPlayTap = false;
		MessageSys.isPlayGo = false;
		MessageSys.isPlayBecareful = false;
		MessageSys.isPlayReady = true;
		MessageSys.isReset = false;
		Config.isEnterGoldRoad = false;
		// Gold mode starts straight on the gold road, 50 units ahead of the new motor, with both
		// static road positions cleared.
		if (GameConfig.Modes.CurrentType == ModeType.Gold)
		{
			Config.isEnterGoldRoad = true;
			StaticObstacleGen.position1 = Vector3.zero;
			StaticObstacleGen.position2 = Vector3.zero;
			Config.startPosForGoldRoad = ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + 50f;
		}
		this.goldTime = Time.time;
		// Gold left from the previous race is destroyed and pooled props are hidden.
		GameObject[] golds = GameObject.FindGameObjectsWithTag(GameObjectTagName.gold.ToString());
		for (int i = 0; i < golds.Length; i++)
		{
			UnityEngine.Object.Destroy(golds[i]);
		}
		for (int j = 0; j < this.propsInstance.Length; j++)
		{
			GameObject prop = this.propsInstance[j];
			if (prop != null && prop.activeSelf)
			{
				prop.SetActive(false);
			}
		}
	}

	public void StartTaskBySaveMe()
	{
		// Resumes a crashed race without Reset, so the wave, props and counters carry over; item
		// effects and the item list are cleared and the motor is regenerated.
		InputController.isN2o = false;
		ComponentFactory.Get<StaticObstacleGen>().SetDefaultParticle();
		ComponentFactory.Get<StaticObstacleGen>().StopInvincible();
		Config.useItemTypeList.Clear();
		Config.isCrash = false;
		Config.isSaveMe = true;
		ComponentFactory.Get<CameraControl>().Reset();
		ComponentFactory.Get<MotorGen>().GenerateMotorBySaveMe();
		ComponentFactory.Get<CameraControl>().InitCameraModelBySaveMe(Config.isCameraHorizontal);
		Config.CurrentMode = GameMode.MainPlayMode;
		this.goldTime = Time.time;
		this.biggoldTime = Time.time;
		// Existing gold stays in place but has its Lodestone component turned off.
		GameObject[] golds = GameObject.FindGameObjectsWithTag(GameObjectTagName.gold.ToString());
		for (int i = 0; i < golds.Length; i++)
		{
			if (golds[i] != null && golds[i].GetComponent<Lodestone>() != null)
			{
				golds[i].GetComponent<Lodestone>().enabled = false;
			}
		}
	}

	private void TimeCreateGold()
	{
		// Speed tiers set both the spawn interval and Config.goldDestoryDuration; the interval is
		// rerolled each frame, e.g. at speed 20 gold comes every 8–9 s.
		float currentSpeed = ComponentFactory.Get<MotorAI>().GetCurrentSpeed();
		if (currentSpeed < 15f)
		{
			Config.goldAddTime = UnityEngine.Random.Range(15, 18);
			Config.goldDestoryDuration = 15f;
		}
		else if (currentSpeed < 26f)
		{
			Config.goldAddTime = UnityEngine.Random.Range(8, 10);
			Config.goldDestoryDuration = 9f;
		}
		else
		{
			Config.goldAddTime = UnityEngine.Random.Range(5, 8);
			Config.goldDestoryDuration = 6f;
		}
		if (Time.time - this.goldTime > Config.goldAddTime)
		{
			int roadway = this.GetRoadway();
			// Gold goes 100 units ahead, at the motor's height, in a random lane.
			Vector3 position = new Vector3(this.carStandardPostionX[roadway - 1], ComponentFactory.Get<MotorAI>().GetCurrentPosition().y, ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + 100f);
			ComponentFactory.Get<StaticObstacleGen>().SetPosition(position, roadway);
			this.goldTime = Time.time;
		}
		// Every 15 s the single big gold moves 60 units ahead into a random lane.
		if (Time.time - this.biggoldTime >= 15f)
		{
			if (this.bigGold == null)
			{
				this.bigGold = (UnityEngine.Object.Instantiate(Resource.GetGameObject("Props/PropsGIft/biggold", OrignalObjectName.BigGold)) as GameObject);
			}
			this.biggoldTime = Time.time;
			int lane = UnityEngine.Random.Range(0, 3);
			this.bigGold.transform.position = new Vector3(this.carStandardPostionX[lane], 1f, ComponentFactory.Get<MotorAI>().GetCurrentPosition().z + 60f);
		}
	}

	private void Update()
	{
		if (Config.CurrentMode == GameMode.MainPlayMode)
		{
			// The wave size is updated before BasicTask spends it.
			this.CurveDiffculty();
			// In gold mode the gold road replaces timed gold, and CurveDiffculty keeps the wave
			// empty there, so BasicTask spawns nothing on the road.
			if (GameConfig.Modes.CurrentType == ModeType.Gold)
			{
				this.BasicTask();
				if (Config.isEnterGoldRoad)
				{
					this.GoldRoadCreateGold(Config.startPosForGoldRoad, Config.endPosForGoldRoad);
				}
				else
				{
					this.TimeCreateGold();
				}
			}
			else
			{
				this.BasicTask();
				this.TimeCreateGold();
				if (GameConfig.Modes.CurrentType != ModeType.PerfectOverCar)
				{
					this.GenerateProps();
				}
			}
			// End conditions are checked only in unpaused Normal races.
			if (!Config.isPlayPaused && Config.competitionType == RaceCategory.Normal)
			{
				this.determineGameover();
			}
		}
	}

	public void UseItems(PropType itemEvent)
	{
		// Invincible and Nitrogen first call CancelGenerateGuang, then start the item and call
		// DisableTrigger(true) only if that type is not already in useItemTypeList; Lodestone only
		// does the check and start.
		switch (itemEvent)
		{
		case PropType.Invincible:
			ComponentFactory.Get<StaticObstacleGen>().CancelGenerateGuang();
			if (!Config.useItemTypeList.Contains(PropType.Invincible))
			{
				ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Invincible, true, false);
				ComponentFactory.Get<MotorAI>().DisableTrigger(true);
			}
			break;
		case PropType.Nitrogen:
			ComponentFactory.Get<StaticObstacleGen>().CancelGenerateGuang();
			if (!Config.useItemTypeList.Contains(PropType.Nitrogen))
			{
				ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Nitrogen, true, false);
				ComponentFactory.Get<MotorAI>().DisableTrigger(true);
			}
			break;
		case PropType.Lodestone:
			if (!Config.useItemTypeList.Contains(PropType.Lodestone))
			{
				ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Lodestone, true, false);
			}
			break;
		}
	}
}
