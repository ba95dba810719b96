/*
 * Drives the player's motorcycle: Update turns the steering value and speed command from
 * SetMotoParams into a lateral steering value and a forward speed, scores the frame and switches
 * engine sound, while FixedUpdate writes those into the rigidbody velocity and eases yaw and roll.
 * Reset must run before play, because it fills the static speed limits and the per-category rate
 * constants that SpeedControl reads. Trigger and collision callbacks report accidents through
 * GameControl and start props, switching the collider to trigger mode until OnTriggerExit restores
 * it. SetNitrogenSpeed and SetDefaultSpeed swap a raised speed cap in and back out.
 */
using UnityEngine;

public class MotorAI : MonoBehaviour
{

    /* Settings */
    /// <summary>
    /// 是否侧翻 
    /// </summary>
    float swing;//1 右 -1 左 0 不侧翻

    int direction;//-1直走

    // top speed
    static float maxSpeed;// in ms

    /// <summary>
    /// Static like maxSpeed, so both limits are shared by every MotorAI and outlive a destroyed
    /// bike; ChangeMaxSpeedByMotorCategory fills both in m/s.
    /// </summary>
    static float minSpeed;

    // acceleration in ms
    float acceleration;

    /// <summary>
    /// Reset sets this to the full speed range per second, so with brakeConst 1 braking from
    /// maxSpeed reaches minSpeed in one second; acceleration gets half that rate.
    /// </summary>
    float deceleration;

    //方向盘侧移位置
    float horizonspeed = 0.0f;
    /// <summary>
    /// laststeer keeps the previous steer value so DirectionControl can measure how far the input
    /// moved since the last frame.
    /// </summary>
    float laststeer, steerdelta;

    /// <summary>
    /// Sum of recent steering changes: DirectionControl adds each frame's change, then keeps only a
    /// deltaTime*10 fraction, so quick small corrections briefly widen the lateral value.
    /// </summary>
    float microoperationfactor;
    /* /Settings */

    // status
    float currentSpeed;

    /// <summary>
    /// Speed saved by SetNitrogenSpeed and restored by SetDefaultSpeed.
    /// </summary>
    float oricurSpeed;

    // spped status 方向盘摆动状态的加速还是减速 传入的值
    int speedStatus;

    /// <summary>
    /// Normal cap saved so SetDefaultSpeed can undo the nitrogen cap.
    /// </summary>
    float orimaxSpeed;

    private float rotationSpeed;

    /// <summary>
    /// playN2o, playSlow and playSpeedUp record which looping clip is loaded, so AudioControl
    /// starts each clip once on a change instead of restarting it every frame.
    /// </summary>
    bool playN2o;
    bool playSlow;

    bool playSpeedUp;

    AudioClip start;
    AudioClip speedup;
    AudioClip slow;
    AudioClip N2o;

    bool isHasHatItem;

    /// <summary>
    /// Per-category multipliers on acceleration for the lowest, middle and top third of the speed
    /// range, plus brakeConst on deceleration; set by AccelerationByMotorCategory.
    /// </summary>
    float increaseConst1;
    float increaseConst2;
    float increaseConst3;
    float brakeConst;

    /// <summary>
    /// Cached in Update only while Config.isMotoStarted, so GetCurrentPosition can lag the
    /// transform or stay at zero before the start.
    /// </summary>
    private Vector3 currentPosition = Vector3.zero;

    /// <summary>
    /// 1 to 5, recomputed by SpeedControl; 0 until the first Update, which GetGear reports as 1.
    /// </summary>
    private int gear;

    float playDistance;
    float playTime;

    /// <summary>
    /// -1 after Reset; a positive value from SpeedDownStop makes FixedUpdate coast the bike down
    /// instead of steering it.
    /// </summary>
    private float speedDownStopSpeed;

    /// <summary>
    /// Registers this instance so code such as this class's trigger handlers can fetch it through
    /// ComponentFactory.Get&lt;MotorAI&gt;().
    /// </summary>
    void Awake()
    {
        ComponentFactory.Register(this);
    }

    /// <summary>
    /// Clears the acceleration input and clip flags, loads clips and plays the one-shot start sound
    /// before any looping clip is chosen.
    /// </summary>
    void Start()
    {
        InputController.isAcceleration = false;
        playSlow = false;
        playSpeedUp = false;
        initAudio();
        playMotoStart();
    }

