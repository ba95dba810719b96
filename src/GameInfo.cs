/*
 * Shows timed banners by instantiating GUITexture prefabs and playing their animations. Update
 * runs only the opening sequence, in main play mode: the ready banner during the first second
 * after Config.playStartTime, then the go banner between one and three seconds. Other helpers
 * cover touch and control hints in later time windows, a speed-up banner gated by the static
 * isSpeedup flag, and a warning when the Collider1 object drifts sideways. Each banner's copy
 * field is checked for null, so only one copy is spawned at a time.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour 
{
	public GUITexture ready;
	public GUITexture go;
	public GUITexture info_control;
	public GUITexture info_touch;
	public GUITexture info_touch_icon;
	public GUITexture speedup;
	public GUITexture becareful;
	public GUITexture newrecord;

    private GUITexture speedupGui = null;
	private Vector3 readyVector;
	private GUITexture readyGui = null;
    private GUITexture newrecordGui = null;
    /// <summary>
    /// Request flag for the speed-up banner; MessageDisplay consumes it by resetting it to false
    /// when the banner appears.
    /// </summary>
    public static bool isSpeedup = false;
	private float speedupTime;
    private GUITexture info_touchGui = null;
	private GUITexture info_touch_iconGui = null;
    private GUITexture info_controlGui = null;
	private Vector3 goVector;
	private GUITexture goGui = null;
    private GUITexture becarefulGui = null;

    private bool isNew = true;
    public static bool isFirst = true;

    private void ControlInfo()
    {
        // Windows are measured in seconds since playStartTime: touch hints appear in [4, 7) and
        // the control hint in [8, 11).
        if (Time.time - Config.playStartTime >= 4 && Time.time - Config.playStartTime < 7)
        {
            if (info_touchGui == null && info_touch_iconGui == null)
            {
                info_touchGui = Instantiate(info_touch, new Vector3(info_touch.transform.position.x, info_touch.transform.position.y, 0), transform.rotation) as GUITexture;
                info_touch_iconGui = Instantiate(info_touch_icon, new Vector3(info_touch_icon.transform.position.x, info_touch_icon.transform.position.y, 0), transform.rotation) as GUITexture;
                info_touchGui.animation.Play();
                info_touch_iconGui.animation.Play();
            }
            
        }
        if (Time.time - Config.playStartTime >= 8 && Time.time - Config.playStartTime < 11)
        {
            if (info_controlGui == null)
            {
                info_controlGui = Instantiate(info_control, new Vector3(info_control.transform.position.x, info_control.transform.position.y, 0), transform.rotation) as GUITexture;
                info_controlGui.animation.Play();
            }
        }
    }
    
	private void MessageDisplay()
	{
        if (Config.isCameraHorizontal)
        {
            // With a horizontal camera the banner also needs camera status 2; in both layouts more
            // than 10 seconds must have passed since the last speed-up banner.
            if (ComponentFactory.Get<CameraControl>().GetCameraStatus() == 2 && speedupGui == null && Time.time - speedupTime > 10 && isSpeedup == true)
            {
                speedupTime = Time.time;
                speedupGui = Instantiate(speedup, new Vector3(speedup.transform.position.x, speedup.transform.position.y, 0), transform.rotation) as GUITexture;
                speedupGui.animation.Play();
                isSpeedup = false;
            }
        }
        else
        {
            if (speedupGui == null && Time.time - speedupTime > 10 && isSpeedup == true)
            {
                speedupTime = Time.time;
                speedupGui = Instantiate(speedup, new Vector3(speedup.transform.position.x, speedup.transform.position.y, 0), transform.rotation) as GUITexture;
                speedupGui.animation.Play();
                isSpeedup = false;
            }
        }
        

        // Collider1 is looked up by name on every call; an x position beyond ±2.4 shows the
        // warning banner.
        if (GameObject.Find("Collider1").transform.position.x > 2.4f || GameObject.Find("Collider1").transform.position.x < -2.4f)
        {
            if (becarefulGui == null)
            {
                becarefulGui = Instantiate(becareful, new Vector3(becareful.transform.position.x, becareful.transform.position.y, 0), transform.rotation) as GUITexture;
                becarefulGui.animation.Play();
            }
        }
    }

    private void Start()
    {
        isNew = true;
        if (Config.isCameraHorizontal)
        {
            // GUITexture positions are in viewport units, so 0.5, 0.5 is the screen centre; the
            // vertical layout lifts both banners slightly, to 0.55.
            readyVector = new Vector3(0.5f, 0.5f, 0);
            goVector = new Vector3(0.5f, 0.5f, 0);
        }
        else
        {
            readyVector = new Vector3(0.5f, 0.55f, 0);
            goVector = new Vector3(0.5f, 0.55f, 0);
        }
    }

	private void StartSence()
	{
		// Ready appears while elapsed time is at most 1 s and go when it is strictly between 1 and
		// 3 s. For example, at 0.4 s only ready spawns, and at 2 s only go.
		if ( Time.time - Config.playStartTime <= 1) 
		{
		    if(readyGui==null)
				{
				readyGui = Instantiate(ready, readyVector, transform.rotation) as GUITexture;
				readyGui.animation.Play();
				}
		}
		if ( Time.time - Config.playStartTime > 1 && Time.time - Config.playStartTime  < 3 )
		{
			if ( goGui == null )
			{
				goGui = Instantiate(go, goVector, transform.rotation) as GUITexture;
				goGui.animation.Play();
			}
		}
			
	}

    private void Update()
    {
        if (Config.CurrentMode == GameMode.MainPlayMode)
        {
            StartSence();
        }
    }

}
