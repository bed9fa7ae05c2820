// Stand-in for the Unity engine: the Android bridge, here only the phone's billing service, which records calls and never pays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every Call, as the method name then its arguments, joined by spaces (e.g. "Pay TOOL7").</summary>
        public static readonly List<string> calls = new List<string>();

        internal readonly string className;
        internal AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            var parts = new List<string> { methodName };
            if (args != null) foreach (object a in args) parts.Add(Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture));
            string call = string.Join(" ", parts);
            calls.Add(call);
            Debug.Log("billing stand-in: " + call + (methodName.StartsWith("Pay") ? " (nothing paid)" : ""));
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
