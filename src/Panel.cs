/*
 * Draws an immediate-mode GUI dashboard during main play: background, score, speed needle and
 * current gear image. Start computes every rectangle from the background texture size scaled by
 * GUIConfig.scalingY, so it must run before the first OnGUI. Each OnGUI call reads speed and gear
 * from the MotorAI component and pulses the gear image when the gear changes.
 */
using UnityEngine;

public class Panel : MonoBehaviour
{
	public Texture2D bg_panel;
	public Texture2D finger;
	public Texture2D[] gears;
	public Font AFPEPSI_;
	public Font DS_DIGIT;
	
	private float oriHeight;
	
	private float oriWidth;
	
	private float panelWidth;
	
	private GUIStyle mphStyle;
	
	private Vector2 pivotPoint;
	
	private float rotAngle;
	
	private Rect scoreRect;
	
	private GUIStyle scoreStyle;
	
	private float panelHeight;
	
	private Rect mphRect;
	
	private float maxHeight;
	
	private int speed;
	
	private int lastGear;
	
	private float gearTop;
	
	private float geartop;
	
	private Rect gearRect;
	
	private float gearLeft;
	
	private float gearleft;
	
	private Rect fingerRect;
	
	private float currentWidth;
	
	private float currentHeight;
	
	private Rect bg_panelRect;
	
	private float maxWidth;
	
	private float offsetRect = 2f;
	private float offsetX = 0.85f;
	private float offsetY = 1.14f;
	private bool isPlay = true;

	private void OnGUI()
	{
		if (Config.CurrentMode == GameMode.MainPlayMode)
		{
			GUI.DrawTexture(bg_panelRect, bg_panel);
			GUI.Button(scoreRect, string.Empty);
			// WholePeople races show the player's ranking score; other races show the current play
			// score.
			if (Config.competitionType == RaceCategory.WholePeople)
			{
				GUI.Label(scoreRect, ((int)RankingControl.Myself.Score).ToString(), scoreStyle);
			} else {
				GUI.Label(scoreRect, ((int)Config.currentPlayScore).ToString(), scoreStyle);
			}

			// Worked example: a speed of 10 gives 10*3.6*0.6213712 = 22.37, plus 0.001, times 1.6
			// = 35.79, truncated to 35.
			speed = (int)((ComponentFactory.Get<MotorAI>().GetCurrentSpeed() * 3.6f * 0.6213712f + 0.001f) * 1.6f);
			GUI.Label(mphRect, "KM", mphStyle);

			GearAnim(ComponentFactory.Get<MotorAI>().GetGear());
			// Gear numbers start at 1, so gear 1 draws gears[0].
			GUI.DrawTexture(gearRect, gears[ComponentFactory.Get<MotorAI>().GetGear() - 1]);

			// The needle angle is speed minus 110 degrees, so 35 gives -75. RotateAroundPivot
			// affects everything drawn after it in this OnGUI, which is why the needle is drawn
			// last.
			rotAngle = speed - 20 - 90;
			GUIUtility.RotateAroundPivot(rotAngle, pivotPoint);
			GUI.DrawTexture(fingerRect, finger);
		}
	}

	/// <summary>
	/// On a gear change the rect grows by 2 per call while its left and top move out by 0.85 and
	/// 1.14, until it is 40 scaled units larger. isPlay then drops, and the rect shrinks by the
	/// same steps back to its original size. Steps are counted per OnGUI call, not per second.
	/// </summary>
	private void GearAnim(int currentGear)
	{
		if (lastGear != currentGear)
		{
			isPlay = true;
			lastGear = currentGear;
		}

		if ((gearRect.width < maxWidth) && (gearRect.height < maxHeight) && (isPlay))
		{
			currentWidth += offsetRect;
			currentHeight += offsetRect;
			gearLeft -= offsetX;
			gearTop -= offsetY;
			gearRect.Set(gearLeft, gearTop, currentWidth, currentHeight);
		} else {
			isPlay = false;
			if ((gearRect.width > oriWidth) && (gearRect.height > oriHeight))
			{
				currentWidth -= offsetRect;
				currentHeight -= offsetRect;
				gearLeft += offsetX;
				gearTop += offsetY;
				gearRect.Set(gearLeft, gearTop, currentWidth, currentHeight);
			}
		}
	}
	
	private void Start()
	{
		panelWidth = bg_panel.width * GUIConfig.scalingY;
		panelHeight = bg_panel.height * GUIConfig.scalingY;
		bg_panelRect = new Rect(0f, 0f, panelWidth, panelHeight);

		scoreRect = new Rect(panelWidth * 0.08f, panelHeight / 1.3f, 100f * GUIConfig.scalingY, 16.6f * GUIConfig.scalingY);
		mphRect = new Rect(panelWidth / 2.4f, panelHeight / 3.1f, 33f * GUIConfig.scalingY, 16.6f * GUIConfig.scalingY);

		fingerRect = new Rect(panelWidth / 2 - finger.width * GUIConfig.scalingY / 1.42f, panelHeight / 2 - finger.height * GUIConfig.scalingY * 0.75f, finger.width * GUIConfig.scalingY, finger.height * GUIConfig.scalingY);

		gearRect = new Rect(panelWidth * 0.65f, panelHeight / 1.35f, gears[0].width * GUIConfig.scalingY, gears[0].height * GUIConfig.scalingY);

		pivotPoint = new Vector2(panelWidth / 2 - 4.1f * GUIConfig.scalingY, fingerRect.y + finger.height * GUIConfig.scalingY * 0.755f);

		mphStyle = new GUIStyle();
		mphStyle.normal.textColor = Color.green;
		mphStyle.font = AFPEPSI_;
		mphStyle.fontSize = (int)(16 * GUIConfig.scalingY);
		mphStyle.alignment = TextAnchor.MiddleCenter;

		scoreStyle = new GUIStyle();
		scoreStyle.normal.textColor = new Color(1f, 0.87f, 0f);
		scoreStyle.font = DS_DIGIT;
		scoreStyle.fontSize = (int)(32 * GUIConfig.scalingY);
		scoreStyle.alignment = TextAnchor.MiddleCenter;

		// These limits and the original size captured below bound the GearAnim pulse.
		maxWidth = gearRect.width + 40 * GUIConfig.scalingY;
		maxHeight = gearRect.height + 40 * GUIConfig.scalingY;

		currentWidth = gearRect.width;
		currentHeight = gearRect.height;

		oriWidth = gearRect.width;
		oriHeight = gearRect.height;

		gearLeft = gearRect.x;
		gearTop = gearRect.y;
	}
}
