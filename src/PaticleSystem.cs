/*
 * Switches particle emission for the effects under the Fire1-tagged object and pushes them
 * sideways with the motor's swing during main play. Emitting time is summed into speedUpTIme.
 */
using UnityEngine;

public class PaticleSystem : MonoBehaviour
{

	private PropType currentItemType;
	private float gameTime;
	private ParticleAnimator particleAnimator;
	private float speedUpTIme;

	private bool isFirst = true;

	
	private void Awake()
	{
		ComponentFactory.Register(this);
	}
	
	private void DirectionControl()
	{
		float swing = ComponentFactory.Get<MotorAI>().GetSwing();
		// Scales the swing by 7 into a sideways force.
		particleAnimator.force = new Vector3(swing * 7, 0, 0);
	}
	
	private void Start()
	{
		particleAnimator = gameObject.GetComponent<ParticleAnimator>();
	}
	
	public void StartParticle()
	{
		// gameTime resets only on the first start after a stop, so repeated starts lose no time: a
		// start at 10 and a stop at 13 adds 3.
		if (isFirst)
		{
			gameTime = Time.time;
			isFirst = false;
		}
		
		gameObject.particleEmitter.emit = true;
	}

	//启动方法2：静态：与方法1类似
	public static void StartPaticleSystem()
	{
		PaticleSystem[] particleSystems = GameObject.FindGameObjectWithTag(GameObjectTagName.Fire1.ToString()).GetComponentsInChildren<PaticleSystem>();
		for (int i = 0; i < particleSystems.Length; i++)
		{
			particleSystems[i].StartParticle();
		}
	}
	
	public void StopParticle()
	{
		speedUpTIme += Time.time - gameTime;
		isFirst = true;
		gameObject.particleEmitter.emit = false;
	}

	//关闭方法2：静态：与方法1类似
	public static void StopPaticleSystem()
	{
		PaticleSystem[] particleSystems = GameObject.FindGameObjectWithTag(GameObjectTagName.Fire1.ToString()).GetComponentsInChildren<PaticleSystem>();
		for (int i = 0; i < particleSystems.Length; i++)
		{
			particleSystems[i].StopParticle();
		}
	}
	
	private void Update()
	{
		if (Config.CurrentMode == GameMode.MainPlayMode)
		{
			DirectionControl();
		}
	}
}
