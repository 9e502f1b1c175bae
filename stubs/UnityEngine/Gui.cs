// Stand-in for Unity's immediate-mode GUI: OnGUI is never called (nothing is drawn), so controls report no input.
namespace UnityEngine
{
    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
        public static string TextField(Rect position, string text) { return text; }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
    }
}
