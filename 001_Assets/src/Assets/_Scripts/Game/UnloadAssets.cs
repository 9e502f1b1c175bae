/*
 * Frees loaded assets that are no longer used, then forces a full garbage collection.
 */
using UnityEngine;

//卸载其他场景的Assets
public class UnloadAssets
{
    public static void Append()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
