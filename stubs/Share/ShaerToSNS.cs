// Stand-in for the social share plug-in: the share is logged and does nothing else.
using UnityEngine;

public class ShaerToSNS
{
    public static void ShareWeChat(string type)
    {
        Debug.Log("ShaerToSNS.ShareWeChat " + type);
    }
}
