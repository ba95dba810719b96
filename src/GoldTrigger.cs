/*
 * Runs a collectible coin. It spins every frame. When the tagged player bike touches it, the coin
 * adds to saved pickup and gold counters and to Config.GoldByPlaying, then destroys itself; a coin
 * named "biggold" is worth 5. While Config.isPlayPaused is set, the coin destroys itself after
 * Config.goldDestoryDuration seconds, and the countdown restarts during a crash or a save-me.
 */
using System;
using UnityEngine;



/// <summary>

/// 游戏中金币脚本

/// </summary>

public class GoldTrigger : MonoBehaviour
{
    private float destoryTime = 0f;

    public static int goldCount;

    private Vector3 oriPosition = Vector3.zero;


    /// <summary>

    /// 触发游戏中获得了金币

    /// </summary>

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == GameObjectTagName.MotorAI.ToString())
        {
            // Contact with the player sets the audio mode to 1, and any other collider sets it to
            // 0.
            BgSoundSys.audio_mode = 1;
            // gainGold counts pickups, adding one per coin whatever its size.
            if (PlayerGameStatusSys.HasKey(GameDataKey.gainGold.ToString()))
            {
                PlayerGameStatusSys.SetInt(GameDataKey.gainGold.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.gainGold.ToString()) + 1);
            }

            else
            {
                PlayerGameStatusSys.SetInt(GameDataKey.gainGold.ToString(), 1);
            }

            int goldSum = PlayerGameStatusSys.GetInt(GameDataKey.GoldByCollect.ToString(), 0) + 1;

            // A big coin adds 4 here and 1 below, 5 in all. A saved GoldByCollect of 10 becomes
            // 15, and GoldByPlaying also grows by 5.
            if (gameObject.transform.name.StartsWith("biggold"))
            {
                goldSum = goldSum + 4;
                Config.GoldByPlaying += 4;
            }

            PlayerGameStatusSys.SetInt(GameDataKey.GoldByCollect.ToString(), goldSum);
            Config.GoldByPlaying += 1;
            gameObject.renderer.enabled = false;
            GameObject.Destroy(gameObject);
        }
        else
        {
            BgSoundSys.audio_mode = 0;
        }
    }

    private void Start()
    {
        oriPosition = transform.position;
        transform.position.Scale(new Vector3(0.8f, 0.8f, 0.8f));

        if (!Config.isCameraHorizontal)
        {
            // When the camera is not horizontal, the coin's z rotation is set to 130.
            transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 130f));
        }
    }

    private void Update()
    {
        // Spins at 100 degrees per second about the x axis, independent of frame rate.
        transform.Rotate(new Vector3(100 * Time.deltaTime, 0, 0));

        if (Config.isPlayPaused)
        {
            // A destoryTime below 0.1 means the countdown has not started, so the first paused
            // frame records the current time.
            if (destoryTime < 0.1f)
            {
                destoryTime = Time.time;
            }
            else
            {
                // While crashed or in save-me, the start time keeps moving forward, so the coin
                // outlives these states.
                if (Config.isCrash || Config.isSaveMe)
                {
                    destoryTime = Time.time;

                }
                else
                {

                    // Destroyed once the stored duration has passed since the start time was last
                    // set.
                    if (Time.time - destoryTime > Config.goldDestoryDuration)
                    {
                        gameObject.renderer.enabled = false;

                        GameObject.Destroy(gameObject);


                    }
                }
            }
        }
    }
}
