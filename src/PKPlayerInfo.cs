/*
 * Simulates an opponent's score for a PK match. The constructor picks a speed, and Score grows by
 * elapsed match time multiplied by that speed, in random steps, until the opponent's lifetime
 * ends.
 */
using System;
using UnityEngine;

public class PKPlayerInfo : PlayerInfo
{
    private double lastSecond;
    private int lifeSeconds;
    public bool isPlaying = true;
    private float pkSpeed = 150f;
    private System.Random random = new System.Random((int) DateTime.Now.Ticks);
    private double score;
    private float startTime;
    private double tickValue;

    public PKPlayerInfo(int lifeSeconds)
    {
        this.lifeSeconds = lifeSeconds;
        this.startTime = Time.time;
        // Next(130, 170) gives a value from 130 to 169. It is scaled by the current motorbike's
        // MinSpeed relative to the first one's, then raised 5% per scene index: 150 with equal
        // speeds at scene index 2 becomes 165.
        this.pkSpeed = this.random.Next(130, 170) * GameConfig.Motos.Current.MinSpeed / GameConfig.Motos[0].MinSpeed;
        this.pkSpeed += (this.pkSpeed * 0.05f) * GameConfig.Scenes.CurrentIndex;
    }

    public float Score
    {
        get
        {
            if (this.isPlaying)
            {
                try
                {
                    if (Time.time > (this.startTime + this.lifeSeconds))
                    {
                        this.isPlaying = false;
                    }
                }
                catch (Exception exception)
                {
                    Debug.Log(exception.ToString());
                }
                TimeSpan span = NetService.TimeNow - RankingControl.PKStartTime;
                // The score only advances once match time passes the last update plus a random
                // tick of 1 or 2 seconds, so it rises in jumps. The call that ends play still adds
                // one last step.
                if (span.TotalSeconds > (this.lastSecond + this.tickValue))
                {
                    this.tickValue = this.random.Next(1, 3);
                    if (span.TotalSeconds > 0.0)
                    {
                        this.score += (span.TotalSeconds - this.lastSecond) * this.pkSpeed;
                    }
                    this.lastSecond = span.TotalSeconds;
                }
            }
            return (int) this.score;
        }
    }
}
