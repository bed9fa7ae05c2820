// Stand-in for the Unity engine: game objects and their components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform _transform;
        internal bool activeFlag = true;
        // placeholder: stands in for a missing prefab or scene object; asset: a Resources prefab, not in the scene.
        internal bool placeholder, asset, keep;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool placeholder, bool asset)
        {
            this.name = name;
            this.placeholder = placeholder;
            this.asset = asset;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            if (!asset) Engine.Register(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public bool activeSelf => activeFlag;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || asset) return false;
                for (Transform t = _transform; t != null; t = t.parentT)
                    if (!t.go.activeFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            Engine.ActiveChanged(this, was);
        }

        internal static bool CanAdd(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component)
            && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);

        internal Component Get(Type t, bool autoAdd)
        {
            foreach (Component c in components)
                if (t.IsInstanceOfType(c) && !c.destroyed) return c;
            // On a placeholder that is not destroyed, a missing component is created and added,
            // unlike Unity, which returns null when the object lacks one.
            if (autoAdd && placeholder && !destroyed && CanAdd(t)) return AddComponent(t);
            return null;
        }

        public T GetComponent<T>() => (T)(object)Get(typeof(T), true);
        public Component GetComponent(Type type) => Get(type, true);

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            if (all.Length > 0) return all[0];
            return placeholder ? GetComponent<T>() : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeFlag) return;
            foreach (Component c in go.components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in go._transform.children.ToArray())
                Collect(child.go, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parentT)
                foreach (Component c in t.go.components)
                    if (c is T r && !c.destroyed) return r;
            // A placeholder stands in for a prefab whose parents carry the script asked for: it gets one itself.
            return placeholder && typeof(MonoBehaviour).IsAssignableFrom(typeof(T)) ? GetComponent<T>() : default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (placeholder) Engine.FillFields(c);
            if (c is MonoBehaviour mb) Engine.Wake(mb);
            return c;
        }

        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false);
        public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true);

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            GameObject root = null;
            foreach (GameObject g in Engine.Roots)
                if (g.name == parts[0] && g.activeInHierarchy) { root = g; break; }
            if (parts.Length == 1)
            {
                root = root ?? Engine.FindActive(parts[0]);
                // When no object of that name is found, a new placeholder object is returned,
                // unlike Unity, which returns null.
                return root ?? new GameObject(parts[0], true, false);
            }
            if (root == null) root = new GameObject(parts[0], true, false);
            Transform t = root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
            return t != null ? t.gameObject : null;
        }
    }
}
