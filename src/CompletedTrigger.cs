/*
 * Turns on this object's renderer four seconds after a MotorAI-tagged object enters its trigger in
 * Distance mode without a crash.
 */
using UnityEngine;

public class CompletedTrigger : MonoBehaviour
{
    void CompletedShow()
    {
        renderer.enabled = true;
    }

    void OnTriggerEnter(Collider col)
    {
        if (GameConfig.Modes.CurrentType == ModeType.Distance
            && col.gameObject.tag == GameObjectTagName.MotorAI.ToString()
            && !Config.isCrash)
            Invoke("CompletedShow", 4f);
    }
}
