using System;
using UnityEngine;

/// <summary>
/// Drives the camera each LateUpdate from an integer status: 1 lowers and tilts it toward
/// cameraHeightIntoHole and inHoleRotation, 2 raises it back, 3 shakes it around crashPosition, 4
/// drifts it forward while slowing, and any other value follows the target.
/// </summary>
public class CameraControl : MonoBehaviour
{
	/// <summary>
	/// Resting height set by InitCameraModel: 7 in view model 1, 1.6 in view model 2.
	/// </summary>
	private float cameraHeight;

	private float cameraMotoDistance;

	private int cameraStatus;

	/// <summary>
	/// Time of the last SetCameraStatus call; eased transitions measure their progress from it.
	/// </summary>
	private float changeStartTime;

	private Vector3 crashPosition;

	private float crashSpeed;

	private float currentSpeed;

	/// <summary>
	/// Static, so the value written by InitCameraModel and SetCameraStatus is shared by every
	/// instance.
	/// </summary>
	public static bool IsCameraHorizontal;

	private Transform target;

	public float cameraMotoDistance1 = 3.5f;

	public float cameraMotoDistance2 = 4.5f;

	private float cameraHeightIntoHole = 1.6f;

	/// <summary>
	/// Pitch endpoints (10° and 46°) that statuses 1 and 2 interpolate between.
	/// </summary>
	private Quaternion inHoleRotation = Quaternion.Euler(new Vector3(10f, 0f, 0f));

	private Quaternion outHoleRotation = Quaternion.Euler(new Vector3(46f, 0f, 0f));

	/// <summary>
	/// 1 keeps the camera's own x and uses cameraMotoDistance1; 2 tracks the target's x and uses
	/// cameraMotoDistance2.
	/// </summary>
	private int viewModel = 1;

	private void Awake()
	{
		// LateUpdate uses the same registry to look up MotorAI.
		ComponentFactory.Register(this);
	}

	public int GetCameraStatus()
	{
		return cameraStatus;
	}

	public void InitCameraModel(bool isCameraHorizontal)
	{
		IsCameraHorizontal = isCameraHorizontal;
		if (isCameraHorizontal)
		{
			viewModel = 2;
		}
		else
		{
			viewModel = 1;
		}
		switch (viewModel)
		{
		case 1:
			cameraMotoDistance1 = 3.5f;
			camera.fieldOfView = 77f;
			camera.farClipPlane = 200f;
			cameraHeight = 7f;
			cameraHeightIntoHole = 1.6f;
			transform.rotation = Quaternion.Euler(new Vector3(46f, 0f, 0f));
			// x is reset to 0 while the current z is kept.
			transform.position = new Vector3(0f, cameraHeight, camera.transform.position.z);
			break;
		case 2:
			cameraHeight = 1.6f;
			cameraMotoDistance2 = 3f;
			camera.fieldOfView = 77f;
			camera.farClipPlane = 500f;
			transform.rotation = Quaternion.Euler(new Vector3(10f, 0f, 0f));
			transform.position = new Vector3(0f, cameraHeight, camera.transform.position.z);
			break;
		}
		cameraStatus = 0;
	}

	public void InitCameraModelBySaveMe(bool isCameraHorizontal)
	{
		// Also stamps changeStartTime and crashPosition for the restored status.
		SetCameraStatus(Config.prevCamera);
		if (isCameraHorizontal)
		{
			viewModel = 2;
			transform.rotation = Quaternion.Euler(new Vector3(10f, 0f, 0f));
			return;
		}
		// Restores the pose for the previous status: 2 gives the high 46° view, 1 the low 10°
		// view, and anything else only zeroes x and z.
		if (Config.prevCamera == 2)
		{
			transform.position = new Vector3(0f, cameraHeight, 0f);
			transform.rotation = Quaternion.Euler(new Vector3(46f, 0f, 0f));
		}
		else if (Config.prevCamera == 1)
		{
			transform.position = new Vector3(0f, cameraHeightIntoHole, 0f);
			transform.rotation = Quaternion.Euler(new Vector3(10f, 0f, 0f));
		}
		else
		{
			transform.position = new Vector3(0f, transform.position.y, 0f);
		}
		viewModel = 1;
	}

	private void LateUpdate()
	{
		// Re-fetched every frame, so a replaced MotorAI is picked up.
		target = ComponentFactory.Get<MotorAI>().transform;
		SwitchCameraStatus(cameraStatus);
	}

	private void OnEnable()
	{
		Reset();
	}

