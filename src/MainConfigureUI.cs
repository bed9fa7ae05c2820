/*
 * Drives the pre-race setup panel for the map picked on the map screen. The static opener
 * instantiates the panel, wires dismissal to the slide-out method, slides it in, registers it with
 * UIManager and runs Init. Init loads the static and dynamic map records, checks whether the
 * chosen car needs a licence item, and fills the currency and recommendation widgets. The purchase
 * handlers edit the shared UIManager player record, save it and read it back before redrawing the
 * labels. StartGame runs a coroutine that spends stamina, and possibly a licence, and then hands
 * the map, car and role to GameManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 二级ui上的逻辑
/// </summary>
public class MainConfigureUI : GameCtrlBase
{
    /// <summary>
    /// Init points this at the latest panel, and OpenMainConfigureUI compares against it to tell a
    /// reused panel from a new one.
    /// </summary>
    public static MainConfigureUI instance = null;
    /// <summary>
    /// Holds the cash option that CostRMB parses from the button name and CostRMBs reads; Init
    /// resets it to 0.
    /// </summary>
    private static int costRMB;

    /// <summary>
    /// Set once stamina has been spent, so repeated StartGame taps do not start a second coroutine;
    /// nothing in this class clears it.
    /// </summary>
    private bool isStarting;

    private StMapInfo stmap;
    private DyMapInfo dymap;

    /// <summary>
    /// 初始化ui
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject OpenMainConfigureUICtrl(GameObject parent)
    {
        GameObject ui = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainConfigureUI/MainConfigureUIpanel"));
        ui.name = "MainConfigureUIpanel";
        MainConfigureUI ctrl = ui.GetComponent<MainConfigureUI>();
        // Dismissal slides the panel away instead of destroying it, so the same object can be
        // shown again through OpenMainConfigureUI.
        ctrl.onDismiss = ctrl.CloseMainConfigureUI;
        // Runs before Init. On a first open instance is not yet this panel, so this call only
        // refreshes the currency labels and slides the panel in, and the Init below loads the map.
        ctrl.OpenMainConfigureUI();

        // Close removes the panel from this list again.
        UIManager.panels.Add(ui);
        ctrl.Init();
        return ui;
    }

    /// <summary>
    /// ui对象启动后执行
    /// </summary>
    protected override void Init()
    {
        // Stored first so that a later OpenMainConfigureUI on this same panel reruns Init and
        // rereads the current map.
        instance = this;
        costRMB = 0;
        // Both map records use the id from the map screen.
        stmap = LocalDataService.GetStMapInfoById(MainMapUICtrl.instance.mapId);
        dymap = LocalDataService.GetDyMapInfoById(MainMapUICtrl.instance.mapId);

        // CheckLic may open the licence box and return early, but Init still goes on to fill the
        // rest of the panel.
        CheckLic();
        UpdateUIFortuneInfo();
        InitMapRecommendInfo();

        base.Init();
    }

    /// <summary>
    /// 若未满足条件使用行车证，并且有行车证，如果没有则弹出介绍ui
    /// </summary>
    public void CheckLic()
    {
        // Reloads the player record so licnum is the saved count. A C licence needs an item for
        // any car not of quality C, B needs one for A or S cars, and A needs one for S cars.
        // Example: licence B with an A car opens the licence box when licnum is 0. With licnum 2
        // it only sets useLic, and StartGameAnim spends the item later.
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        if (MainMenuUICtrl.instance.roleInfo.lic.Equals("C"))
        {
            if (!MainMenuUICtrl.instance.car.quality.Equals("C"))
            {
                if (UIManager.instance.playerInfo.licnum <= 0)
                {
                    LicenceCtrl.OpenLicenceBoxCtrl(UIManager.instance.ui);
                    return;
                }
                MainMenuUICtrl.useLic = true;
            }
        }
        else if (MainMenuUICtrl.instance.roleInfo.lic.Equals("B"))
        {
            if (MainMenuUICtrl.instance.car.quality.Equals("A") || MainMenuUICtrl.instance.car.quality.Equals("S"))
            {
                if (UIManager.instance.playerInfo.licnum <= 0)
                {
                    LicenceCtrl.OpenLicenceBoxCtrl(UIManager.instance.ui);
                    return;
                }
                MainMenuUICtrl.useLic = true;
            }
        }
        else if (MainMenuUICtrl.instance.roleInfo.lic.Equals("A"))
        {
            if (MainMenuUICtrl.instance.car.quality.Equals("S"))
            {
                if (UIManager.instance.playerInfo.licnum <= 0)
                {
                    LicenceCtrl.OpenLicenceBoxCtrl(UIManager.instance.ui);
                    return;
                }
                MainMenuUICtrl.useLic = true;
            }
        }
    }

    /// <summary>
    /// 显示玩家ui数据信息
    /// </summary>
    public void UpdateUIFortuneInfo()
    {
        // Reads the player record back from LocalDataService before drawing, so the labels show
        // the last saved values.
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        this["prop0"].Set(UIManager.instance.playerInfo.nos.ToString());
        this["prop1"].Set(UIManager.instance.playerInfo.magnet.ToString());
        this["prop2"].Set(UIManager.instance.playerInfo.fix.ToString());
        this["vit"].Set(UIManager.instance.playerInfo.sp);
        this["money"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());

        // A boost bought for this run switches to its "2" icon, e.g. rebornspeedup true shows
        // "fhjs2" instead of "fhjs".
        this["rebornSpeed"].Set(UIManager.instance.playerInfo.rebornspeedup ? "fhjs2" : "fhjs");
        this["energy"].Set(UIManager.instance.playerInfo.energybonus ? "pyqh2" : "pyqh");
        this["startSpeed"].Set(UIManager.instance.playerInfo.openningspeedup ? "qdjs2" : "qdjs");
    }

    /// <summary>
    /// 显示关卡信息以及推荐的赛车、角色和技能
    /// </summary>
    public void InitMapRecommendInfo()
    {
        this["cityenname"].Set(stmap.cityenname);
        this["cityname"].Set(stmap.cityname);
        // The level number shown is one less than the map id, e.g. id 5 with title "Bay" reads
        // "4.Bay".
        this["levelname"].Set(string.Format("{0}.{1}", stmap.id - 1, stmap.title));

        StCarInfo carInfo = LocalDataService.GetStCarInfoById(stmap.st_carid);
        StRoleInfo roleInfo = LocalDataService.GetStRoleById(stmap.st_roleid);
        this["caricon"].Set(carInfo.soul);
        this["carname"].Set(carInfo.name);
        // A car level of 0 leaves the carlevel label untouched.
        if (stmap.carlevel != 0)
        {
            this["carlevel"].Set("+" + stmap.carlevel);
        }
        this["rolehead"].Set("rolehead" + roleInfo.id);
        this["rolename"].Set(roleInfo.name);
        // Only the role's skill1 and skill3 are shown, filling the first and second skill slots.
        RoleSkillInfo skillInfo = LocalDataService.GetRoleSkillInfoById(roleInfo.skill1);
        RoleSkillInfo skillInfo2 = LocalDataService.GetRoleSkillInfoById(roleInfo.skill3);
        this["skill1icon"].Set("skill" + skillInfo.id);
        this["skill1name"].Set(skillInfo.name);
        this["skill2icon"].Set("skill" + skillInfo2.id);
        // The second name is taken from the car record whose id is the skill id minus 979, not
        // from the skill record.
        this["skill2name"].Set(LocalDataService.GetStCarInfoById(skillInfo2.id - 979).name);
    }

    /// <summary>
    /// 选择地图界面上获取道具
    /// </summary>
    /// <param name="name">传入字符串，从中获取道具库存id</param>
    public void CostProp(string name)
    {
        // The option id is the single character at index 8 of the button name, e.g. "costProp3"
        // gives 3. Shorter names throw, and a non-digit fails in int.Parse.
        CostProps(int.Parse(name.Substring(8, 1)), UpdateUIFortuneInfo);
    }

    /// <summary>
    /// 选择地图界面上购买道具，花费钻石或金币，道具数量加一
    /// 钻石或金币不足则弹出购买提示框
    /// </summary>
    /// <param name="id">道具数量id</param>
    /// <param name="onPurchesd">委托对象</param>
    public void CostProps(int id, System.Action onPurchesd)
    {
        // Ids 0 to 2 buy one nitro, magnet or fix item for 5 diamonds, 3 to 5 buy a one-run boost
        // flag for 500 coins, and 6 opens the refill confirmation. Any other id changes nothing
        // but still saves and calls onPurchesd.
        switch (id)
        {
            case 0://nos
                // With 12 diamonds the balance drops to 7 and nos rises by one. Below 5, a prompt
                // offers a cash top-up instead.
                if (UIManager.instance.playerInfo.diamond >= 5)
                {
                    UIManager.instance.playerInfo.diamond -= 5;
                    DataRecorder.OnDiamondUsing(5, "购买氮气道具");
                    UIManager.instance.playerInfo.nos++;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, 5);
                }
                else
                {
                    MessageBoxCtrl.ShowUp("你的钻石不足\n是否花费15元购买300钻石?", delegate()
                    {
                        using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo2 = jo.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo2.Call("Pay", new object[] { "TOOL4" });
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
                                    jo2.Call("Pay", new object[] { "024" });
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
                                    jo2.Call("Pay", new object[] { "004" });
                                }
                            }
                        }
                    }, null);
                    // The offered shop option and UpdateUIFortuneInfo are left in the ShopUI
                    // statics right after the prompt opens.
                    ShopUI.shopId = 5;
                    ShopUI.temp = UpdateUIFortuneInfo;
                    GameAudioManager.PlayAudio("ui_window");
                }
                // Logged whether or not the purchase went through.
                DataRecorder.OnPropPayment(1);
                break;
            case 1://magnet
                // Same flow as nitro, adding one magnet.
                if (UIManager.instance.playerInfo.diamond >= 5)
                {
                    UIManager.instance.playerInfo.diamond -= 5;
                    DataRecorder.OnDiamondUsing(5, "购买磁铁道具");
                    UIManager.instance.playerInfo.magnet++;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, 5);
                }
                else
                {
                    MessageBoxCtrl.ShowUp("你的钻石不足\n是否花费15元购买300钻石?", delegate()
                    {
                        using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo2 = jo.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo2.Call("Pay", new object[] { "TOOL4" });
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
                                    jo2.Call("Pay", new object[] { "024" });
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
                                    jo2.Call("Pay", new object[] { "004" });
                                }
                            }
                        }
                    }, null);
                    ShopUI.shopId = 5;
                    ShopUI.temp = UpdateUIFortuneInfo;
                    GameAudioManager.PlayAudio("ui_window");
                }
                DataRecorder.OnPropPayment(2);
                break;
            case 2://fix
                // Same flow again, adding one fix item; its payment log id is 0, while nitro logs
                // 1 and magnet logs 2.
                if (UIManager.instance.playerInfo.diamond >= 5)
                {
                    UIManager.instance.playerInfo.diamond -= 5;
                    DataRecorder.OnDiamondUsing(5, "购买修理道具");
                    UIManager.instance.playerInfo.fix++;
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, 5);
                }
                else
                {
                    MessageBoxCtrl.ShowUp("你的钻石不足\n是否花费15元购买300钻石?", delegate()
                    {
                        using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo2 = jo.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo2.Call("Pay", new object[] { "TOOL4" });
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
                                    jo2.Call("Pay", new object[] { "024" });
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
                                    jo2.Call("Pay", new object[] { "004" });
                                }
                            }
                        }
                    }, null);
                    ShopUI.shopId = 5;
                    ShopUI.temp = UpdateUIFortuneInfo;
                    GameAudioManager.PlayAudio("ui_window");
                }
                DataRecorder.OnPropPayment(0);
                break;
            case 3://复活加速
                // Each flag can be bought once. With 800 coins and the flag unset, the balance
                // becomes 300 and the flag is set. A flag already set shows the repeat message
                // whatever the balance is.
                if (UIManager.instance.playerInfo.money >= 500 && !UIManager.instance.playerInfo.rebornspeedup)
                {
                    UIManager.instance.playerInfo.money -= 500;
                    UIManager.instance.playerInfo.rebornspeedup = true;
                    DataRecorder.OnCoinUsing(500, "复活加速");
                    MessageBoxCtrl.ShowUp("购买成功", null);
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(53, 500);
                }
                else if (UIManager.instance.playerInfo.rebornspeedup)
                {
                    MessageBoxCtrl.ShowUp("您这局游戏已经购买过该道具,不能重复购买.", null);
                    GameAudioManager.PlayAudio("ui_window");
                }
                else
                {
                    // Reached only when the flag is unset and coins are below 500. The cash offer
                    // uses a different set of Pay codes from the diamond items.
                    MessageBoxCtrl.ShowUp("你的钻石不足\n是否花费15元购买30000金币??", delegate()
                    {
                        using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo2 = jo.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo2.Call("Pay", new object[] { "TOOL9" });
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
                                    jo2.Call("Pay", new object[] { "029" });
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
                                    jo2.Call("Pay", new object[] { "009" });
                                }
                            }
                        }
                    }, null);
                    ShopUI.shopId = 7;
                    ShopUI.temp = UpdateUIFortuneInfo;
                    GameAudioManager.PlayAudio("ui_window");
                }
                DataRecorder.OnSkillPayment(0);
                break;
            case 4://回能增强
                // Same rules as the rebirth boost, applied to the energybonus flag.
                if (UIManager.instance.playerInfo.money >= 500 && !UIManager.instance.playerInfo.energybonus)
                {
                    UIManager.instance.playerInfo.money -= 500;
                    UIManager.instance.playerInfo.energybonus = true;
                    DataRecorder.OnCoinUsing(500, "回能增强");
                    MessageBoxCtrl.ShowUp("购买成功", null);
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(53, 500);
                }
                else if (UIManager.instance.playerInfo.energybonus)
                {
                    MessageBoxCtrl.ShowUp("您这局游戏已经购买过该道具,不能重复购买.", null);
                    GameAudioManager.PlayAudio("ui_window");
                }
                else
                {
                    MessageBoxCtrl.ShowUp("你的钻石不足\n是否花费15元购买30000金币??", delegate()
                    {
                        using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo2 = jo.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo2.Call("Pay", new object[] { "TOOL9" });
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
                                    jo2.Call("Pay", new object[] { "029" });
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
                                    jo2.Call("Pay", new object[] { "009" });
                                }
                            }
                        }
                    }, null);
                    ShopUI.shopId = 7;
                    ShopUI.temp = UpdateUIFortuneInfo;
                    GameAudioManager.PlayAudio("ui_window");
                }
                DataRecorder.OnSkillPayment(1);
                break;
            case 5://起点加速
                // Same rules again, applied to the openningspeedup flag.
                if (UIManager.instance.playerInfo.money >= 500 && !UIManager.instance.playerInfo.openningspeedup)
                {
                    UIManager.instance.playerInfo.money -= 500;
                    UIManager.instance.playerInfo.openningspeedup = true;
                    DataRecorder.OnCoinUsing(500, "起点加速");
                    MessageBoxCtrl.ShowUp("购买成功", null);
                    GameAudioManager.PlayAudio("ui_buy");
                    AchievementManager.UpdateAchievementState(53, 500);
                }
                else if (UIManager.instance.playerInfo.openningspeedup)
                {
                    MessageBoxCtrl.ShowUp("您这局游戏已经购买过该道具,不能重复购买.", null);
                    GameAudioManager.PlayAudio("ui_window");
                }
                else
                {
                    MessageBoxCtrl.ShowUp("你的钻石不足\n是否花费15元购买30000金币??", delegate()
                    {
                        using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo2 = jo.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo2.Call("Pay", new object[] { "TOOL9" });
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
                                    jo2.Call("Pay", new object[] { "029" });
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
                                    jo2.Call("Pay", new object[] { "009" });
                                }
                            }
                        }
                    }, null);
                    ShopUI.shopId = 7;
                    ShopUI.temp = UpdateUIFortuneInfo;
                    GameAudioManager.PlayAudio("ui_window");
                }
                DataRecorder.OnSkillPayment(2);
                break;
            case 6://补满道具
                // Hands option 10 to ShopUI together with onPurchesd, which the shared tail below
                // also calls.
                ShopUI.CostRMBConfirm(10, onPurchesd);
                GameAudioManager.PlayAudio("ui_window");
                DataRecorder.OneKeyFullPayment();
                break;
        }

        // Every branch ends here. The edited record is saved, read back so UIManager holds the
        // stored copy, and onPurchesd redraws the caller's view.
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        onPurchesd();
    }

    /// <summary>
    /// 从按钮名称中取得购买项，并发起人民币购买
    /// </summary>
    /// <param name="name"></param>
    public void CostRMB(string name)
    {
        string[] param = name.Split('_');
        // The option is the second '_' part of the button name, e.g. "rmb_1_btn" gives 1. A name
        // with no underscore throws on the index.
        costRMB = int.Parse(param[1]);
        CostRMBs(() =>
        {
            UpdateUIFortuneInfo();
        });
        GameAudioManager.PlayAudio("ui_plusbtn");
    }

    /// <summary>
    /// 根据购买项弹出对应的人民币购买确认
    /// </summary>
    public void CostRMBs(System.Action onPurchesd)
    {
        switch (costRMB)
        {
            case 0://goto shop
                // The stamina offer opens only below 99; at 99 or more a cap message shows
                // instead.
                if (UIManager.instance.playerInfo.sp < 99)
                {
                    ShopUI.CostRMBConfirm(2, onPurchesd);
                }
                else
                {
                    MessageBoxCtrl.ShowUp("体力已达上限", null);
                    GameAudioManager.PlayAudio("ui_window");
                }
                break;
            // Options 1 and 2 map to ShopUI confirmations 7 and 5, and any other value does
            // nothing.
            case 1://goto lic
                ShopUI.CostRMBConfirm(7, onPurchesd);
                break;
            case 2://goto soul
                ShopUI.CostRMBConfirm(5, onPurchesd);
                break;
        }
    }
    /// <summary>
    /// 开启游戏，已在启动中则不重复启动
    /// </summary>
    public void StartGame()
    {
        // isStarting is set only after the stamina check passes inside the coroutine, so a tap
        // that fails the check can be retried.
        if (!isStarting)
        {
            StartCoroutine(StartGameAnim());
        }
    }

    /// <summary>
    /// 扣除体力并播放动画，等待后开启关卡；体力不足则弹出购买体力提示框
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartGameAnim()
    {
        // Guide step 3 moves to 5 and the tutorial pointer is removed before the stamina check, so
        // this happens even when stamina is short.
        if (UIManager.instance.playerInfo.uiguide == 3)
        {
            UIManager.instance.playerInfo.uiguide = 5;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
            TeachLead.instance.DestorySelf();
        }
        // Reloads the map record by id and stores it on the map controller, which the stamina
        // check reads.
        MainMapUICtrl.instance.stmapInfo = LocalDataService.GetStMapInfoById(stmap.id);
        // Stamina is compared to the cost of the level this screen starts.
        if (UIManager.instance.playerInfo.sp >= MainMapUICtrl.instance.stmapInfo.vitnum)
        {
            // Example: sp 30 and vitnum 6 leave 24. A pending licence use also takes one from
            // licnum, and useLic is cleared so it does not carry over to the next race.
            isStarting = true;
            GameAudioManager.PlayBGM("ui_begin");
            UIManager.instance.playerInfo.sp -= MainMapUICtrl.instance.stmapInfo.vitnum;
            if (MainMenuUICtrl.useLic)
            {
                UIManager.instance.playerInfo.licnum--;
            }
            MainMenuUICtrl.useLic = false;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
            // The stamina animation and the new value play during the 0.75 s wait before the race
            // loads.
            this["vitanim"].Set(true);
            this["vit"].Set(UIManager.instance.playerInfo.sp);
            yield return new WaitForSeconds(0.75f);

            GameManager.StartGame(UIManager.instance.playerInfo, stmap, dymap, MainMenuUICtrl.instance.car, MainMenuUICtrl.instance.hasCar, MainMenuUICtrl.instance.roleInfo, MainMenuUICtrl.instance.hasRoleInfo);
        }
        else
        {
            // When stamina is short, a cash offer opens, with the Pay code again chosen by
            // SMSMODE.
            MessageBoxCtrl.ShowUp("您的体力不足\n是否花费10元购买50体力?\n退出游戏休息一会也能恢复体力", delegate()
            {
                using (AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo2 = jo.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        if (Openning.SMSMODE.Equals("TELECOM"))
                        {
                            jo2.Call("Pay", new object[] { "TOOL7" });
                        }
                        else if (Openning.SMSMODE.Equals("CMCC"))
                        {
                            jo2.Call("Pay", new object[] { "027" });
                        }
                        else if (Openning.SMSMODE.Equals("UNICOM"))
                        {
                            jo2.Call("Pay", new object[] { "007" });
                        }
                    }
                }
            }, null);
            ShopUI.shopId = 2;
            GameAudioManager.PlayAudio("ui_window");
        }
        // Logged on both paths, and only after the wait on the success path.
        DataRecorder.OnNextStepInPrepare();
    }

    public override void Close()
    {
        // Switches back to the map screen like CloseMainConfigureUI, but removes the panel from
        // UIManager.panels and closes it instead of sliding it away.
        GameAudioManager.PlayAudio("ui_back");
        MainMapUICtrl.instance.ConfigureToMainMap();
        UIManager.panels.Remove(gameObject);
        UIManager.panels.Remove(gameObject);
        base.Close();
    }

    /// <summary>
    /// 返回地图界面，切换背景图片并移出本界面
    /// </summary>
    public void CloseMainConfigureUI()
    {
        // Slides the panel 1500 units up over 0.1 s and keeps it alive, so it can be opened again.
        GameAudioManager.PlayAudio("ui_back");
        MainMapUICtrl.instance.ConfigureToMainMap();
        StartCoroutine(UIManager.instance.CutoverBg());
        UIManager.PanelTweenPosition(gameObject, 0.1f, Vector3.zero, new Vector3(0f, 1500f, 0f));
    }
    public void OpenMainConfigureUI()
    {
        // A reused panel reads the map picked now.
        if (instance == this) Init();
        // Redraws the currency labels, then plays the reverse of the dismissal tween, moving from
        // 1500 units up back to the origin.
        UpdateUIFortuneInfo();
        StartCoroutine(UIManager.instance.CutoverBg());
        UIManager.PanelTweenPosition(gameObject, 0.1f, new Vector3(0f, 1500f, 0f), Vector3.zero);
    }
}
