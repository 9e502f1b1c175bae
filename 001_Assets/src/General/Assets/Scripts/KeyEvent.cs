/*
 * Keeps one static list of key handlers, each tied to an owner GameObject, and polls it every
 * frame from a single object that is created on first registration and kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

// 按键事件 (返回键): 后注册的先处理, 返回 true 表示已处理; 所属对象销毁后自动失效
public class KeyEvent : MonoBehaviour
{
    public delegate bool KeyHandle();

    public class ObjectKeyEvent
    {
        public GameObject owner;
        public KeyCode key;
        public KeyHandle handle;

        public ObjectKeyEvent(GameObject owner, KeyCode key, KeyHandle handle)
        {
            this.owner = owner;
            this.key = key;
            this.handle = handle;
        }
    }

    static List<ObjectKeyEvent> events = new List<ObjectKeyEvent>();
    static KeyEvent instance;

    public static void Regist(ObjectKeyEvent e)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("KeyEvent");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<KeyEvent>();
        }
        events.Add(e);
    }

    void Update()
    {
        // Destroyed owners compare equal to null in Unity, so their handlers drop out before the
        // scan.
        events.RemoveAll(e => e.owner == null);
        // Scanning from the end gives the newest handler the first chance; handlers of inactive
        // owners are skipped but stay registered.
        for (int i = events.Count - 1; i >= 0; i--)
        {
            ObjectKeyEvent e = events[i];
            // A handler runs only for a key released this frame, and a true result hides that
            // release from older handlers.
            if (e.owner.activeInHierarchy && Input.GetKeyUp(e.key) && e.handle())
            {
                break;
            }
        }
    }
}
