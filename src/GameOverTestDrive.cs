/*
 * Shows the test-ride offer that sits over the game-over screen. On each enable it shows the next
 * of five rider images and sets its text from Config.TestDriveTag. In test mode the ride button
 * logs the reward and the failed mission, hides the failed dialog, and stops and restarts the
 * game. In purchase mode it opens the award page instead. Closing clears a purchase tag every
 * time, but clears a test tag only when a button or the back key closes the page. This lets a
 * restarted test run keep its tag.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏结束页面
/// </summary>
public class GameOverTestDrive : UIPageBase
{
    /// <summary>
    /// 页面基本对象，包含所有按钮
    /// </summary>
    private GameObject baseObject;

    /// <summary>
    /// 试驾按钮
    /// </summary>
    private GameObject btnTestDrive;

    /// <summary>
    /// 关闭试驾按钮
    /// </summary>
    private GameObject btnTestDriveClose;

    /// <summary>
    /// 游戏失败的对话框
    /// </summary>
    private GameObject gameOverFaild;

    /// <summary>
    /// Written by setGoldSum and read by TestDrive as the gold amount reported in the reward log.
    /// It is static, so the value stays across page instances.
    /// </summary>
    private static int goldSumCount;

    private GameObject labelTestDrive;

    /// <summary>
    /// 生成游戏骑手
    /// </summary>
    private int GetGirlIndex()
    {
        // Cycles the rider index through 1..5: a stored 3 becomes 4, and a stored 5 wraps to 1.
        if (Config.girlIndex != 5)
        {
            Config.girlIndex++;
        }
        else
        {
            Config.girlIndex = 1;
        }

        return Config.girlIndex;
    }

    /// <summary>
    /// 初始化骑手
    /// </summary>
    private void Init()
    {
        // Hides every rider so that only the one OnEnable turns on stays visible.
        baseObject.transform.FindChild("Girls/Girl1").gameObject.SetActive(false);
        baseObject.transform.FindChild("Girls/Girl2").gameObject.SetActive(false);
        baseObject.transform.FindChild("Girls/Girl3").gameObject.SetActive(false);
        baseObject.transform.FindChild("Girls/Girl4").gameObject.SetActive(false);
        baseObject.transform.FindChild("Girls/Girl5").gameObject.SetActive(false);
    }

    /// <summary>
    /// 重写返回函数
    /// </summary>
    protected override bool OnBack()
    {
        // The back key calls the close path with a non-null object, so it clears a test tag the
        // same way the close button does.
        TestDriveClose(gameObject);
        return true;
    }

    /// <summary>
    /// 关闭此页面
    /// </summary>
    private void OnDisable()
    {

        // Releases the back-key hook taken in OnEnable, so OnBack only runs while the page is
        // shown.
        unhookBackKey();
    }

    /// <summary>
    /// 开启此页面
    /// </summary>
    private void OnEnable()
    {

        hookBackKey();
        baseObject = transform.FindChild("DriveMoto").gameObject;
        Init();
        // Init must run first, or the rider shown last time would stay active beside the new one.
        baseObject.transform.FindChild("Girls/Girl" + GetGirlIndex()).gameObject.SetActive(true);
        btnTestDriveClose = baseObject.transform.FindChild("CloseBtn").gameObject;
        // Assigning onClick replaces the handler, so enabling the page again does not stack
        // duplicate callbacks.
        UIEventListener.Get(btnTestDriveClose).onClick = TestDriveClose;
        btnTestDrive = baseObject.transform.FindChild("TestDriveBtn").gameObject;
        UIEventListener.Get(btnTestDrive).onClick = TestDrive;
        labelTestDrive = baseObject.transform.FindChild("DriveDesc").gameObject;
        // The failed dialog is a sibling under the same parent, which TestDrive hides before
        // restarting.
        gameOverFaild = transform.parent.FindChild("failed").gameObject;

        // With the normal tag the description label keeps whatever text it already has.
        if (Config.TestDriveTag == Config.TagStatus.TagByTest)
        {
            labelTestDrive.GetComponent<UILocalize>().key = "TestDriveDescByTest";
            labelTestDrive.GetComponent<UILocalize>().value = Localization.Localize("TestDriveDescByTest");
            baseObject.transform.FindChild("TitleName").GetComponent<UILabel>().text = Localization.Localize("TestDriveAnswerTest").Replace("銆\u0080", string.Empty);
        }
        else if (Config.TestDriveTag == Config.TagStatus.TagByPurchase)
        {
            labelTestDrive.GetComponent<UILocalize>().key = "TestDriveDescByPurchase";
            labelTestDrive.GetComponent<UILocalize>().value = Localization.Localize("TestDriveDescByPurchase");
        }
    }
    /// <summary>
    /// Calls are ignored unless a test ride is active, so goldSumCount keeps the last value stored
    /// during a test.
    /// </summary>
    public static void setGoldSum(int goldSum)
    {
        if (Config.TestDriveTag == Config.TagStatus.TagByTest)
        {
            goldSumCount = goldSum;
        }
    }

    /// <summary>
    /// 再来一次试驾
    /// </summary>
    private void TestDrive(GameObject button)
    {
        if (Config.TestDriveTag == Config.TagStatus.TagByTest)
        {
            TalkingDataControl.TDReward(goldSumCount,RewardType.GamePlayReward,PropType.Gold);
            // Mission names are one-based "scene - mode"; scene index 0 with mode index 2 logs "1
            // - 3".
            TalkingDataControl.TDMissionFailed((GameConfig.Scenes.CurrentIndex + 1) + " - " + (GameConfig.Modes.CurrentIndex + 1));
            // In gold mode the mode index moves on before the restart, so the begin log after the
            // restart shows the next mode, for example "1 - 4" after "1 - 3".
            if (GameConfig.Modes.CurrentType == ModeType.Gold)
            {
                GameConfig.Modes.CurrentIndex++;
            }
            gameOverFaild.SetActive(false);
            GameControl.StopGame();
            // Passes null so the tag stays TagByTest during the restarted run.
            TestDriveClose(null);
            // Stores the TestDrive flag in saved player status before the new run starts.
            PlayerGameStatusSys.SetBool(GameDataKey.TestDrive.ToString(), true);
            ComponentFactory.Get<SoundManager>().PlayBGSound(false);
            GameControl.PlayGame();
            TalkingDataControl.TDMissionBengin((GameConfig.Scenes.CurrentIndex + 1) + " - " + (GameConfig.Modes.CurrentIndex + 1));
        }
        else if (Config.TestDriveTag == Config.TagStatus.TagByPurchase)
        {
            // Closing first resets the purchase tag to normal, then the best award is shown.
            TestDriveClose(null);
            Config.CurrentAwardType = AwardType.Best;
            // The award page is found two levels up, under the grandparent.
            this.transform.parent.parent.FindChild("PageAward").GetComponent<PageAward>().ShowAward();
        }
    }

    /// <summary>
    /// 关闭此试驾对话框
    /// </summary>
    private void TestDriveClose(GameObject button)
    {

        if (Config.TestDriveTag == Config.TagStatus.TagByPurchase)
        {
            Config.TestDriveTag = Config.TagStatus.TagByNormal;
        }
        else if (Config.TestDriveTag == Config.TagStatus.TagByTest && button != null)
        {
            Config.TestDriveTag = Config.TagStatus.TagByNormal;
        }
        // Deactivating the page triggers OnDisable, which releases the back key.
        gameObject.SetActive(false);
    }
}
