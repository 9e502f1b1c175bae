// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenHeight) and UISpriteAnimation: driven by the engine's Update and Time.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;
    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted;
    float mStartTime, mFactor, mAmountPerDelta = 1000f;

    float amountPerDelta
    {
        get
        {
            float a = duration > 0f ? 1f / duration : 1000f;
            if (Mathf.Abs(mAmountPerDelta - a) > 0.00001f) mAmountPerDelta = mAmountPerDelta < 0f ? -a : a;
            return mAmountPerDelta;
        }
    }

    void Update()
    {
        // Always uses scaled game time here, whereas NGUI's tweener by default (ignoreTimeScale)
        // runs on real time. So in this stub a tween stops while Time.timeScale is 0 and follows
        // its speed otherwise.
        float time = Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;
        mFactor += amountPerDelta * Time.deltaTime;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener prev = current;
            current = this;
            EventDelegate.Execute(onFinished);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            current = prev;
        }
        else Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        const float pi2 = Mathf.PI * 2f;
        if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
        else if (method == Method.EaseInOut) val = val - Mathf.Sin(val * pi2) / pi2;
        else if (method == Method.BounceIn) val = Bounce(val);
        else if (method == Method.BounceOut) val = 1f - Bounce(1f - val);
        OnUpdate(val, isFinished);
    }

    static float Bounce(float val)
    {
        if (val < 0.363636f) return 7.5685f * val * val;
        if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
        if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
        val -= 0.9545454f;
        return 7.5625f * val * val + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward()
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = NGUITools.Find<T>(go) ?? go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.enabled = true;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool isFinished) { transform.localPosition = from * (1f - f) + to * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        Vector3 now = go.transform.localPosition;
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = now;
        comp.to = pos;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f, bool isFinished) { transform.localScale = from * (1f - f) + to * f; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        Vector3 now = go.transform.localScale;
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = now;
        comp.to = scale;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

// Fades the widget or panel on the object (NGUI's UIRect.alpha).
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    UIRect Rect { get { return NGUITools.Find<UIRect>(gameObject); } }

    protected override void OnUpdate(float f, bool isFinished)
    {
        UIRect r = Rect;
        if (r != null) r.alpha = Mathf.Lerp(from, to, f);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        UIRect r = NGUITools.Find<UIRect>(go);
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = r != null ? r.alpha : 1f;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenHeight : UITweener
{
    public int from = 100, to = 100;

    protected override void OnUpdate(float f, bool isFinished)
    {
        UIWidget w = NGUITools.Find<UIWidget>(gameObject);
        if (w != null) w.height = Mathf.RoundToInt(from * (1f - f) + to * f);
    }
}

// Plays the atlas sprites whose names start with namePrefix on the object's UISprite.
// With a blank atlas (no sprite data) there are no frames and it is not playing.
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    readonly List<string> mSpriteNames = new List<string>();
    bool mActive = true;
    int mIndex;
    float mDelta;

    // the frames are read from the atlas at Start, or when asked before it (an animation without frames has ended)
    public bool isPlaying { get { if (mSpriteNames.Count == 0) RebuildSpriteList(); return enabled && mActive && mSpriteNames.Count > 1; } }

    void Start() { RebuildSpriteList(); }

    void Update()
    {
        if (!mActive || mSpriteNames.Count < 2 || framesPerSecond <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        while (rate < mDelta && mActive)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                mIndex = 0;
                mActive = loop;
            }
            if (mActive) NGUITools.Find<UISprite>(gameObject).spriteName = mSpriteNames[mIndex];
        }
    }

    void RebuildSpriteList()
    {
        mSpriteNames.Clear();
        UISprite sprite = NGUITools.Find<UISprite>(gameObject);
        if (sprite == null || sprite.atlas == null) return;
        foreach (UISpriteData d in sprite.atlas.spriteList)
            if (string.IsNullOrEmpty(namePrefix) || d.name.StartsWith(namePrefix)) mSpriteNames.Add(d.name);
        mSpriteNames.Sort();
    }
}
