/*
 * Shows a reward-reveal popup. The static OpenBox spawns the OpenBox prefab under the main UI,
 * copies the reward arguments into private fields and calls Init. Init starts the OpenBoxAnim
 * coroutine, which sets the box sprite, shakes it, fades in the backdrop and light, fills icon and
 * iteminfo from the reward source that is set, and finally reveals info. The fields have to be
 * assigned before Init, because the coroutine reads index before its first yield.
 */
using UnityEngine;
using System.Collections;

public class OpenBoxCtrl : GameCtrlBase
{
    #region Fields
    private int index;
    private ComponentInfo ci;
    private StCarInfo stCar;
    private int num;
    #endregion
    
    #region UnityFunctions

    #endregion
    
    #region PublicFunctions
    /// <summary>
    /// The reward source is read in this order: ci first, then num, then stCar. _onClose is stored
    /// in the inherited onClose field.
    /// </summary>
    public static GameObject OpenBox(int _index,ComponentInfo _ci,StCarInfo _stCar = null,int _num = 0,System.Action _onClose = null)
    {
        GameObject gameobj = NGUITools.AddChild(UIManager.instance.ui, Resources.Load<GameObject>("MainMenuUI/OpenBox"));
        gameobj.name = "OpenBox";
        OpenBoxCtrl ctrl = gameobj.GetComponent<OpenBoxCtrl>();
        ctrl.index = _index;
        ctrl.ci = _ci;
        ctrl.stCar = _stCar;
        ctrl.num = _num;
        ctrl.onClose = _onClose;
        ctrl.Init();
        return gameobj;
    }
    #endregion
    
    #region PrivateFunctions
    protected override void Init()
    {
        // StartCoroutine runs OpenBoxAnim synchronously up to its first yield, so the box sprite
        // is already set when base.Init runs.
        StartCoroutine(OpenBoxAnim());
        base.Init();
    }
    
    IEnumerator OpenBoxAnim()
    {
        // index picks the closed-box sprite by suffix, so index 2 selects "daoju2".
        this["bg"].target.GetComponent<UISprite>().spriteName = "daoju" + index;
        // The reward content appears after 2.5 seconds: a 0.5 s pause, a 1 s shake, then a 1 s
        // wait after the backdrop and light are shown.
        yield return new WaitForSeconds(0.5f);
        iTween.ShakePosition(this["bg"].target.gameObject,Vector3.one * 0.05f,1f);
        yield return new WaitForSeconds(1f);
        this["bgalpha"].Set(true);
        this["lightalpha"].Set(true);
        yield return new WaitForSeconds(1f);
        // Only the first matching source is shown. If ci is null, num is 0 and stCar is null, icon
        // and iteminfo stay untouched and only info is revealed.
        if (ci != null)
        {
            if (ci.car_stid == 0)
            {            
                // ci.id modulo 3 chooses the item sprite, and a remainder of 0 maps to item3. For
                // example, id 7 gives Square_item1_0, id 8 gives Square_item2_0 and id 9 gives
                // Square_item3_0.
                if (ci.id % 3 == 0)
                {
                    this["icon"].Set("Square_item3_0");
                }else
                {
                    this["icon"].Set(string.Format("Square_item{0}_0",ci.id % 3));
                }
                // Item and currency icons get a fixed 100x80 size, while the car-soul and badge
                // branches keep the icon's current size.
                this["icon"].target.GetComponent<UISprite>().width = 100;
                this["icon"].target.GetComponent<UISprite>().height = 80;
                this["iteminfo"].Set(string.Format("{0}级{1}",ci.type,ci.name));
            }else if(ci.car_stid > 0)
            {
                StCarInfo soulCar = LocalDataService.GetStCarInfoById(ci.car_stid);
                Debug.Log(soulCar.name);
                this["icon"].Set(string.Format("car_soul{0}", soulCar.id));
                this["iteminfo"].Set(string.Format("{0}级车魂{1}",soulCar.quality,soulCar.name));
            }else if(ci.id == 997)
            {
                this["icon"].Set("huizhang3");
                this["iteminfo"].Set(ci.name);
            }else if(ci.id == 996)
            {
                this["icon"].Set("huizhangS");
                this["iteminfo"].Set(ci.name);
            }
        }
        else if(num != 0 && num <= 100)
        {
            this["icon"].Set("diamond");
            this["icon"].target.GetComponent<UISprite>().width = 100;
            this["icon"].target.GetComponent<UISprite>().height = 80;
            this["iteminfo"].Set("钻石" + num);
        }
        else if(num != 0 && num > 100)
        {
            this["icon"].Set("coin");
            this["icon"].target.GetComponent<UISprite>().width = 100;
            this["icon"].target.GetComponent<UISprite>().height = 80;
            this["iteminfo"].Set("金币" + num);
        }else if(stCar != null)
        {
            this["icon"].Set(string.Format("car_soul{0}",stCar.id));
            this["iteminfo"].Set(stCar.name);
        }
        this["info"].Set(true);
    }
    #endregion
}
