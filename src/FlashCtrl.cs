/*
 * Instantiates the flash prefab under a parent and sets its from, to and scale values from the
 * given distance, scale factor and side.
 */
using UnityEngine;

public class FlashCtrl : GameCtrlBase 
{
    public enum FlashType
    {
        left,
        right,
        center
    }

    float distance;
    float scale;
    FlashType flashtype;

    public static GameObject OpenFlash(GameObject parent,float _distance,float _scale, FlashType _flashtype)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/Flash"));
        go.name = "flash";
        FlashCtrl ctrl = go.GetComponent<FlashCtrl>();
        ctrl.distance = _distance;
        ctrl.scale = _scale;
        ctrl.flashtype = _flashtype;
        ctrl.Init();
        return go;
    }

    protected override void Init()
    {
        // Start is always -distance on x. Center and left both end at +distance and right ends at
        // 0, so with distance 200 a right flash covers -200 to 0.
        this["from"].Set(new Vector3(-distance, 0, 0));
        if (flashtype == FlashType.center)
            this["to"].Set(new Vector3(distance, 0, 0));
        else if (flashtype == FlashType.left)
            this["to"].Set(new Vector3(distance, 0, 0));
        else if (flashtype == FlashType.right)
            this["to"].Set(new Vector3(0, 0, 0));
        this["scale"].Set(Vector3.one * scale);
        base.Init();
    }
}