    /// <summary>
    /// Each clip loads only while its field is null, so repeated calls keep earlier clips; the
    /// speed-up clip follows the selected bike index, indexes 3 to 5 share one clip, and any other
    /// index leaves it null.
    /// </summary>
    private void initAudio()
    {
        if (start == null)
        {
            start = Resource.LoadResource("Sound/idling") as AudioClip;
        }

        if (slow == null)
        {
            slow = Resource.LoadResource("Sound/gameBg") as AudioClip;
        }

        if (speedup == null)
        {
            switch (GameConfig.Motos.CurrentIndex)
            {
                case 0:
                    speedup = Resource.LoadResource("Sound/motoSpeedUp") as AudioClip;
                    break;
                case 1:
                    speedup = Resource.LoadResource("Sound/motoSpeedUp2") as AudioClip;
                    break;
                case 2:
                    speedup = Resource.LoadResource("Sound/motoSpeedUp3") as AudioClip;
                    break;
                case 3:
                    speedup = Resource.LoadResource("Sound/motoSpeedUp4") as AudioClip;
                    break;
                case 4:
                    speedup = Resource.LoadResource("Sound/motoSpeedUp4") as AudioClip;
                    break;
                case 5:
                    speedup = Resource.LoadResource("Sound/motoSpeedUp4") as AudioClip;
                    break;
            }

        }

        if (N2o == null)
        {
            N2o = Resource.LoadResource("Sound/N2o") as AudioClip;
        }
    }

    /// <summary>
    /// 设置摩托车调整速度还是方向盘的参数
    /// </summary>
    /// <param name="swing"></param>
    /// <param name="direction"></param>
    /// <param name="speedStatus"></param>
    public void SetMotoParams(float swing, int direction, int speedStatus)
    {
        // Values are only stored here; the next Update applies them, swing as the steer input of
        // DirectionControl and speedStatus as the command of SpeedControl.
        this.speedStatus = speedStatus;
        this.swing = swing;
        this.direction = direction;
    }

    /// <summary>
    /// 重置摩托车
    /// </summary>
    /// <param name="motorCategory">摩托车种类</param>
    public void Reset(int motorCategory)
    {
        // Speed limits must be set first, because the starting speed, acceleration and
        // deceleration below are derived from them.
        ChangeMaxSpeedByMotorCategory(motorCategory);
        AccelerationByMotorCategory(motorCategory);
        transform.position =  Config.motoPositionInMain ;
        // Yaw 180 is the straight-ahead heading; FixedUpdate adds its steering yaw to 180 and the
        // coast-down branch eases back to it.
        transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        currentSpeed = minSpeed;
        // Example: minSpeed 10 and maxSpeed 40 give acceleration 15 and deceleration 30 m/s per
        // second before the category multipliers.
        acceleration = (maxSpeed - minSpeed) / 2;
        deceleration = (maxSpeed - minSpeed) / 1f;
        Config.useItemTypeList.Clear();
        ComponentFactory.Get<StaticObstacleGen>().SetDefaultParticle();
        // Gravity stays off while riding; only the crash branch of FixedUpdate turns it on.
        rigidbody.useGravity = false;
		// -1 switches off the coast-down branch in FixedUpdate.
		speedDownStopSpeed =-1f ;
    }

    /// <summary>
    /// 摩托车重置（用于搜救）
    /// </summary>
    /// <param name="motorCategory"></param>
    public void ResetBySaveMe(int motorCategory)
    {
        // Keeps the speed limits from the last Reset and reloads only the rate multipliers, then
        // places the bike at the z where the accident happened.
        AccelerationByMotorCategory(motorCategory);
        transform.position = new Vector3(0, 0.0f, Config.accidentOccurPosition);
        transform.rotation = new Quaternion(0, 180, 0, 0);
        Config.useItemTypeList.Clear();
        ComponentFactory.Get<StaticObstacleGen>().SetDefaultParticle();
        rigidbody.useGravity = false;
    }

    /// <summary>
    /// 不同方向盘移出安全范围改变速度
    /// </summary>
    void AccelerationByMotorCategory(int motorCategory)
    {
        // Categories 2 and 4 share values; any number outside 0 to 5 throws, so Reset and
        // ResetBySaveMe fail for an unknown bike.
        switch (motorCategory)
        {
            case 0:
                increaseConst1 = 1.5f; increaseConst2 = 0.7f; increaseConst3 = 0.3f; brakeConst = 0.5f;
                break;
            case 1:
                increaseConst1 = 1.8f; increaseConst2 = 0.9f; increaseConst3 = 0.4f; brakeConst = 1.0f;
                break;
            case 2:
                increaseConst1 = 2.1f; increaseConst2 = 1.1f; increaseConst3 = 0.5f; brakeConst = 1.5f;
                break;
            case 3:
                increaseConst1 = 3.0f; increaseConst2 = 1.3f; increaseConst3 = 0.8f; brakeConst = 2.5f;
                break;
            case 4:
                increaseConst1 = 2.1f; increaseConst2 = 1.1f; increaseConst3 = 0.5f; brakeConst = 1.5f;
                break;
            case 5:
                increaseConst1 = 2.4f; increaseConst2 = 1.3f; increaseConst3 = 0.6f; brakeConst = 1.5f;
                break;
            default:
                throw new System.Exception("Unknown motorCategory");
        }
    }

