/*
 * Drives a chain of on-screen prompts through static flags that other code can set. While its flag
 * is true, each prompt shows a copy of its texture, plays its animation and hides once its
 * duration has passed. Ready hands off to go, go to tap, and tap to turn, so raising only the
 * ready flag plays the whole start sequence, while the careful prompt runs alone. Awake stores the
 * host object before Start builds the copies, and the reset flag stops every prompt on the next
 * frame.
 */
using UnityEngine;

public class MessageSys : MonoBehaviour
{
    public GUITexture becarefulGUI;
    public GUITexture readyGUI;
    public GUITexture goGUI;
    public GUITexture tapGUI;          //用于摩托模式
    public GUITexture tapWordGUI;   //用于摩托模式 商店返回提醒
    public GUITexture turnGUI;

    private MessageInfo tapWordInfo;
    private MessageInfo tapInfo;
    private MessageInfo readyInfo;

    public static GameObject messageSys;    //创建消息运行实例
    public static bool isReset;             //在开始竞速 如果出现某些消息还在播放 需要停下来
    public static bool isPlayTurn;     //是否开始播放转弯
    public static bool isPlayTap;      //是否开始播放点击
    public static bool isPlayReady;    //是否开始播放准备
    public static bool isPlayGo;       //是否开始播放开始
    public static bool isPlayBecareful;//是否开始播放小心
    private MessageInfo goInfo;
    private MessageInfo becarefulInfo;
    private MessageInfo turnInfo;
    /// <summary>
    /// Pairs a prompt's texture copy with how long it stays up in seconds and the Time.time at
    /// which it last started. The constructor reparents the copy under the host object, so
    /// messageSys must already be set.
    /// </summary>
    private class MessageInfo    //播放类
    {
        public GUITexture gui;
        public float duration;
        public float startPlayTime;
        public MessageInfo(GUITexture gui1, float duration1, float startPlayTime1)
        {
            gui1.transform.parent = MessageSys.messageSys.transform;
            gui = gui1;
            duration = duration1;
            startPlayTime = startPlayTime1;
        }
    }
    void Awake()
    {
        // Set in Awake so the host exists before Start creates the MessageInfo instances that
        // reparent under it.
        messageSys = gameObject;
    }
    /// <summary>
    /// Clears every play flag as well, so Update, which checks the flags after calling this, starts
    /// no prompt in the same frame.
    /// </summary>
    private void ClearAllMessages()
    {
        isPlayTurn = false;
        isPlayTap = false;
        isPlayReady = false;
        isPlayGo = false;
        isPlayBecareful = false;

        becarefulInfo.gui.animation.Stop();
        becarefulInfo.gui.gameObject.SetActive(false);

        readyInfo.gui.animation.Stop();
        readyInfo.gui.gameObject.SetActive(false);

        goInfo.gui.animation.Stop();
        goInfo.gui.gameObject.SetActive(false);

        tapInfo.gui.animation.Stop();
        tapInfo.gui.gameObject.SetActive(false);

        tapWordInfo.gui.animation.Stop();
        tapWordInfo.gui.gameObject.SetActive(false);

        turnInfo.gui.animation.Stop();
        turnInfo.gui.gameObject.SetActive(false);
    }

    void Start()
    {
        // Each prompt is a copy made at its template's position and rotation, hidden until its
        // flag is raised. Durations are 0.5 s for careful, 1 s for ready, 0.8 s for go, and 3 s
        // each for tap, tap word and turn.
        becarefulInfo = new MessageInfo(Instantiate(this.becarefulGUI, this.becarefulGUI.transform.position, this.becarefulGUI.transform.rotation) as GUITexture, 0.5f, 0);
        becarefulInfo.gui.gameObject.SetActive(false);

        readyInfo = new MessageInfo(Instantiate(this.readyGUI, this.readyGUI.transform.position, this.readyGUI.transform.rotation) as GUITexture, 1.0f, 0);
        readyInfo.gui.gameObject.SetActive(false);

        goInfo = new MessageInfo(Instantiate(this.goGUI, this.goGUI.transform.position, this.goGUI.transform.rotation) as GUITexture, 0.8f, 0);
        goInfo.gui.gameObject.SetActive(false);

        tapInfo = new MessageInfo(Instantiate(this.tapGUI, this.tapGUI.transform.position, this.tapGUI.transform.rotation) as GUITexture, 3.0f, 0);
        tapInfo.gui.gameObject.SetActive(false);

        tapWordInfo = new MessageInfo(Instantiate(this.tapWordGUI, this.tapWordGUI.transform.position, this.tapWordGUI.transform.rotation) as GUITexture, 3.0f, 0);
        tapWordInfo.gui.gameObject.SetActive(false);

        turnInfo = new MessageInfo(Instantiate(this.turnGUI, this.turnGUI.transform.position, this.turnGUI.transform.rotation) as GUITexture, 3.0f, 0);
        turnInfo.gui.gameObject.SetActive(false);
    }