	public void Reset()
	{
		InitCameraModel(Config.isCameraHorizontal);
	}

	public void SetCameraStatus(int camera_status)
	{
		// IsCameraHorizontal is toggled only when the configured mode is not horizontal.
		if (!Config.isCameraHorizontal)
		{
			if (camera_status == 1)
			{
				IsCameraHorizontal = true;
			}
			else if (camera_status == 2)
			{
				IsCameraHorizontal = false;
			}
		}
		if (camera_status == 4)
		{
			// Both start equal. For example, a MinSpeed of 10 gives about 2.79.
			currentSpeed = (crashSpeed = GameConfig.Motos.Current.MinSpeed / 3.578f);
		}
		cameraStatus = camera_status;
		changeStartTime = Time.time;
		// Snapshot used as the fixed base for the status 3 shake.
		crashPosition = transform.position;
	}

	private void SwitchCameraStatus(int camera_status)
	{
		// This runs from 0 at the change to 1 after 0.8 s. Unity's Lerp calls clamp it, so values
		// past 1 hold the end pose.
		float progress = (Time.time - changeStartTime) / 0.8f;
		switch (camera_status)
		{
		case 1:
			if (viewModel != 1)
			{
				transform.position = new Vector3(target.position.x, cameraHeight, target.position.z - cameraMotoDistance2);
			}
			else if (Config.prevCamera == 1 && Config.isSaveMe)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, target.position.z - cameraMotoDistance1);
			}
			else
			{
				// Height uses progress * 0.8, so it lags the rotation. At 0.4 s (progress 0.5),
				// the height is 7 + (1.6 − 7) × 0.4 = 4.84 while the rotation is halfway.
				transform.position = new Vector3(transform.position.x, Mathf.Lerp(cameraHeight, cameraHeightIntoHole, progress * 0.8f), transform.position.z);
				transform.rotation = Quaternion.Lerp(outHoleRotation, inHoleRotation, progress);
				transform.position = new Vector3(transform.position.x, transform.position.y, target.position.z - cameraMotoDistance1);
			}
			break;
		case 2:
			if (viewModel != 1)
			{
				transform.position = new Vector3(target.position.x, cameraHeight, target.position.z - cameraMotoDistance2);
			}
			else if (transform.position.y >= cameraHeight)
			{
				transform.position = new Vector3(transform.position.x, cameraHeight, target.position.z - cameraMotoDistance1);
			}
			else if (Config.prevCamera == 2 && Config.isSaveMe)
			{
				transform.position = new Vector3(target.position.x, cameraHeight, target.position.z - cameraMotoDistance2);
			}
			else
			{
				transform.position = new Vector3(transform.position.x, Mathf.Lerp(cameraHeightIntoHole, cameraHeight, progress), transform.position.z);
				transform.rotation = Quaternion.Lerp(inHoleRotation, outHoleRotation, progress);
				transform.position = new Vector3(transform.position.x, transform.position.y, target.position.z - cameraMotoDistance1);
			}
			break;
		case 3:
		{
			// Each axis gets a random offset between 0 and 1, scaled by an amplitude that fades
			// from 0.8 to 0 over 0.8 s, so offsets are never negative.
			Vector3 shake = new Vector3(UnityEngine.Random.Range(0f, 1f) * Mathf.Lerp(0.8f, 0f, progress), UnityEngine.Random.Range(0f, 1f) * Mathf.Lerp(0.8f, 0f, progress), UnityEngine.Random.Range(0f, 1f) * Mathf.Lerp(0.8f, 0f, progress));
			// Resetting to the snapshot first keeps the offsets from accumulating across frames.
			transform.position = crashPosition;
			transform.position += shake;
			break;
		}
		case 4:
			if (currentSpeed > 0f)
			{
				// Speed falls by crashSpeed / 2 per second, so the drift along world z stops after
				// about 2 s.
				currentSpeed -= crashSpeed * Time.deltaTime / 2f;
				if (crashSpeed > 0f)
				{
					transform.position += Vector3.forward * currentSpeed * Time.deltaTime;
				}
			}
			break;
		default:
			// Plain follow that keeps a fixed distance behind the target's z. The horizontal mode
			// also follows its x.
			if (Config.isCameraHorizontal)
			{
				transform.position = new Vector3(target.position.x, cameraHeight, target.position.z - cameraMotoDistance2);
			}
			else
			{
				transform.position = new Vector3(transform.position.x, cameraHeight, target.position.z - cameraMotoDistance1);
			}
			break;
		}
	}
}