    public void SpeedDownStop()
    {
        // Takes the rigidbody's forward velocity rather than currentSpeed; if that is zero or
        // negative, the coast-down branch stays off.
        speedDownStopSpeed = GetCurrentSpeed();
    }

    /// <summary>
    /// 摩托车加速调速
    /// </summary>
    /// <param name="speedStatus">0不控制,1加速,2减速</param>
    void SpeedControl(int speedStatus)
    {
        // 0 snaps to minSpeed, 1 accelerates with a multiplier chosen by which third of the range
        // the speed is in, 2 brakes toward minSpeed; other values leave the speed unchanged.
        switch (speedStatus)
        {
            case 0:
                currentSpeed = minSpeed;
                break;
            case 1:
                // At exactly maxSpeed nothing is added, so the speed holds at the cap, including a
                // raised nitrogen cap.
                if (currentSpeed == maxSpeed){

                }
                else if (currentSpeed - minSpeed > (maxSpeed - minSpeed) / 3)
                {
                    if (currentSpeed - minSpeed <= (maxSpeed - minSpeed) * 2 / 3)
                    {
                        currentSpeed += acceleration * Time.deltaTime * increaseConst2;
                    }
                    else
                    {
                        currentSpeed += acceleration * Time.deltaTime * increaseConst3;
                    }
                }
                else
                {
                    currentSpeed += acceleration * Time.deltaTime * increaseConst1;
                }
                // Clamped because one frame's step can overshoot the cap.
                if (currentSpeed > maxSpeed) currentSpeed = maxSpeed;
                break;
            case 2:
                // Braking is ignored while Nitrogen is in the active prop list, so the brake does
                // not lower speed during a nitrogen boost.
                if (!Config.useItemTypeList.Contains(PropType.Nitrogen) && currentSpeed != minSpeed)
                {
                    // Example for category 0 with range 30: 30*0.5 = 15 m/s lost per second,
                    // clamped at minSpeed.
                    currentSpeed -= deceleration * Time.deltaTime * brakeConst;
                    if (currentSpeed < minSpeed) currentSpeed = minSpeed;
                }
                break;
        }

        // Gear follows the final speed each call. With min 10 and max 40: 10 or less is gear 1, 25
        // gear 2, 30 gear 3 (offset 20 within 22.5), 35 gear 4, 40 or more gear 5.
        if (currentSpeed <= minSpeed)
            gear = 1;
        else if (currentSpeed > minSpeed && currentSpeed - minSpeed <= (maxSpeed - minSpeed) / 2)
            gear = 2;
        else if (currentSpeed > (maxSpeed - minSpeed) / 2 && currentSpeed - minSpeed <= (maxSpeed - minSpeed) * 3 / 4)
            gear = 3;
        else if (currentSpeed > (maxSpeed - minSpeed) * 3 / 4 && currentSpeed - minSpeed < maxSpeed - minSpeed)
            gear = 4;
        else if (currentSpeed >= maxSpeed)
            gear = 5;
    }

    /// <summary>
    /// 方向控制
    /// </summary>
    /// <param name="steer"></param>
    void DirectionControl(float steer)
    {
        // steer is the swing value; its absolute change since the last frame goes into
        // microoperationfactor before any dead-zone handling.
        float steerDelta = steer - laststeer;
        steerdelta = Mathf.Abs(steerDelta);
        laststeer = steer;
        microoperationfactor += steerdelta;
        float steerY = Mathf.Abs(steer);

        float horizonSpeed = Mathf.Abs(horizonspeed);

        // Small inputs below 0.2 are damped: 0.1 becomes 0.1*(0.8+0.1) = 0.09.
        if (steerY < 0.2)
        {
            steerdelta = 0;
            steer *= 0.8f + steerY;

        }
        // Large inputs above 0.7 drop the carried lateral magnitude and are boosted: 0.9 becomes
        // 0.9*(0.3+0.9) = 1.08.
        if (steerY > 0.7)
        {
            horizonSpeed = 0;
            steerdelta = 0;
            steer *= 0.3f + steerY;

        }

        // Magnitude grows with input size times recent steering activity, and the sign then comes
        // from steer. Example: carried 0.3, steer 0.5 after 0.4, factor 0.1 gives 0.3+0.5*0.1/2 =
        // 0.325.
        horizonspeed = horizonSpeed+ (steerY * microoperationfactor) / 2;
        if (steer < 0)
        {
            horizonspeed =-horizonspeed;

        }


        // Both lerps use t = deltaTime*10, which Mathf.Lerp clamps to 1. At 0.02 s, 0.325 moves a
        // fifth of the way toward 0.5, giving 0.36, and the factor keeps a fifth of itself.
        horizonspeed = Mathf.Lerp(horizonspeed, steer, Time.deltaTime * 10);
        microoperationfactor = Mathf.Lerp(0, microoperationfactor, Time.deltaTime * 10);

    }

