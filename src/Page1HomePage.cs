/*
 * Drives the home screen. Awake wires the start button and resizes the moto sprite, and Start lays
 * out the IMGUI rectangles scaled by GUIConfig.scalingY. OnGUI draws an invisible hotspot that
 * shows the channel and version text after four clicks, plus red debug-expiry labels driven by
 * debugValidDays. The start button is ignored while Config.showQuit is set. Otherwise it opens the
 * newbie pack page until the saved IsNewbiePacks value is "YES", and after that it opens the show
 * page.
 */
using System;
using UnityEngine;

public class Page1HomePage : MonoBehaviour {
	public Texture2D quitBg;
	public Texture2D recommendCorner;
	public Texture2D recommendQuit;
	public GUIStyle exitBtnStyle;
	public GUIStyle tryBtnStyle;
	public GUIStyle cancelBtnStyle;
	private Rect tryBtnRect;
	private string versionInfo = string.Empty;
	private Rect rectVersionInfo;
	private Rect rectImageRecommend = new Rect(0f, 0f, 0f, 0f);
	private Rect cancelBtnRect;
	private Rect rectEasterEgg;
	private Rect exitBtnRect;
	private int easterEggCount;
	private GUIStyle versionInfoStyle = new GUIStyle();
	/// <summary>
	/// At int.MaxValue the expiry checks in Awake, onClickButtonStart and OnGUI stay inactive
	/// unless this value is lowered.
	/// </summary>
	private int debugValidDays = 2147483647;
	private Rect rectImageCorner = new Rect(0f, 0f, 0f, 0f);

	private void Awake() {
		UIEventListener.Get(transform.FindChild("ButtonStart").gameObject).onClick = onClickButtonStart;
		if (Debug.isDebugBuild) {
			TimeSpan span = new DateTime(2015, 1, 1) - System.DateTime.Now;
			if (debugValidDays <= 5) {
				Debug.LogError("请双击此处修改并延长Debug版本日期。");
			}
		}
		InitHomeBackGround();
	}

	private void InitHomeBackGround() {
		UISprite motoSprite = transform.FindChild("Moto").gameObject.GetComponent<UISprite>();
		// The atlas size is scaled by 1.25 and rounded to nearest, then bumped to an even value:
		// 101 gives 126.75, so 126; 103 gives 129.25, so 129, then 130.
		int tmp_width = (int)(motoSprite.GetAtlasSprite().width * 1.25f + 0.5f);
		if (tmp_width % 2 == 1) tmp_width++;
		int tmp_height = (int)(motoSprite.GetAtlasSprite().height * 1.25f + 0.5f);
		if (tmp_height % 2 == 1) tmp_height++;
		// The sprite is resized only when its size differs, which avoids a log and resize on every
		// Awake.
		if (motoSprite.width != tmp_width || motoSprite.height != tmp_height) {
			Debug.Log("Update homepage moto Sprite size");
			motoSprite.SetDimensions(tmp_width, tmp_height);
		}
	}

	private void onClickButtonAbout(GameObject go) { }

	private void onClickButtonMoreGames(GameObject go) { }

	private void onClickButtonStart(GameObject go) {
		// Release builds ignore the day count; in a debug build a count of zero or less blocks
		// starting.
		if (!Debug.isDebugBuild || debugValidDays > 0) {
			if (!Config.showQuit) {
				// Any value other than exactly "YES", including a missing one, sends the player to
				// the newbie pack page.
				if (PlayerGameStatusSys.GetString(GameDataKey.IsNewbiePacks.ToString()) != "YES") {
					UISwitcher.SwitchPage(UIPageName.Page2NewbiePacks);
				} else {
					UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
				}
			}
		}
	}

	private void OnEnable() {
		transform.GetComponent<Animator>().enabled = true;
	}

	private void OnGUI() {
		// GUIStyle.none draws nothing, so this is an invisible square in the bottom-left corner;
		// every click counts, and from the fourth one on the label stays visible.
		if (GUI.Button(rectEasterEgg, string.Empty, GUIStyle.none)) {
			this.easterEggCount++;
		}
		if (easterEggCount >= 4) {
			GUI.Label(rectVersionInfo, versionInfo, versionInfoStyle);
		}
		if (Debug.isDebugBuild && debugValidDays <= 5) {
			var dateTimeStyle = new GUIStyle {
				normal = { textColor = Color.red }
			};
			var labelRect = new Rect(2, Screen.height - 20, Screen.width, 20);
			if (debugValidDays <= 0) {
				GUI.Label(labelRect, "Debug版本已过期，无法进入游戏！", dateTimeStyle);
			} else {
				GUI.Label(labelRect, "Debug版本" + this.debugValidDays + "天后过期!", dateTimeStyle);
			}
		}
	}

	private void RefreshEvent(Texture2D recommend1, Texture2D recommend2) {
		recommendCorner = recommend1;
		recommendQuit = recommend2;
		// Keeps the texture's aspect ratio: a height of 200 with a 400x100 texture gives a width
		// of 800, centred at (Screen.width - 800) / 2.
		float tmpWidth = rectImageRecommend.height * recommendQuit.width / recommendQuit.height;
		rectImageRecommend = new Rect((Screen.width - tmpWidth) / 2f, rectImageRecommend.y, tmpWidth, rectImageRecommend.height);
	}

	private void Start() {
		rectEasterEgg = new Rect(0f, Screen.height - 150f * GUIConfig.scalingY, 150f * GUIConfig.scalingY, 150f * GUIConfig.scalingY);
		// Screen.width / 2 is integer division, so odd widths round down.
		rectVersionInfo = new Rect(2f, Screen.height - 40f * GUIConfig.scalingY, Screen.width / 2, 40f * GUIConfig.scalingY);
		versionInfoStyle.normal.textColor = Color.white;
		versionInfoStyle.fontSize = (int)(32f * GUIConfig.scalingY);
		this.versionInfo = Config.channelId + " V" + Config.appVersion;
	}
}