    void Update()
    {
        // Reset runs before any prompt is handled, so a prompt flagged before this frame's Update
        // is dropped as well.
        if (isReset)
        {
            isReset = false;
            ClearAllMessages();
        }

        // Every prompt uses the same pattern: if its animation is not playing, show it, stamp the
        // start time and play; once playing, hide it after more than its duration. An animation
        // that ends early is restarted on the next frame, with a fresh start time.
        if (isPlayBecareful)
        {
            if (!becarefulInfo.gui.animation.isPlaying)
            {
                becarefulInfo.gui.gameObject.SetActive(true);
                becarefulInfo.startPlayTime = Time.time;
                becarefulInfo.gui.animation.Play();
            }
            else
            {
                if (Time.time - becarefulInfo.startPlayTime > becarefulInfo.duration)
                {
                    isPlayBecareful = false;
                    becarefulInfo.gui.animation.Stop();
                    becarefulInfo.gui.gameObject.SetActive(false);
                }
            }
        }
        if (isPlayReady)
        {
            if (!readyInfo.gui.animation.isPlaying)
            {
                readyInfo.gui.gameObject.SetActive(true);
                readyInfo.startPlayTime = Time.time;
                readyInfo.gui.animation.Play();
            }
            else
            {
                if (Time.time - readyInfo.startPlayTime > readyInfo.duration)
                {
                    isPlayReady = false;
                    // Go is checked further down, so it starts in the same frame that ready ends.
                    isPlayGo = true;
                    readyInfo.gui.animation.Stop();
                    readyInfo.gui.gameObject.SetActive(false);
                }
            }
        }
        if (isPlayGo)
        {
            if (!goInfo.gui.animation.isPlaying)
            {
                goInfo.gui.gameObject.SetActive(true);
                goInfo.startPlayTime = Time.time;
                goInfo.gui.animation.Play();
            }
            else
            {
                if (Time.time - goInfo.startPlayTime > goInfo.duration)
                {
                    isPlayGo = false;
                    isPlayTap = true;
                    goInfo.gui.animation.Stop();
                    goInfo.gui.gameObject.SetActive(false);
                }
            }
        }
        if (isPlayTap)
        {
            if (!tapInfo.gui.animation.isPlaying)
            {
                tapInfo.gui.gameObject.SetActive(true);
                tapInfo.startPlayTime = Time.time;
                tapInfo.gui.animation.Play();

                // The word prompt has no timing of its own and starts and stops together with the
                // tap prompt.
                tapWordInfo.gui.gameObject.SetActive(true);
                tapWordInfo.gui.animation.Play();
            }
            else
            {
                if (Time.time - tapInfo.startPlayTime > tapInfo.duration)
                {
                    isPlayTap = false;
                    // Only a timeout hands over to turn; ending the prompt by touch or click,
                    // handled below, does not start turn.
                    isPlayTurn = true;
                    tapInfo.gui.animation.Stop();
                    tapInfo.gui.gameObject.SetActive(false);

                    tapWordInfo.gui.animation.Stop();
                    tapWordInfo.gui.gameObject.SetActive(false);
                }
            }
        }
        if (isPlayTurn)
        {
            if (!turnInfo.gui.animation.isPlaying)
            {
                turnInfo.gui.gameObject.SetActive(true);
                turnInfo.startPlayTime = Time.time;
                turnInfo.gui.animation.Play();
            }
            else
            {
                if (Time.time - turnInfo.startPlayTime > turnInfo.duration)
                {
                    isPlayTurn = false;
                    turnInfo.gui.animation.Stop();
                    turnInfo.gui.gameObject.SetActive(false);
                }
            }
        }
        if (isPlayTap)
        {
            // This runs after the timing blocks, so any active touch on the frame the tap prompt
            // starts stops it again at once; a held touch counts too, not only a new one.
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                isPlayTap = false;
                tapInfo.gui.animation.Stop();
                tapInfo.gui.gameObject.SetActive(false);

                tapWordInfo.gui.animation.Stop();
                tapWordInfo.gui.gameObject.SetActive(false);
            }
        }
    }

}
