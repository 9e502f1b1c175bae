/*
 * Spawns a sprite animation object that destroys itself after one second.
 */
using UnityEngine;

// 领奖后的金币动画 (1 秒)
public class MoneyAni
{
    public static void showAni()
    {
        GameObject go = new GameObject("MoneyAni");
        go.AddComponent<UISpriteAnimation>();
        Object.Destroy(go, 1f);
    }
}
