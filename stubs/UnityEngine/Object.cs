// Stand-in for the Unity engine: the base of every engine object.
using System;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed, dying;

        public virtual string name { get => _name; set => _name = value; }

        static bool Dead(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (a is null || b is null) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Instantiate(original);
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return o;
        }

        public static Object Instantiate(Object original)
        {
            if (original is null) throw new ArgumentException("Instantiate was given no object to copy.");
            if (original is GameObject go) return Engine.Clone(go, null);
            if (original is Component c)
            {
                Component found = null;
                Engine.Clone(c.gameObject, (a, b) => { if (ReferenceEquals(a, c)) found = (Component)b; });
                return found;
            }
            // This makes a shallow copy, so reference fields such as a Material's property table
            // stay shared with the original, unlike Unity, whose copy is independent.
            var copy = (Object)original.MemberwiseClone();
            copy.destroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
