/*
 * Bundles a GameObject with its resource name, cache type and in-use flag; the constructor copies
 * the four values into public fields.
 */
using UnityEngine;

public class GameObjectConfig
{
    public GameObject obj;

    /// <summary>
    /// 是否在被使用.
    /// true:正在被使用.不能缓存.不构成物体压力.
    /// false:没有被使用.可以缓存.若过多时会被消除.
    /// </summary>
    public bool isUsed;
    public ResourceName resName;
    public GlobalCacheType cacheType;
	public GameObjectConfig(GameObject obj1, ResourceName resName1, bool isUsed1, GlobalCacheType cacheType1)
	{
		obj = obj1;
		resName = resName1;
		isUsed = isUsed1;
        cacheType = cacheType1;
	}
}