    /// <summary>
    /// 记分
    /// </summary>
    private void CalculateScore()
    {
        // Nothing is scored after a crash. Each frame adds deltaTime*speed*gear times a per-bike
        // factor; a bike index outside 0 to 5 adds nothing.
        if (!Config.isCrash)
        {
            float tempPlayScore = 0;
            switch (GameConfig.Motos.CurrentIndex)
            {
                // Example for bike 0: a 0.02 s frame at speed 20 in gear 3 adds 0.02*20*3*1.5 =
                // 1.8; gear 5 multiplies by a further 1.1.
                case 0:
                    if (gear != 5)
                    {
                        tempPlayScore += Time.deltaTime * currentSpeed * gear * 1.5f;
                    }
                    else
                    {
                        tempPlayScore += Time.deltaTime * currentSpeed * gear * 1.5f * 1.1f;
                    }
                    break;
                case 1:
                    if (gear != 5)
                    {
                        tempPlayScore += Time.deltaTime * currentSpeed * gear * 1.7f;
                    }
                    else
                    {
                        tempPlayScore += Time.deltaTime * currentSpeed * gear * 1.7f * 1.1f;
                    }
                    break;
                case 2:
                    if (gear != 5)
                    {
                        tempPlayScore += Time.deltaTime * currentSpeed * gear * 2.0f;
                    }
                    else
                    {
                        tempPlayScore += Time.deltaTime * currentSpeed * gear * 2.0f * 1.1f;
                    }
                    break;
                case 3:
                    // For bikes 3 to 5 the gear-5 bonus applies only while the z distance is at
                    // most 200; bike 5 also carries an extra 1.1 everywhere.
                    if (Config.currentPlayDistance <= 200)
                    {
                        if (gear == 5)
                        {
                            tempPlayScore += Time.deltaTime * currentSpeed * gear * 2.2f * 1.1f;
                        }
                        else
                        {
                            tempPlayScore += Time.deltaTime * currentSpeed * gear * 2.2f;
                        }
                    }
                    else
                    {
                        tempPlayScore += Time.deltaTime * currentSpeed * gear * 2.2f * 1.0f;
                    }
                    break;
                case 4:
                    if (Config.currentPlayDistance <= 200)
                    {
                        if (gear == 5)
                        {
                            tempPlayScore += Time.deltaTime * currentSpeed * gear * 2.2f * 1.1f;
                        }
                        else
                        {
                            tempPlayScore += Time.deltaTime * currentSpeed * gear * 2.2f;
                        }
                    }
                    else
                    {
                        tempPlayScore += Time.deltaTime * currentSpeed * gear * 2.2f * 1.0f;
                    }
                    break;
                case 5:
                    if (Config.currentPlayDistance <= 200)
                    {
                        if (gear == 5)
                        {
                            tempPlayScore += Time.deltaTime * currentSpeed * gear * 2.2f * 1.1f * 1.1f;
                        }
                        else
                        {
                            tempPlayScore += Time.deltaTime * currentSpeed * gear * 2.2f * 1.1f;
                        }
                    }
                    else
                    {
                        tempPlayScore += Time.deltaTime * currentSpeed * gear * 2.2f * 1.0f * 1.1f;
                    }
                    break;
                   
                     
            }
            // Outside normal races the frame's score rises by 5% per scene index, e.g. index 2
            // turns 1.8 into 1.98, and is also added to the player's ranking entry.
            if (Config.competitionType != RaceCategory.Normal)
            {
                tempPlayScore = tempPlayScore + tempPlayScore * 0.05f * GameConfig.Scenes.CurrentIndex;
                Config.currentPlayScore += tempPlayScore;
                PlayerInfo info = RankingControl.Myself;
                info.Score = info.Score + tempPlayScore;
            }
            else
            {
                Config.currentPlayScore += tempPlayScore;
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Gameplay steps run only while not paused. Scoring comes before steering and speed
        // control, so it uses the previous frame's gear and speed.
        if (!Config.isPlayPaused)
        {
            // Time spent in save-me pauses is subtracted so play time counts riding only.
            Config.currentPlayTime = Time.time - Config.playStartTime - Config.saveMeTotlaTime;
            // Distance is the z coordinate, which the 200 cutoff in CalculateScore reads.
            Config.currentPlayDistance = transform.position.z;
            CalculateScore();
            // Beyond 2.4 either side of centre a warning flag is raised; it is not cleared here.
            if (transform.position.x > 2.4 || transform.position.x < -2.4)
            {
                MessageSys.isPlayBecareful = true;
            }

            DirectionControl(swing);
            SpeedControl(speedStatus);
        }

        // Audio is driven even while paused, since AudioControl itself pauses the source in pause
        // mode.
        if (Config.isMotoStarted)
        {
            currentPosition = transform.position;
            AudioControl();
        }
    }

    void FixedUpdate()
    {
        //方向
        if (Config.isMotoStarted)
        {
			// Coast-down branch: each step the speed keeps 1 - 0.7*deltaTime of itself, e.g. 20
			// becomes 19.72 at 0.02 s, overriding what SpeedControl set, and the heading eases
			// back to straight.
			if(speedDownStopSpeed > 0)
			{

				speedDownStopSpeed = Mathf.Lerp(speedDownStopSpeed,0,Time.deltaTime*0.7f);

				currentSpeed = speedDownStopSpeed;

				transform.rigidbody.velocity = new Vector3(0, 0, currentSpeed);

				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 180, 0), Time.deltaTime * 5);

			}
			else
			{
			if (!Config.isCrash)
			{
				// Lateral velocity is the steering value times forward speed, capped at 8.
				// Example: horizonspeed 0.36 gives 0.252, times speed 20 gives 5.04.
				rotationSpeed = horizonspeed * 0.7f;
				//侧向弯道
				float lateralSpeed = rotationSpeed * currentSpeed;
				if (lateralSpeed > 8.0f)
				{
					lateralSpeed = 8.0f;
				}
				if (lateralSpeed < -8.0f)
				{
					lateralSpeed = -8.0f;
				}
				transform.rigidbody.velocity = new Vector3(lateralSpeed, 0, currentSpeed);
				//车的朝向
				float angleRotate = rotationSpeed * rotationSpeed * lateralSpeed * 1200;
				float angleRole = angleRotate;
				float maxRotate = 20.0f;
				float maxRole = 20.0f;
				if (angleRotate > maxRotate)
				{
					angleRotate = maxRotate;
				}
				if (angleRotate < -maxRotate)
				{
					angleRotate = -maxRotate;
				}
				if (angleRole > maxRole)
				{
					angleRole = maxRole;
				}
				if (angleRole < -maxRole)
				{
					angleRole = -maxRole;
				}

				// Offset by 180 because the straight heading is yaw 180.
				angleRotate = angleRotate + 180;

				// The blend rate grows with speed: at 20 and 0.02 s the step is 0.1, and a stopped
				// bike does not rotate.
				transform.rotation = Quaternion.Slerp(transform.rotation,
					Quaternion.AngleAxis(angleRotate, Vector3.up) * Quaternion.AngleAxis(angleRole, Vector3.forward),
					Time.deltaTime * currentSpeed / 4);
			}
			else
			{
				// Crash branch: speed keeps 98% per physics step, 20 becomes 19.6, until under 5
				// it snaps to 0 and the branch stops; gravity is turned on.
				if (currentSpeed != 0)
				{
					transform.rotation = Quaternion.Slerp(transform.rotation, new Quaternion(1, 1, 0, 0), Time.deltaTime);
					currentSpeed -= currentSpeed / 50;
					if (currentSpeed < 5) currentSpeed = 0;
					transform.rigidbody.useGravity = true;
					transform.rigidbody.velocity = new Vector3(0, 0, currentSpeed);
				}
			}
			}

        }

    }

