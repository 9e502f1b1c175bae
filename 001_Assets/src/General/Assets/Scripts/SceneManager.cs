/*
 * Wraps Application.LoadLevel with a stack of earlier scene names, so BackScenes can walk back
 * along the path taken.
 */
using System.Collections.Generic;
using UnityEngine;

// 游戏自己的场景切换: LoadScenes 记住来处, BackScenes 返回
public class SceneManager
{
    static Stack<string> back = new Stack<string>();

    public static void LoadAppScenes(string name)
    {
        // Clearing the history means a later BackScenes goes to "Start".
        back.Clear();
        Application.LoadLevel(name);
    }

    public static void LoadScenes(string name)
    {
        back.Push(Application.loadedLevelName);
        Application.LoadLevel(name);
    }

    public static void BackScenes()
    {
        // An empty history falls back to the "Start" scene.
        Application.LoadLevel(back.Count > 0 ? back.Pop() : "Start");
    }
}
