/*
 * When the tagged player bike enters the trigger, shows or hides every car-tagged object, as
 * isShowCar says.
 */
using UnityEngine;

public class GoldDoorCollider : MonoBehaviour
{

    public bool isShowCar;

    public static GameObject[] cars;

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.collider.tag == GameObjectTagName.MotorAI.ToString())
        {
            // A hiding trigger collects the cars while they are still active, because
            // FindGameObjectsWithTag only finds active objects. A showing trigger reuses the
            // static array filled by an earlier hide.
            if (!isShowCar)
            {
                cars = GameObject.FindGameObjectsWithTag(GameObjectTagName.car.ToString());
            }
            foreach (GameObject car in cars)
            {
                car.SetActive(isShowCar);
            }
        }
    }
}
