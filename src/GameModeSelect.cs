/*
 * Runs a carousel for choosing a game mode: the left and right buttons step a wrapping index
 * through the mode panels, centre the chosen panel and refresh its labels. The static currentMode
 * index is tied to GameConfig.Modes.CurrentIndex: InfoShow writes it back on every refresh, and
 * OnEnable reads it when the screen opens. spriteAlpha dims the panel being left and highlights
 * the new one, also setting the cup icon, record text and lock icon from the saved mode results.
 * Awake must run first, since it gathers the panels, the centring component and the buttons.
 */
using UnityEngine;

public class GameModeSelect : MonoBehaviour {

    public UILabel lbDescName;
    public UILabel lbDescInfo;
    public UILabel lbFirst;
    public UILabel lbSecond;
    public UILabel lbThird;
    public UILabel lbRecord;
    public UILabel lbTitle;
    public UISprite sprite;
    public UISprite cupSprite;
    /// <summary>
    /// 0-based index of the highlighted mode; it also indexes viewList, so it must stay below
    /// viewList.Length.
    /// </summary>
    public static int currentMode = 0;

    private int[] rank = new int[3];
    private UICenterOnChild center;
    private UIDragScrollView[] viewList; //每种模式精灵

    private GameObject modeLock;
    /// <summary>
    /// Indexed by a mode's Ranking; only rankings 0 to 3 pick a cup.
    /// </summary>
    static string[] modeCupName = { "win_cup1", "win_cup2", "win_cup3", "win_cup4" };

	private void Awake()
	{
		// The panel order here defines the mode indices that currentMode steps through.
		viewList = GetComponentInChildren<UIWrapContent>().GetComponentsInChildren<UIDragScrollView>();
		
        center = GetComponentInChildren<UICenterOnChild>();

		cupSprite = transform.parent.parent.FindChild("IsCup/Sprite").GetComponent<UISprite>();

        modeLock = transform.parent.parent.FindChild("IsCup/lock").gameObject;

        // The cup, lock and arrow buttons sit two levels up the hierarchy, outside this carousel
        // object.
        UIEventListener.Get(transform.parent.parent.FindChild("CenterButton/LeftButton").gameObject).onClick = delegate { modeLeft(); };
        UIEventListener.Get(transform.parent.parent.FindChild("CenterButton/RightButton").gameObject).onClick = delegate { modeRight(); };
	}

    public static string GetShowUnit()
    {
        string unit = string.Empty;
        switch (GameConfig.Modes.CurrentType)
        {
            case ModeType.Distance:
                unit = Localization.Localize("Mi");
                break;
            case ModeType.OverCar:
            case ModeType.PerfectOverCar:
                unit = Localization.Localize("Liang");
                break;
            case ModeType.Score:
                unit = Localization.Localize("Feng");
                break;
            case ModeType.Gold:
                unit = Localization.Localize("JinBi");
                break;
            case ModeType.Boss:
                unit = Localization.Localize("BossHP");
                break;
            default:
                break;
        }
        return unit;
    }

    private void InfoShow()
    {
        //设置当前游戏模式为选择成功的模式
        GameConfig.Modes.CurrentIndex = currentMode;

        string unit = GetShowUnit();
        // Shows 1-based scene and mode numbers; for example, scene index 0 with mode 2 gives "1 -
        // 3".
        lbTitle.text = (GameConfig.Scenes.CurrentIndex + 1) + " - " + (currentMode + 1);
        lbDescName.text = GameConfig.Modes[currentMode].Name;
        for (int i = 0; i < 3; i++)
        {
            rank[i] = GameConfig.Modes[currentMode].Rank[i];
        }
        // A non-zero time limit means ranks and score are seconds, shown as minutes and padded
        // seconds, so 125 becomes "2:05.000". Otherwise the raw value gets the unit from
        // GetShowUnit.
        if (GameConfig.Modes[currentMode].TimeLimit != 0)
        {
            lbDescInfo.text = string.Format(GameConfig.Modes[currentMode].Desc, GameConfig.Modes[currentMode].FinishCondation, GameConfig.Modes[currentMode].TimeLimit);
            lbFirst.text = string.Format("{0}:{1:00}.000", rank[0] / 60, rank[0] % 60);
            lbSecond.text = string.Format("{0}:{1:00}.000", rank[1] / 60, rank[1] % 60);
            lbThird.text = string.Format("{0}:{1:00}.000", rank[2] / 60, rank[2] % 60);
            lbRecord.text = string.Format(Localization.Localize("MyRecord"), string.Empty) + string.Format("{0}:{1:00}.000", GameConfig.SceneMode[currentMode].Score / 60, GameConfig.SceneMode[currentMode].Score % 60);
        }
        else
        {
            lbDescInfo.text = string.Format(GameConfig.Modes[currentMode].Desc, GameConfig.Modes[currentMode].FinishCondation);
            lbFirst.text = rank[0] + unit;
            lbSecond.text = rank[1] + unit;
            lbThird.text = rank[2] + unit;
            lbRecord.text = string.Format(Localization.Localize("MyRecord"), GameConfig.SceneMode[currentMode].Score + unit);

        }
    }

