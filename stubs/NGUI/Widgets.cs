// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIPanel, UIRoot, UIAnchor): they keep their state, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    float mAlpha = 1f;
    public Transform cachedTransform { get { return transform; } }
    public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

    // The local rectangle (centre x, y, width, height) that worldCorners maps to world space.
    internal abstract Vector4 LocalRegion { get; }

    // Corners in world space: bottom-left, top-left, top-right, bottom-right.
    public Vector3[] worldCorners
    {
        get
        {
            Vector4 r = LocalRegion;
            float x0 = r.x - 0.5f * r.z, y0 = r.y - 0.5f * r.w, x1 = x0 + r.z, y1 = y0 + r.w;
            Transform t = transform;
            return new[] { t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
        }
    }

    public void Update() { }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    int mWidth = 100, mHeight = 100;

    public override float alpha { get { return color.a; } set { color.a = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
    public Vector2 relativeSize { get { return Vector2.one; } }
    /// <summary>
    /// Fixed at the centre here, unlike NGUI, where this offset follows the widget's pivot setting.
    /// </summary>
    public Vector2 pivotOffset { get { return new Vector2(0.5f, 0.5f); } }

    internal override Vector4 LocalRegion { get { return new Vector4(0f, 0f, mWidth, mHeight); } }

    public void SetDimensions(int w, int h) { width = w; height = h; }

    // Snaps the widget to whole pixels (there is no texture to take a size from).
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }

    string mText = "";
    public Effect effectStyle;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.one;
    public int fontSize = 16;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int lineWidth { get { return width; } set { width = value; } }
    public Vector2 printedSize { get { return NGUIText.CalculatePrintedSize(mText) * fontSize; } }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
}

public class UISpriteData
{
    public string name = "Sprite";
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public class UIPanel : UIRect
{
    public static List<UIPanel> list = new List<UIPanel>();
    public int depth;
    public UIDrawCall.Clipping clipping;
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
    public Vector2 clipOffset;

    public Vector4 clipRange { get { return baseClipRegion; } set { baseClipRegion = value; } }
    public float height { get { return LocalRegion.w; } }

    internal override Vector4 LocalRegion
    {
        get
        {
            if (clipping == UIDrawCall.Clipping.None) return new Vector4(0f, 0f, Screen.width, Screen.height);
            return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w);
        }
    }

    public static int nextUnusedDepth
    {
        get
        {
            int highest = int.MinValue;
            foreach (UIPanel p in list) highest = Mathf.Max(highest, p.depth);
            return highest == int.MinValue ? 0 : highest + 1;
        }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

    public static List<UIRoot> list = new List<UIRoot>();
    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }
}

// Keeps its object at a side of the screen (positions in UI pixels, centre = 0,0).
public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Camera uiCamera;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 relativeOffset = Vector2.zero;

    void Update()
    {
        // Measures from the raw screen size and ignores uiCamera. NGUI's anchor takes the visible
        // area from its camera or container instead.
        float w = Screen.width, h = Screen.height;
        float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? -0.5f * w
            : side == Side.TopRight || side == Side.Right || side == Side.BottomRight ? 0.5f * w : 0f;
        float y = side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 0.5f * h
            : side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? -0.5f * h : 0f;
        transform.localPosition = new Vector3(x + relativeOffset.x * w, y + relativeOffset.y * h, transform.localPosition.z);
        if (runOnlyOnce) enabled = false;
    }
}
