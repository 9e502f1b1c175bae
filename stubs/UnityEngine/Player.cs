// Stand-in for Unity's player loop: frames, messages, coroutines, invokes, destroys, scenes and blank scene content, driven by a host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Internal
{
    public static class Player
    {
        // Settings the host gives.
        static string dataFolder = Path.Combine(AppContext.BaseDirectory, "data");
        public static string DataFolder { get { Directory.CreateDirectory(dataFolder); return dataFolder; } set { dataFolder = Path.GetFullPath(value); PlayerPrefs.Reload(); } }
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string WebProxy;
        public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
        public static int ScreenWidth = 854, ScreenHeight = 480;
        public static TextWriter Output = Console.Out;
        /// <summary>The scene table: name and the code that builds its content (index = build index).</summary>
        public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
        /// <summary>The prefab table: Resources path and the code that fills the prefab's root object.</summary>
        public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
        /// <summary>Names the scenes never held: the code gives them to objects it puts up itself (Find makes no blank for them).</summary>
        public static readonly HashSet<string> CodeMade = new HashSet<string>();
        public static bool QuitRequested { get; internal set; }
        public static string SceneName { get; private set; } = "";
        public static int SceneIndex { get; private set; } = -1;

        internal static bool buildingAsset;
        internal static float time, deltaTime, fixedTime, timeScale = 1f, fixedDeltaTime = 0.02f;
        internal static int frameCount;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour m, string name, float at, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static bool loading;
        static string pendingScene;
        static AsyncOperation pendingOp;

        public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.Root.isAsset).ToArray(); }
        public static IEnumerable<GameObject> Roots() { return SceneObjects().Where(g => g.transform.parent == null); }
        public static bool IsEngineType(Type t) { var n = t.Assembly.GetName().Name; return n == "UnityEngine" || n == "NGUI"; }

        // ---- the frame ----
        public static void RunFrame(float dt)
        {
            deltaTime = dt * timeScale; time += deltaTime; frameCount++;
            Input.BeginFrame();
            foreach (var b in behaviours.ToArray())
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            // Fixed steps catch up on all elapsed time with no upper bound here, while Unity caps
            // a frame's time with Time.maximumDeltaTime.
            while (fixedTime + fixedDeltaTime <= time)
            {
                fixedTime += fixedDeltaTime;
                foreach (var b in behaviours.ToArray()) if (b.started && Live(b)) Call(b, "FixedUpdate");
            }
            foreach (var b in behaviours.ToArray()) if (b.started && Live(b)) Call(b, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (var b in behaviours.ToArray()) if (b.started && Live(b)) Call(b, "LateUpdate");
            foreach (var d in destroys.Where(d => d.at <= time).ToArray()) { destroys.Remove(d); DestroyNow(d.obj); }
            if (pendingScene != null)
            {
                string n = pendingScene; var op = pendingOp; pendingScene = null; pendingOp = null;
                LoadScene(n);
                if (op != null) op.isDone = true;
            }
        }
        static bool Live(Behaviour b) { return !b.destroyed && b.isEnabled && b.go.activeInHierarchy; }

        /// <summary>Ends the program's run: OnApplicationQuit to every script, then every object is destroyed and the state cleared.</summary>
        public static void Quit()
        {
            foreach (var b in behaviours.ToArray()) if (!b.destroyed) Call(b, "OnApplicationQuit");
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); pendingAwake.Clear(); assets.Clear();
            pendingScene = null; pendingOp = null; SceneName = ""; SceneIndex = -1; QuitRequested = false;
            time = deltaTime = fixedTime = 0f; timeScale = 1f; frameCount = 0;
        }

        // ---- scenes ----
        public static bool LoadScene(string name)
        {
            int index = Scenes.FindIndex(s => s.Key == name);
            if (index < 0) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return false; }
            return LoadScene(index);
        }
        public static bool LoadScene(int index)
        {
            if (index < 0 || index >= Scenes.Count) { Debug.LogError("Level " + index + " couldn't be loaded."); return false; }
            foreach (var g in Roots().Where(g => !g.keepOnLoad).ToArray()) DestroyNow(g);
            SceneName = Scenes[index].Key; SceneIndex = index;
            loading = true;
            try { Scenes[index].Value(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { loading = false; }
            var list = pendingAwake.ToArray(); pendingAwake.Clear();
            foreach (var b in list) if (!b.destroyed && !b.awoken && b.go.activeInHierarchy) Awake(b);
            foreach (var b in behaviours.ToArray()) if (b is MonoBehaviour m && !m.destroyed) Send(m, "OnLevelWasLoaded", index);
            return true;
        }
        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            return pendingOp = new AsyncOperation();
        }

        // ---- objects ----
        internal static void Register(GameObject g) { objects.Add(g); }

        internal static Type BlankType(Type t)
        {
            if (t == typeof(Collider)) return typeof(BoxCollider);
            if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || !IsEngineType(t) || t == typeof(Transform) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            return t;
        }
        internal static bool AddsBlank(Type t) { return BlankType(t) != null; }
        internal static Component AddBlank(GameObject g, Type t) { var b = BlankType(t); return b == null ? null : AddComponent(g, b); }

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (type == typeof(Transform)) return g.transform;
            // Asking for the abstract Collider adds a BoxCollider in this stub, while Unity
            // refuses to add an abstract component type.
            if (type == typeof(Collider)) type = typeof(BoxCollider);
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: " + type + " is not a component that can be added"); return null; }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && !g.components.Any(c => t.IsInstanceOfType(c))) AddComponent(g, t);
            Component comp;
            try { comp = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            comp.go = g;
            g.components.Add(comp);
            if (!IsEngineType(type)) FillFields(comp);
            if (comp is Behaviour b)
            {
                if (loading) pendingAwake.Add(b);
                else if (g.activeInHierarchy) Awake(b);
            }
            return comp;
        }

        // Scene content nobody wrote: serialized fields get Unity's defaults, and the inspector links to objects a blank child.
        static void FillFields(Component c)
        {
            for (var t = c.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (f.IsDefined(typeof(HideInInspector))) continue;
                    else if (ft == typeof(GameObject)) f.SetValue(c, FindChild(c.transform, f.Name, true).gameObject);
                    else if (ft == typeof(Transform)) f.SetValue(c, FindChild(c.transform, f.Name, true));
                    else if (AddsBlank(ft)) f.SetValue(c, FindChild(c.transform, f.Name, true).gameObject.GetComponent(ft));
                }
        }

        static void Awake(Behaviour b)
        {
            b.awoken = true;
            behaviours.Add(b);
            Call(b, "Awake");
            if (!b.destroyed && b.isEnabled && b.go.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static List<(GameObject g, bool was)> ActiveSet(GameObject g) { return g.transform.Walk().Select(t => (t.gameObject, t.gameObject.activeInHierarchy)).ToList(); }
        internal static void ActiveChanged(List<(GameObject g, bool was)> before)
        {
            foreach (var (g, was) in before)
            {
                bool now = g.activeInHierarchy;
                if (was == now) continue;
                foreach (var b in g.components.OfType<Behaviour>().ToArray())
                {
                    if (b.destroyed) continue;
                    if (now && !b.awoken) { if (loading) { if (!pendingAwake.Contains(b)) pendingAwake.Add(b); } else Awake(b); }
                    else if (b.awoken && b.isEnabled) Call(b, now ? "OnEnable" : "OnDisable");
                    if (!now) StopCoroutines(b as MonoBehaviour, c => true);
                }
            }
        }

        internal static GameObject FindOrCreate(string path)
        {
            bool absolute = path.StartsWith("/");
            var parts = path.Trim('/').Split(new[] { '/' }, 2);
            var firsts = SceneObjects().Where(g => g.name == parts[0] && g.activeInHierarchy && (!absolute || g.transform.parent == null));
            foreach (var g in firsts)
            {
                if (parts.Length == 1) return g;
                var t = FindChild(g.transform, parts[1], false);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (CodeMade.Contains(path.Split('/').Last())) return null; // none up yet: the code puts it up itself
            // Where Unity's Find returns null for a path that matches nothing, this stub makes the
            // missing root and children as blank objects, unless the path's last name is in
            // CodeMade.
            var root = firsts.FirstOrDefault(g => g.transform.parent == null) ?? new GameObject(parts[0]);
            return parts.Length == 1 ? root : FindChild(root.transform, parts[1], true).gameObject;
        }

        internal static Transform FindChild(Transform t, string path, bool create)
        {
            foreach (var part in path.Split('/'))
            {
                if (part == "") continue;
                var c = t.children.FirstOrDefault(x => x.name == part);
                if (c == null)
                {
                    if (!create) return null;
                    c = new GameObject(part).transform;
                    c.SetParent(t, false);
                }
                t = c;
            }
            return t;
        }

        public static Type FindScript(string name)
        {
            if (types.TryGetValue(name, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name == "Game" ? 0 : 1)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
            return types[name] = t;
        }

        // ---- destroy, keep, clone ----
        internal static void Destroy(Object o, float t)
        {
            if (o is null) return;
            destroys.Add((o, time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                var all = g.transform.Walk().ToList();
                foreach (var t in all)
                    if (t.go.activeInHierarchy)
                        foreach (var b in t.go.components.OfType<Behaviour>().ToArray()) if (b.awoken && b.isEnabled && !b.destroyed) Call(b, "OnDisable");
                foreach (var t in all)
                    foreach (var b in t.go.components.OfType<Behaviour>().ToArray()) if (b.awoken && !b.destroyed) Call(b, "OnDestroy");
                if (all[0].parentT != null) all[0].parentT.children.Remove(all[0]); // all[0]: g's transform (g may be gone by now)
                foreach (var t in all)
                {
                    foreach (var c in t.go.components) { c.destroyed = true; if (c is Behaviour b) behaviours.Remove(b); }
                    t.go.destroyed = true;
                    objects.Remove(t.go);
                }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.awoken && b.isEnabled && c.go.activeInHierarchy) Call(b, "OnDisable");
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.go;
            if (g != null) g.Root.keepOnLoad = true;
        }

        internal static Object Instantiate(Object original)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var root = CloneTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            foreach (var t in root.transform.Walk())
                foreach (var b in t.gameObject.components.OfType<Behaviour>().ToArray())
                    if (loading) pendingAwake.Add(b);
                    else if (!b.awoken && !b.destroyed && b.go.activeInHierarchy) Awake(b);
            return map[original];
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var d = new GameObject(s.name) { tag = s.tag, layer = s.layer, hideFlags = s.hideFlags };
            d.selfActive = s.selfActive;
            map[s] = d; map[s.transform] = d.transform;
            d.transform.localPosition = s.transform.localPosition; d.transform.localRotation = s.transform.localRotation; d.transform.localScale = s.transform.localScale;
            if (parent != null) { d.transform.parentT = parent; parent.children.Add(d.transform); }
            foreach (var c in s.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = d; d.components.Add(n); map[c] = n; pairs.Add((c, n));
                if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
            }
            foreach (var ch in s.transform.children.ToArray()) CloneTree(ch.gameObject, d.transform, map, pairs);
            return d;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))) continue;
                    var v = f.GetValue(from);
                    if (engine || Serializable(v)) f.SetValue(to, Remap(v, map));
                }
            }
        }
        static bool Serializable(object v)
        {
            if (v == null || v is string || v is Object || v.GetType().IsValueType) return true;
            var t = v.GetType();
            if (t.IsArray) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable);
        }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(Remap(x, map));
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable) && !(v is Delegate))
            {
                var n = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        // ---- messages ----
        static MethodInfo[] Methods(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out var r)) return r;
                MethodInfo zero = null, one = null;
                for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethod) continue;
                        int n = m.GetParameters().Length;
                        if (n == 0 && zero == null) zero = m;
                        if (n == 1 && one == null) one = m;
                    }
                return methods[(type, name)] = zero == null && one == null ? null : new[] { zero, one };
            }
        }

        /// <summary>Calls a message with no argument; an IEnumerator result starts as a coroutine.</summary>
        internal static void Call(Behaviour b, string name)
        {
            var ms = Methods(b.GetType(), name);
            if (ms == null || ms[0] == null) return;
            var r = Run(b, ms[0], null);
            if (r is IEnumerator e && b is MonoBehaviour mb && !mb.destroyed) StartCoroutine(mb, e, null);
        }

        /// <summary>Calls a method by name with an optional argument; returns its result (raw) or starts a returned IEnumerator.</summary>
        internal static object Invoke(MonoBehaviour m, string name, object arg, bool raw)
        {
            var ms = Methods(m.GetType(), name);
            if (ms == null) return null;
            var mi = arg != null ? ms[1] ?? ms[0] : ms[0] ?? ms[1];
            var r = Run(m, mi, arg);
            if (!raw && r is IEnumerator e) StartCoroutine(m, e, name);
            return r;
        }

        static bool Send(MonoBehaviour m, string name, object arg)
        {
            if (Methods(m.GetType(), name) == null) return false;
            Invoke(m, name, arg, false);
            return true;
        }

        internal static void Send(GameObject[] gos, string name, object arg, SendMessageOptions options)
        {
            bool any = false;
            foreach (var g in gos)
            {
                if (!g.activeInHierarchy) continue;
                foreach (var m in g.components.OfType<MonoBehaviour>().ToArray())
                    if (!m.destroyed) any |= Send(m, name, arg);
            }
            if (!any && options == SendMessageOptions.RequireReceiver && gos.Length > 0)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static object Run(Component target, MethodInfo mi, object arg)
        {
            object[] args = null;
            var ps = mi.GetParameters();
            if (ps.Length == 1)
            {
                var pt = ps[0].ParameterType;
                if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                else if (!pt.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, pt);
                args = new[] { arg };
            }
            try { return mi.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = m, routine = routine, methodName = name };
            if (m.destroyed || !m.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                object cur;
                try
                {
                    if (!co.routine.MoveNext()) { co.done = true; return; }
                    cur = co.routine.Current;
                }
                catch (Exception e) { co.done = true; Debug.LogException(e); return; }
                co.waitFor = null; co.resumeAt = 0f; co.readyFrame = frameCount + 1;
                if (cur is WaitForSeconds w) co.resumeAt = time + w.seconds;
                else if (cur is IEnumerator e)
                {
                    var child = StartCoroutine(co.owner, e, null);
                    if (child.done) continue;
                    co.waitFor = child; co.readyFrame = 0;
                }
                else if (cur is YieldInstruction y) { co.waitFor = y; if (y is Coroutine) co.readyFrame = 0; }
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (frameCount < co.readyFrame || time < co.resumeAt || (co.waitFor as YieldInstruction)?.KeepWaiting == true) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour m, Func<Coroutine, bool> which)
        {
            if (m is null) return;
            foreach (var co in coroutines) if (co.owner == (object)m && which(co)) co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour m, string name, float delay, float rate) { invokes.Add((m, name, time + delay, rate)); }
        internal static void CancelInvoke(MonoBehaviour m, string name) { invokes.RemoveAll(i => i.m == (object)m && (name == null || i.name == name)); }
        internal static bool IsInvoking(MonoBehaviour m, string name) { return invokes.Any(i => i.m == (object)m && (name == null || i.name == name)); }

        static void RunInvokes()
        {
            foreach (var it in invokes.ToArray())
            {
                if (it.m.destroyed) { invokes.Remove(it); continue; }
                if (it.at > time || !it.m.go.activeInHierarchy) continue;
                int i = invokes.IndexOf(it);
                if (i < 0) continue;
                if (it.rate > 0f) invokes[i] = (it.m, it.name, Math.Max(it.at + it.rate, time), it.rate);
                else invokes.RemoveAt(i);
                Invoke(it.m, it.name, null, false);
            }
        }

        // ---- assets ----
        internal static Object LoadAsset(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (assets.TryGetValue(key, out var a) && !a.destroyed) return a;
            return assets[key] = MakeAsset(path, type);
        }

        static Object MakeAsset(string path, Type type)
        {
            string name = Path.GetFileName(path);
            bool wantsObject = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsObject && Prefabs.TryGetValue(path, out var fill))
            {
                var root = LoadPrefab(path, name, fill);
                return typeof(Component).IsAssignableFrom(type) ? root.GetComponent(type) : root;
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                var dir = Path.GetDirectoryName(Path.Combine(ResourcesFolder, path));
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").OrderBy(f => f).FirstOrDefault() : null;
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
                if (type == typeof(TextAsset)) return null;
            }
            // A missing prefab path gives a new blank root object here, while Unity's
            // Resources.Load returns null for a path with no asset.
            if (wantsObject)
            {
                var root = LoadPrefab(path, name, null);
                return typeof(Component).IsAssignableFrom(type) ? root.GetComponent(type) : root;
            }
            // Any other missing asset of a concrete Object type is made fresh and named after the
            // path, where Unity returns null.
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            return null;
        }

        static GameObject LoadPrefab(string path, string name, Action<GameObject> fill)
        {
            string key = path + "|" + typeof(GameObject).FullName;
            if (assets.TryGetValue(key, out var a) && !a.destroyed) return (GameObject)a;
            bool was = buildingAsset;
            buildingAsset = true;
            GameObject root;
            try
            {
                root = new GameObject(name);
                fill?.Invoke(root);
            }
            finally { buildingAsset = was; }
            assets[key] = root;
            return root;
        }

        /// <summary>Makes an object that is not in the scene (a prefab asset): its scripts get no messages until cloned.</summary>
        public static GameObject CreateAsset(string name)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try { return new GameObject(name); } finally { buildingAsset = was; }
        }

        // ---- input and log, fed by the host ----
        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static event Action<LogType, string> LogWritten;
        static readonly object logLock = new object();
        [ThreadStatic] static bool inLogCallback;
        internal static void Log(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string trace = type == LogType.Log || type == LogType.Warning ? "" : Environment.StackTrace;
            string line = (type == LogType.Log ? "" : type + ": ") + text;
            lock (logLock)
            {
                Output.WriteLine(line);
                Output.Flush();
            }
            LogWritten?.Invoke(type, text);
            if (inLogCallback) return;
            inLogCallback = true;
            try { Application.RaiseLog(text, trace, type); }
            catch (Exception) { }
            finally { inLogCallback = false; }
        }
    }
}
