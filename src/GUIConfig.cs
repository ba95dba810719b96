/*
 * Holds screen metrics captured once at first use, and scale factors against a 640 by 1024 layout.
 */
using UnityEngine;

public class GUIConfig {
	
	public const float maxBGHeight = 1024.0f;
	public const float maxBGWidth = 640.0f;

	//屏幕总坐标
	static public Rect rectScreen = new Rect(0, 0, Screen.width, Screen.height);

	/// <summary>
	/// Fixed at first access; 1280 pixels wide gives 2.0.
	/// </summary>
	public static float scalingX = Screen.width / GUIConfig.maxBGWidth;
	public static float scalingY = Screen.height /GUIConfig.maxBGHeight;
	public static float ScreenScale{
		get{
			return (float)Screen.width/(float)Screen.height;
		}
	}
	//屏幕中心坐标
	static public Vector2 vectorCenter = new Vector2(Screen.width / 2,Screen.height / 2);
	
}
