/*
 * Drives a horizontally centered scene carousel whose list holds one entry per configured scene
 * plus a trailing "StayTuned" slot. currorSelectSceneIndex tracks the centered entry and is
 * updated by the arrow buttons, by drag completion and by scene clicks. Clicking an unlocked scene
 * stores it as the current scene and opens the mode page, while clicking a locked one pulses its
 * lock for two seconds. Clicking a lock spends gold, or starts a product payment, when the
 * preceding scene is unlocked, and otherwise shows a two-second message. Update times out both
 * effects from one shared timestamp and recenters when Config.isChangeScene is set.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Timers;

public class Page4SelectScenes : MonoBehaviour
{
    /// <summary>
    /// Time of the last lock pulse or message; Update ends either effect two seconds after it, so a
    /// newer event restarts the timer for both.
    /// </summary>
    float acceptTime;
    UICenterOnChild center;
    /// <summary>
    /// Index into viewList of the centered entry; the last value (viewList.Length - 1) is the
    /// StayTuned slot, which has no matching GameConfig.Scenes entry.
    /// </summary>
    int currorSelectSceneIndex;
    private GameObject Finger;
    bool isMsgShown;
    bool IsFlicker;
    /// <summary>
    /// Lock, SceneLock, UnLockCondition, number and sceneName are scratch references reassigned to
    /// whichever entry is being updated, not per-scene state.
    /// </summary>
    GameObject Lock;
    GameObject SceneLock;
    GameObject MsgInfo;
    UILabel number;
    UILocalize sceneName;
    GameObject scrollView;
    UIScrollView scrollViewEvent;
    GameObject UnLockCondition;
    GameObject[] viewList;
    void Awake()
    {
        // Both arrow buttons share one handler, which tells them apart by object name.
        UIEventListener.Get(transform.FindChild("CenterButton/LeftButton").gameObject).onClick = UIActive;
        UIEventListener.Get(transform.FindChild("CenterButton/RightButton").gameObject).onClick = UIActive;

        // Each card and its Lock child get separate handlers: tapping the card tries to enter the
        // scene, tapping the lock tries to buy it.
        UIEventListener.Get(transform.FindChild("SelectScene/Grid/Scene1").gameObject).onClick = UISceneActive;
        UIEventListener.Get(transform.FindChild("SelectScene/Grid/Scene1/Lock").gameObject).onClick = UnLocked;
        UIEventListener.Get(transform.FindChild("SelectScene/Grid/Scene2").gameObject).onClick = UISceneActive;
        UIEventListener.Get(transform.FindChild("SelectScene/Grid/Scene2/Lock").gameObject).onClick = UnLocked;
        UIEventListener.Get(transform.FindChild("SelectScene/Grid/Scene3").gameObject).onClick = UISceneActive;
        UIEventListener.Get(transform.FindChild("SelectScene/Grid/Scene3/Lock").gameObject).onClick = UnLocked;
        UIEventListener.Get(transform.FindChild("SelectScene/Grid/Scene4").gameObject).onClick = UISceneActive;
        UIEventListener.Get(transform.FindChild("SelectScene/Grid/Scene4/Lock").gameObject).onClick = UnLocked;

        // The guide overlay is a sibling under the same parent and is closed whenever this page is
        // disabled.
        Finger = transform.parent.FindChild("FingerConduct").gameObject;
    }

    void OnDisable()
    {
        Finger.GetComponent<FingerConduct>().Close();
    }

    void OnEnable()
    {
        // OnEnable runs before Start on the first activation, when viewList is not built yet;
        // scrollView is only set in Start, so the refresh is skipped then and afterwards re-reads
        // lock state each time the page is shown again.
        if (scrollView != null)
        {
            SetSceneAttribute();
        }

        // Guide step 5 belongs to this page; it is shown here and closed when a scene is entered.
        if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(5))
        {
            Finger.GetComponent<FingerConduct>().ShowConduct(FingerConductType.Page4Scene);
        }
    }

    /// <summary>
    /// Called when a drag ends. Stops the pulse on the previously centered entry, skipped for the
    /// StayTuned slot, which has no Lock child, then derives the new index from the centered
    /// object's name; any name other than Scene1 to Scene4 or StayTuned keeps the old index.
    /// </summary>
    void OnFinished()
    {
        if (currorSelectSceneIndex != (viewList.Length - 1))
        {
            viewList[currorSelectSceneIndex].transform.FindChild("Lock").gameObject.transform.localScale = new Vector3(1, 1, 1);
            viewList[currorSelectSceneIndex].transform.FindChild("Lock").gameObject.GetComponent<TweenScale>().enabled = false;
            IsFlicker = false;
        }

        switch (center.centeredObject.name)
        {
            case "Scene1":
                currorSelectSceneIndex = 0;
                break;

            case "Scene2":
                currorSelectSceneIndex = 1;
                break;

            case "Scene3":
                currorSelectSceneIndex = 2;
                break;

            case "Scene4":
                currorSelectSceneIndex = 3;
                break;

            case "StayTuned":
                currorSelectSceneIndex = 4;
                break;

            default: break;
        }
    }

    void SetSceneAttribute()
    {
        // StayTuned has no Name, Number or Lock children, so it is skipped.
        for (int i = 0; i < viewList.Length; i++)
        {
			if (!viewList[i].gameObject.name.Equals("StayTuned"))
			{
				Lock = viewList[i].transform.FindChild("Lock").gameObject;
				SceneLock = viewList[i].transform.FindChild("SceneLock").gameObject;
				sceneName = viewList[i].transform.FindChild ("Name").gameObject.GetComponent<UILocalize> ();
				number = viewList[i].transform.FindChild ("Number").gameObject.GetComponent<UILabel> ();
				sceneName.key = GameConfig.Scenes[i].NameKey;
				// Shows the one-based index padded to two digits, e.g. Index 2 shows "03".
				number.text = string.Format("{0:00}", GameConfig.Scenes[i].Index + 1);
				UnLockCondition = viewList[i].transform.FindChild("UnLockCondition").gameObject;
                
				//暂时先把第一个场景作为解锁场景
				if(!GameConfig.Scenes[0].Unlocked)
				{
					GameConfig.Scenes[0].Unlocked = true;
				}
				// For locked cards this branch only activates Lock and fills the cup and gold
				// requirements; SceneLock and UnLockCondition keep whatever active state they
				// already have.
				if (!GameConfig.Scenes[i].Unlocked)
				{
					 Lock.SetActive(true);
	                 UnLockCondition.transform.FindChild("CupCount").GetComponent<UILabel>().text = "x" + GameConfig.Scenes[i].UnLockCupCount;
	                 UnLockCondition.transform.FindChild("GoldCount").GetComponent<UILabel>().text = "x" + GameConfig.Scenes[i].Price;
				}
				else
				{
					UnLockCondition.SetActive(false);
					Lock.SetActive(false);
					SceneLock.SetActive(false);
				}
			}
        }
    }

    void Start()
    {
        scrollView = transform.FindChild("SelectScene").gameObject;
        MsgInfo = transform.FindChild("MsgInfo").gameObject;
        center = scrollView.GetComponentInChildren<UICenterOnChild>();

        scrollViewEvent = scrollView.GetComponent<UIScrollView>();
        scrollViewEvent.onDragFinished += new UIScrollView.OnDragFinished(OnFinished);

        // One slot per configured scene plus StayTuned: with 4 scenes the array has 5 entries,
        // Scene1 to Scene4 at 0 to 3 and StayTuned at 4. Child names must follow "Scene" + i
        // starting from 1.
        viewList = new GameObject[GameConfig.Scenes.Count + 1];
        for (int i = 1; i <= viewList.Length - 1; i++)
        {
            viewList[i - 1] = scrollView.GetComponentInChildren<UIWrapContent>().transform.FindChild(("Scene" + i)).gameObject;
        }

        viewList[viewList.Length - 1] = scrollView.GetComponentInChildren<UIWrapContent>().transform.FindChild("StayTuned").gameObject;

        // The carousel opens centered on the scene chosen last.
        currorSelectSceneIndex = GameConfig.Scenes.CurrentIndex;
        center.CenterOn(viewList[currorSelectSceneIndex].transform);

        SetSceneAttribute();
    }

	void UIActive(GameObject button)
	{
		// Clears any running lock pulse on the entry being left; StayTuned has no Lock child.
		if (!viewList[currorSelectSceneIndex].gameObject.name.Equals("StayTuned")) {
			viewList [currorSelectSceneIndex].transform.FindChild ("Lock").gameObject.transform.localScale = new Vector3 (1, 1, 1);
			viewList [currorSelectSceneIndex].transform.FindChild ("Lock").gameObject.GetComponent<TweenScale> ().enabled = false;
			IsFlicker = false;
		}
		if (button.name.Equals ("LeftButton")) {
			// Navigation is ignored while the centering component is disabled.
			if (center.enabled) {
				
				// Wraps around: left from index 0 goes to the StayTuned slot, and right from
				// StayTuned goes back to 0.
				if (currorSelectSceneIndex != 0) {
					currorSelectSceneIndex--;
				} else {
					currorSelectSceneIndex = viewList.Length - 1;
				}
				center.CenterOn (viewList [currorSelectSceneIndex].transform);
			}
		} else
		if (button.name.Equals ("RightButton")) {
			if (center.enabled) {

				if (currorSelectSceneIndex != (viewList.Length - 1)) {
					currorSelectSceneIndex++;
				} else {
					currorSelectSceneIndex = 0;
				}
				center.CenterOn (viewList [currorSelectSceneIndex].transform);
			}
		}
	}

    void UISceneActive(GameObject scene)
    {
        // The clicked card is looked up in viewList; only the four scene cards have this handler,
        // so the StayTuned slot never reaches the Scenes lookup.
        currorSelectSceneIndex = Array.IndexOf(viewList, scene);
        // Index 0 is treated as enterable even if its Unlocked flag is false. A locked card starts
        // a pulse that Update stops two seconds after acceptTime.
        if (!GameConfig.Scenes[currorSelectSceneIndex].Unlocked && (currorSelectSceneIndex != 0))
        {
            acceptTime = Time.time;
            IsFlicker = true;

            viewList[currorSelectSceneIndex].transform.FindChild("Lock").gameObject.GetComponent<TweenScale>().enabled = true;
        }
        else
        {
            // CurrentIndex is mapped from the card name, so only Scene1 to Scene4 are stored; any
            // other name leaves it unchanged but still switches page.
            switch (scene.name)
            {
                case "Scene1":
                    GameConfig.Scenes.CurrentIndex = 0;
                    break;

                case "Scene2":
                    GameConfig.Scenes.CurrentIndex = 1;
                    break;

                case "Scene3":
                    GameConfig.Scenes.CurrentIndex = 2;
                    break;

                case "Scene4":
                    GameConfig.Scenes.CurrentIndex = 3;
                    break;

                default: break;
            }

            if (Finger.GetComponent<FingerConduct>().CheckConductIsShow(5))
            {
                Finger.GetComponent<FingerConduct>().CloseConduct(5);
            }

            UISwitcher.SwitchPage(UIPageName.Page5ModePage);
        }
    }

    void UnLocked(GameObject button)
    {
        // The lock is a child of its card, so the parent's position in viewList gives the scene
        // index.
        currorSelectSceneIndex = Array.IndexOf(viewList, button.transform.parent.gameObject);
        // Scenes are bought in order: a scene can be bought only when the one before it is
        // unlocked.
        if (GameConfig.Scenes[currorSelectSceneIndex - 1].Unlocked)
        {
            

            // Equal gold suffices: with 500 gold and price 500 the scene unlocks and gold drops to
            // 0. Status is flushed before the lock widgets are hidden.
            if (GameConfig.Scenes[currorSelectSceneIndex].Price <= GameConfig.Products.GoldCount)
            {
                GameConfig.Scenes[currorSelectSceneIndex].Unlocked = true;
                GameConfig.Products.GoldCount = GameConfig.Products.GoldCount - GameConfig.Scenes[currorSelectSceneIndex].Price;
                PlayerGameStatusSys.Flush();

                Lock = viewList[currorSelectSceneIndex].transform.FindChild("Lock").gameObject;
                Lock.SetActive(false);

                UnLockCondition = viewList[currorSelectSceneIndex].transform.FindChild("UnLockCondition").gameObject;
                UnLockCondition.SetActive(false);

                SceneLock = viewList[currorSelectSceneIndex].transform.FindChild("SceneLock").gameObject;
                SceneLock.SetActive(false);
                //此处添加talkingData,使用金币解锁场景
                TalkingDataControl.TDVirtualCurrencyPurchase(GameConfig.Scenes[currorSelectSceneIndex].DataKey + "_" + VirtualCurrencyType.ScenesUnlockedPur.ToString(), 1,
                    GameConfig.Scenes[currorSelectSceneIndex].Price);
            }
            else
            {
                // With too little gold, a product is looked up by the scene's price and its
                // payment started; the scene itself is not unlocked in this branch.
                ProductAttribute product = GameConfig.Products.GetProduct(GameConfig.Scenes[currorSelectSceneIndex].Price, 0);
                if (product != null)
                {
                    product.Pay(null, null, null);
                }
            }
        }
        else
        {
            // The previous scene is still locked, so the hint is shown and Update hides it two
            // seconds later.
            acceptTime = Time.time;
            MsgInfo.gameObject.SetActive(true);
            isMsgShown = true;
        }
    }

    void Update()
    {
        // Ends the pulse two seconds after it began, resetting the scale because the tween may
        // have stopped mid-pulse.
        if (IsFlicker && ((Time.time - acceptTime) >= 2))
        {
            
                if (!viewList[currorSelectSceneIndex].gameObject.name.Equals("StayTuned"))
                {
                    viewList[currorSelectSceneIndex].transform.FindChild("Lock").gameObject.transform.localScale = new Vector3(1, 1, 1);
                    viewList[currorSelectSceneIndex].transform.FindChild("Lock").gameObject.GetComponent<TweenScale>().enabled = false;
                }
                IsFlicker = false;
        }

        if (isMsgShown && ((Time.time - acceptTime) >= 2))
        {
            isMsgShown = false;
            MsgInfo.gameObject.SetActive(false);
        }

		// center and viewList are only set in Start, so this guards any frame before it.
		if (center != null && viewList != null)
		{
		if (Config.isChangeScene)
		{
			// Recenters only when the centered card differs from the stored current scene, and
			// clears the flag only then, so it stays set while they already match.
			if (center.centeredObject.transform.name!= viewList [GameConfig.Scenes.CurrentIndex].transform.name)
			{
				Config.isChangeScene=false;
				currorSelectSceneIndex = GameConfig.Scenes.CurrentIndex;
				center.CenterOn(viewList[currorSelectSceneIndex].transform);
			}
		}
		}
    }

    /// <summary>
    /// Yields once for two seconds and does nothing further.
    /// </summary>
    IEnumerator WaitingSecond()
    {
        yield return new WaitForSeconds(2);
    }
}
