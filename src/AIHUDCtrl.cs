/*
 * Shows a floating head, rank and health bar above one opponent car. OpenAIHUDCtrl loads the AIHUD
 * prefab, stores the car and enemy index, then runs Init. Each frame, Update refreshes rank and
 * health, then scales and lifts the HUD by its distance from the current car.
 */
using UnityEngine;

public class AIHUDCtrl : GameCtrlBase
{
    UIPanel panel;

    CarBase car;
    int index;
    float distance;

    /// <summary>
    /// 显示车上信息
    /// </summary>
    /// <param name="parent">父物体</param>
    /// <param name="_index">敌人信息索引</param>
    /// <param name="_car">所属车辆</param>
    /// <returns></returns>
    public static GameObject OpenAIHUDCtrl(GameObject parent, int _index, CarBase _car)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/AIHUD"));
        go.name = "AIHUDCtrl";

        AIHUDCtrl ctrl = go.GetComponent<AIHUDCtrl>();

        ctrl.car = _car;     
        ctrl.index = _index;

        ctrl.Init();

        return go;
    }

    protected override void Init()
    {
        panel = GetComponent<UIPanel>();
        // Boss cars use a "rolehead" sprite and other cars a "peijue_" sprite, both suffixed with
        // element 1 of this enemy's entry in GameManager.enemyInfos.
        this["head"].Set(car.isBoss ? "rolehead" + GameManager.enemyInfos[index][1] : "peijue_" + GameManager.enemyInfos[index][1]);
        this["rank"].Set(car.rank);
        // The cast to float keeps the health fraction from being cut to 0 by integer division.
        this["hp"].Set((float)car.curHp / car.maxHp);

        base.Init();
    }

    void Update()
    {
        this["rank"].Set(car.rank);
        this["hp"].Set((float)car.curHp / car.maxHp);
        // Panel depth follows rank, so HUDs of different cars draw in rank order.
        panel.depth = car.rank; 

        distance = Vector3.Distance(GameManager.currentCar.transform.localPosition, car.transform.localPosition);
        UpdateHUDScale();
    }

    /// <summary>
    /// 按距离设置血条缩放
    /// </summary>
    private void UpdateHUDScale()
    {
        // At 60 units the scale is 1 - 50/100*0.6 = 0.7 and the lift 75*(1 - 0.35) = 48.75. At 10
        // and at 110 the middle formula gives the same values as the near and far cases (1 and 75;
        // 0.4 and 22.5), so nothing jumps at the borders.
        if (distance >= 0 && distance <= 10)
        {
            transform.localScale = Vector3.one;
            transform.localPosition += Vector3.up * 75f;
        }
        else if (distance > 10 && distance <= 110)
        {
            transform.localScale = Vector3.one * (1f - (distance - 10) / 100f * 0.6f);
            transform.localPosition += Vector3.up * 75f *(1f - (distance - 10) / 100f * 0.7f);
        }
        else
        {
            transform.localScale = Vector3.one * 0.4f;
            transform.localPosition += Vector3.up * 75f * 0.3f;
        }
    }
}
