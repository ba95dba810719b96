/*
 * Drives the motorbike from either keyboard, touch and tilt input or an on-screen joystick,
 * turning each into a steering value and two codes passed to MotorAI.SetMotoParams. Update acts
 * only in main play mode: without a joystick it polls input every frame, while with a joystick the
 * event handlers do the steering and Update only stops acceleration. Throttle sets the shared
 * static isAcceleration and stopTouchTime, but only once more than 2 seconds have passed since
 * Config.playStartTime. Joystick handlers are subscribed in OnEnable and removed again in
 * OnDisable and OnDestroy.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
	
	public static bool isAcceleration = false;
	
	public static bool isN2o = false;
	
	private float joyY;

	public static float stopTouchTime;
	
	//键盘处理的Input消息
	void GetInput () {
		// While crashed no input is read and SpeedControl is not called at all.
		if(!Config.isCrash){
			float vertical = Input.GetAxis ("Vertical") ;
			float rotation = Input.GetAxis ("Horizontal") ;
			float tiltX = Input.acceleration.x;
			// The horizontal axis wins; tilt is used only when the axis is exactly 0, so with no
			// key held and tilt 0.3 the rotation becomes 0.3.
			if(rotation == 0 && tiltX != 0){
				rotation = tiltX;
			}
			SpeedControl (rotation);
		}
	}
	
	void OnDestroy (){
		EasyJoystick.On_JoystickMove -= new EasyJoystick.JoystickMoveHandler (OnJoystickMove);
		EasyJoystick.On_JoystickMoveEnd -= new EasyJoystick.JoystickMoveEndHandler (OnJoystickMoveEnd);
	}
	
	void OnDisable (){
		// Removing with a new delegate works because delegate removal matches by target and
		// method.
		EasyJoystick.On_JoystickMove -= new EasyJoystick.JoystickMoveHandler (OnJoystickMove);
		EasyJoystick.On_JoystickMoveEnd -= new EasyJoystick.JoystickMoveEndHandler (OnJoystickMoveEnd);
	}
	
	void OnEnable (){
		EasyJoystick.On_JoystickMove += new EasyJoystick.JoystickMoveHandler (OnJoystickMove);
		EasyJoystick.On_JoystickMoveEnd += new EasyJoystick.JoystickMoveEndHandler (OnJoystickMoveEnd);
	}

	void OnJoystickMove(MovingJoystick move)
    {
        if (move.joystickName  == "MoveJoystick")
        {
			float x = move.joystickAxis.x;
			float y = move.joystickAxis.y;
			// Kept so Update can keep stopping acceleration while the stick rests at or below
			// centre.
			joyY = y;
			//这里模型由于起点问题，故旋转灵敏度应该更调小除以三
			x = x / 3f;

			if (y > 0)
            {
                // During the first 2 seconds SetMotoParams is still called but no acceleration
                // flag or particles are set.
                if (Time.time - Config.playStartTime > 2)
                {
                    //当加速地值大于0时候
	                isAcceleration = true;
                    //发动机声
                    if (!Config.useItemTypeList.Contains(PropType.Nitrogen))
                    {
                        PaticleSystem.StartPaticleSystem();
                    }
					stopTouchTime = Time.time;
                }

                // A steering value of exactly 0 falls to the else branch and is treated like a
                // left turn.
                if (x > 0)
                {
                    ComponentFactory.Get<MotorAI>().SetMotoParams(x, 2, 1);//正转加速 轮胎的材质是往上走（1的材质）
                }
                else
                {
                    ComponentFactory.Get<MotorAI>().SetMotoParams(x, 1, 1);//正转加速 轮胎的材质是往下 (2的材质)
                }

            }
            else
            {

                if (Time.time - Config.playStartTime > 2)
                {//静止
                    PaticleSystem.StopPaticleSystem();
	                  isAcceleration = false;
                }
                if (x > 0)
                {
                    ComponentFactory.Get<MotorAI>().SetMotoParams(x, 2, 2);
                }
                else
                {
                    ComponentFactory.Get<MotorAI>().SetMotoParams(x, 1, 2);
                }

                //停速下降
            }
            
        }
    }

	void OnJoystickMoveEnd(MovingJoystick move)
    {
        PaticleSystem.StopPaticleSystem();
	      isAcceleration = false;
        // Releasing the stick resets steering to 0 with codes 0 and 2.
        ComponentFactory.Get<MotorAI>().SetMotoParams(0, 0, 2);
    }
	
	//摩托控制函数
	private void SpeedControl(float rotation){
		// Any touch or the W key counts as throttle.
		if (Input.touchCount>0||Input.GetKey(KeyCode.W)){//当加速地值大于0时候
			if (Time.time - Config.playStartTime > 2){
				isAcceleration = true;
				//发动机声
				if(!Config.useItemTypeList.Contains(PropType.Nitrogen)){
                    PaticleSystem.StartPaticleSystem();
                }
				stopTouchTime = Time.time;
			}
			
			if (rotation > 0) {
				ComponentFactory.Get<MotorAI> ().SetMotoParams (rotation, 2, 1);//正转加速 轮胎的材质是往上走（1的材质）
			} else {
				ComponentFactory.Get<MotorAI> ().SetMotoParams (rotation, 1, 1);//正转加速 轮胎的材质是往下 (2的材质)
			}

		}else {

			if (Time.time - Config.playStartTime > 2){
                //静止
                PaticleSystem.StopPaticleSystem();
				isAcceleration = false;
            }
			
			if (rotation > 0) {
				ComponentFactory.Get<MotorAI> ().SetMotoParams (rotation, 2, 2);
			} else {
				ComponentFactory.Get<MotorAI> ().SetMotoParams (rotation, 1, 2);
			}
			
			//停速下降
		}

	}
	
	
	// Use this for initialization
	void Start () {
		// Static, so every instance's Start adds another 3 seconds to the shared value.
		stopTouchTime += 3;
	}

	// Update is called once per frame
	void Update () {
        if (Config.CurrentMode == GameMode.MainPlayMode)
        {
            if (!Config.isJoystick)
            {
                GetInput();
            }
            else
            {
                // Runs every frame, so the stop holds even when no joystick events arrive.
                if (joyY <= 0 && Time.time - Config.playStartTime > 2)
                {
                    PaticleSystem.StopPaticleSystem();
					isAcceleration = false;
                }
            }
        }
		
		
	}
}
