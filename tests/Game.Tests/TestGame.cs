using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>Starts the game as the example does, on a fresh saved game.</summary>
static class TestGame
{
    public static void NewSave()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA", dir);
        Engine.Reset();
        ResetStatics(typeof(UIManager).Assembly, typeof(UIWidget).Assembly);
        Program.RegisterScenes();
    }

    static List<(FieldInfo field, object value)> launch;

    /// <summary>Gives every static field its value at program start, as a new launch would.</summary>
    static void ResetStatics(params Assembly[] assemblies)
    {
        if (launch == null)
        {
            launch = new List<(FieldInfo, object)>();
            foreach (Type t in assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) launch.Add((f, Copy(f.GetValue(null))));
            }
        }
        foreach ((FieldInfo f, object v) in launch) f.SetValue(null, Copy(v));
    }

    static object Copy(object v) => v is Array a ? a.Clone() : v is ICollection ? Activator.CreateInstance(v.GetType(), v) : v;

    public static void Start(int frames = 5)
    {
        Application.LoadLevel("UIGame");
        Engine.RunFrames(frames);
    }

    public static GameObject Find(string name) => Engine.FindLive(name);

    /// <summary>A button press or handler call, as the example's `call` sends it, then a frame.</summary>
    public static void Send(GameObject go, string handler, object arg = null, int frames = 1)
    {
        if (arg == null) go.SendMessage(handler); else go.SendMessage(handler, arg);
        Engine.RunFrames(frames);
    }

    public static string Label(GameObject panel, string node) => panel.transform.Find(node).GetComponent<UILabel>().text;

    public static string Message => Label(Find("MessageBox(Clone)"), "messagelb");

    /// <summary>Car record 1 as the starter pack leaves it: car 1 with its catalogue figures.</summary>
    public static void OwnStarterCar()
    {
        StCarInfo st = LocalDataService.GetStCarInfoById(1);
        LocalDataService.UpdateDyCar(new DyCarInfo { id = 1, st_id = 1, speed = st.speed, turto = st.turto, power = st.power, smart = st.smart, hp = st.hp, mana = st.mana });
    }
}
