using UnityEngine;
/// <summary>
/// 磁石效果，只是受12米内的过度摩托影响，视觉效果显示；
/// </summary>
public class Lodestone : MonoBehaviour
{

    private float attractionDistance = 12.0f;
    private float moveZ = 0.5f;

    private void Attraction()
    {
        Vector3 resultMotoPosition = ComponentFactory.Get<MotorAI>().GetCurrentPosition();
        float distance = Vector3.Distance(resultMotoPosition, transform.position);

        if (distance < attractionDistance)
        {
            float moveX;

            float distanceX = resultMotoPosition.x - transform.position.x;
            float distanceZ = resultMotoPosition.z - transform.position.z;
            if (resultMotoPosition.z > transform.position.z)
            {
                moveZ = -0.5f;
            }
            else
            {
                moveZ = 0.5f;
            }

            if (distanceX == 0)
            {
                moveX = 0;
                transform.position = new Vector3(resultMotoPosition.x, transform.position.y, transform.position.z - moveZ);
            }
            else
            {
                moveX = moveZ * (distanceX / distanceZ);
                if (Mathf.Abs(distanceX) > Mathf.Abs(distanceZ))
                {
                    transform.position = resultMotoPosition;
                }
                else {
                    transform.position = new Vector3(transform.position.x - moveX, transform.position.y, transform.position.z - moveZ);
                }
            }
        }
    }
    void FixedUpdate()
    {
        if (!Config.isCrash)
        {
            Attraction();
        }
    }
}
