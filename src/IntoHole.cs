/*
 * When a collider tagged MotorAI enters this trigger, sets camera status 1 unless
 * needSetCameraStatus is false.
 */
using UnityEngine;

public class IntoHole : MonoBehaviour {

    public int index;
	public bool needSetCameraStatus=true;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.collider.tag == GameObjectTagName.MotorAI.ToString())
        {
			if(needSetCameraStatus){
            	ComponentFactory.Get<CameraControl>().SetCameraStatus(1);
			}
        }
    }
}
