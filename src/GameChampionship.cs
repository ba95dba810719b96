/*
 * Runs a window that shows one named sub-window inside either a long or a short panel. Awake
 * caches the window and both panels in static fields, so the static showWindows works only after
 * an instance has woken, and it always targets the last one to wake. The window opens on
 * Win6ScenesSelect: its BtnCompetition leads to the championship (Win2Rename until a name is saved,
 * then Win3CompetitionSelect), and a click on one of its scenes (Scene0, Scene1, ...) starts the
 * race chosen there on that scene: Endless at once, ElitePK with a new opponent, WholePeople by
 * the loading check (RandomPlayer).
 */
using UnityEngine;
using SrvD = ProtoEnum;

public class GameChampionship : UIPageBase {
    GameObject btnCloseLong;
    GameObject btnCloseShort;
    static GameObject panelLong;
    static GameObject panelShort;
    static GameObject win;

    #region Unity function

    void Awake() {
        win = transform.gameObject;
        panelShort = transform.FindChild("PanelShort").gameObject;
        panelLong = transform.FindChild("PanelLong").gameObject;
        btnCloseLong = transform.FindChild("PanelLong/btnClose").gameObject;
        btnCloseShort = transform.FindChild("PanelShort/btnClose").gameObject;

        UIEventListener.Get(btnCloseShort).onClick = CloseWinShortBg;
        UIEventListener.Get(btnCloseLong).onClick = CloseWinLongBg;
        UIEventListener.Get(transform.FindChild("Win6ScenesSelect/BtnCompetition").gameObject).onClick = ShowCompetition;
        for (int i = 0; i < GameConfig.Scenes.Count; i++)
            UIEventListener.Get(transform.FindChild("Win6ScenesSelect/Scene" + i).gameObject).onClick = StartScene;
    }

    void OnDisable() {
        unhookBackKey();
    }

    void OnEnable() {
        // While the window is open the long close button sits at y 460; closing the long panel
        // moves it to 340, and Update puts it back to 460 every frame.
        btnCloseLong.transform.localPosition = new Vector3(277.2f, 460, 0);
        hookBackKey();

        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        showWindows("Win6ScenesSelect", true);
        Config.competitionType = RaceCategory.Endless;
    }

    protected override bool OnBack() {
        // Back always takes the long-panel close path, even when the short panel is showing, and
        // returns true.
        CloseWinLongBg(null);
        return true;
    }

    void CloseWinLongBg(GameObject btn) {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        transform.gameObject.SetActive(false);
        btnCloseLong.transform.localPosition = new Vector3(277.2f, 340, 0);
    }

    void CloseWinShortBg(GameObject btn) {
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        transform.gameObject.SetActive(false);
    }

    void ShowCompetition(GameObject btn) {
        if (string.IsNullOrEmpty(PlayerGameStatusSys.GetString(GameDataKey.PersonName.ToString())))
            showWindows("Win2Rename", false);
        else
            showWindows("Win3CompetitionSelect", true);
    }

    void StartScene(GameObject btn) {
        int index = int.Parse(btn.name.Substring("Scene".Length));
        if (!GameConfig.Scenes[index].Unlocked)
            return;
        GameConfig.Scenes.CurrentIndex = index;
        if (Config.competitionType == RaceCategory.WholePeople) {
            showWindows("RandomPlayer", false);
            return;
        }
        if (Config.competitionType == RaceCategory.ElitePK)
            RankingControl.CreatePKPlayer();
        CloseWinShortBg(null);
        ComponentFactory.Get<SoundManager>().PlayBGSound(false);
        GameControl.PlayGame();
    }

    void Update() {
        btnCloseLong.transform.localPosition = new Vector3(277.2f, 460, 0);
    }

    #endregion

    public static void showWindows(string show, bool isLong) {

        // Hiding every child also hides both panels, so exactly one panel is switched back on
        // below; a name with no matching child throws.
        for (int i = 0; i < win.transform.childCount; i++) {
            win.transform.GetChild(i).gameObject.SetActive(false);
        }

        win.transform.FindChild(show).gameObject.SetActive(true);
        // The short panel's Sprite stays hidden only for a short Win2Rename or for RandomPlayer.
        if (show == "Win2Rename" && !isLong)
            panelShort.transform.FindChild("Sprite").gameObject.SetActive(false);
        else 
            panelShort.transform.FindChild("Sprite").gameObject.SetActive(true);

        if (show == "RandomPlayer")
        {
            panelShort.transform.FindChild("Sprite").gameObject.SetActive(false);
        }
        if (isLong) {
            panelLong.SetActive(true);
        }
        else {
            panelShort.SetActive(true);
        }
    }
}
