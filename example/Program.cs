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
                    // "parent/child" names a child under the object found first, e.g. a result card "cardGrid/1".
                    GameObject go = a[1].Contains('/') ? Engine.FindLive(a[1].Split('/')[0])?.transform.Find(a[1].Substring(a[1].IndexOf('/') + 1))?.gameObject : Engine.FindLive(a[1]);
                    if (go == null) Console.WriteLine("no object " + a[1]);
                    else if (a.Length > 3) go.SendMessage(a[2], a[3]);
                    else go.SendMessage(a[2]);
                    Engine.RunFrames(1);
                    break;
                case "show":
                    if (a.Length > 1) Show(Engine.FindLive(a[1]), 0);
                    else foreach (GameObject r in Engine.Roots.ToList()) Show(r, 0);
                    break;
                case "quit": Application.Quit(); return;
                default: Console.WriteLine("commands: frames N | call OBJECT METHOD [ARG] | show [OBJECT] | quit"); break;
            }
        }
        Application.Quit();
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
