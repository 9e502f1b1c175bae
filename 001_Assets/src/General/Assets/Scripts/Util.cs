/*
 * Small helpers: load a prefab asset without instantiating it, and store level numbers in
 * PlayerPrefs, which persist between runs.
 */
using UnityEngine;

public class Util
{
    // 预设 (未实例化)
    public static GameObject loadPrefab(string path)
    {
        // Returns null when the path yields no asset or the asset is not a GameObject.
        return Resources.Load(path, typeof(GameObject)) as GameObject;
    }

    // 记住上一个场景 (从房间/用户中心返回用)
    public static void saveLastLevel(int level)
    {
        PlayerPrefs.SetInt("LastLevel", level);
    }

    public static void saveLastLevelEnterRoom(int level)
    {
        PlayerPrefs.SetInt("LastLevelEnterRoom", level);
    }
}
