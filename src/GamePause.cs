/*
 * Runs the pause panel. Awake looks up the buttons and wires their clicks. OnEnable sets the
 * sound, camera and vibration switch images from Config. Each switch reads its own current sprite
 * name to pick the new state, then updates Config and the image, and saves the value through
 * PlayerGameStatusSys. Continue, Restart and the home button all hide the panel. OnDisable
 * restores the time scale and audio and writes the saved switches, so leaving the panel by any
 * path unpauses the game and keeps its settings.
 */
using UnityEngine;

public class GamePause : MonoBehaviour
{
    public GameObject panelPause;

    public GameObject btnContinue;

    public GameObject btnRestart;

    public GameObject btnSound;

    public GameObject btnBuyMoto;

    public GameObject btnPerspective;

    public GameObject btnShock;

    public GameObject btnIndex;

    private void Awake()
    {
        // The panel is this component's own object, so hiding it also fires this script's
        // OnDisable.
        panelPause = transform.gameObject;
        btnContinue = transform.FindChild("PauseInfo/btnContinue").gameObject;
        btnRestart = transform.FindChild("PauseInfo/btnRestart").gameObject;
        btnSound = transform.FindChild("PauseSetting/sound").gameObject;
        btnPerspective = transform.FindChild("PauseSetting/perspective").gameObject;
        btnShock = transform.FindChild("PauseSetting/shock").gameObject;
        btnIndex = transform.FindChild("PauseSetting/selectHome").gameObject;

        UIEventListener.Get(btnContinue).onClick = Continue;
        UIEventListener.Get(btnRestart).onClick = Restart;
        UIEventListener.Get(btnSound).onClick = Sound;
        UIEventListener.Get(btnPerspective).onClick = Perspective;
        UIEventListener.Get(btnShock).onClick = Shock;
        UIEventListener.Get(btnIndex).onClick = IndexPage;
    }

    /// <summary>
    /// Sets both the child sprite and the UIButton's normal sprite, so the button keeps the new
    /// image after hover or press. Objects that are null are skipped.
    /// </summary>
    private void ChangeButtonPic(GameObject obj, string name)
    {
        if (obj != null)
        {
            obj.GetComponentInChildren<UISprite>().spriteName = name;
            obj.GetComponent<UIButton>().normalSprite = name;
        }
    }

    private void Continue(GameObject btn)
    {
        // Sets the game back to main play mode before time and audio resume.
        Config.CurrentMode = GameMode.MainPlayMode;
        Time.timeScale = 1;
        AudioListener.pause = false;
        panelPause.SetActive(false);
    }

    private void IndexPage(GameObject btn)
    {
        // Returning home ends any test ride by setting its tag back to normal.
        if (Config.TestDriveTag == Config.TagStatus.TagByTest)
        {
            Config.TestDriveTag = Config.TagStatus.TagByNormal;
        }

        // Only normal races log the exit as a failed mission with the reason "Mission Exit".
        if (Config.competitionType == RaceCategory.Normal)
            TalkingDataControl.TDMissionFailed((GameConfig.Scenes.CurrentIndex + 1) + " - " + (GameConfig.Modes.CurrentIndex + 1), "Mission Exit");

        panelPause.SetActive(false);
        GameControl.StopGame();
        // Normal races return to the begin-game page, and other race kinds return to
        // Page3ShowPage.
        if (Config.competitionType == RaceCategory.Normal)
        {
            UISwitcher.SwitchPage(UIPageName.Page6BeginGame);
        }
        else
        {
            UISwitcher.SwitchPage(UIPageName.Page3ShowPage);
        }
        ComponentFactory.Get<SoundManager>().PlayBGSound(true);
    }

    private void OnDisable()
    {
        // Runs however the panel is hidden, so the game never stays frozen at time scale 0 once
        // the panel is gone.
        Time.timeScale = 1;
        AudioListener.pause = false;
        PlayerGameStatusSys.Flush();
    }

    private void OnEnable()
    {
        // Syncs each switch image with Config when the panel opens. This matters because the click
        // handlers decide the new state from the image, not from Config.
        if (Config.isPlaySound)
        {
            ChangeButtonPic(btnSound, "btn_seting_on");
        }
        else
        {
            ChangeButtonPic(btnSound, "btn_seting_off");
        }

        if (Config.isCameraHorizontal)
        {
            ChangeButtonPic(btnPerspective, "btn_seting_on");
        }
        else
        {
            ChangeButtonPic(btnPerspective, "btn_seting_off");
        }

        if (Config.isShake)
        {
            ChangeButtonPic(btnShock, "btn_seting_on");
        }
        else
        {
            ChangeButtonPic(btnShock, "btn_seting_off");
        }
    }

    private void Perspective(GameObject btn)
    {
        // An "off" image means the switch turns on, and any other sprite name turns it off.
        if (btn.GetComponentInChildren<UISprite>().spriteName == "btn_seting_off")
        {
            Config.isCameraHorizontal = true;
            ChangeButtonPic(btn, "btn_seting_on");
        }
        else
        {
            Config.isCameraHorizontal = false;
            ChangeButtonPic(btn, "btn_seting_off");
        }

        // Applies the new camera mode right away, then saves it for the next launch.
        ComponentFactory.Get<CameraControl>().InitCameraModel(Config.isCameraHorizontal);
        PlayerGameStatusSys.SetBool(GameDataKey.CameraHorizontal.ToString(), Config.isCameraHorizontal);
    }

    private void Restart(GameObject btn)
    {
        // Time and audio resume before GameControl.Restart runs.
        Time.timeScale = 1;
        AudioListener.pause = false;
        panelPause.SetActive(false);

        GameControl.Restart();
    }

    private void Shock(GameObject btn)
    {
        if (btn.GetComponentInChildren<UISprite>().spriteName == "btn_seting_off")
        {
            Config.isShake = true;
            ChangeButtonPic(btn, "btn_seting_on");
        }
        else
        {
            Config.isShake = false;
            ChangeButtonPic(btn, "btn_seting_off");
        }
        // Saves the vibration choice under the IsShake key that startup reads back.
        PlayerGameStatusSys.SetBool(GameDataKey.IsShake.ToString(), Config.isShake);
    }

    private void Sound(GameObject btn)
    {
        if (btn.GetComponentInChildren<UISprite>().spriteName == "btn_seting_off")
        {
            Config.isPlaySound = true;
            ChangeButtonPic(btn, "btn_seting_on");
        }
        else
        {
            Config.isPlaySound = false;
            ChangeButtonPic(btn, "btn_seting_off");
        }
        // Only stores the sound flag and saves it. The listener's pause state is not touched here.
        PlayerGameStatusSys.SetBool(GameDataKey.IsPlaySound.ToString(), Config.isPlaySound);
    }
}