    /// <summary>
    /// Source state follows the mode first: sound off, crash or game over stops, pause pauses, main
    /// play resumes. Then one looping clip is chosen: slow when not accelerating, speed-up when
    /// accelerating in gears 2 to 5, nitrogen when isN2o is set, none while the ready or go message
    /// shows.
    /// </summary>
    private void AudioControl()
    {
        if (!Config.isPlaySound)
        {
            if (audio.isPlaying)
            {
                audio.Stop();
            }
        }
        else
        {
            if (Config.isCrash || Config.CurrentMode == GameMode.GameOverMode)
            {
                if (audio.isPlaying) audio.Stop();

            }
            if (Config.CurrentMode == GameMode.PauseMode && audio.isPlaying)
            {
                audio.Pause();
            }
            if (Config.CurrentMode == GameMode.MainPlayMode && !audio.isPlaying)
            {
                audio.Play();
            }
            // The flag checks keep the same clip from restarting every frame; setting one flag
            // clears the other two so the next change can fire.
            if (!InputController.isAcceleration && !playSlow
                && !InputController.isN2o && !MessageSys.isPlayReady && !MessageSys.isPlayGo)
            {
                audio.Stop();
                audio.clip = slow;
                audio.loop = true;
                audio.Play();

                playSlow = true;
                playN2o = false;
                playSpeedUp = false;
            }

            else if (InputController.isAcceleration && playSpeedUp == false && gear > 1 && gear <= 5
                && !InputController.isN2o && !MessageSys.isPlayReady && !MessageSys.isPlayGo)
            {
                audio.Stop();
                audio.clip = speedup;
                audio.loop = true;
                audio.Play();

                playSlow = false;
                playN2o = false;
                playSpeedUp = true;
            }
            else if (InputController.isN2o && playN2o == false && !MessageSys.isPlayReady && !MessageSys.isPlayGo)
            {
                audio.Stop();
                audio.clip = N2o;
                audio.loop = true;
                audio.Play();

                playSlow = false;
                playN2o = true;
                playSpeedUp = false;
            }
        }
    }

