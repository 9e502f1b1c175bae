// Stand-in for NGUI's helpers (NGUITools, NGUIText, NGUIMath, ByteReader, Localization).
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
    static readonly Regex mSymbols = new Regex(@"\[([0-9a-fA-F]{6}|-|[bius]|/[bius])\]");
    static float mVolume = -1f;

    public static float soundVolume
    {
        get { if (mVolume < 0f) mVolume = PlayerPrefs.GetFloat("Sound", 1f); return mVolume; }
        set { if (mVolume != value) { mVolume = value; PlayerPrefs.SetFloat("Sound", value); } }
    }

    // The component already on the object, without the engine's rule that adds a blank one.
    internal static T Find<T>(GameObject go) where T : class
    {
        T[] all = go.GetComponents<T>();
        return all.Length > 0 ? all[0] : null;
    }

    // Plays the clip once on the listener's object (the object of the main camera); nothing when the sound is off.
    public static AudioSource PlaySound(AudioClip clip)
    {
        if (clip == null || soundVolume < 0.01f) return null;
        Camera cam = UICamera.mainCamera;
        if (cam == null) return null;
        AudioSource source = Find<AudioSource>(cam.gameObject) ?? cam.gameObject.AddComponent<AudioSource>();
        source.PlayOneShot(clip, soundVolume);
        return source;
    }

    // Gives the object a collider the size of its widgets.
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        BoxCollider box = Find<BoxCollider>(go) ?? go.AddComponent<BoxCollider>();
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
        return box;
    }

    public static void MakePixelPerfect(Transform t)
    {
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>(true)) w.MakePixelPerfect();
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static string StripSymbols(string text)
    {
        return text == null ? null : mSymbols.Replace(text, "");
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T comp = Find<T>(t.gameObject);
            if (comp != null) return comp;
        }
        return null;
    }

    // The camera that draws the layer: the UI camera (all layers are drawn by it here).
    public static Camera FindCameraForLayer(int layer)
    {
        return UICamera.mainCamera;
    }
}

public static class NGUIText
{
    // Size of the text in font-size units: a full-width (CJK) character is 1 wide, others 0.5; one line is 1 high. Colour and style codes take no room.
    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        string[] lines = NGUITools.StripSymbols(text).Split('\n');
        float width = 0f;
        foreach (string line in lines)
        {
            float w = 0f;
            foreach (char c in line) w += c < 0x2E80 ? 0.5f : 1f;
            width = Mathf.Max(width, w);
        }
        return new Vector2(width, lines.Length);
    }
}

public static class NGUIMath
{
    // Bounds of all widgets under t, in t's local space.
    public static Bounds CalculateRelativeWidgetBounds(Transform t)
    {
        UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>(false);
        if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
        foreach (UIWidget w in widgets)
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 v = t.InverseTransformPoint(corner);
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}

// Reads "key = value" lines (comments start with //).
public class ByteReader
{
    readonly string mText;

    public ByteReader(byte[] bytes) { mText = bytes != null ? Encoding.UTF8.GetString(bytes) : ""; }
    public ByteReader(TextAsset asset) { mText = asset != null ? asset.text : ""; }

    public Dictionary<string, string> ReadDictionary()
    {
        var dict = new Dictionary<string, string>();
        using (var reader = new StringReader(mText.TrimStart('\uFEFF')))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("//")) continue;
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
            }
        }
        return dict;
    }
}

// The language list is the header row of Resources/Localization ("KEY,English,...").
public static class Localization
{
    static string[] mLanguages;

    public static string[] knownLanguages
    {
        get
        {
            if (mLanguages == null)
            {
                TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
                if (asset == null) return null;
                string header = asset.text.Split('\n')[0].Trim();
                var names = new List<string>(header.Split(','));
                names.RemoveAt(0);
                mLanguages = names.ToArray();
            }
            return mLanguages;
        }
    }

    public static string language
    {
        get { return PlayerPrefs.GetString("Language", "English"); }
        set { PlayerPrefs.SetString("Language", value); }
    }
}
