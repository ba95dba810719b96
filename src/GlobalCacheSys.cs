/*
 * Holds two static caches. The pool maps an object's instance ID to a GameObjectConfig that keeps
 * its resource name, in-use flag and cache type. A second dictionary keeps original objects by
 * name. Added objects start in use. Callers free them with SetGameObjectIsUsed, and GetGameObject
 * hands out the first free object with a matching name and marks it used. The clear methods only
 * forget entries, while the destroy methods destroy the object and then remove its entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 系统缓存类
/// </summary>
public static class GlobalCacheSys
{
    /// <summary>
    /// 游戏对象缓存池
    /// </summary>
    public static Dictionary<int, GameObjectConfig> gameObjectCache = new Dictionary<int, GameObjectConfig>();

    /// <summary>
    /// 缓存原始对象
    /// </summary>
    private static Dictionary<OrignalObjectName, GameObject> gameObjectOrignal = new Dictionary<OrignalObjectName, GameObject>();

    /// <summary>
    /// 添加游戏对象缓存
    /// </summary>
    public static void AddCacheGameObject(GameObject obj, ResourceName name, GlobalCacheType cacheType)
    {
        // Dictionary.Add throws on a duplicate key, so adding the same object twice fails. New
        // entries start as in use.
        gameObjectCache.Add(obj.GetInstanceID(), new GameObjectConfig(obj, name, true, cacheType));
    }

    /// <summary>
    /// 添加游戏缓存原始对象
    /// </summary>
    public static void AddCacheGameOrignalObject(OrignalObjectName name, GameObject obj)
    {
        // Throws if the name already has an original object.
        gameObjectOrignal.Add(name, obj);
    }

    ///<summary>
    /// 清空制定类别缓存
    /// </summary>

    public static void ClearAllCache(GlobalCacheType cacheType)
    {
        // TemporaryCache forgets the pool's entries of that type. Any other type clears nothing.
        switch (cacheType)
        {
            case GlobalCacheType.TemporaryCache:
                foreach (int id in new List<int>(gameObjectCache.Keys))
                {
                    if (gameObjectCache[id].cacheType == cacheType)
                    {
                        gameObjectCache.Remove(id);
                    }
                }
                break;
            default:
                break;
        }
    }

    public static void ClearAllGameObjectCache()
    {
        // Only drops the references. The objects themselves stay in the scene.
        gameObjectCache.Clear();
    }

    /// <summary>
    /// 销毁指定类型的原始对象
    /// </summary>
    public static void ClearObjectByOrignalCache(OrignalObjectName name)
    {
        // An unknown name is ignored.
        if (gameObjectOrignal.ContainsKey(name))
        {
            GameObject.Destroy(gameObjectOrignal[name].gameObject);
            gameObjectOrignal.Remove(name);
        }
    }

    /// <summary>
    /// 销毁游戏对象
    /// </summary>
    public static void DestroyGameObject(int gameObjectID)
    {
        if (gameObjectCache.ContainsKey(gameObjectID))
        {
            GameObject.Destroy(gameObjectCache[gameObjectID].obj);
            gameObjectCache.Remove(gameObjectID);
        }
    }

    /// <summary>
    /// 从游戏对象池获取游戏对象
    /// </summary>
    public static GameObject GetGameObject(ResourceName name)
    {
        GameObject t_obj = null;
        // Dictionary order is not defined, so which free match is returned is arbitrary. Changing
        // the entry's flag does not change the dictionary's keys, and the method returns at once,
        // so the loop is left without error. Returns null when no free match exists.
        foreach (KeyValuePair<int, GameObjectConfig> pair in gameObjectCache)
        {
            if (pair.Value.resName == name && pair.Value.isUsed == false)
            {
                t_obj = pair.Value.obj;
                SetGameObjectIsUsed(t_obj.GetInstanceID(), true);
                return t_obj;
            }
        }
        return t_obj;
    }

    /// <summary>
    /// Returns any entry with the name, free or not, and does not mark it used.
    /// </summary>
    public static GameObject GetGameObjectIgnoreIsUse(ResourceName name)
    {
        foreach (var pair in gameObjectCache)
        {
            if (pair.Value.resName == name)
            {
                return pair.Value.obj;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取指定类别的所有游戏对象
    /// </summary>
    public static List<GameObject> GetGameObjects(GlobalCacheType cacheType)
    {
        // Builds a new list on every call, which is empty when no entry has the type.
        List<GameObject> list_obj = new List<GameObject>();
        foreach (KeyValuePair<int, GameObjectConfig> pair in gameObjectCache)
        {
            if (pair.Value.cacheType == cacheType)
            {
                list_obj.Add(pair.Value.obj);
            }
        }
        return list_obj;
    }

    /// <summary>
    /// 获取对象缓存数量
    /// </summary>
    public static int GetObjectCacheCount()
    {
        return gameObjectCache.Count;
    }

    /// <summary>
    /// 获取原始对象缓存数量
    /// </summary>
    public static int GetOrignalCacheCount()
    {
        return gameObjectOrignal.Count;
    }

    /// <summary>
    /// 获取原始对象
    /// </summary>
    public static GameObject GetOrignalObject(OrignalObjectName name)
    {
        GameObject t_obj = null;
        if (gameObjectOrignal.ContainsKey(name))
        {
            t_obj = gameObjectOrignal[name];
        }
        return t_obj;
    }

    /// <summary>
    /// 设置游戏对象空闲状态
    /// </summary>
    public static void SetGameObjectIsUsed(int gameObjectID, bool isUsed)
    {
        // An ID that is not in the pool is ignored.
        if (gameObjectCache.ContainsKey(gameObjectID))
        {
            gameObjectCache[gameObjectID].isUsed = isUsed;
        }
    }
}
