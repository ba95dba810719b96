/*
 * Starts the game. It loads the localization CSV and fixes the language to English, starts
 * TalkingData, and creates the EventListener object. It then reads the static config before the
 * dynamic one and copies saved settings into Config. Only then does it activate its children, so
 * their scripts start with the config in place. OnDestroy ends the TalkingData session.
 */
using UnityEngine;



/// <summary>

/// 游戏全局入口类

/// </summary>

public class GlobalInit : MonoBehaviour
{
    private void Awake()
    {
        Localization.LoadCSV(Resources.Load("Language") as TextAsset);
        Localization.language = "English";
        TalkingDataControl.TDStart();

        GameObject eventListener = new GameObject();
        eventListener.AddComponent<EventListener>();
        eventListener.name = "EventListener";
        GameConfig.ReadStaticConfig();
        GameConfig.ReadDynamicConfig();
        Initial();

        // Children are switched on last, so their Awake and OnEnable run after the config and
        // settings are loaded.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    private void Initial()
    {
        // Keeps the screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Config.isLeftHandMode = PlayerGameStatusSys.GetBool(GameDataKey.LeftHandMode.ToString(), false);
        Config.isPlaySound = PlayerGameStatusSys.GetBool(GameDataKey.IsPlaySound.ToString(), true);
        Config.isShake = PlayerGameStatusSys.GetBool(GameDataKey.IsShake.ToString(), true);
        Config.isCameraHorizontal = PlayerGameStatusSys.GetBool(GameDataKey.CameraHorizontal.ToString(), false);
        // A missing saved value falls back to the count Config already holds.
        Config.OverCarCount = PlayerGameStatusSys.GetInt(GameDataKey.OverCount.ToString(), Config.OverCarCount);
        Config.PerfectOverCarCount = PlayerGameStatusSys.GetInt(GameDataKey.PerfectOverCarCount.ToString(), Config.PerfectOverCarCount);
        Utility.UpdateGiftRatio();
    }

    private void OnDestroy()
    {
        TalkingDataControl.TDEnd();
    }

}
