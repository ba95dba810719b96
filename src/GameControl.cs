/*
 * Drives the race from start to stop through static methods that share one cached transform, set
 * in Awake, and the global Config state. PlayGame switches the transform's children on and
 * StopGame switches them off, so Awake must run before either. Accident and GameOver both end a
 * run the same way: they remove the rigidbody from every car-tagged object, stop particles, pause
 * play, enter GameOverMode and ask UISwitcher for the game-over page after two seconds. Restart
 * and PlayBySaveMe reset state for a new or continued run and return to Page17MainPage, and every
 * start or stop ends by unloading unused assets.
 */
using UnityEngine;
using SrvD = ProtoEnum;

public class GameControl : MonoBehaviour {
    static Transform selfTransform;

    public static void Accident() {
        GameObject[] cars = GameObject.FindGameObjectsWithTag(GameObjectTagName.car.ToString());
        foreach (GameObject item in cars) {
            // Removing the rigidbody takes each car out of the physics simulation.
            Destroy(item.gameObject.rigidbody);
        }

        PaticleSystem.StopPaticleSystem();
        Config.accidentOccurTime = Time.time;
        Config.accidentOccurPosition = ComponentFactory.Get<MotorAI>().GetCurrentPosition().z;
        Config.isPlayPaused = true;
        Config.CurrentMode = GameMode.GameOverMode;
        // isSuccess decides the ending: 0 saves the current camera status in prevCamera before
        // slowing the bike, 1 slows the bike, and -1 leaves its speed alone and uses camera status
        // 3 instead of 4.
        Config.finishStatus = isSuccess();
        if (Config.finishStatus == 0) {
            Config.prevCamera = ComponentFactory.Get<CameraControl>().GetCameraStatus();
            ComponentFactory.Get<MotorAI>().SpeedDownStop();
            ComponentFactory.Get<CameraControl>().SetCameraStatus(4);
        }
        else if (Config.finishStatus == 1) {
            ComponentFactory.Get<MotorAI>().SpeedDownStop();
            ComponentFactory.Get<CameraControl>().SetCameraStatus(4);
        }
        else {
            ComponentFactory.Get<CameraControl>().SetCameraStatus(3);
        }

        Config.isCrash = true;
        MessageSys.isReset = true;
        ComponentFactory.Get<UISwitcher>().GameOverDelay(2f);
    }

    void Awake() {
        selfTransform = transform;
        Debug.Log(string.Format("{0:X000}", 0x4650));
        Facade.Instance.Init();
    }

    public static void GameOver(int finishStatus) {
        GameObject[] cars = GameObject.FindGameObjectsWithTag(GameObjectTagName.car.ToString());
        foreach (GameObject item in cars) {
            Destroy(item.gameObject.rigidbody);
        }

        PaticleSystem.StopPaticleSystem();
        ComponentFactory.Get<MotorAI>().SpeedDownStop();
        Config.isPlayPaused = true;
        Config.CurrentMode = GameMode.GameOverMode;
        // Unlike Accident, the outcome comes from the caller, and no crash flags or accident
        // position are recorded.
        Config.finishStatus = finishStatus;
        ComponentFactory.Get<UISwitcher>().GameOverDelay(2f);
        ComponentFactory.Get<CameraControl>().SetCameraStatus(4);
    }

    /// <summary>
    /// Returns -1 when an overall time limit is set and exceeded, 1 when the mode's measured value
    /// reaches FinishCondation, and 0 otherwise. The time check comes first: in a Distance mode
    /// with TimeLimit 60 and FinishCondation 1000, playing 65 seconds gives -1 even at distance
    /// 1200, while 50 seconds gives 1 at 1200 and 0 at 800.
    /// </summary>
    static int isSuccess() {
        int checkValue = 0;
        switch (GameConfig.Modes.CurrentType) {
        case ModeType.Distance:
            checkValue = (int)(Config.currentPlayDistance);
            break;
        case ModeType.OverCar:
            checkValue = Config.currentPlayOverCar;
            break;
        case ModeType.Score:
            checkValue = (int)(Config.currentPlayScore);
            break;
        case ModeType.PerfectOverCar:
            checkValue = Config.currentProfectOverCar;
            break;
        case ModeType.Gold:
            checkValue = Config.GoldByPlaying;
            break;
        case ModeType.Boss:
            checkValue = (int)(Config.currentBossDamage);
            break;
        }

        if (GameConfig.Modes.Current.TimeLimit > 0) {
            if (Config.currentPlayTime > GameConfig.Modes.Current.TimeLimit) { //如果全过程限制，判断方式修改
                return -1;
            }

            if (checkValue >= GameConfig.Modes.Current.FinishCondation) {
                return 1;
            }
        }
        else {
            if (checkValue >= GameConfig.Modes.Current.FinishCondation) { //如果无全过程限制，当前值为通关值，视为成功
                return 1;
            }
        }

        return 0;
    }

    public static void PlayBySaveMe() {
        // Uses ResetForSaveme and StartTaskBySaveMe instead of the full reset, and does not
        // reactivate the children as PlayGame does.
        Config.ResetForSaveme();
        MovableObstacleGen.Clear();
        ComponentFactory.Get<MovableObstacleGen>().ResetMovableObstacleGen();
        ComponentFactory.Get<TaskSystem>().StartTaskBySaveMe();
        UISwitcher.SwitchPage(UIPageName.Page17MainPage);
        Resources.UnloadUnusedAssets();
    }

    public static void PlayGame() {
        for (int i = 0; i < selfTransform.childCount; i++) {
            selfTransform.GetChild(i).gameObject.SetActive(true);
        }
        Config.Reset();
        ComponentFactory.Get<TaskSystem>().StartTask();
        UISwitcher.SwitchPage(UIPageName.Page17MainPage); 
        Resources.UnloadUnusedAssets();
    }

    public static void Restart() {
        Page17MainPage.StopAllProp();
        Config.Reset();
        ComponentFactory.Get<MovableObstacleGen>().ResetMovableObstacleGen();
        MovableObstacleGen.Clear();
        ComponentFactory.Get<TaskSystem>().StartTask();
        UISwitcher.SwitchPage(UIPageName.Page17MainPage); 
        Resources.UnloadUnusedAssets();
    }

    //停止游戏，回到准备界面
    public static void StopGame() {
        Config.CurrentMode = GameMode.None;
        for (int i = 0; i < selfTransform.childCount; i++) {
            selfTransform.GetChild(i).gameObject.SetActive(false);
        }
        Page17MainPage.StopAllProp();
        Config.Reset();

        ComponentFactory.Get<MovableObstacleGen>().ResetMovableObstacleGen();
        ComponentFactory.Get<TaskSystem>().Reset();
        ComponentFactory.Get<MotorGen>().Clear();
        MovableObstacleGen.Clear();
        GlobalCacheSys.ClearAllCache(GlobalCacheType.ObstacleCar);
        Resources.UnloadUnusedAssets();
    }
}
