/*
 * When a collider tagged MotorAI enters this segment's trigger, it passes this segment's index to
 * RoadHandler.
 */
using UnityEngine;

public class MoveRoad : MonoBehaviour
{
    public int index;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.collider.tag == GameObjectTagName.MotorAI.ToString())
        {            
            ComponentFactory.Get<RoadHandler>().RoadRenderHandler(index);
        }
    }
}
