/*
 * Builds one row of the achievement list from an Achievement record and lets the player claim its
 * reward. OpenAchievementChild instantiates the row prefab under a parent, names it by state and
 * id, stores the record and a callback, then Init fills in stars or a progress bar, the reward
 * icon and the claim button. The button is wired only while the achievement is complete but
 * unclaimed. Pressing it runs GainReward, which updates the row, grants the reward, saves the
 * achievement and finally calls the stored callback.
 */
using System;
using UnityEngine;

public class AchievementChild : GameCtrlBase
{
    private Achievement achievement;
    /// <summary>
    /// Runs at the end of GainReward, after the reward and the achievement are saved; the manager
    /// passes its UpdateTopUI here.
    /// </summary>
    private Action onGain;

    public static GameObject OpenAchievementChild(GameObject _parent, Achievement _achievement, Action _onGain)
    {
        GameObject child = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/AchievementChild"));

        // Each row name starts with a state digit (0 claimable, 1 in progress, 2 claimed), then
        // the id padded to two digits. Id 7 claimable becomes "007AchievementChild" and id 15
        // claimed becomes "215AchievementChild", so the names order by state first, then by id.
        if (_achievement.iscomplete && !_achievement.isgain)
        {
            if (_achievement.id < 10)
                child.name = "00" + _achievement.id.ToString() + "AchievementChild";
            else
                child.name = "0" + _achievement.id.ToString() + "AchievementChild";
        }
        else if (_achievement.iscomplete && _achievement.isgain)
        {
            if (_achievement.id < 10)
                child.name = "20" + _achievement.id.ToString() + "AchievementChild";
            else
                child.name = "2" + _achievement.id.ToString() + "AchievementChild";
        }
        else if (_achievement.id < 10)
            child.name = "10" + _achievement.id.ToString() + "AchievementChild";
        else
            child.name = "1" + _achievement.id.ToString() + "AchievementChild";

        // The record and the callback must be set before Init, which reads both.
        AchievementChild ctrl = child.GetComponent<AchievementChild>();
        ctrl.achievement = _achievement;
        ctrl.onGain = _onGain;
        ctrl.Init();
        return child;
    }

