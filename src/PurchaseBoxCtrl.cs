/*
 * Drives the purchase popup spawned by OpenPurchaseBoxCtrl, which records which offer to show and
 * then runs Init. Init reveals one of six prefab sections for index 1 to 6; any other index builds
 * a driver-recruit card for roleindex. The real-money buttons hand MessageBoxCtrl a lambda that
 * calls the Android activity's Pay with a code chosen by Openning.SMSMODE, then set ShopUI.shopId.
 * The currency-priced bundles either offer such a top-up or deduct the currency, grant the items
 * through LocalDataService, refresh the main menu and close the popup. The static instance always
 * points to the most recently initialised popup.
 */
using UnityEngine;

public class PurchaseBoxCtrl : GameCtrlBase
{
    #region Fields
    /// <summary>
    /// Overwritten in Init by each new popup, so it refers to the latest one even after that one is
    /// closed.
    /// </summary>
    public static PurchaseBoxCtrl instance;
    /// <summary>
    /// Selects the section shown by Init: 1 to 6 choose a fixed offer, and any other value shows
    /// the recruit card.
    /// </summary>
    private int index;
    /// <summary>
    /// Static role id used only by the recruit card, so it matters only when index is outside 1 to
    /// 6.
    /// </summary>
    private int roleindex;
    #endregion

    #region UnityFunctions

    #endregion

    #region PublicFunctions
    /// <summary>
    /// Both values are written before Init, which reads them straight away.
    /// </summary>
    public static GameObject OpenPurchaseBoxCtrl(GameObject _parent,int _index,int _roleindex)
    {
        GameObject gameobj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/PurchaseBox"));
        gameobj.name = "PurchaseBox";
        PurchaseBoxCtrl ctrl = gameobj.GetComponent<PurchaseBoxCtrl>();
        ctrl.index = _index;
        ctrl.roleindex = _roleindex;
        ctrl.Init();
        return gameobj;
    }
    #endregion

    #region PrivateFunctions
    protected override void Init()
    {
        instance = this;
        GameAudioManager.PlayAudio("ui_window");
        // Each branch only switches on a child object. Any index without a branch, including 0 and
        // negative values, falls through to InitCharacterBox.
        if (index == 1)
        {
            this["compsbox"].Set(true);
        }else if(index == 2)
        {
            this["giftbox"].Set(true);
        }else if(index == 3)
        {
            this["amgbox"].Set(true);
        }else if(index == 4)
        {
            this["bentleybox"].Set(true);
        }else if(index == 5)
        {
            this["malebox"].Set(true);
        }else if(index == 6)
        {
            this["femalebox"].Set(true);
        }else
        {
            InitCharacterBox();
        }

        base.Init();
    }

#region 页面点击函数

#region 按钮点击

