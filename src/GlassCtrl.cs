/*
 * Spawns a glass overlay under a UI parent and registers it in MainGameUICtrl.glasses; Init then
 * plays a hit sound and scatters the overlay near a side edge with a random rotation and scale.
 */
using UnityEngine;

public class GlassCtrl : GameCtrlBase {

    /// <summary>
    /// 打开ui
    /// </summary>
    /// <param name="_parent">ui所在的父物体</param>
    public static GameObject OpenGlassCtrl(GameObject _parent) {
        GameObject _go = NGUITools.AddChild(_parent, (GameObject)Resources.Load("MainGameUI/Glass"));
        _go.name = "GlassCtrl";
        GlassCtrl ctrl = _go.GetComponent<GlassCtrl>();
        MainGameUICtrl.glasses.Add(ctrl);
        ctrl.Init();

        return _go;
    }

    protected override void Init() {
        GameAudioManager.PlayBGM("game_hit_glass");

        // Random.Range with int bounds excludes the max, so _index is 0 or 1. This is an even
        // choice between the left band (x -640 to -450) and the right band (x 450 to 640).
        int _index = Random.Range(0, 2);
        if (_index == 0) {
            this.transform.localPosition = new Vector3(Random.Range(-640f, -450f), Random.Range(-320f, 320f), 0);
        }
        else {
            this.transform.localPosition = new Vector3(Random.Range(450f, 640f), Random.Range(-320f, 320f), 0);
        }
        this.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
        this.transform.localScale = Vector3.one * Random.Range(1f, 1.5f);

        base.Init();
    }

    public void OnClose() {
        this["bg"].Set(true);
    }
}
