/*
 * Builds one level entry of the map list from a static map row, registers it in
 * MainMapUICtrl.mapnames and forwards clicks, with the entry's name, to the given select callback.
 * Init shows the title, city image and type, sets lock and highlight from the level's dynamic
 * state, and adds one star prefab per earned star.
 */
using UnityEngine;

public class MapChildLevel : GameCtrlBase
{

    StMapInfo mapInfo;
    System.Action<string> selectLevel;

    public static GameObject OpenMapChildCtrl(GameObject parent, StMapInfo _mapInfo, System.Action<string> _selectLevel)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMapUI/MapChild"));

        MapChildLevel ctrl = go.GetComponent<MapChildLevel>();
        ctrl.transform.localScale = Vector3.one*1.1f;
        ctrl.mapInfo = _mapInfo;
        ctrl.selectLevel = _selectLevel;
        ctrl.Init();
        MainMapUICtrl.mapnames.Add(go);
        return go;
    }

    protected override void Init()
    {
        // The shown number is id minus one, e.g. id 2 appears as 1.
        this["titlelb"].Set(string.Format("{0}.{1}", (mapInfo.id - 1), mapInfo.title));

        DyMapInfo dymapInfo = LocalDataService.GetDyMapInfoById(mapInfo.id);

        this["citybg"].Set(string.Format("smap{0}", mapInfo.st_id));

        this["citytype"].Set(mapInfo.type);

        if (dymapInfo.state != (int)UIConstant.MapState.CAN_POINT)
        {
            this["mapbg"].Set("mapbg0");
            if(dymapInfo.state == (int)UIConstant.MapState.CURRENT)
            {
                this["cframe"].Set(true);
                // The CURRENT level becomes the map panel's selected level, so
                // MainMapUICtrl.instance must exist before entries are built.
                MainMapUICtrl.instance.selectmapId = dymapInfo.id;
                MainMapUICtrl.rankSmallMap = dymapInfo.id;
            }else
            {
                this["cframe"].Set(false);
            }
            this["lock"].Set(false);
        }
        else
        {
            this["mapbg"].Set("mapbg1");
            this["cframe"].Set(false);
            this["mapbg"].target.gameObject.GetComponent<UISprite>().depth = 10;
            this["lock"].Set(true);
        }

        // Names are map plus a two-digit id, e.g. map07, which MainMapUICtrl.SelectLevel reads
        // back from characters 3 and 4.
        this.name = mapInfo.id < 10?string.Format("map0{0}", mapInfo.id):string.Format("map{0}", mapInfo.id);


        if (dymapInfo.star > 0)
        {
            for (int i = 0; i < dymapInfo.star; i++)
            {
                NGUITools.AddChild(this["mapstargrid"].target.gameObject, Resources.Load<GameObject>("MainMapUI/CarStar"));

            }
        }

        this["mapstargrid"].target.GetComponent<UIGrid>().repositionNow = true;

        base.Init();
    }

    public void SelectLevel()
    {
        selectLevel(this.name);
    }
}
