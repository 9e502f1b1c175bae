/*
 * Queues actions and runs them in the first frame in which the loaded level name differs from the
 * scene current at the latest registration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 下一个场景载入后执行的动作
public class NextSceneActions : MonoBehaviour
{
    static List<Action> actions = new List<Action>();
    static string fromScene;
    static NextSceneActions instance;

    public static void RegisterAction(Action action)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("NextSceneActions");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<NextSceneActions>();
        }
        // Each registration overwrites the remembered scene, so all queued actions wait for a
        // change away from the newest one.
        fromScene = Application.loadedLevelName;
        actions.Add(action);
    }

    void Update()
    {
        if (actions.Count > 0 && Application.loadedLevelName != fromScene)
        {
            // The queue is copied and cleared before it runs, so an action that registers another
            // one defers it to the next scene change.
            List<Action> run = new List<Action>(actions);
            actions.Clear();
            run.ForEach(a => a());
        }
    }
}
