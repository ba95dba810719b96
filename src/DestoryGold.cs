/*
 * Each frame, removes the gold once the rider's z position is more than 50 units past it.
 */
using UnityEngine;

public class DestoryGold : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
		
		if((ComponentFactory.Get<MotorAI>().GetCurrentPosition().z - transform.position.z) > 50f)
		{
			Destroy(gameObject);
		}
	}
}
