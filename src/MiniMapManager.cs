/*
 * Creates a level-specific minimap plane and a camera that follows the player's car from above.
 * OpenMiniMap instantiates the prefab, stores the parent and level id, and then calls Init, which
 * needs both values. Init applies the level's transform and texture, and then moves the child
 * camera under the given parent. Each frame, Update keeps the camera above the current car and
 * turns it to match the car's heading.
 */
using UnityEngine;

public class MiniMapManager : GameCtrlBase
{
    /// <summary>
    /// Static, so it holds whichever minimap camera was opened most recently.
    /// </summary>
    public static Camera minimapCamera;
    private GameObject parent;
    private int levelId;

    private Vector3 tempPos;
    private Vector3 tempRot;

    public static GameObject OpenMiniMap(GameObject _parent, int _levelId)
    {
        var go = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MiniMap/MiniMap"));
        go.name = "MiniMap";

        MiniMapManager mc = go.GetComponent<MiniMapManager>();
        mc.parent = _parent;
        mc.levelId = _levelId;
        mc.Init ();
        return go;
    }

    protected override void Init ()
    {
        minimapCamera = GetComponentInChildren<Camera>();

        InitMiniMapSetting();
        // Reparents the camera under the caller's object and points it straight down with a
        // 90-degree pitch.
        this["minimapcamera"].target.transform.parent = parent.transform;
        this["minimapcamera"].target.transform.localPosition = new Vector3(0, 30, 0);
        this["minimapcamera"].target.transform.localEulerAngles = new Vector3(90,0,0);
    }

    private void InitMiniMapSetting()
    {
        SysMiniMapSettings sys = LocalDataService.GetSysMiniMapSettingsById(levelId);
        float[] pos = Tools.ParseStringToVector3(sys.position);
        float[] rot = Tools.ParseStringToVector3(sys.rotation);
        float[] sca = Tools.ParseStringToVector3(sys.scale);
        // Level ids below 10 are zero-padded, so level 7 loads "MiniMap/Map_map07" and level 12
        // loads "MiniMap/Map_map12".
        renderer.material.mainTexture = Resources.Load<Texture>(string.Format("MiniMap/Map_map{0}", levelId < 10 ? string.Format("0{0}", levelId) : levelId.ToString()));
        transform.localPosition = new Vector3(pos[0], pos[1], pos[2]);
        transform.localEulerAngles = new Vector3(rot[0], rot[1], rot[2]);
        transform.localScale = new Vector3(sca[0], sca[1], sca[2]);
    }

    void Update()
    {
        tempPos = GameManager.currentCar.transform.position;
        tempRot = GameManager.currentCar.transform.eulerAngles;
        // Fixes the height at 1000 and copies only the car's yaw, so the map turns with the car's
        // heading.
        this["minimapcamera"].target.transform.position = new Vector3(tempPos.x, 1000, tempPos.z);
        this["minimapcamera"].target.transform.eulerAngles = new Vector3(90, tempRot.y, 0);
    }
}
