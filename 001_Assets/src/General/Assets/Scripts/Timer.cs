/*
 * Runs a callback after a delay on a coroutine owned by one object kept across scene loads, so
 * pending callbacks survive scene changes.
 */
using System.Collections;
using UnityEngine;

// 延时回调: 跨场景保留的计时对象上跑协程
public class Timer : MonoBehaviour
{
    static Timer instance;

    public static void Wait(float seconds, TimerHandle handle)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("Timer");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<Timer>();
        }
        instance.StartCoroutine(Run(seconds, handle));
    }

    static IEnumerator Run(float seconds, TimerHandle handle)
    {
        // WaitForSeconds counts scaled time, so Time.timeScale stretches or pauses the delay; a
        // started wait cannot be cancelled.
        yield return new WaitForSeconds(seconds);
        handle();
    }
}
