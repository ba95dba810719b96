/*
 * Removes its object destoryTime seconds after Start, 0.65 by default.
 */
using UnityEngine;

public class Destory : MonoBehaviour {

	public float destoryTime = 0.65f;
	void Start () {
		Destroy(gameObject, destoryTime);
	}
	
	void Update () {
	
	}
}