    protected override void Init()
    {
        // Ids up to 29 are the level achievements, shown with stars; larger ids show a progress
        // bar. The background flag alternates by id parity, and the parity test is flipped between
        // the two groups.
        if (achievement.id <= 29)
        {
            this["bg"].Set(achievement.id % 2 == 0);
            this["stars"].Set(true);
            // Star sprites are filled in child order: with num 2 and three stars, the first two
            // get the lit sprite and the third gets the empty one.
            UISprite[] sprites = this["stars"].target.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < sprites.Length; i++)
            {
                if (i < achievement.num)
                    sprites[i].spriteName = "Square_star1";
                else
                    sprites[i].spriteName = "Square_star0";
            }
            // The scroll view is looked up through the manager's static instance, so that instance
            // must be set before any rows are created.
            this["scroll"].Set(AchievementManager.instance["levelachievements"].target.GetComponent<UIScrollView>());
        }
        else
        {
            this["bg"].Set(achievement.id % 2 != 0);
            this["progress"].Set(true);
            // The cast gives a fractional fill: num 3 of totalnum 10 gives 0.3 and the label
            // "3/10".
            this["progressfg"].Set((float)achievement.num / achievement.totalnum);
            this["progresslabel"].Set(achievement.num + "/" + achievement.totalnum);
            this["scroll"].Set(AchievementManager.instance["normalachievements"].target.GetComponent<UIScrollView>());
        }
        this["title"].Set(achievement.content);
        this["title"].target.GetComponent<UILabel>().color = achievement.isgain ? Color.green : Color.white;
        this["light"].Set(achievement.iscomplete && !achievement.isgain);
        // The reward type picks the icon sprite. Some cases size the sprite to its source with
        // MakePixelPerfect and others force fixed pixel sizes; types not listed leave the icon as
        // it is in the prefab.
        switch (achievement.rewardtype)
        {
            case "item":
                ComponentInfo component = LocalDataService.GetComponentInfoById(achievement.rewardid);
                // Components without a car id get one of three item sprites from id modulo 3, with
                // remainder 0 mapped to sprite 3: id 4 uses "Square_item1_0" and id 6 uses
                // "Square_item3_0". Components tied to a car show that car's soul sprite.
                if (component.car_stid == 0)
                {
                    if (component.id % 3 == 0)
                        this["icon"].Set("Square_item3_0");
                    else
                        this["icon"].Set("Square_item" + component.id % 3 + "_0");
                    this["icon"].target.GetComponent<UISprite>().MakePixelPerfect();
                }
                else if (component.car_stid > 0)
                {
                    StCarInfo stcar = LocalDataService.GetStCarInfoById(component.car_stid);
                    this["icon"].Set("car_soul" + stcar.id);
                    this["icon"].target.GetComponent<UISprite>().MakePixelPerfect();
                }
                else if (component.id == 997)
                {
                    this["icon"].Set("huizhang3");
                    this["icon"].target.GetComponent<UISprite>().width = 111;
                    this["icon"].target.GetComponent<UISprite>().height = 81;
                }
                else if (component.id == 996)
                {
                    this["icon"].Set("huizhangS");
                    this["icon"].target.GetComponent<UISprite>().width = 111;
                    this["icon"].target.GetComponent<UISprite>().height = 81;
                }
                break;
            case "sp":
                this["icon"].Set("tili");
                this["icon"].target.GetComponent<UISprite>().width = 58;
                this["icon"].target.GetComponent<UISprite>().height = 70;
                break;
            case "diamond":
                this["icon"].Set("diamond");
                this["icon"].target.GetComponent<UISprite>().width = 79;
                this["icon"].target.GetComponent<UISprite>().height = 58;
                break;
            case "car":
                this["icon"].Set("car_soul" + achievement.rewardid);
                this["icon"].target.GetComponent<UISprite>().MakePixelPerfect();
                break;
            case "role":
                this["icon"].Set("rolehead" + achievement.rewardid);
                this["icon"].target.GetComponent<UISprite>().width = 95;
                this["icon"].target.GetComponent<UISprite>().height = 69;
                break;
            case "lic":
                this["icon"].Set("VIP");
                this["icon"].target.GetComponent<UISprite>().width = 110;
                this["icon"].target.GetComponent<UISprite>().height = 57;
                break;
        }
        this["name"].Set(achievement.rewardcontent);
        this["num"].Set("x" + achievement.rewardnum);
        // The label and button colour follow the same three states as the row name: gray while in
        // progress, green while claimable and yellow once claimed.
        this["gainlabel"].Set(!achievement.iscomplete ? "进行中" : (achievement.isgain ? "已领取" : "领取"));
        this["gainbg"].Set(!achievement.iscomplete ? Color.gray : (achievement.isgain ? Color.yellow : Color.green));
        // The click list holds a GainReward delegate only for a claimable achievement; every other
        // state sets null, so the button does nothing.
        this["gainbtn"].Set(achievement.iscomplete && !achievement.isgain ? new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(() => { GainReward(); }) } : null);
        base.Init();
    }

    /// <summary>
    /// Switches the row to the claimed look, grants the reward by type, shows a message and saves
    /// the achievement with isgain set. The callback runs last, so the top bar reads the player
    /// info after it has already been updated.
    /// </summary>
    private void GainReward()
    {
        achievement.isgain = true;
        this["title"].target.GetComponent<UILabel>().color = Color.green;
        this["light"].Set(false);
        this["gainlabel"].Set("已领取");
        this["gainbg"].Set(UnityEngine.Color.yellow);
        this["gainbtn"].Set(null);
        switch(achievement.rewardtype)
        {
            case "item":
                ComponentInfo component = LocalDataService.GetComponentInfoById(achievement.rewardid);
                LocalDataService.UpdateComponentInfoById(component.id, component.num + achievement.rewardnum);
                break;
            case "sp":
                // Stamina is capped at 99: sp 95 with a reward of 10 stores 99.
                UIManager.instance.playerInfo.sp = (UIManager.instance.playerInfo.sp + achievement.rewardnum) >= 99 ? 99 : (UIManager.instance.playerInfo.sp + achievement.rewardnum);
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                break;
            case "diamond":
                UIManager.instance.playerInfo.diamond += achievement.rewardnum;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                break;
            case "car":
                StCarInfo stcar = LocalDataService.GetStCarInfoById(achievement.rewardid);
                DyCarInfo dycar = null;
                // A car the player does not own yet is created from the static car's base stats,
                // with colour 0 and an id one past the current count of owned cars.
                if (LocalDataService.GetDyCarInfoByStId(achievement.rewardid) == null)
                {
                    dycar = new DyCarInfo();
                    dycar.id = LocalDataService.GetAllDyCarInfo().Length + 1;
                    dycar.st_id = stcar.id;
                    dycar.speed = stcar.speed;
                    dycar.turto = stcar.turto;
                    dycar.smart = stcar.smart;
                    dycar.power = stcar.power;
                    dycar.mana = stcar.mana;
                    dycar.hp = stcar.hp;
                    dycar.color = 0;
                    LocalDataService.InsertDyCarInfo(dycar);
                }
                else
                {
                    dycar = LocalDataService.GetDyCarInfoByStId(achievement.rewardid);
                    // A car the player already owns gains a star instead. Quality S, A, B or C
                    // selects row 0 to 3 of MainMenuUICtrl.data, and any other quality falls to 0.
                    // The current star selects the column: 0 below 4, 1 for 4 to 6, 2 for 7 and 8,
                    // and 3 from 9 up.
                    int index = 0;
                    if (stcar.quality == "S")
                        index = 0;
                    else if (stcar.quality == "A")
                        index = 1;
                    else if (stcar.quality == "B")
                        index = 2;
                    else if (stcar.quality == "C")
                        index = 3;
                    int index1 = 0;
                    if (dycar.star < 4)
                        index1 = 0;
                    else if (dycar.star < 7)
                        index1 = 1;
                    else if (dycar.star < 9)
                        index1 = 2;
                    else
                        index1 = 3;
                    dycar.star = dycar.star + 1;
                    // The middle index picks the stat: 0 speed, 1 turto, 2 power, 3 hp, 4 mana, 5
                    // smart. An A car at star 5 adds data[1][stat][1] to each stat and moves to
                    // star 6; the hp and mana gains are rounded up.
                    dycar.speed = dycar.speed + MainMenuUICtrl.data[index][0][index1];
                    dycar.turto = dycar.turto + MainMenuUICtrl.data[index][1][index1];
                    dycar.power = dycar.power + MainMenuUICtrl.data[index][2][index1];
                    dycar.hp = dycar.hp + Mathf.CeilToInt(MainMenuUICtrl.data[index][3][index1]);
                    dycar.mana = dycar.mana + Mathf.CeilToInt(MainMenuUICtrl.data[index][4][index1]);
                    dycar.smart = dycar.smart + MainMenuUICtrl.data[index][5][index1];
                    LocalDataService.UpdateDyCar(dycar);
                }
                MainMenuUICtrl.instance.UpdateCarInfo();
                break;
            case "role":
                DyRoleInfo dyrole = LocalDataService.GetDyRoleById(achievement.rewardid);
                // A role not yet owned is unlocked at level 1. An owned role is instead passed,
                // with its level, exp and the static role's pexp, to Tools.RoleChangeToEXP.
                if (dyrole.gain == 0)
                {
                    dyrole.gain = 1;
                    dyrole.level = 1;
                    LocalDataService.UpdateDyRole(dyrole);
                }
                else
                {
                    int level = dyrole.level;
                    int exp = dyrole.exp;
                    int pexp = LocalDataService.GetStRoleById(dyrole.id).pexp;
                    Tools.RoleChangeToEXP(exp, pexp, level, dyrole);
                }
                break;
            case "lic":
                UIManager.instance.playerInfo.licnum += achievement.rewardnum;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                break;
        }
        MessageBoxCtrl.ShowUp(string.Format("恭喜你，获得{0}！", achievement.rewardcontent), null);
        LocalDataService.UpdateAchievement(achievement);
        onGain();
    }
}
