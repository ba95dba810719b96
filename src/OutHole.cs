/*
 * Sets the camera status to 2 when an object tagged MotorAI enters this trigger.
 */
using UnityEngine;

public class OutHole : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.collider.tag == GameObjectTagName.MotorAI.ToString())
        {
            ComponentFactory.Get<CameraControl>().SetCameraStatus(2);
        }
    }

    private void Update()
    {
    }
}
