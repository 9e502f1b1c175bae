// Stand-in for the Unity engine (UnityEngine.dll): see the README.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }
}
