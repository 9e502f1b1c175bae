// Stand-in for Unity's assets: Resources (text from the Resources folder, prefabs from the host's table, blank placeholders for art), TextAsset, Texture, Material, Shader, Font.
using System;
using System.Text;
using UnityEngine.Internal;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Player.LoadAsset(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance) { return Player.LoadAsset(path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return Player.LoadAsset(path, typeof(T)) as T; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public byte[] bytes { get { return data; } }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D() { }
        /// <summary>
        /// Any non-empty array counts as loaded and the size stays unchanged; Unity decodes PNG or
        /// JPG data, resizes the texture and returns false on data it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public void Apply() { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader, unlike Unity, which returns null for a name it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
        internal Material() { }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Font : Object
    {
        public Material material { get; set; }
    }
}
