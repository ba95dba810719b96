/*
 * Keeps this camera's viewport locked to a screen box marked by two anchor transforms. After other
 * updates each frame, both anchors are projected through the source camera into a normalized rect,
 * and the orthographic size is scaled by the rect's height.
 */
using UnityEngine;

/// <summary>
/// Very simple script that will replace the camera's rect based on the anchors set on the transforms.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;                // The camera that controls the target
    public Transform topLeft;
    public Transform bottomRight;              // Anchors that will determine the rect being set
    public float fullSize = 1f;                // Size of the source camera's viewport that corresponds to full screen

    Camera mCam;

    void Start ()
    {
        // Without an assigned source camera the main camera is used, so LateUpdate needs one to
        // exist once anchors are set.
        mCam = camera;
        if (sourceCamera == null)
            sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        // Update the camera's rect to match the anchors
        if (topLeft != null && bottomRight != null)
        {
            Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen y grows upward, so the bottom-right anchor supplies the rect's y; on 800x600
            // with p0 (80,540) and p1 (400,240) the rect is (0.1, 0.4, 0.4, 0.5).
            Rect rect = new Rect(p0.x / Screen.width,
                p1.y / Screen.height,
                (p1.x - p0.x) / Screen.width,
                (p0.y - p1.y) / Screen.height);

            float size = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