	private void modeLeft()
	{
		spriteAlpha(currentMode,true);
		// While the centring component is disabled the index stays put, but the info and highlight
		// are still refreshed.
		if (center.enabled)
		{
			if (currentMode != 0)
			{
				currentMode--;
			}
			else//复原最左边的位置
			{
				// Wraps to the last panel, and modeRight wraps the other way; with four panels,
				// stepping left from 0 gives 3 and stepping right from 3 gives 0.
				currentMode = viewList.Length-1;
			}
			center.CenterOn(viewList[currentMode].transform);
            //重置游戏当日游玩的次数
            Config.currentLevelPlayCount = 0;
		}
		InfoShow();
		spriteAlpha(currentMode,false);
	}

	private void modeRight()
	{
		spriteAlpha(currentMode,true);
		if (center.enabled)
		{
            if (currentMode != viewList.Length - 1)
			{
				currentMode++;
			}
			else
			{
				currentMode = 0;
			}
			center.CenterOn(viewList[currentMode].transform);
            //重置游戏当日游玩的次数
            Config.currentLevelPlayCount = 0;
		}
		InfoShow();
		spriteAlpha(currentMode,false);
	}

	void OnEnable()
	{

        // Dims every mode panel so that only the one highlighted below stands out; the count comes
        // from GameConfig.Modes and must match the Grid children.
        for (int i = 0; i < GameConfig.Modes.Count; i++)
        {
            //前台透明度初始化
            sprite = transform.FindChild("Grid/Sprite" + i + "/Sprite").GetComponent<UISprite>();
            sprite.alpha = 0.3f;
            sprite.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        }
		//初始化当前选中的模式位置
	    currentMode = GameConfig.Modes.CurrentIndex;

        InfoShow();
        spriteAlpha(currentMode, false);
		
		//延迟调用GameMode的CenterOn方法避免UI元素和按钮的错误位置
        Invoke("WaitingTime", 0.1f);
		
	}

	private void OnGUI()
    {
        // In debug builds only, this toggles test mode and re-runs OnEnable to rebuild the
        // display.
        if (Debug.isDebugBuild && GUI.Button(new Rect(Screen.width * 0.15f, Screen.height * 0.90f, Screen.width * 0.25f, Screen.height * 0.065f), "TestMode"))
        {
            Config.isTestMode = !Config.isTestMode;
            OnEnable();
        }
    }
	/// <summary>
	/// isAlpha true dims the panel at modeIndex. False highlights it and refreshes the cup, record
	/// text and lock, which read currentMode rather than modeIndex.
	/// </summary>
	private void spriteAlpha(int modeIndex,bool isAlpha)
	{
        sprite = transform.FindChild("Grid/Sprite" + modeIndex + "/Sprite").GetComponent<UISprite>();
		if (isAlpha)
		{
			sprite.alpha = 0.3f;
			sprite.transform.localScale = new Vector3(0.5f,0.5f,1);
		}
		else
		{
			sprite.alpha = 1;
			sprite.transform.localScale = new Vector3(1,1,1);
			//gold -- > 0 // cup --> 1; diamond -- > 2 //star -->3
            if (GameConfig.SceneMode[currentMode].Ranking <= 3)
            {
                cupSprite.spriteName = modeCupName[GameConfig.SceneMode[currentMode].Ranking];
            }
            else
            {
                //显示无奖杯
                cupSprite.spriteName = null;

                // When there is no cup, the record text is replaced only if the ranking exceeds 4
                // or the mode is timed; ranking exactly 4 on an untimed mode keeps the text set by
                // InfoShow.
                if (GameConfig.SceneMode[currentMode].Ranking > 4 || GameConfig.Modes[currentMode].TimeLimit > 0)
                {
                    //没有记录
                    if (GameConfig.SceneMode[currentMode].Score == 0 && GameConfig.SceneMode[currentMode].IsUnlocked)
                    {
                        lbRecord.text = string.Format(Localization.Localize("MyRecord"), " Unavailable");
                    }
                    else if (!GameConfig.SceneMode[currentMode].IsUnlocked)
                    {
                        lbRecord.text = Localization.Localize("modeUnlockHint");
                    }
                }
            }
            if (GameConfig.SceneMode[currentMode].IsUnlocked == false)
            {
                modeLock.SetActive(true);
            }
            else
            {
                modeLock.SetActive(false);
            }
		}
	}

	//切换模式精灵之后居中显示
	private void WaitingTime()
	{
		// Invoked by name from OnEnable, this centres on whatever currentMode is when it runs.
		center.CenterOn(viewList[currentMode].transform);
	}
}
