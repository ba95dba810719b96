/*
 * Wraps Unity Resources loading. GetGameObject asks GlobalCacheSys for the object of the given
 * kind first and loads from path only on a miss.
 */
using System;
using UnityEngine;

public class Resource
{
    public static GameObject GetGameObject(string path, OrignalObjectName objectType)
    {
        GameObject gameObject = GlobalCacheSys.GetOrignalObject(objectType);
        if (gameObject == null)
        {
            gameObject = Resources.Load(path) as GameObject;
            if (gameObject == null)
            {
                Debug.LogError("Cannot load resource " + path);
            }
            // The result is cached even when it is null, after the error is logged.
            GlobalCacheSys.AddCacheGameOrignalObject(objectType, gameObject);
        }
        return gameObject;
    }

    public static UnityEngine.Object LoadResource(string path)
    {
        return Resources.Load(path);
    }

    public static UnityEngine.Object[] LoadResourceAll(string path)
    {
        return Resources.LoadAll(path);
    }
}
