// The host's part: starts the game's scripts as the engine would, then reads commands.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>The scene table: a scene here is only its root objects and the game scripts on them.</summary>
    public static void RegisterScenes()
    {
        Application.scenes["UIGame"] = () => Root("UIGame").AddComponent<UIManager>();
        Application.scenes["MainGame"] = () => {
            GameObject root = Root("MainGame");
            root.AddComponent<GameManager>();
            root.AddComponent<RaceManager>();
            root.AddComponent<WayPointManager>();
            root.AddComponent<SpawnPointManager>();
            root.AddComponent<NPCSpawnManager>();
            root.AddComponent<EffectManager>();
        };
    }

    static GameObject Root(string name)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>(name));
        go.name = name;
        return go;
    }

    public static void Main()
    {
        RegisterScenes();
        Application.LoadLevel("UIGame");
        Engine.RunFrames(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            switch (a[0])
            {
                case "frames": Engine.RunFrames(int.Parse(a[1])); break;
                case "call":
                    GameObject go = Find(a[1]);
                    if (go == null) Console.WriteLine("no object " + a[1]);
                    else if (a.Length > 3) go.SendMessage(a[2], Argument(go, a[2], a[3]));
                    else go.SendMessage(a[2]);
                    Engine.RunFrames(1);
                    break;
                case "touch":
                    GameObject from = Find(a[1]), over = a.Length == 3 ? Find(a[2]) : from;
                    if (from == null || over == null) { Console.WriteLine("no object " + line.Substring(6)); break; }
                    Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
                    Vector2 end = a.Length > 3 ? start + new Vector2(float.Parse(a[2]), float.Parse(a[3])) : start;
                    UICamera.selectedObject = from;
                    Touch(TouchPhase.Began, start, Vector2.zero, from);
                    if (a.Length > 2) Touch(TouchPhase.Moved, end, end - start, over);
                    Touch(TouchPhase.Ended, end, Vector2.zero, over);
                    Input.touches = new Touch[0];
                    break;
                case "show":
                    if (a.Length > 1) Show(Find(a[1]), 0);
                    else foreach (GameObject r in Engine.Roots.ToList()) Show(r, 0);
                    break;
                case "quit": Application.Quit(); return;
                default: Console.WriteLine("commands: frames N | call OBJECT METHOD [ARG] | touch OBJECT [OVER | DX DY] | show [OBJECT] | quit"); break;
            }
        }
        Application.Quit();
    }

    /// <summary>The newest live object of that name, the one on top; "PARENT/CHILD" names a child of it, e.g. a result card "cardGrid/1".</summary>
    static GameObject Find(string name, GameObject under = null)
    {
        string[] p = name.Split('/', 2);
        GameObject go = under?.GetComponentsInChildren<Transform>(true).LastOrDefault(t => t.name == p[0])?.gameObject ?? Engine.FindLive(p[0]);
        return p.Length == 1 || go == null ? go : go.transform.Find(p[1])?.gameObject;
    }

    /// <summary>A handler that takes an object (a tab button, a car) gets the object ARG names, a child of the receiver first, or its component of that type.</summary>
    static object Argument(GameObject go, string method, string arg)
    {
        Type p = go.GetComponents<MonoBehaviour>().Select(mb => Engine.FindMethod(mb.GetType(), method)?.GetParameters())
            .FirstOrDefault(ps => ps?.Length == 1)?[0].ParameterType;
        if (p == null || !typeof(UnityEngine.Object).IsAssignableFrom(p)) return arg;
        GameObject o = Find(arg, go);
        return o == null || p == typeof(GameObject) ? o : o.GetComponent(p);
    }

    /// <summary>One frame of a finger on the screen over that object.</summary>
    static void Touch(TouchPhase phase, Vector2 position, Vector2 delta, GameObject hit)
    {
        Input.touches = new[] { new Touch { phase = phase, position = position, deltaPosition = delta } };
        UICamera.lastHit = new RaycastHit { collider = hit.GetComponent<Collider>() };
        Engine.RunFrames(1);
    }

    /// <summary>Prints the tree: name, active, label text, sprite name, fill.</summary>
    static void Show(GameObject go, int depth)
    {
        if (go == null) { Console.WriteLine("no such object"); return; }
        string s = new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " (off)");
        UILabel label = go.GetComponents<UILabel>().FirstOrDefault();
        if (label != null) s += " \"" + label.text + "\"";
        UISprite sprite = go.GetComponents<UISprite>().FirstOrDefault();
        if (sprite != null) s += " [" + sprite.spriteName + (sprite.fillAmount < 1f ? " " + sprite.fillAmount.ToString("0.##") : "") + "]";
        Console.WriteLine(s);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
