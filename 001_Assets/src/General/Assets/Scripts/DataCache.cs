/*
 * Stores each key as one file under persistentDataPath/cache: Get and Set go through a
 * DataCacheSerialize subclass's own bytes, and GetPB and SetPB go through protobuf. Reads return
 * the given default when the file is missing or its bytes are rejected.
 */
using System.IO;
using UnityEngine;

// 本地缓存: 每个 key 一个文件, 放在数据目录的 cache 下
public class DataCache
{
    static string PathOf(string key)
    {
        string dir = Path.Combine(Application.persistentDataPath, "cache");
        // Creating the folder on each call covers the first use; the call does nothing when the
        // folder already exists.
        Directory.CreateDirectory(dir);
        return Path.Combine(dir, key);
    }

    public static T Get<T>(string key) where T : DataCacheSerialize, new()
    {
        return Get<T>(key, null);  // 没有缓存: null (调用者都这样判断)
    }

    public static T Get<T>(string key, T def) where T : DataCacheSerialize, new()
    {
        string path = PathOf(key);
        if (!File.Exists(path)) return def;
        T data = new T();
        return data.SetBytes(File.ReadAllBytes(path)) ? data : def;
    }

    public static void Set(string key, DataCacheSerialize data)
    {
        File.WriteAllBytes(PathOf(key), data.GetBytes());
    }

    // protobuf 类 (PB.Cache) 直接存取
    public static T GetPB<T>(string key, T def) where T : class
    {
        string path = PathOf(key);
        return File.Exists(path) ? ProtobufHelper.Deserialize<T>(File.ReadAllBytes(path)) ?? def : def;
    }

    public static void SetPB<T>(string key, T data)
    {
        File.WriteAllBytes(PathOf(key), ProtobufHelper.Serialize(data));
    }
}
