// Stand-in for the Unity engine: application, scenes, assets (blank placeholders), log and device info.
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Scene builders by scene name, filled by the host: a builder creates the scene's root objects.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
        public static void Quit() => Engine.Quit();

        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA");
                // Taken from the GAME_DATA environment variable, else ./savedata under the working
                // directory, and created on each read; Unity gives its own per-platform folder
                // instead.
                p = Path.GetFullPath(string.IsNullOrEmpty(p) ? "savedata" : p);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// Never null, unlike Unity for a missing asset: each path and type gets one blank
        /// placeholder, made on first use and reused while it lives.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object)) type = typeof(GameObject);
            if (cache.TryGetValue((path, type), out Object o) && o) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject)) o = Layout(new GameObject(name, true, true), path);
            else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(name, true, true).GetComponent(type);
            else
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
            }
            cache[(path, type)] = o;
            return o;
        }

        /// <summary>
        /// Frees nothing here, unlike Unity.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        // A prefab's layout, where one ships as Resources/<path>.txt: a line a child ("a/b Type ..."),
        // just the children and components the game's code looks up by position or type; a type named
        // n times on a line gives the object n of it; "field=value" after a type sets that field of it.
        static GameObject Layout(GameObject go, string path)
        {
            string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!System.IO.File.Exists(file)) return go;
            foreach (string line in System.IO.File.ReadAllLines(file))
            {
                string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                GameObject child = go.transform.Find(parts[0]).gameObject;
                Type t = null;
                for (int i = 1; i < parts.Length; i++)
                {
                    string[] kv = parts[i].Split('=', 2);
                    if (kv.Length == 2)
                    {
                        Component c = child.components.Last(x => t.IsInstanceOfType(x));
                        t.GetField(kv[0]).SetValue(c, kv[1]);
                        continue;
                    }
                    t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(parts[i]) ?? a.GetType("UnityEngine." + parts[i])).FirstOrDefault(x => x != null);
                    if (child.components.Count(c => t.IsInstanceOfType(c)) < parts.Take(i + 1).Count(p => p == parts[i])) child.AddComponent(t);
                }
            }
            return go;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
        public static void LogException(Exception e) =>
            Console.Out.WriteLine("Exception: " + (e is System.Reflection.TargetInvocationException t && t.InnerException != null ? t.InnerException : e));
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Not the device's own id as in Unity: a hash of the machine name, so it stays the same
        /// across runs on one machine.
        /// </summary>
        public static string deviceUniqueIdentifier => Convert.ToHexString(
            System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes("device:" + Environment.MachineName))).ToLowerInvariant();
    }
}
