/*
 * Gives each subclass type one shared static instance, created by the static constructor, plus
 * virtual no-op Save and Load hooks.
 */
using System;
using UnityEngine;

/// <summary>
/// 单例基类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class TSingleton<T> where T : new()
{
    protected static T _singleton;

    protected TSingleton()
    {
    }

    static TSingleton()
    {
        _singleton = default(T) == null ? Activator.CreateInstance<T>() : default(T);
    }
    public static T Singleton
    {
        get
        {
            return _singleton;
        }
    }

    public T Reset()
    {
        // Replaces the shared instance with a new one and returns it; references taken earlier
        // keep the old object.
        _singleton = default(T);
        _singleton = default(T) == null ? Activator.CreateInstance<T>() : default(T);
        return _singleton;
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public virtual void Save() { }

    /// <summary>
    /// 读取数据
    /// </summary>
    public virtual void Load() { }
}
