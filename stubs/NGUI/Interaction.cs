// Stand-in for NGUI's input side (UICamera, UIEventListener, UIButton, UIImageButton, UIButtonMessage, UIToggle, UIInput, UIPopupList, EventDelegate, UITable, scroll views): state and events, no drawing.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;
    readonly MonoBehaviour mTarget;
    readonly string mMethodName;

    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public void Execute()
    {
        if (mCallback != null) mCallback();
        else if (mTarget != null)
            mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null).Invoke(mTarget, null);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list) if (d.mCallback == callback) return d;
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list != null) foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch { public Vector2 pos; }

    public static List<UICamera> list = new List<UICamera>();
    public static UICamera current;
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch = new MouseOrTouch();
    public static int touchCount;
    public bool allowMultiTouch = true;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }
    public static Camera mainCamera { get { return list.Count > 0 ? list[0].cachedCamera : Camera.main; } }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // What one touch on the object does: NGUI sends it OnPress(true), OnPress(false) and OnClick.
    // Only an active object whose collider is enabled is hit (a disabled button has its collider off).
    public static bool Click(GameObject go)
    {
        // NGUI finds the object under a touch by a raycast through its cameras, while this is
        // handed the object itself, so a widget lying over it does not stop the click.
        if (go == null || !go.activeInHierarchy || !go.collider.enabled) return false;
        current = list.Count > 0 ? list[0] : null;
        currentCamera = mainCamera;
        currentTouch = new MouseOrTouch();
        if (currentCamera != null) { Vector3 sp = currentCamera.WorldToScreenPoint(go.transform.position); currentTouch.pos = new Vector2(sp.x, sp.y); }
        touchCount = 1;
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        touchCount = 0;
        current = null;
        return true;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        return NGUITools.Find<UIEventListener>(go) ?? go.AddComponent<UIEventListener>();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    string mNormal, mHover, mPressed, mDisabled;
    bool mPressedNow;

    public string normalSprite { get { if (mNormal == null) { UISprite s = Sprite; mNormal = s != null ? s.spriteName : null; } return mNormal; } set { mNormal = value; Refresh(); } }
    public string hoverSprite { get { return mHover; } set { mHover = value; } }
    public string pressedSprite { get { return mPressed; } set { mPressed = value; Refresh(); } }
    public string disabledSprite { get { return mDisabled; } set { mDisabled = value; Refresh(); } }

    public bool isEnabled
    {
        get { return enabled && collider.enabled; }
        set { collider.enabled = value; Refresh(); }
    }

    UISprite Sprite { get { return NGUITools.Find<UISprite>(gameObject); } }

    /// <summary>
    /// Only the sprite name changes with state here, whereas NGUI's UIButton also tweens the
    /// widget's color between its normal, hover, pressed and disabled colors.
    /// </summary>
    void Refresh()
    {
        UISprite s = Sprite;
        if (s == null) return;
        string name = !isEnabled ? mDisabled : mPressedNow ? mPressed : null;
        s.spriteName = string.IsNullOrEmpty(name) ? normalSprite : name;
    }

    void OnPress(bool pressed)
    {
        if (!isEnabled) return;
        mPressedNow = pressed;
        Refresh();
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite, hoverSprite, pressedSprite;

    void OnEnable() { SetSprite(normalSprite); }
    void OnPress(bool pressed) { if (enabled) SetSprite(pressed ? pressedSprite : normalSprite); }

    void SetSprite(string sprite)
    {
        if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren;

    void OnPress(bool isPressed)
    {
        if (enabled && (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease)) Send();
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject to = target != null ? target : gameObject;
        if (includeChildren) to.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        else to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIToggle : MonoBehaviour
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value) return;
            if (value && group != 0)
                foreach (UIToggle t in list.ToArray()) if (t != this && t.group == group) t.value = false;
            mIsActive = value;
            UIToggle prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }

    public bool isChecked { get { return value; } set { this.value = value; } }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    // A radio button (group != 0) stays on when clicked again.
    void OnClick()
    {
        if (enabled && !(group != 0 && mIsActive)) value = !value;
    }
}

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }

    public static UIInput selection;
    public static UIInput current;
    public UILabel label;
    public InputType inputType = InputType.Standard;
    public string savedAs;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value) return;
            mValue = value;
            // The label shows the text as it is even for InputType.Password, where NGUI shows
            // asterisks.
            if (label != null) label.text = value;
            UIInput prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }

    public string text { get { return value; } set { this.value = value; } }

    void Awake()
    {
        if (label == null) label = GetComponentInChildren<UILabel>();
    }

    void Start()
    {
        if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) value = PlayerPrefs.GetString(savedAs);
    }

    protected void SaveToPlayerPrefs(string val)
    {
        if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, val);
    }

    void OnSelect(bool isSelected)
    {
        if (isSelected) selection = this;
        else if (selection == this) selection = null;
    }

    // The Enter key in the field.
    public void Submit()
    {
        UIInput prev = current;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = prev;
        SaveToPlayerPrefs(mValue);
    }
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mSelected;

    public string value
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            mSelected = value;
            UIPopupList prev = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = prev;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();
    /// <summary>
    /// Nothing scrolls in this stub, so onMomentumMove is never called, unlike NGUI, where the
    /// scroll view calls it while moving under momentum.
    /// </summary>
    public OnDragNotification onMomentumMove;
}

public class UIScrollBar : MonoBehaviour
{
    public float value;
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

// Lays its active children out in a column, top down, each as tall as its widgets.
public class UITable : MonoBehaviour
{
    public Vector2 padding = Vector2.zero;
    public bool repositionNow;

    void LateUpdate()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// <summary>
    /// There is only one column, in child order and without sorting, whereas NGUI's UITable can
    /// also lay children out in several columns and sort them.
    /// </summary>
    public void Reposition()
    {
        float y = 0f;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child);
            child.localPosition = new Vector3(padding.x, y - padding.y - b.max.y, child.localPosition.z);
            y -= b.size.y + 2f * padding.y;
        }
    }
}
