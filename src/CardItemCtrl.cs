/*
 * Builds one reward card on the result screen and drives its flips. OpenCardItem loads the
 * CardItem prefab, names it after its slot index and calls Init. Init fills in type, icon and name
 * from the component record for id, slides the card into its slot and starts CardTurnOver, which
 * shows the face for 2.5 seconds and then turns it face down. When the player picks a card,
 * TurnCard starts CardTurnOverAgainst, which grants the reward through MainGameResultUICtrl and
 * turns the card face up. MainGameResultUICtrl.count is shared as the number of cards already
 * flipped.
 */
using UnityEngine;
using System.Collections;

public class CardItemCtrl : GameCtrlBase
{
    int index;
    int id;

    TweenRotation rot;
    TweenPosition pos;
    public static GameObject OpenCardItem(GameObject parent, int _index, int _id)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/CardItem"));
        go.name = _index.ToString();

        CardItemCtrl ctrl = go.GetComponent<CardItemCtrl>();

        ctrl.index = _index;
        ctrl.id = _id;

        ctrl.Init();
        return go;
    }

    protected override void Init()
    {
        ComponentInfo info = LocalDataService.GetComponentInfoById(id);

        this["info"].Set(true);
        // A car_stid of 0 marks a part and a positive value a car soul; the id checks below are
        // reached only when car_stid is negative.
        if (info.car_stid == 0)
        {
            this["type"].Set("零件");
            // Part icons cycle by id modulo 3: id 7 gives Square_item1_0, and id 6 gives
            // Square_item3_0 because a remainder of 0 maps to 3.
            this["icon"].Set(info.id%3==0?("Square_item3_0"):(string.Format("Square_item{0}_0", info.id%3)));
            this["name"].Set(string.Format("{0}级{1}", info.type, info.name));
        }
        else if (info.car_stid > 0)
        {
            this["type"].Set("车魂");
            StCarInfo carinfo = LocalDataService.GetStCarInfoById(info.car_stid);
            this["icon"].Set(string.Format("car_soul{0}", carinfo.id));
            this["name"].Set(string.Format("{0}车魂", carinfo.name));
        }
        else if (info.id == 999)
        {
            this["type"].Set("钻石");
            this["icon"].Set("diamond");
            this["name"].Set(PauseUICtrl.diamond);
        }
        else if (info.id == 998)
        {
            this["type"].Set("金币");
            this["icon"].Set("coin");
            this["name"].Set(PauseUICtrl.coin);
        }
        else if (info.id == 997)
        {
            this["type"].Set("进阶道具");
            this["icon"].Set("huizhang3");
            this["name"].Set(info.name);//巧学徽章
        }
        else if (info.id == 996)
        {
            this["type"].Set("进阶道具");
            this["icon"].Set("huizhangS");
            this["name"].Set(info.name);//S徽章
        }
        this["bg"].Set("card20");
        // The delay is 0.1*(5-index), so slot 0 waits 0.5 s and slot 4 waits 0.1 s.
        CardTweenPositon(index, 1f, 0.1f * (5 - index));
        StartCoroutine(CardTurnOver());
        base.Init();
    }

    IEnumerator CardTurnOver()
    {
        yield return new WaitForSeconds(2.5f);
        //rotation tween
        rot = UITweener.Begin<TweenRotation>(gameObject, 0.25f);
        rot.from = transform.localEulerAngles;
        rot.to = Vector3.up * 90f;
        rot.style = UITweener.Style.PingPong;   // 往复动画
        yield return new WaitForSeconds(0.175f);
        this["info"].Set(false);
        this["bg"].Set("card");
        yield return new WaitForSeconds(0.2f);
        transform.localEulerAngles = Vector3.zero;
        Destroy(GetComponent<TweenRotation>());
    }

     public IEnumerator CardTurnOverAgainst()
    {
        GameAudioManager.PlayAudio("ui_change");
        // A visible tutorial hint is closed as soon as any card is picked.
        if (MainGameResultUICtrl.instance["tutorial"].target.gameObject.activeSelf == true)
        {
            NGUITools.SetActive(MainGameResultUICtrl.instance["tutorial"].target.gameObject, false);
        }
        // From the second flip on, each card costs 10 diamonds, deducted from the settlement
        // player info and saved before the reward is granted. If there are too few diamonds, only
        // a message appears, and the card keeps its price and collider, so it can be picked again.
        if (MainGameResultUICtrl.count >= 1)
        {
            if (MainGameResultUICtrl.instance.settlementData.playerinfo.diamond >= 10)//如果翻牌数量大于等于2,则需要10钻石
            {
                //扣除钻石10
                MainGameResultUICtrl.instance.settlementData.playerinfo.diamond -= 10;
                DataRecorder.OnDiamondUsing(10, "结算翻卡");
                //成就-统计钻石消费
                AchievementManager.UpdateAchievementState(64,10);
                //保存玩家数据
                LocalDataService.UpdatePlayerInfo(MainGameResultUICtrl.instance.settlementData.playerinfo);
                //关闭价格
                this["price"].Set(false);
                //结算翻卡
                MainGameResultUICtrl.instance.SaveReward(id);
                //自增
                MainGameResultUICtrl.count++;
                //关闭碰撞
                this["collider"].Set(false);

                //执行旋转动画
                rot = UITweener.Begin<TweenRotation>(gameObject, 0.25f);
                rot.from = transform.localEulerAngles;
                rot.to = Vector3.up * 90f;
                rot.style = UITweener.Style.PingPong;   // 往复动画
                yield return new WaitForSeconds(0.175f);
                this["info"].Set(true);
                this["bg"].Set("card20");
                yield return new WaitForSeconds(0.2f);
                transform.localEulerAngles = Vector3.zero;
                Destroy(GetComponent<TweenRotation>());
            }
            else
            {
                GameAudioManager.PlayAudio("ui_window");
                MessageBoxCtrl.ShowUp("钻石不够,无法继续翻卡", null);
            }
        }
        else
        {
            //首次通关第一个场景地图
            if (MainGameResultUICtrl.isFirstPassLevel == true && GameManager.stMapInfo.id == 2)
            {
                this["type"].Set("零件");
                this["icon"].Set("Square_item1_0");
                this["name"].Set("B级底盘");
                MainGameResultUICtrl.instance.SaveReward(4);
            }//首次通关第二个场景地图
            else if (MainGameResultUICtrl.isFirstPassLevel == true && GameManager.stMapInfo.id == 3)
            {
                this["type"].Set("零件");
                this["icon"].Set("Square_item3_0");
                this["name"].Set("B级悬挂");
                MainGameResultUICtrl.instance.SaveReward(6);
            }
            else
            {
                MainGameResultUICtrl.instance.SaveReward(id);
            }

            this["price"].Set(false);
            MainGameResultUICtrl.count++;
            this["collider"].Set(false);

            //执行旋转动画
            rot = UITweener.Begin<TweenRotation>(gameObject, 0.25f);
            rot.from = transform.localEulerAngles;
            rot.to = Vector3.up * 90f;
            rot.style = UITweener.Style.PingPong;   // 往复动画
            yield return new WaitForSeconds(0.175f);
            this["info"].Set(true);
            this["bg"].Set("card20");
            yield return new WaitForSeconds(0.2f);
            transform.localEulerAngles = Vector3.zero;
            Destroy(GetComponent<TweenRotation>());
            //翻过第一张后，出现翻其它卡牌的钻石数量
            if (MainGameResultUICtrl.count == 1)
            {
                MainGameResultUICtrl.instance.ShowPrice(this);
            }
        }
    }

    /// <summary>
    /// 从呼出到指定位置
    /// </summary>
    public void CardTweenPositon(int index, float time, float delay = 0)
    {
        pos = UITweener.Begin<TweenPosition>(gameObject, time);
        pos.from = transform.localPosition;
        // The slot x position is 1087 + 162*index, so slot 2 ends at 1411; y and z end at 0.
        pos.to = Vector3.right * (1087 + 162 * index);
        pos.delay = delay;
    }

    public void TurnCard()
    {
        MainGameResultUICtrl.instance.EnableButton();
        StartCoroutine(CardTurnOverAgainst());
    }
}