    /// <summary>
    /// Plays the start clip once without looping; clearing all three flags lets AudioControl
    /// replace it as soon as a looping clip's conditions hold.
    /// </summary>
    private void playMotoStart()
    {
        audio.Stop();
        audio.clip = start;
        audio.loop = false;
        audio.Play();
        playSlow = false;
        playN2o = false;
        playSpeedUp = false;
    }


    /// <summary>
    /// 改变 最大速度
    /// </summary>
    void ChangeMaxSpeedByMotorCategory(int motorCategory)
    {
        // Stats are interpolated toward the next bike by Level fifths, then divided by 3.6 to turn
        // km/h into m/s. Example: MinSpeed 60, next bike 80, Level 2 gives 60+20/5*2 = 68, about
        // 18.9 m/s.
        if (motorCategory != (GameConfig.Motos.Count - 1))
        {
            minSpeed = (GameConfig.Motos[motorCategory].MinSpeed + (GameConfig.Motos[motorCategory + 1].MinSpeed - GameConfig.Motos[motorCategory].MinSpeed)
                / 5f * GameConfig.Motos[motorCategory].Level) / 3.6f;
            maxSpeed = (GameConfig.Motos[motorCategory].MaxSpeed + (GameConfig.Motos[motorCategory + 1].MaxSpeed - GameConfig.Motos[motorCategory].MaxSpeed)
                / 5f * GameConfig.Motos[motorCategory].Level) / 3.6f;
        }
        else
        {
            // The last bike has no next entry, so it gains 2 per level instead: MaxSpeed 200 at
            // Level 3 gives 206/3.6, about 57.2.
            minSpeed = (GameConfig.Motos[motorCategory].MinSpeed + 2 * GameConfig.Motos[motorCategory].Level) / 3.6f;
            maxSpeed = (GameConfig.Motos[motorCategory].MaxSpeed + 2 * GameConfig.Motos[motorCategory].Level) / 3.6f;//在第6个时用第6个作为基准每级增加
        }

        // The normal cap is kept for SetDefaultSpeed, and the nitrogen cap is set 30% above it.
        orimaxSpeed = maxSpeed;
        Config.nitrogenMaxSpeed = maxSpeed * 1.3f;//氮气加速

    }

