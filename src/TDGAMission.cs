using UnityEngine;
using System;

public class TDGAMission
{
    private static string JAVA_CLASS = "com.TDGAMission";
    /**
     * 任务开始.
     *
     * @param missionId 任务标识
     */
    public static void OnBegin(String missionId)
    {
    }
    /**
     * 任务完成.
     *
     * @param missionId 任务标识
     */
    public static void OnCompleted(String missionId)
    {
    }
    /**
     * 任务失败.
     *
     * @param missionId 任务标识
     * @param failedCause 失败原因
     */
    public static void OnFailed(String missionId, string failedCause)
    {
    }
}
