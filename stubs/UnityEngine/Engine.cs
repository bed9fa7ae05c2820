// Stand-in for the Unity engine: the frame loop, messages, coroutines, destruction, scenes and placeholders.
// Engine is the host's handle (run frames, reset, look at the live objects); the rest is internal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Real time of one frame, in seconds.
        public const float Step = 0.02f;

        internal static double time, fixedTime;
        internal static float timeScale = 1;
        internal static int frameCount, fixedCount;
        internal static bool inFrame, inFixed;
        internal static string pendingLevel;
        static int fillDepth;
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // ---- host API ----

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Frame()
        {
            if (inFrame) throw new InvalidOperationException("A frame is already running.");
            inFrame = true;
            try
            {
                frameCount++;
                // Each frame adds a fixed 0.02 s times timeScale, however long it really took,
                // unlike Unity, which measures the real time that passed; targetFrameRate plays no
                // part.
                time += 0.02 * timeScale;
                RunStarts();
                // The step is rounded to six places and compared with a 1e-9 margin, so float
                // rounding neither skips nor adds a step: with the defaults each frame runs
                // exactly one FixedUpdate (0.02 ≤ 0.02), and with timeScale 2 it runs two.
                double fixedStep = Math.Round(Time.fixedDeltaTime, 6);
                while (fixedTime + fixedStep <= time + 1e-9)
                {
                    fixedTime += fixedStep;
                    fixedCount++;
                    inFixed = true;
                    Each("FixedUpdate");
                    Resume(0);
                    inFixed = false;
                }
                RunStarts();
                Each("Update");
                Resume(1);
                Each("LateUpdate");
                Resume(2);
                ProcessDestroys();
            }
            finally { inFrame = false; inFixed = false; }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevelNow(level);
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        /// <summary>Destroys every object at once (no messages), resets time, the loaded scene, assets and the random seed.</summary>
        public static void Reset()
        {
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            all.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingLevel = null;
            time = fixedTime = 0;
            frameCount = fixedCount = 0;
            timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            inFrame = inFixed = false;
            Application.loadedLevelName = null;
            Resources.cache.Clear();
            Random.InitState(0);
            AndroidJavaObject.calls.Clear();
        }

        /// <summary>Live root objects in creation order.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get
            {
                var list = new List<GameObject>();
                foreach (GameObject g in all)
                    if (g.transform.parentT == null && !g.destroyed) list.Add(g);
                return list;
            }
        }

        /// <summary>The newest live object (active or not) of that exact name, the one on top; null when none.</summary>
        public static GameObject FindLive(string name) => all.FindLast(g => g.name == name && !g.destroyed);

        // ---- objects ----

        internal static void Register(GameObject go) => all.Add(go);

        internal static GameObject FindActive(string name)
        {
            foreach (GameObject r in Roots)
            {
                GameObject found = Search(r, name);
                if (found != null) return found;
            }
            return null;
        }

        // Depth-first among the active objects under g.
        static GameObject Search(GameObject g, string name)
        {
            if (!g.activeFlag) return null;
            if (g.name == name) return g;
            foreach (Transform c in g.transform.children)
            {
                GameObject found = Search(c.go, name);
                if (found != null) return found;
            }
            return null;
        }

        static void Walk(GameObject g, bool activeOnly, List<MonoBehaviour> list)
        {
            if (activeOnly && !g.activeFlag) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            foreach (Transform child in g.transform.children.ToArray()) Walk(child.go, activeOnly, list);
        }

        static List<MonoBehaviour> Behaviours(bool activeOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in Roots) Walk(g, activeOnly, list);
            return list;
        }

        // Awake (once) and OnEnable, when the object is active in the hierarchy.
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (!mb.destroyed && mb.enabled && !mb.onEnabled && mb.go.activeInHierarchy)
            {
                mb.onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            var list = new List<MonoBehaviour>();
            Walk(go, true, list);
            foreach (MonoBehaviour mb in list)
            {
                if (now) Wake(mb);
                else
                {
                    StopCoroutines(c => c.owner == mb);
                    if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
                }
            }
        }

        // ---- messages ----

        /// <summary>The method a message of that name calls on that type; null when none.</summary>
        public static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
                        && (found == null || m.GetParameters().Length == 0))
                        found = m;
            methods[(type, name)] = found;
            return found;
        }

        internal static bool Send(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
                args = new[] { hasArg ? arg : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
            try
            {
                if (m.Invoke(mb, args) is IEnumerator e) StartCoroutine(mb, e, null);
            }
            catch (Exception ex) { Debug.LogException(ex); }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            bool any = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= Send(mb, name, arg, hasArg);
            if (!any) Debug.LogError("No script on '" + go.name + "' has a method " + name + ".");
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Behaviours(true))
                if (!mb.destroyed && mb.started && mb.enabled && mb.go.activeInHierarchy) Send(mb, message);
        }

        static void RunStarts()
        {
            // Up to ten passes, so scripts that wake during another script's Start get their own
            // Start in the same call; any still left wait for the next call.
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Behaviours(true))
                    if (!mb.destroyed && mb.awoken && !mb.started && mb.enabled && mb.go.activeInHierarchy)
                    {
                        any = true;
                        mb.started = true;
                        Send(mb, "Start");
                    }
                if (!any) return;
            }
        }

        internal static void Quit()
        {
            // Only sends OnApplicationQuit to every woken script, inactive ones included; unlike
            // Unity's Application.Quit, nothing stops, and the host may keep running frames.
            foreach (MonoBehaviour mb in Behaviours(false))
                if (mb.awoken && !mb.destroyed) Send(mb, "OnApplicationQuit");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (routine == null) { co.done = true; return co; }
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("'" + owner.name + "' is not active, so it can't run a coroutine.");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is Coroutine c && c.done) continue;
                co.wait = y;
                co.frame = frameCount;
                co.fixedStep = fixedCount;
                if (y is WaitForSeconds w) co.resumeAt = time + w.seconds;
                return;
            }
        }

        // phase 0: after a FixedUpdate, 1: after Update, 2: end of frame.
        static void Resume(int phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                bool go;
                switch (co.wait)
                {
                    case WaitForFixedUpdate _: go = phase == 0 && co.fixedStep < fixedCount; break;
                    case WaitForEndOfFrame _: go = phase == 2; break;
                    case WaitForSeconds _: go = phase == 1 && co.frame < frameCount && time + 1e-9 >= co.resumeAt; break;
                    case Coroutine c: go = phase == 1 && c.done; break;
                    default: go = phase == 1 && co.frame < frameCount; break;
                }
                if (go) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines)
                if (match(co)) co.done = true;
        }

        // ---- destruction and scenes ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            // As in Unity, destruction waits for the end of the (next) frame, also for a host's call between frames.
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, time + t));
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = pendingDestroy.FindAll(p => p.Value <= time + 1e-9);
                if (due.Count == 0) return;
                pendingDestroy.RemoveAll(p => p.Value <= time + 1e-9);
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed || obj.dying) return;
            if (obj is GameObject g)
            {
                if (g.asset) return;
                var list = new List<MonoBehaviour>();
                Walk(g, false, list);
                var objects = new List<GameObject>();
                Collect(g, objects);
                foreach (GameObject o in objects)
                {
                    o.dying = true;
                    foreach (Component c in o.components) c.dying = true;
                }
                foreach (MonoBehaviour mb in list)
                    if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
                foreach (MonoBehaviour mb in list)
                    if (mb.awoken) Send(mb, "OnDestroy");
                StopCoroutines(c => list.Contains(c.owner));
                g.transform.parentT?.children.Remove(g.transform);
                foreach (GameObject o in objects)
                {
                    o.destroyed = true;
                    foreach (Component c in o.components) c.destroyed = true;
                    all.Remove(o);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("The transform of '" + c.name + "' goes only with its object."); return; }
                c.dying = true;
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) Send(mb, "OnDestroy");
                    StopCoroutines(co => co.owner == mb);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Collect(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform c in g.transform.children) Collect(c.go, list);
        }

        internal static void LoadLevel(string name)
        {
            if (inFrame) pendingLevel = name;
            else LoadLevelNow(name);
        }

        static void LoadLevelNow(string name)
        {
            // A name missing from Application.scenes is only logged and the current scene stays;
            // otherwise every root not marked keep is destroyed at once, with its messages, before
            // the builder runs.
            if (!Application.scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("No scene named '" + name + "' is in the scene table.");
                return;
            }
            foreach (GameObject r in Roots)
                if (!r.keep) DestroyNow(r);
            pendingDestroy.RemoveAll(p => p.Key.destroyed);
            Application.loadedLevelName = name;
            build();
        }

        // ---- placeholders and copies ----

        // Gives a component added to a placeholder what its missing prefab would have set in its public fields.
        internal static void FillFields(Component c)
        {
            // Unity has no such step: a null public field is filled from a child named like the
            // field (object, transform or component), or with an empty array or list; readonly,
            // NonSerialized, HideInInspector and already set fields stay as they are, and nested
            // fills stop past four levels.
            if (fillDepth > 3) return;
            fillDepth++;
            try
            {
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(HideInInspector)) || f.GetValue(c) != null) continue;
                    Type t = f.FieldType;
                    if (t == typeof(GameObject)) f.SetValue(c, c.transform.Find(f.Name).gameObject);
                    else if (t == typeof(Transform)) f.SetValue(c, c.transform.Find(f.Name));
                    else if (typeof(Component).IsAssignableFrom(t))
                    {
                        if (GameObject.CanAdd(t)) f.SetValue(c, c.transform.Find(f.Name).gameObject.GetComponent(t));
                    }
                    else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                }
            }
            finally { fillDepth--; }
        }

        // Copies an object tree as Instantiate does: components are new instances with the serialized
        // fields copied (references inside the tree point into the copy), then the copy wakes up.
        internal static GameObject Clone(GameObject src, Action<object, object> onMap)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
                onMap?.Invoke(p.Key, p.Value);
            }
            onMap?.Invoke(src.transform, root.transform);
            var list = new List<MonoBehaviour>();
            Walk(root, true, list);
            foreach (MonoBehaviour mb in list) Wake(mb);
            return root;
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(s.name, s.placeholder, false) { tag = s.tag, layer = s.layer, activeFlag = s.activeFlag };
            map[s] = g;
            map[s.transform] = g.transform;
            Transform st = s.transform, gt = g.transform;
            gt.localPosition = st.localPosition;
            gt.localRotation = st.localRotation;
            gt.localScale = st.localScale;
            if (parent != null) { gt.parentT = parent; parent.children.Add(gt); }
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                g.components.Add(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in st.children) CloneTree(child.go, gt, map, pairs);
            return g;
        }

        static bool CopiesPrivate(Type t) => t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "NGUI";

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields are copied only for engine and NGUI types, so a game script's
                    // private fields, even marked SerializeField, keep their initial values in the
                    // copy, whereas Unity copies serialized private fields.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !CopiesPrivate(t)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object m)) return m;
            // Objects outside the copied tree stay shared, as in Unity; delegates are shared too,
            // though Unity, which does not serialize them, would not carry them over.
            if (v is Object || v is Delegate) return v;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            Type t = v.GetType();
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // A Serializable class gets a shallow copy, so lists or arrays inside it stay shared
            // with the source; Unity copies the serialized fields of such a class in depth.
            if (t.IsDefined(typeof(SerializableAttribute), false)) return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            // Any other class, such as a dictionary, is shared by reference between source and
            // copy.
            return v;
        }
    }

    public static class Time
    {
        public static float time => (float)(Engine.inFixed ? Engine.fixedTime : Engine.time);
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : Engine.Step * Engine.timeScale;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Always the fixed frame length, 0.02 s, not the real time that passed as in Unity.
        /// </summary>
        public static float unscaledDeltaTime => Engine.Step;
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value < 0 ? 0 : value; }
    }
}