    /// <summary>
    /// Solid hits count only in main play mode; while the collider is in trigger mode after a prop,
    /// Unity raises no collision events here.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (Config.CurrentMode == GameMode.MainPlayMode)
        {
            if (col.gameObject.tag == GameObjectTagName.car.ToString() || col.gameObject.tag == GameObjectTagName.road.ToString())
            {
                GameControl.Accident();
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {

        // Road contact through a trigger also reports an accident, so trigger mode does not let
        // the bike leave the road.
        if (col.gameObject.tag == GameObjectTagName.road.ToString() && Config.CurrentMode == GameMode.MainPlayMode)
        {
            GameControl.Accident();
        }
        // Pickups are ignored after a crash; most hide the touched object so it fires only once.
        if (col.gameObject.name.Contains("baoshi") && !Config.isCrash)//如果撞上宝石
        {
            col.gameObject.SetActive(false);
            BgSoundSys.audio_mode = 3;
            PlayerGameStatusSys.SetInt(GameDataKey.Emerald.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.Emerald.ToString()) + 1);
        }
        else if (col.gameObject.name.Contains("danqi") && !Config.isCrash)//如果撞上氮气
        {
            // If Nitrogen is already active a flag records the overlap, and the old entry is
            // removed before StartProp runs again.
            if (Config.useItemTypeList.Contains(PropType.Nitrogen))
            {
                Config.isUseItemAndPublicByNitrogen = true;
            }
            col.gameObject.SetActive(false);
            BgSoundSys.audio_mode = 3;

            //踢掉之前的氮气
            Config.useItemTypeList.Remove(PropType.Nitrogen);

            Page17MainPage.StartProp(PropType.Nitrogen);

            // Nitrogen and Invincible also call CancelGenerateGuang, hide the object tagged Guang,
            // and switch this collider to trigger mode, which only OnTriggerExit switches back.
            ComponentFactory.Get<StaticObstacleGen>().CancelGenerateGuang();
            GameObject.FindGameObjectWithTag(GameObjectTagName.Guang.ToString()).renderer.enabled = false;
            ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Nitrogen, true, true);
            ComponentFactory.Get<MotorAI>().DisableTrigger(true);
            InputController.isN2o = true;
        }
        else if (col.gameObject.name.Contains("dunpai") && !Config.isCrash)//如果撞上盾牌
        {
            if (Config.useItemTypeList.Contains(PropType.Invincible))
            {
                Config.isUseItemAndPublicByInvincible = true;
            }
            col.gameObject.SetActive(false);
            BgSoundSys.audio_mode = 3;

            //踢掉之前的无敌
            Config.useItemTypeList.Remove(PropType.Invincible);

            Page17MainPage.StartProp(PropType.Invincible);

            ComponentFactory.Get<StaticObstacleGen>().CancelGenerateGuang();
            GameObject.FindGameObjectWithTag(GameObjectTagName.Guang.ToString()).renderer.enabled = false;
            ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Invincible, true, true);
            ComponentFactory.Get<MotorAI>().DisableTrigger(true);
        }
        else if (col.gameObject.name.Contains("xitieshi") && !Config.isCrash)//如果撞上吸铁石
        {
            if (Config.useItemTypeList.Contains(PropType.Lodestone))
            {
                Config.isUseItemAndPublicByLodestone = true;
            }
            col.gameObject.SetActive(false);
            BgSoundSys.audio_mode = 3;

            // Unlike the other two, Lodestone keeps any existing entry and leaves the collider
            // solid.
            Page17MainPage.StartProp(PropType.Lodestone);

            ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Lodestone, true, true);
        }
        else if (col.gameObject.name.Contains("baoxiang") && !Config.isCrash)//如果撞上宝箱
        {
            // Random.Range with ints excludes 100, so 0-39 (40%) spawns missiles, 40-69 (30%)
            // grants Nitrogen and 70-99 (30%) Invincible.
            int randomtype = Random.Range(0, 100);
            if (randomtype < 40)
            {
                Object TianLei = Resources.Load("Props/PropsGIft/TianLei");
                ComponentFactory.Get<StaticObstacleGen>().RemoveItem(PropType.Missile);
                Vector3 vec = ComponentFactory.Get<MotorAI>().GetCurrentPosition();

                // Spawn points sit 0.6 above the bike: a row of three one unit apart at its z and
                // a second row 10 units lower in z.
                Vector3 vec1 = new Vector3(vec.x + 1.0f, vec.y + 0.6f, vec.z);
                Vector3 vec2 = new Vector3(vec.x , vec.y + 0.6f, vec.z);
                Vector3 vec3 = new Vector3(vec.x -1.0f, vec.y + 0.6f, vec.z);

                Vector3 vec4 = new Vector3(vec.x + 1.0f, vec.y + 0.6f, vec.z-10.0f);
                Vector3 vec5 = new Vector3(vec.x, vec.y + 0.6f, vec.z - 10.0f);
                Vector3 vec6 = new Vector3(vec.x - 1.0f, vec.y + 0.6f, vec.z - 10.0f);

                // Checked case by case, MissileNum 1 to 6 spawns exactly that many: 1 the centre,
                // 2 adds the rear centre, 3 the front row, 4 the four corners, 5 corners plus
                // front centre, 6 all six.
                if (GameConfig.Motos.Current.MissileNum != 4)
                {
                    Object.Instantiate(TianLei, vec2, Quaternion.identity);
                }
                if (GameConfig.Motos.Current.MissileNum == 2 || GameConfig.Motos.Current.MissileNum == 6)
                {
                    Object.Instantiate(TianLei, vec5, Quaternion.identity);
                }
                if (GameConfig.Motos.Current.MissileNum > 2)
                {
                    Object.Instantiate(TianLei, vec1, Quaternion.identity);
                    Object.Instantiate(TianLei, vec3, Quaternion.identity);
                }
                if (GameConfig.Motos.Current.MissileNum > 3)
                {
                    Object.Instantiate(TianLei, vec4, Quaternion.identity);
                }
                if (GameConfig.Motos.Current.MissileNum >= 4)
                {
                    Object.Instantiate(TianLei, vec6, Quaternion.identity);
                }
            }
            else if (randomtype >= 40 && randomtype < 70)
            {
                if (Config.useItemTypeList.Contains(PropType.Nitrogen))
                {
                    Config.isUseItemAndPublicByNitrogen = true;
                }
                BgSoundSys.audio_mode = 3;

                //踢掉之前的氮气
                Config.useItemTypeList.Remove(PropType.Nitrogen);

                Page17MainPage.StartProp(PropType.Nitrogen);

                ComponentFactory.Get<StaticObstacleGen>().CancelGenerateGuang();
                GameObject.FindGameObjectWithTag(GameObjectTagName.Guang.ToString()).renderer.enabled = false;
                ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Nitrogen, true, true);
                ComponentFactory.Get<MotorAI>().DisableTrigger(true);
                InputController.isN2o = true;
            }
            else
            {
                if (Config.useItemTypeList.Contains(PropType.Invincible))
                {
                    Config.isUseItemAndPublicByInvincible = true;
                }
                BgSoundSys.audio_mode = 3;

                //踢掉之前的无敌
                Config.useItemTypeList.Remove(PropType.Invincible);

                Page17MainPage.StartProp(PropType.Invincible);

                ComponentFactory.Get<StaticObstacleGen>().CancelGenerateGuang();
                GameObject.FindGameObjectWithTag(GameObjectTagName.Guang.ToString()).renderer.enabled = false;
                ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Invincible, true, true);
                ComponentFactory.Get<MotorAI>().DisableTrigger(true);
            }
            // The box is hidden after whichever outcome was chosen.
            col.gameObject.SetActive(false);
        }
        else if (col.gameObject.name.Contains("jiasudai") && !Config.isCrash)//如果撞上加速带
        {
            // Same steps as the Nitrogen pickup, but StartProp and GenerateItems get an extra true
            // and the touched object stays active.
            if (Config.useItemTypeList.Contains(PropType.Nitrogen))
            {
                Config.isUseItemAndPublicByNitrogen = true;
            }
            BgSoundSys.audio_mode = 3;

            //踢掉之前的氮气
            Config.useItemTypeList.Remove(PropType.Nitrogen);

            Page17MainPage.StartProp(PropType.Nitrogen,true);

            ComponentFactory.Get<StaticObstacleGen>().CancelGenerateGuang();
            GameObject.FindGameObjectWithTag(GameObjectTagName.Guang.ToString()).renderer.enabled = false;
            ComponentFactory.Get<StaticObstacleGen>().GenerateItems(PropType.Nitrogen, true, true, true);
            ComponentFactory.Get<MotorAI>().DisableTrigger(true);
            InputController.isN2o = true;
        }

    }

    void OnTriggerExit(Collider col)
    {
        // Trigger mode set by a prop is turned off only here, on leaving a car after Nitrogen and
        // Invincible have both ended.
        if (col.gameObject.tag == GameObjectTagName.car.ToString())
        {
            if (!Config.useItemTypeList.Contains(PropType.Nitrogen) && !Config.useItemTypeList.Contains(PropType.Invincible))
            {
                ComponentFactory.Get<MotorAI>().DisableTrigger(false);
                ComponentFactory.Get<MotorAI>().DisableTrigger(false);
            }

            if (isHasHatItem) //跑出牌子误差
            {
                GameObject.FindGameObjectWithTag(PropType.Invincible.ToString()).GetComponent<MeshRenderer>().enabled = false;
                isHasHatItem = false;
            }
        }
    }


    /// <summary>
    /// 设置氮气 速度
    /// </summary>
    /// <param name="maxNitrogenSpeed"></param>
    public void SetNitrogenSpeed(float maxNitrogenSpeed)
    {
        // Applies only when the boost is faster than the current speed; the speed jumps to it and
        // it becomes the cap, so SpeedControl holds it there.
        if (currentSpeed < maxNitrogenSpeed)
        {
            oricurSpeed = currentSpeed;
            orimaxSpeed = maxSpeed;
            currentSpeed = maxNitrogenSpeed;
            maxSpeed = maxNitrogenSpeed;
        }
    }

    public void SetDefaultSpeed()
    {
        // Restores the speed and cap saved by SetNitrogenSpeed.
        currentSpeed = oricurSpeed;
        maxSpeed = orimaxSpeed;
    }

    /// <summary>
    /// 取得小车速度
    /// </summary>
    /// <returns></returns>
    public float GetCurrentSpeed()
    {
        // Reads the rigidbody's forward velocity, which can differ from currentSpeed between
        // physics steps or after a collision.
        return transform.rigidbody.velocity.z;
    }

    /// <summary>
    /// 获取摩托车速度档位
    /// </summary>
    /// <returns></returns>
    public int GetGear()
    {
        // Gear is 0 before SpeedControl has run; it is reported as 1.
        if (gear == 0)
        {
            gear = 1;
        }
        return gear;
    }

    public float GetSwing()
    {
        return swing;
    }

    public Vector3 GetCurrentPosition()
    {
        return currentPosition;
    }

    public float GetMinSpeed()
    {
        return minSpeed;
    }

    public void DisableTrigger(bool onOfoff)
    {
        // true makes the collider a trigger, so it raises trigger events instead of collision
        // events.
        transform.gameObject.collider.isTrigger = onOfoff;
    }

}
