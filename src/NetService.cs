/*
 * Checks whether the internet is reachable by starting an asynchronous download of a fixed web
 * page. On success it records the server's Date header along with the local tick count. TimeNow
 * moves that stored time forward by the ticks elapsed since, so callers should call IsNetReachable
 * first and wait for its callback. The competition properties subtract stored start times from
 * TimeNow. All of this state is static and shared, and each request runs on its own new instance.
 */
using System;
using System.Net;
using UnityEngine;

/// <summary>
///
/// 网络服务，检测网络情况，获取网络时间
///
/// 20180124
/// </summary>
public class NetService :WebClient
{
    private const string url = "http://www.sina.com.cn/";
    private static bool hasRequested=false;
    public delegate void Callback(bool isReachable);
    private Callback resultCallback;
    /// <summary>
    /// MinValue means no server time is held, and TimeNow checks for it.
    /// </summary>
    private static DateTime lastNetTime=DateTime.MinValue;
    /// <summary>
    /// Holds the Environment.TickCount in milliseconds taken when lastNetTime was read.
    /// </summary>
    private static long lastTicksValue = 0;

    private int timeoutInSeconds = 15; //默认超时时间 15秒

    private NetService(Callback callback,int timeout)
    {
        resultCallback = callback;
        timeoutInSeconds = timeout;

        base.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadStringCompleted);
        base.DownloadStringAsync(new Uri(url));
        // This is set as soon as any request starts, so TimeNow stops starting its own request
        // even if this one fails.
        hasRequested = true;
    }

    /// <summary>
    /// 重写超时时间
    /// </summary>
    /// <param name="address"></param>
    /// <returns></returns>
    protected override WebRequest GetWebRequest(Uri address)
    {
        var result = (HttpWebRequest)base.GetWebRequest(address);
        // Converts seconds to milliseconds, so 15 gives 15000 ms for both the connect and read
        // timeouts.
        result.Timeout = 1000 * timeoutInSeconds;
        result.ReadWriteTimeout = 1000 * timeoutInSeconds;
        return result;
    }

    /// <summary>
    /// 以timeoutInSeconds为默认超时时间（15秒）
    /// </summary>
    /// <param name="callback"></param>
    public static void IsNetReachable(Callback callback)
    {
        IsNetReachable(callback,15);
    }

    public static void IsNetReachable(Callback callback, int timeoutInSeconds)
    {
        // Values below 3 are only logged and still used, while values above 30 are capped at 30.
        if (timeoutInSeconds < 3)
        {
            Debug.Log("timeoutInSeconds is too small");
        }

        if (timeoutInSeconds > 30)// 最大30秒超时时间
        {
            timeoutInSeconds = 30;
        }

        new NetService(callback, timeoutInSeconds);
    }

    void wc_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
    {
        bool result = false;

        try
        {
            if (e.Error == null)
            {
                lastTicksValue = Environment.TickCount;
                // A missing or unparsable Date header throws here, which leaves result false.
                lastNetTime = DateTime.Parse(ResponseHeaders.Get("Date"));
                result = true;
            }
            else {
                lastNetTime=DateTime.MinValue;
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }

        // This is a separate try so the callback still runs, with false, when parsing fails.
        try
        {
            if (resultCallback != null)
                resultCallback(result);
        }
        catch (Exception ex)
        {
            Debug.LogError("Error in Callback: " + ex.ToString());
        }
    }

    //金币赛 过去了的时间
    public static TimeSpan GameResidueGoldTime
    {
        get {
            DateTime oldTime = PlayerGameStatusSys.Get<DateTime>(GameDataKey.CompetitionGoldStartTime.ToString(), DateTime.MinValue);
            // With no stored start time, oldTime is MinValue and the span covers almost all of
            // TimeNow.
            return TimeNow - oldTime;
        }
    }

    //钻石赛 过去了的时间
    public static TimeSpan GameResidueJewelTime
    {
        get
        {
            DateTime oldTime = PlayerGameStatusSys.Get<DateTime>(GameDataKey.CompetitionJewelStartTime.ToString(), DateTime.MinValue);
            return TimeNow - oldTime;
        }
    }

    public static DateTime TimeNow
    {
        get {
            if (hasRequested)
            {
                if (lastNetTime != DateTime.MinValue)
                    return lastNetTime.AddMilliseconds(unchecked(Environment.TickCount - (int)lastTicksValue));
                Debug.LogError("未获取到网络时间，请调用IsNetReachable");
            }
            else
            {
                // On first use this starts a request with no callback and returns MinValue this
                // time.
                IsNetReachable(null, 15);
            }
            return DateTime.MinValue;
        }
    }

}
