// Stand-in for the Unity engine's player loop: the scene's objects, the life cycle calls, Invoke,
// coroutines, deferred Destroy, Instantiate, the simulated clock and the frame loop. Not Unity API:
// the start (src/Program.cs) and the tests use Engine to build the scene and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FrameTime = 0.02f;
        static List<GameObject> objects = new List<GameObject>();
        static List<Invocation> invokes = new List<Invocation>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed); }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(root.transform, list);
            return list;
        }
        static void Collect(Transform t, List<GameObject> list)
        {
            if (t.destroyed) return;
            list.Add(t.gameObject);
            foreach (Transform c in t.children.ToList()) Collect(c, list);
        }

        /// <summary>The path of an object from its root, names joined by '/'.</summary>
        public static string PathOf(GameObject g)
        {
            string p = g.name;
            for (Transform t = g.transform.parentInternal; t != null; t = t.parentInternal) p = t.name + "/" + p;
            return p;
        }

        /// <summary>An active object by name, by path from its root, or by the end of its path.</summary>
        public static GameObject Find(string name)
        {
            if (name.StartsWith("/")) name = name.Substring(1);
            List<GameObject> active = SceneObjects().Where(g => g.activeInHierarchy).ToList();
            if (!name.Contains("/")) return active.FirstOrDefault(g => g.name == name);
            return active.FirstOrDefault(g => PathOf(g) == name) ?? active.FirstOrDefault(g => PathOf(g).EndsWith("/" + name));
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Engine).Assembly).Assemblies)
            {
                Type t = a.GetType(name);
                if (t != null) return t;
            }
            return null;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a message method on a behaviour, as Unity does: private methods too, an
        /// exception is logged and the frame goes on. Answers whether the method exists.</summary>
        internal static bool Call(Behaviour b, string name, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator && b is MonoBehaviour) StartCoroutine((MonoBehaviour)b, (IEnumerator)r);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
            return true;
        }

        internal static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        internal static void Activate(GameObject root)
        {
            // Only what this switch turns on: a child an OnEnable switched on has had its own.
            foreach (GameObject g in Subtree(root).Where(g => g.activeInHierarchy).ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    if (g.activeInHierarchy) Wake(b);
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.go.activeInHierarchy && !b.onEnabled)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Call(b, "OnDisable");
        }

        internal static void AddInvoke(MonoBehaviour m, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = m, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour m, string method)
        {
            invokes.RemoveAll(i => i.target == (object)m && (method == null || i.method == method));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs a coroutine to its next yield, as Unity does when it starts one or when what it
        // waits for is over.
        static void Step(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed || c.owner.go == null || c.owner.go.destroyed) { c.done = true; return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            c.waiting = y;
            if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is IEnumerator) c.waiting = StartCoroutine(c.owner, (IEnumerator)y);
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waiting;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            // Any other yielded value resumes the coroutine on the next frame's pass, while Unity
            // would wait for what it stands for, such as an AsyncOperation until that operation is
            // done.
            return true;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject g = obj as GameObject;
            if (g != null)
            {
                List<GameObject> tree = Subtree(g);
                foreach (GameObject o in tree)
                    foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
                        Disable(b);
                foreach (GameObject o in tree)
                    foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
                        if (b.awoken) Call(b, "OnDestroy");
                if (g.transform.parentInternal != null) g.transform.parentInternal.children.Remove(g.transform);
                foreach (GameObject o in tree)
                {
                    o.destroyed = true;
                    foreach (Component c in o.components) c.destroyed = true;
                    CancelAll(o);
                }
                objects.RemoveAll(o => o.destroyed);
                return;
            }
            Component comp = obj as Component;
            if (comp != null && !(comp is Transform))
            {
                Behaviour b = comp as Behaviour;
                if (b != null && b.awoken)
                {
                    Disable(b);
                    Call(b, "OnDestroy");
                }
                comp.go.components.Remove(comp);
                comp.destroyed = true;
                if (comp is MonoBehaviour) { CancelInvoke((MonoBehaviour)comp, null); ((MonoBehaviour)comp).StopAllCoroutines(); }
                return;
            }
            obj.destroyed = true;
        }

        static void CancelAll(GameObject o)
        {
            foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>())
            {
                CancelInvoke(m, null);
                m.StopAllCoroutines();
            }
        }

        /// <summary>Instantiate: a deep copy of the object's tree. Fields that refer to objects inside
        /// the copied tree are pointed at their copies; the root's name gets "(Clone)".</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject srcGo = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
            if (srcGo == null) return original.MemberwiseCopy();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(srcGo, null, map);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map.ToList())
                if (p.Value is Component) Remap((Component)p.Value, map);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            root.active = srcGo.active;
            if (root.activeInHierarchy) Activate(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(false, src.name);
            g.active = parent != null && src.active;
            g.tag = src.tag;
            g.layer = src.layer;
            g.placeholder = src.placeholder;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            if (parent != null) { g.transform.parentInternal = parent; parent.children.Add(g.transform); }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                CopyFields(c, copy);
                copy.go = g;
                if (c is Behaviour) ((Behaviour)copy).enabledRaw = ((Behaviour)c).enabled;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToList()) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        // The engine's own components keep all their state; the game's keep what Unity serializes
        // (public fields and [SerializeField] ones), the rest starts from its initial value.
        static void CopyFields(Component from, Component to)
        {
            bool all = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (t.Assembly == typeof(Engine).Assembly) all = true;
                // Unlike Unity's Instantiate, a public field marked [NonSerialized] or of a type
                // Unity does not serialize, such as a Dictionary, is copied too, and the value is
                // the same reference: a list, dictionary or other class instance is shared by
                // original and copy, not deep-copied.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (all || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        f.SetValue(to, f.GetValue(from));
            }
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "go") continue;
                    object v = f.GetValue(c);
                    Object o = v as Object;
                    // Only direct fields and arrays of engine objects are pointed at their copies;
                    // a reference inside a list or a nested serializable class still points into
                    // the original tree, while Unity remaps those too.
                    if ((object)o != null && map.ContainsKey(o)) f.SetValue(c, map[o]);
                    else if (v is Array && typeof(Object).IsAssignableFrom(v.GetType().GetElementType()))
                    {
                        Array a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++)
                        {
                            Object e = a.GetValue(i) as Object;
                            if ((object)e != null && map.ContainsKey(e)) a.SetValue(map[e], i);
                        }
                        f.SetValue(c, a);
                    }
                }
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToList())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToList())
                    {
                        MonoBehaviour m = c as MonoBehaviour;
                        if (m != null && m.enabled && m.awoken) list.Add(m);
                    }
            return list;
        }

        static void ForEachLive(string message)
        {
            foreach (MonoBehaviour m in Live())
                if (!m.destroyed && m.enabled && m.go.activeInHierarchy) Call(m, message);
        }

        /// <summary>Runs one frame of the player loop on the simulated clock.</summary>
        public static void Frame()
        {
            Time.Advance();
            foreach (MonoBehaviour m in Live())
                if (!m.started && !m.destroyed && m.enabled && m.go.activeInHierarchy) { m.started = true; Call(m, "Start"); }
            // FixedUpdate and the physics step run exactly once per frame, or not at all while
            // timeScale is 0, while Unity runs FixedUpdate zero or more times a frame at its own
            // fixed interval.
            if (Time.timeScale > 0)
            {
                ForEachLive("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            ForEachLive("Update");
            foreach (Invocation i in invokes.Where(x => x.at <= Time.time).OrderBy(x => x.at).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat >= 0) i.at += Math.Max(i.repeat, FrameTime); else invokes.Remove(i);
                if (!i.target.destroyed) Call(i.target, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && Ready(c)) Step(c);
            coroutines.RemoveAll(c => c.done);
            ForEachLive("LateUpdate");
            // OnGUI runs once per frame here, while Unity calls it several times a frame, once for
            // each GUI event such as layout, repaint and input.
            GUI.BeginFrame();
            ForEachLive("OnGUI");
            Input.EndFrame();
            foreach (KeyValuePair<Object, float> d in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        // --- The start's part: scene objects and prefabs ---

        /// <summary>Makes (or finds) the scene object at a '/' path, parents made as needed, with
        /// the given components and tag. Scene objects are placeholders of the unwritten scene.
        /// Roots are made inactive, so nothing wakes until the start switches them on.</summary>
        public static GameObject SceneObject(string path, string tag, params Type[] components)
        {
            GameObject g = null;
            Transform parent = null;
            foreach (string part in path.Split('/'))
            {
                GameObject next = parent == null
                    ? objects.FirstOrDefault(o => !o.destroyed && o.transform.parentInternal == null && o.name == part)
                    : parent.children.Select(c => c.gameObject).FirstOrDefault(o => o.name == part);
                if (next == null)
                {
                    next = new GameObject(part);
                    next.placeholder = true;
                    next.active = parent != null;
                    if (parent != null) next.transform.SetParent(parent, false);
                }
                parent = next.transform;
                g = next;
            }
            if (tag != null) g.tag = tag;
            foreach (Type t in components) if (g.GetComponents(t).Length == 0) g.AddComponent(t);
            return g;
        }

        /// <summary>Registers what Resources.Load(path) answers: a prefab with its root tag and
        /// the game's components; the rest of it stays a placeholder.</summary>
        public static GameObject Prefab(string path, string tag, params Type[] components)
        {
            GameObject g = new GameObject(true, path.Substring(path.LastIndexOf('/') + 1));
            g.placeholder = true;
            if (tag != null) g.tag = tag;
            foreach (Type t in components) g.AddComponent(t);
            prefabs[path] = g;
            return g;
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject g;
            return prefabs.TryGetValue(path, out g) ? g : null;
        }
    }
}
