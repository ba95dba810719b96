/*
 * Throws a wrecked car. Start picks a random spin; then each physics step moves the car by fixed
 * world offsets (0.25 up, 0.1 forward by default, not scaled by time) and rotates it. The object
 * is destroyed 6 seconds after Start.
 */
using System;
using UnityEngine;

public class CarFly : MonoBehaviour {
	//横向速度
	public float xSpeed;
	//纵向速度
	public float ySpeed = 0.25f;
	//前进（后退）速度
	public float zSpeed = 0.1f;
	//旋转角度
	private Vector3 angles;
	//创建时间
	private float creationTime;
	void FixedUpdate () {
		if(Time.time > creationTime + 6){
			Destroy(this.gameObject);
		}else{
			this.transform.Translate(xSpeed,ySpeed,zSpeed,Space.World);
			this.transform.Rotate(angles);
		}
	}
	
	void Start () {
		//随机生成一个方向，旋转，速度等
		angles = new Vector3(UnityEngine.Random.Range(-6f, 6f), 
			UnityEngine.Random.Range(-3f, 3f), UnityEngine.Random.Range(-6f, 6f));
		//记录创建的时间
		creationTime = Time.time;
	}
}
