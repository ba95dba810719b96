/*
 * Pulls this object toward the motorcycle on each physics step, as long as no crash is flagged and
 * the motorcycle is closer than 12 units.
 */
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
        Vector3 motoPosition = ComponentFactory.Get<MotorAI>().GetCurrentPosition();
        float distance = Vector3.Distance(motoPosition, transform.position);

        if (distance < attractionDistance)
        {
            float moveX;

            float distanceX = motoPosition.x - transform.position.x;
            float distanceZ = motoPosition.z - transform.position.z;
            // Z always moves 0.5 per step toward the motorcycle. X moves by the same ratio as the
            // X gap to the Z gap, so the object travels along the line to the motorcycle.
            if (motoPosition.z > transform.position.z)
            {
                moveZ = -0.5f;
            }
            else
            {
                moveZ = 0.5f;
            }

            // With no X gap, X is aligned exactly and the object steps only along Z.
            if (distanceX == 0)
            {
                moveX = 0;
                transform.position = new Vector3(motoPosition.x, transform.position.y, transform.position.z - moveZ);
            }
            else
            {
                moveX = moveZ * (distanceX / distanceZ);
                // When the X gap is larger than the Z gap, the X step would exceed 0.5, so the
                // object snaps onto the motorcycle instead; for example, a gap of 3 on X and 1 on
                // Z gives a snap.
                if (Mathf.Abs(distanceX) > Mathf.Abs(distanceZ))
                {
                    transform.position = motoPosition;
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
