using UnityEngine;
using System.Collections.Generic;
using System;

public class TalkingDataGA
{
    private static string JAVA_CLASS = "com.tendcloud.tenddata.TalkingDataGA";
    private static string UNTIFY_CLASS = "com.unity3d.player.UnityPlayer";
    /**
     * 
     * 将应用的id和渠道（channel）注册到TalkingDataGA ，须在程序启动时调用此方法。
     * 
     * @param appID 由TalkingData提供的应用程序ID.
     * @param channelId 渠道ID, 例如: Channel ID. 建议不超过100的字符长度.
     */
    public static void OnStart(string appID, string channelId)
    {
    }

    /**
     * 程序正常退出前调用
     */
    public static void OnEnd()
    {
    }

    public static void OnKill()
    {
    }

    public static void AttachCurrentThread()
    {
    }
    public static void DetachCurrentThread()
    {
    }
    /// <summary>
    /// 获取deviceId
    /// </summary>
    /// <returns></returns>
    public static string GetDeviceId()
    {

        return null;
    }

    /**
     * 当发生自定义事件时调用，根据不同的action id做统计.
     *
     * @param actionId 事件id
     */
    public static void OnEvent(String actionId, Dictionary<string,object> parameters)
    {
    }


}
