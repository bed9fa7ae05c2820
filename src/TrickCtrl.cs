/*
 * Adds the Trick prefab under a parent and shows the given name and count on its labels; both
 * fields are set before Init reads them.
 */
using UnityEngine;

public class TrickCtrl :GameCtrlBase
{
    int nums = 0;
    string names = string.Empty;

    public static GameObject OpenTrickChildCtrl(GameObject parent, string name, int num)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMapUI/Trick"));

        TrickCtrl ctrl = go.GetComponent<TrickCtrl>();

        ctrl.names = name;
        ctrl.nums = num;
        ctrl.Init();

        return go;
    }

    protected override void Init()
    {
        this["name"].Set(names);
        this["num"].Set(nums.ToString());
    }
}
