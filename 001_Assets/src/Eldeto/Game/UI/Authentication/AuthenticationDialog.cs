/*
 * Opens the real-name authentication dialog from a Resources prefab, with at most one open at a
 * time.
 */
using UnityEngine;

public static class AuthenticationDialog
{

    public static void Show()
    {
        // The view sets this in Awake and clears it in OnDestroy, so a second Show while the
        // dialog exists does nothing.
        if (AuthenticationView.Singleton != null)
        {
            Debug.Log("!!! AuthenticationDialog die Condition1:already have one!");
            return;
        }
        initPrefab();

    }

    public static void initPrefab()
    {
        GameObject bg = Resources.Load<GameObject>("Prefabs/Authentication");
        if (bg == null)
        {
            return;
        }
        var bgGo = GameObject.Instantiate(bg) as GameObject;
        bgGo.transform.parent = UICamera.current.transform;
        // Reparenting keeps world values, so the prefab's local position and scale are copied
        // back.
        bgGo.transform.localPosition = bg.transform.localPosition;
        bgGo.transform.localScale = bg.transform.localScale;

    }
}
