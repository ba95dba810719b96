/*
 * Keeps one component per exact runtime type in a static registry, so any code can fetch it by
 * type. Looking up an unregistered type logs a warning and returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComponentFactory
{
    static Dictionary<System.Type, Component> components = new Dictionary<System.Type, Component>();

    public static T Get<T>() where T : Component
    {
        if (components.ContainsKey(typeof(T)))
            return components[typeof(T)] as T;
        Debug.LogWarning("Unregistered component " + typeof(T));
        return null;
    }

    public static GameObject GetGameObject<T>() where T : Component
    {
        if (components.ContainsKey(typeof(T)))
            return components[typeof(T)].gameObject;
        Debug.LogWarning("Unregistered component " + typeof(T));
        return null;
    }

    /// <summary>
    /// Keyed by the object's own runtime type, so registering replaces an earlier entry of that
    /// type, and a subclass is not found through Get of its base type.
    /// </summary>
    public static void Register(Component comp)
    {
        components[comp.GetType()] = comp;
    }

    public static void UnRegister(Type type)
    {
        if (components.ContainsKey(type))
            components.Remove(type);
    }
}
