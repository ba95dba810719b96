/*
 * Turns a light effect to follow the camera's pitch, using the camera found by tag once in Start.
 */
using UnityEngine;

/// <summary>

/// 光芒控制类

/// </summary>

public class GuangControl : MonoBehaviour
{
    private Camera mCamera;

    private void Start()
    {
        mCamera = GameObject.FindGameObjectWithTag(GameObjectTagName.CameraControl.ToString()).camera;
    }

    private void Update()
    {
        // Doubles the pitch above 10 degrees: a pitch of 10 gives z 90, and a pitch of 25 gives 90
        // + 30 = 120.
        float angle = (mCamera.transform.rotation.eulerAngles.x - 10f) * 2;
        transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 90f + angle));
    }
}