    /// <summary>
    /// The payment runs inside the ShowUp lambda. SMSMODE picks one of three carrier codes, and any
    /// other SMSMODE value makes no Pay call. shopId 17 is assigned after ShowUp returns,
    /// independently of that lambda.
    /// </summary>
    public void BuyComponents()
    {
        MessageBoxCtrl.ShowUp("你确定花费5元购买车神零件包吗?", () => {
            // The using blocks dispose the JNI references to the UnityPlayer class and the current
            // activity after the Pay call.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    if (Openning.SMSMODE.Equals("TELECOM"))
                    {
                        jo.Call("Pay", new object[] { "TOOL25" });
                    }
                    else if (Openning.SMSMODE.Equals("CMCC"))
                    {
                        jo.Call("Pay", new object[] { "038" });
                    }
                    else if (Openning.SMSMODE.Equals("UNICOM"))
                    {
                        jo.Call("Pay", new object[] { "018" });
                    }
                }
            }
            return;
        });
        ShopUI.shopId = 17;
        GameAudioManager.PlayAudio("ui_buy");
    }

    /// <summary>
    /// Same flow as BuyComponents, with its own three carrier codes and shopId 18.
    /// </summary>
    public void BuyGift()
    {
        MessageBoxCtrl.ShowUp("你确定花费2元购买新手大礼包吗?", () => {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    if (Openning.SMSMODE.Equals("TELECOM"))
                    {
                        jo.Call("Pay", new object[] { "TOOL24" });
                    }
                    else if (Openning.SMSMODE.Equals("CMCC"))
                    {
                        jo.Call("Pay", new object[] { "037" });
                    }
                    else if (Openning.SMSMODE.Equals("UNICOM"))
                    {
                        jo.Call("Pay", new object[] { "017" });
                    }
                }
            }
            return;
        });
        ShopUI.shopId = 18;
        GameAudioManager.PlayAudio("ui_buy");
    }

    /// <summary>
    /// Costs 200 diamonds. With fewer than 200 the player is only offered a paid diamond top-up,
    /// and ShopUI.temp is pointed at the fortune refresh.
    /// </summary>
    public void BuyAMG()
    {
        if(UIManager.instance.playerInfo.diamond < 200)
        {
            GameAudioManager.PlayAudio("ui_button");
            MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () => {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        if (Openning.SMSMODE.Equals("TELECOM"))
                        {
                            jo.Call("Pay", new object[] { "TOOL4" });
                        }
                        else if (Openning.SMSMODE.Equals("CMCC"))
                        {
                            jo.Call("Pay", new object[] { "024" });
                        }
                        else if (Openning.SMSMODE.Equals("UNICOM"))
                        {
                            jo.Call("Pay", new object[] { "004" });
                        }
                    }
                }
                return;
            });
            ShopUI.shopId = 5;
            ShopUI.temp = MainMenuUICtrl.instance.UpdateUIFortuneInfo;
        }else
        {
            // The purchase path writes the flag, a new car row and the lowered balance before any
            // UI refresh, so the refreshed menu reads the new state.
            DataRecorder.Payment();
            GameAudioManager.PlayAudio("ui_buy");
            UIManager.instance.playerInfo.isBuyGift = true;
            DyCarInfo dyacar = new DyCarInfo();
            StCarInfo stacar = LocalDataService.GetStCarInfoById(13);
            // The new car id is the stored car count plus one, so with 4 cars stored the new car
            // gets id 5.
            dyacar.id = LocalDataService.GetAllDyCarInfo().Length + 1;
            dyacar.st_id = 13;
            // The dynamic car copies the six base stats of static car 13 and starts at star 0 and
            // color 0.
            dyacar.hp = stacar.hp;
            dyacar.mana = stacar.mana;
            dyacar.power = stacar.power;
            dyacar.smart = stacar.smart;
            dyacar.turto = stacar.turto;
            dyacar.speed = stacar.speed;
            dyacar.star = 0;
            dyacar.color = 0;
            LocalDataService.InsertDyCarInfo(dyacar);
            // The balance check above ensures this leaves at least 0: for example, 250 diamonds
            // become 50.
            UIManager.instance.playerInfo.diamond -= 200;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            MessageBoxCtrl.ShowUp("恭喜你，获得奔驰AMG！");
            MainMenuUICtrl.instance.ReshowGiftButtons();
            MainMenuUICtrl.instance.UpdateUIFortuneInfo();
            // Achievement 64 is advanced by the diamond amount spent, 200 here and 300 in
            // BuyMaleCharacterGift.
            AchievementManager.UpdateAchievementState(64, 200);
            AchievementManager.OpenAchievementBox();
            // The overridden Close plays the button sound after the buy sound.
            Close();
        }
    }

    /// <summary>
    /// Same Pay flow as BuyComponents, with its own three carrier codes and shopId 16.
    /// </summary>
    public void BuyBentley()
    {
        MessageBoxCtrl.ShowUp("你确定花费20元购买宾利C吗?", () => {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    if (Openning.SMSMODE.Equals("TELECOM"))
                    {
                        jo.Call("Pay", new object[] { "TOOL26" });
                    }
                    else if (Openning.SMSMODE.Equals("CMCC"))
                    {
                        jo.Call("Pay", new object[] { "039" });
                    }
                    else if (Openning.SMSMODE.Equals("UNICOM"))
                    {
                        jo.Call("Pay", new object[] { "019" });
                    }
                }
            }
            return;
        });
        ShopUI.shopId = 16;
        GameAudioManager.PlayAudio("ui_buy");
    }

    /// <summary>
    /// Costs 10000 coins. With fewer than 10000 only a paid coin top-up is offered, using shopId 7
    /// and the same fortune refresh callback.
    /// </summary>
    public void BuyFemaleCharacterGift()
    {
        if(UIManager.instance.playerInfo.money < 10000)
        {
            GameAudioManager.PlayAudio("ui_button");
            MessageBoxCtrl.ShowUp("您的金币不足\n是否花费15元购买30000金币?",()=>{
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        if (Openning.SMSMODE.Equals("TELECOM"))
                        {
                            jo.Call("Pay", new object[] { "TOOL9" });
                        }
                        else if (Openning.SMSMODE.Equals("CMCC"))
                        {
                            jo.Call("Pay", new object[] { "029" });
                        }
                        else if (Openning.SMSMODE.Equals("UNICOM"))
                        {
                            jo.Call("Pay", new object[] { "009" });
                        }
                    }
                }
                return;
            });
            ShopUI.shopId = 7;
            ShopUI.temp = MainMenuUICtrl.instance.UpdateUIFortuneInfo;
        }else
        {
            DataRecorder.Payment();
            GameAudioManager.PlayAudio("ui_buy");
            UIManager.instance.playerInfo.isBuyFemale = true;
            DyRoleInfo song = LocalDataService.GetDyRoleById(10);
            // Roles 10, 11 and 15 each gain 30 pic. These changes are only persisted by the
            // UpdateDyRole calls further down.
            song.pic += 30;
            DyRoleInfo tsl01 = LocalDataService.GetDyRoleById(11);
            tsl01.pic += 30;
            DyRoleInfo ddl01 = LocalDataService.GetDyRoleById(15);
            ddl01.pic += 30;
            DyRoleInfo carrie = LocalDataService.GetDyRoleById(5);
            // A role not yet obtained (gain 0) is granted at level 1 and advances achievement 66
            // by one. A role already owned is instead passed to Tools.RoleChangeToEXP with its
            // level, current exp and the static role's pexp.
            if (carrie.gain == 0)
            {
                carrie.gain = 1;
                carrie.level = 1;
                AchievementManager.UpdateAchievementState(66, 1);
            }else
            {
                int temp1 = carrie.level;
                int temp2 = carrie.exp;
                int temp3 = LocalDataService.GetStRoleById(carrie.id).pexp;
                Tools.RoleChangeToEXP(temp2, temp3, temp1, carrie);
            }
            DyRoleInfo alice = LocalDataService.GetDyRoleById(8);
            if (alice.gain == 0)
            {
                alice.gain = 1;
                alice.level = 1;
                AchievementManager.UpdateAchievementState(66, 1);
            }else
            {
                int temp1 = alice.level;
                int temp2 = alice.exp;
                int temp3 = LocalDataService.GetStRoleById(alice.id).pexp;
                Tools.RoleChangeToEXP(temp2, temp3, temp1, alice);
            }
            // All five roles are saved only after every change has been applied, so each saved row
            // carries its final values.
            LocalDataService.UpdateDyRole(song);
            LocalDataService.UpdateDyRole(tsl01);
            LocalDataService.UpdateDyRole(ddl01);
            LocalDataService.UpdateDyRole(carrie);
            LocalDataService.UpdateDyRole(alice);
            // Coins go down by exactly the 10000 checked above, and achievement 53 is advanced by
            // the same amount.
            UIManager.instance.playerInfo.money -= 10000;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            MessageBoxCtrl.ShowUp("恭喜你，获得女神礼包！");
            MainMenuUICtrl.instance.ReshowGiftButtons();
            MainMenuUICtrl.instance.UpdateUIFortuneInfo();
            AchievementManager.UpdateAchievementState(53, 10000);
            AchievementManager.OpenAchievementBox();
            Close();
        }
    }

    /// <summary>
    /// Mirrors BuyFemaleCharacterGift but costs 300 diamonds. Roles 4, 13 and 14 gain 40 pic, roles
    /// 9 and 12 are granted or converted, and the top-up prompt matches the one in BuyAMG.
    /// </summary>
    public void BuyMaleCharacterGift()
    {
        if(UIManager.instance.playerInfo.diamond < 300)
        {
            GameAudioManager.PlayAudio("ui_button");
            MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () => {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        if (Openning.SMSMODE.Equals("TELECOM"))
                        {
                            jo.Call("Pay", new object[] { "TOOL4" });
                        }
                        else if (Openning.SMSMODE.Equals("CMCC"))
                        {
                            jo.Call("Pay", new object[] { "024" });
                        }
                        else if (Openning.SMSMODE.Equals("UNICOM"))
                        {
                            jo.Call("Pay", new object[] { "004" });
                        }
                    }
                }
                return;
            });
            ShopUI.shopId = 5;
            ShopUI.temp = MainMenuUICtrl.instance.UpdateUIFortuneInfo;
        }else
        {
            DataRecorder.Payment();
            GameAudioManager.PlayAudio("ui_buy");
            UIManager.instance.playerInfo.isBuyMale = true;
            DyRoleInfo weiWei = LocalDataService.GetDyRoleById(4);
            weiWei.pic += 40;
            DyRoleInfo zhangdada = LocalDataService.GetDyRoleById(13);
            zhangdada.pic += 40;
            DyRoleInfo asuka = LocalDataService.GetDyRoleById(14);
            asuka.pic += 40;
            DyRoleInfo widow = LocalDataService.GetDyRoleById(9);
            // Same grant-or-convert rule as for the female bundle: a first grant sets level 1 and
            // advances achievement 66, and an owned role goes through Tools.RoleChangeToEXP.
            if (widow.gain == 0)
            {
                widow.gain = 1;
                widow.level = 1;
                AchievementManager.UpdateAchievementState(66, 1);
            }else
            {
                int temp1 = widow.level;
                int temp2 = widow.exp;
                int temp3 = LocalDataService.GetStRoleById(widow.id).pexp;
                Tools.RoleChangeToEXP(temp2, temp3, temp1, widow);
            }
            DyRoleInfo ase = LocalDataService.GetDyRoleById(12);
            if (ase.gain == 0)
            {
                ase.gain = 1;
                ase.level = 1;
                AchievementManager.UpdateAchievementState(66, 1);
            }else
            {
                int temp1 = ase.level;
                int temp2 = ase.exp;
                int temp3 = LocalDataService.GetStRoleById(ase.id).pexp;
                Tools.RoleChangeToEXP(temp2, temp3, temp1, ase);
            }             
            LocalDataService.UpdateDyRole(weiWei);
            LocalDataService.UpdateDyRole(zhangdada);
            LocalDataService.UpdateDyRole(asuka);
            LocalDataService.UpdateDyRole(widow);
            LocalDataService.UpdateDyRole(ase);
            UIManager.instance.playerInfo.diamond -= 300;
            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            MessageBoxCtrl.ShowUp("恭喜你，获得男神礼包！");
            MainMenuUICtrl.instance.ReshowGiftButtons();
            MainMenuUICtrl.instance.UpdateUIFortuneInfo();
            AchievementManager.UpdateAchievementState(64, 300);
            AchievementManager.OpenAchievementBox();
            Close();
        }
    }

    /// <summary>
    /// Fills the recruit card from the static row for roleindex. Only roles 6, 9, 12, 13, 14 and 15
    /// have a fight-point range; any other id leaves that label set to string.Empty.
    /// </summary>
    private void InitCharacterBox()
    {
        StRoleInfo role = LocalDataService.GetStRoleById(roleindex);
        string fightPoint = string.Empty;
        switch (roleindex) {
        case 6:
            fightPoint = "876~933";
            break;
        case 9:
            fightPoint = "747~762";
            break;
        case 12:
            fightPoint = "739~761";
            break;
        case 13:
            fightPoint = "888~923";
            break;
        case 14:
            fightPoint = "893~949";
            break;
        case 15:
            fightPoint = "752~768";
            break;
        }
        this["title"].Set(role.color + "级车手招募");
        // Ids below 10 are zero-padded to match the resource names, so role 6 loads Characters/06
        // and role 12 loads Characters/12.
        this["character"].Set(Resources.Load<Sprite>(roleindex < 10 ? string.Format("Characters/0{0}", roleindex) : string.Format("Characters/{0}", roleindex)));
        this["name"].Set(role.name);
        this["lic"].Set("jiazhao" + role.lic);
        this["fightpoint"].Set(fightPoint);
        this["characterbox"].Set(true);
    }

    /// <summary>
    /// Hides both main menus and opens the summon UI with a callback that reopens them, then closes
    /// this popup. isEnter3D is cleared before the menus close.
    /// </summary>
    public void OpenSummonUI()
    {
        DataRecorder.OnSummonDriverClick();
        GameAudioManager.PlayAudio("ui_button");
        MainMenuUICtrl.instance.isEnter3D = false;
        MainMenuUICtrl.instance.CloseMainMenuUI();
        MainMenu3DUICtrl.instance.CloseMainMenu3DUICtrl();
        SummonUICtrl.OpenSummonUICtrl(UIManager.instance.ui,()=>{
            MainMenuUICtrl.instance.OpenMainMenuUI();
            MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
        });
        Close();
    }
    #endregion

    #region 按钮点击特效
    /// <summary>
    /// Every close path, including the three successful bundle purchases, plays the button sound
    /// here before the base close.
    /// </summary>
    public override void Close()
    {
        GameAudioManager.PlayAudio("ui_button");
        base.Close();
    }
    #endregion

#endregion
#endregion
}
