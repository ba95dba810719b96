using System;
using System.Collections.Generic;
using UnityEngine;

public class ComponentFactory
{
    static Dictionary<System.Type, Component> component = new Dictionary<System.Type, Component>();

    public static T Get<T>() where T : Component
    {
        if (component.ContainsKey(typeof(T)))
            return component[typeof(T)] as T;
        Debug.LogWarning("Unregistered component " + typeof(T));
        return null;
    }

    public static GameObject GetGameObject<T>() where T : Component
    {
        if (component.ContainsKey(typeof(T)))
            return component[typeof(T)].gameObject;
        Debug.LogWarning("Unregistered component " + typeof(T));
        return null;
    }

    public static void Register(Component comp)
    {
        component[comp.GetType()] = comp;
    }

    public static void UnRegister(Type type)
    {
        if (component.ContainsKey(type))
            component.Remove(type);
    }
}
