/*
 * Runs the in-game shop panel. It switches between four item tabs, sells consumables for coins or
 * diamonds, starts real-money purchases through the Android activity, grants their rewards and
 * opens loot boxes with weighted random rolls. Init loads player data, cars, props and components
 * from LocalDataService into static caches; each purchase edits those caches or
 * UIManager.instance.playerInfo, writes them back and reloads them. A real-money purchase happens
 * in two steps: a confirm method records shopId and a completion callback in temp and calls Pay,
 * and CostRMBItem later grants the reward for whatever shopId holds at that moment. The static num
 * is shared scratch for both the stamina shortfall (99 minus sp) and box rolls.
 */
using UnityEngine;
using System;

/// <summary>
/// Many fields are static so the static confirm and reward helpers can reach them without an
/// instance; instance is set by both Awake and Init.
/// </summary>
public class ShopUI : GameCtrlBase
{
    public static ShopUI instance;
    /// <summary>
    /// Static car ids the premium box can award; RandomRepeatRMB picks one with Random.Range(0, 4),
    /// so exactly these four entries are eligible.
    /// </summary>
    private int[] cars = { 5, 6, 7, 10 };
    /// <summary>
    /// Index 0 to 3 of the tab currently shown; ChooseItem and BtnChooseItem hide item{lastHit} and
    /// then store the new index here.
    /// </summary>
    private int lastHit = 0;
    /// <summary>
    /// Also holds the stamina shortfall 99 - sp. Init, UpdateUIFortuneInfo and SavePlayData
    /// overwrite it, so a box roll must be used before any of them runs.
    /// </summary>
    private static int num;			//随机数
    /// <summary>
    /// Id of the pending purchase. CostRMB, BuyMoney, the confirm switch and the low-balance
    /// branches set it; CostRMBItem and BuyMoneyItem switch on it to decide what to grant.
    /// </summary>
    public static int shopId = 0;
    /// <summary>
    /// Cleared at the start of CostRMBItem and BuyMoneyItem; RandomCar sets it when the drawn car
    /// is already owned, so no second record is inserted.
    /// </summary>
    private static bool has = false; //是否有该车
    /// <summary>
    /// Static data of the car last drawn by the static RandomCarSoul or RandomCar, used for the
    /// message text.
    /// </summary>
    private static StCarInfo car;
    /// <summary>
    /// Owned cars, loaded in Init and reloaded by RandomCar after each write.
    /// </summary>
    private static DyCarInfo[] hasCar;
    /// <summary>
    /// Owned props; SaveDyProp writes one entry and reloads the whole array.
    /// </summary>
    private static DyProp[] dyProp;
    /// <summary>
    /// Component counts in a 0-based array whose stored ids are one higher, so index i is saved
    /// under id i + 1; car souls sit at index car id + 11.
    /// </summary>
    private static ComponentInfo[] component;
    public static bool isLicenceToShop; // 是否刚从VIP证件界面返回商城
    /// <summary>
    /// Set in Init and cleared in Close; CostRMBItem refreshes the currency labels only while it is
    /// true.
    /// </summary>
    public bool isOpen;  // 是否打开了商城界面 防止GetComponent找到MainMenuUICtrl
    /// <summary>
    /// Callback run by CostRMBItem after it grants a real-money reward; CostRMBConfirm sets it, and
    /// so do most low-balance branches that offer a currency pack.
    /// </summary>
    public static Action temp;
    /// <summary>
    /// Scratch record for component ids 996 and 997, which the RandomRepeatJin and RandomRepeatRMB
    /// boxes fetch by id and not by array index.
    /// </summary>
    private ComponentInfo componentInfo;
    /// <summary>
    /// Box being opened: 0 for RandomRepeatRMB, 1 for RandomRepeatJin, 2 for RandomRepeatYin, 3 for
    /// RandomRepeatTong. The instance RandomCarPart and RandomCarSoul pass 4 - indexBox to
    /// OpenBoxCtrl.OpenBox, which gives the same 4, 3, 2 or 1 each box method passes directly.
    /// </summary>
    private int indexBox;
    /// <summary>
    /// Car state of a premium box roll: RandomRepeatRMB fills carbox with the static data,
    /// hasCarbox with the owned record or null and randomCar with the index into cars;
    /// UpdateDyCarInfo then uses carbox and hasCarbox.
    /// </summary>
    private StCarInfo carbox;
    private DyCarInfo hasCarbox;
    private int randomCar;

    //打开商城UI
    public static GameObject OpenShoppUICtrl(GameObject parent, Action onClose)
    {
        // Loads the shop prefab from Resources and instantiates it under parent; the prefab must
        // carry a ShopUI component, otherwise ctrl is null on the next lines.
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/ShoppingUI"));
        go.name = "ShopUI";
        ShopUI ctrl = go.GetComponent<ShopUI>();
        ctrl.onClose = onClose;
        // Init resets tab and purchase state and loads the data caches, so the shop is ready to
        // use when this returns the new object.
        ctrl.Init();
        return go;
    }

    void Awake()
    {
        // Registers early so code reading ShopUI.instance finds this panel even before Init runs;
        // Init assigns it again.
        instance = this;
    }

    protected override void Init()
    {
        instance = this;
        // Per-open reset. Because lastHit starts at 0, tab 0 counts as already shown, and choosing
        // it again skips the widget switch in ChooseItem.
        lastHit = 0;
        isOpen = true;
        shopId = 0;
        num = 0;
        has = false;
        // A nonzero shopUIIndex on the role screen opens tab 3 at once; the Unity null check skips
        // this when no role controller exists.
        if(MainRoleUICtrl.instance&&MainRoleUICtrl.instance.shopUIIndex!=0)
        {
            ChooseItem("itemlb3");
        }
        // Runs after the tab 3 check, so returning from the licence screen wins and shows tab 2;
        // the flag is cleared so the next open starts on tab 0.
        if (isLicenceToShop)
        {
            this.ChooseItem("itemlb2");
            isLicenceToShop = false;
        }
        // The tab choices above only move widgets, which is why they can run before these caches
        // are loaded.
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo(); // 更新玩家数据
        hasCar = LocalDataService.GetAllDyCarInfo();  // 更新汽车
        dyProp = LocalDataService.GetDyPropAllInfos();
        component = LocalDataService.GetAllComponentInfo();
        UpdateUIFortuneInfo();

        // Example: sp 72 gives num 27, the number of points the refill on tab 0 would buy.
        num = 99 - UIManager.instance.playerInfo.sp;         // 获取需要购买的体力数
        this["vitinfo"].Set(num);      // 设置需要购买的体力数
        // base.Init is called last, after every label already holds current values.
        base.Init();
    }

    //显示不同的商品
    public void ChooseItem(string name)
    {
        // The tab digit is the seventh character: "itemlb3" yields "3". Only single-digit tabs
        // work, and a name shorter than seven characters throws here.
        DataRecorder.OnShopPanel(int.Parse(name.Substring(6, 1)));
        GameAudioManager.PlayAudio("ui_button");
        // The guard matters because showing item N and then hiding item lastHit would hide the tab
        // just shown when both are the same.
        if (lastHit != int.Parse(name.Substring(6, 1)))
        {
            // The highlight widget jumps to the position of the new tab's label.
            this["selected"].target.transform.localPosition = this[string.Format("itemlb{0}", name.Substring(6, 1))].target.transform.localPosition;
            this[string.Format("item{0}", name.Substring(6, 1))].Set(true);
            this[string.Format("item{0}", lastHit.ToString())].Set(false);
            lastHit = int.Parse(name.Substring(6, 1));
        }

        // Tab 0 sells the stamina refill, so its point count is recomputed each time that tab is
        // chosen.
        if (name.Substring(6, 1).Equals("0"))
        {
            num = 99 - UIManager.instance.playerInfo.sp;     // 获取需要购买的体力数
            this["vitinfo"].Set(num);  // 设置需要购买的体力数
        }
    }

    //左右切换商品
    public void BtnChooseItem(string name)
    {
        GameAudioManager.PlayAudio("ui_change");

        // Steps through tabs 0 to 3 with wraparound: "-1" on tab 0 gives 3, and any other name on
        // tab 3 gives 0.
        int current = lastHit;
        if (name == "-1")
        {
            if (current != 0)
            {
                // The step size comes from the second character of name, so "-1" moves back by
                // one.
                current -= int.Parse(name.Substring(1, 1));
            }
            else
            {
                current = 3;
            }
        }
        else
        {
            if (current != 3)
            {
                // Any other name, such as "+1", adds the value of its second character; a
                // one-character name throws here.
                current += int.Parse(name.Substring(1, 1));
            }
            else
            {
                current = 0;
            }
        }

        if (current == 0)
        {
            num = 99 - UIManager.instance.playerInfo.sp;     // 获取需要购买的体力数
            this["vitinfo"].Set(num);  // 设置需要购买的体力数
        }

        // There is no equality guard as in ChooseItem; a one-step move always leaves current
        // different from lastHit, so the show-then-hide order is safe.
        this["selected"].target.transform.localPosition = this[string.Format("itemlb{0}", current.ToString())].target.transform.localPosition;
        this[string.Format("item{0}", current.ToString())].Set(true);
        this[string.Format("item{0}", lastHit.ToString())].Set(false);
        lastHit = current;
    }

    //购买静态道具
    public void CostRMB(string name)
    {
        // Button names carry the id after an underscore, for example "rmb_4" gives 4; a name
        // without an underscore throws on shopName[1].
        string[] shopName = name.Split('_');
        shopId = int.Parse(shopName[1]);           // 获得所选道具的id
        // Ids 0 to 2 add stamina, so they are refused at the cap of 99 before any payment prompt
        // appears.
        if (shopId == 0 || shopId == 1 || shopId == 2)                              // 是否是增加体力的道具
        {
            if (UIManager.instance.playerInfo.sp >= 99)                    // 是否超出体力上限
            {
                GameAudioManager.PlayAudio("ui_window");
                MessageBoxCtrl.ShowUp("体力已达上限");
                return;
            }
        }
        // UpdateUIFortuneInfo becomes temp, so the labels refresh once CostRMBItem grants the
        // item.
        CostRMBConfirm(shopId, UpdateUIFortuneInfo);
    }

    //购买静态道具
    public static void CostRMBConfirm(int id, Action onPurchesd = null)
    {
        // Static so other screens can start a real-money purchase without a shop instance.
        GameAudioManager.PlayAudio("ui_buy");
        // temp is replaced on every call, even for an id no case handles.
        temp = onPurchesd;
        // Each case shows a priced prompt. On confirm, the lambda gets the current Android
        // activity through UnityPlayer.currentActivity and calls its Java Pay method with a code
        // chosen by Openning.SMSMODE. If SMSMODE matches none of the three strings, Pay is not
        // called.
        switch (id) // shopId 对应ItemTable中的CostRMBData 中的Id
        {
            case 0:
                MessageBoxCtrl.ShowUp("你确定花费1元购买3体力?", () =>
                {
                    // The using blocks dispose both Java handles once Pay returns.
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL19");
                            }
                            else if(Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "025");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "005");
                            }
                        }
                    }
                });
                // shopId is set right after the prompt is shown, before the player answers.
                // CostRMBItem reads it later, so starting another purchase in between changes what
                // gets granted.
                shopId = 0;
                break;
            // Ids 1 to 14 follow the same pattern as id 0; only the prompt text and the three Pay
            // codes differ.
            case 1:
                MessageBoxCtrl.ShowUp("你确定花费5元购买20体力?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL20");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "026");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "006");
                            }
                        }
                    }
                });
                shopId = 1;
                break;
            case 2:
                MessageBoxCtrl.ShowUp("你确定花费10元购买50体力?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL7");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "027");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "007");
                            }
                        }
                    }
                });
                shopId = 2;
                break;
            case 3:
                MessageBoxCtrl.ShowUp("你确定花费1元购买10钻石?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL2");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "022");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "002");
                            }
                        }
                    }
                });
                shopId = 3;
                break;
            case 4:
                MessageBoxCtrl.ShowUp("你确定花费5元购买80钻石?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL3");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "023");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "003");
                            }
                        }
                    }
                });
                shopId = 4;
                break;
            case 5:
                MessageBoxCtrl.ShowUp("你确定花费15元购买300钻石?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL4");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "024");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "004");
                            }
                        }
                    }
                });
                shopId = 5;
                break;
            case 6:
                MessageBoxCtrl.ShowUp("你确定花费5元购买8000金币?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL8");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "028");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "008");
                            }
                        }
                    }
                });
                shopId = 6;
                break;
            case 7:
                MessageBoxCtrl.ShowUp("你确定花费15元购买30000金币?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL9");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "029");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "009");
                            }
                        }
                    }
                });
                shopId = 7;
                break;
            case 8:
                MessageBoxCtrl.ShowUp("你确定花费15元购买30次使用S级驾照?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL23");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "021");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "001");
                            }
                        }
                    }
                });
                shopId = 8;
                break;
            case 9:
                MessageBoxCtrl.ShowUp("你确定花费5元购买一个至尊宝箱,该宝箱不需要钥匙,购买成功后可以直接开启,可以开到神秘东西?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL17");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "034");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "014");
                            }
                        }
                    }
                });
                shopId = 9;
                break;
            case 10:
                MessageBoxCtrl.ShowUp("你确定花费5元一键买满:\n10个氮气10个磁铁10修理包?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL18");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "035");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "015");
                            }
                        }
                    }
                });
                shopId = 10;
                break;
            case 11:
                MessageBoxCtrl.ShowUp("你确定花费5元进行全境寻宝?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL10");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "030");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "010");
                            }
                        }
                    }
                });
                shopId = 11;
                break;
            case 12:
                MessageBoxCtrl.ShowUp("你确定花费10元进行一次超次元召唤人物抽取?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL11");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "031");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "011");
                            }
                        }
                    }
                });
                shopId = 12;
                break;
            case 13:
                MessageBoxCtrl.ShowUp("你确定花费10元获得奥迪R8?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL16");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "036");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "016");
                            }
                        }
                    }
                });
                shopId = 13;
                break;
            case 14:
                MessageBoxCtrl.ShowUp("你确定花费20元获得 迈凯伦12C", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL15");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "033");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "013");
                            }
                        }
                    }
                });
                shopId = 14;
                break;
            // Case 15 calls Pay with one fixed code and does not consult SMSMODE.
            case 15:
                MessageBoxCtrl.ShowUp("你确定花费5元一键购买\n升级人物属性", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
							jo.Call("Pay", "TOOL15");
                        }
                    }
                });
                shopId = 15;
                break;
        }

    }

    /// <summary>
    /// Grants the real-money item held in shopId, then clamps stamina, saves and reloads player
    /// data, runs temp and refreshes the labels if the panel is open. Ids 0 to 14 match
    /// CostRMBConfirm; ids 16 to 18 are granted here with no matching prompt in this class.
    /// </summary>
    public void CostRMBItem()
    {
        has = false;
        switch (shopId)
        {
            case 0:     // 购买3点体力
                UIManager.instance.playerInfo.sp += 3;
                // The amount passed to achievement 61 equals the yuan price in CostRMBConfirm's
                // prompt for the same id; for example, id 2 shows 10 and passes 10.
                AchievementManager.UpdateAchievementState(61, 1);
                break;
            case 1:     // 购买20点体力
                UIManager.instance.playerInfo.sp += 20;
                AchievementManager.UpdateAchievementState(61, 5);
                break;
            case 2:     // 购买50点体力
                UIManager.instance.playerInfo.sp += 50;
                AchievementManager.UpdateAchievementState(61, 10);
                break;
            case 3:     // 购买10钻石
                // Diamond rewards also feed achievements 62 and 63 with the number of diamonds
                // added.
                UIManager.instance.playerInfo.diamond += 10;
                AchievementManager.UpdateAchievementState(61, 1);
                AchievementManager.UpdateAchievementState(62, 10);
                AchievementManager.UpdateAchievementState(63, 10);
                break;
            case 4:     // 购买80钻石
                UIManager.instance.playerInfo.diamond += 80;
                AchievementManager.UpdateAchievementState(61, 5);
                AchievementManager.UpdateAchievementState(62, 80);
                AchievementManager.UpdateAchievementState(63, 80);
                break;
            case 5:     // 购买300钻石    
                UIManager.instance.playerInfo.diamond += 300;
                AchievementManager.UpdateAchievementState(61, 15);
                AchievementManager.UpdateAchievementState(62, 300);
                AchievementManager.UpdateAchievementState(63, 300);
                break;
            case 6:     // 购买8000金币
                // Coin rewards also feed achievements 50, 51 and 52 with the number of coins
                // added.
                UIManager.instance.playerInfo.money += 8000;
                AchievementManager.UpdateAchievementState(61, 5);
                AchievementManager.UpdateAchievementState(50, 8000);
                AchievementManager.UpdateAchievementState(51, 8000);
                AchievementManager.UpdateAchievementState(52, 8000);
                break;
            case 7:     // 购买30000金币
                UIManager.instance.playerInfo.money += 30000;
                AchievementManager.UpdateAchievementState(61, 15);
                AchievementManager.UpdateAchievementState(50, 30000);
                AchievementManager.UpdateAchievementState(51, 30000);
                AchievementManager.UpdateAchievementState(52, 30000);
                break;
            case 8:     // 购买驾照
                // The message shows the new total; 4 uses left plus 30 reads 34.
                UIManager.instance.playerInfo.licnum += 30;
                MessageBoxCtrl.ShowUp(string.Format("您已成功购买临时驾照30次，剩余临时驾照{0}次", UIManager.instance.playerInfo.licnum));
                AchievementManager.UpdateAchievementState(61, 15);
                break;
            case 9:     // 购买宝箱
                // The premium box opens here with no currency cost, because payment already
                // happened.
                RandomRepeatRMB();
                AchievementManager.UpdateAchievementState(61, 5);
                break;
            case 10:    // 一键买满道具
                UIManager.instance.playerInfo.nos += 10;
                UIManager.instance.playerInfo.magnet += 10;
                UIManager.instance.playerInfo.fix += 10;
                AchievementManager.UpdateAchievementState(61, 5);
                break;
            case 11:    // NEW 召唤时空大门次数
                // The search record is saved and reloaded before RandomSpin, so the spin sees the
                // stored count; SearchUI.instance must exist at this point.
                SearchUI.search.searchtotal2++;
                LocalDataService.UpdateSearchInfo(SearchUI.search);
                SearchUI.search = LocalDataService.GetSearchInfoId();
                SearchUI.instance.RandomSpin();
                AchievementManager.UpdateAchievementState(61, 5);
                break;
            case 12:     // NEW 开启另一次5钻石抽取的机会
                // Delegates to the summon screen's own handler, so SummonUICtrl.instance must
                // exist when this reward arrives.
                SummonUICtrl.instance.CostRmb("btn_costd0");
                AchievementManager.UpdateAchievementState(61, 10);
                break;
            case 13:     // 购买奥迪R8
                {
                    // The new car gets id = current car count + 1, the static stats of car 8 and
                    // colour 0, and it becomes the player's current car.
                    StCarInfo carinfo13 = LocalDataService.GetStCarInfoById(8);
                    LocalDataService.InsertDyCarInfo(new DyCarInfo()
                    {
                        id = LocalDataService.GetAllDyCarInfo().Length + 1,
                        st_id = carinfo13.id,
                        speed = carinfo13.speed,
                        turto = carinfo13.turto,
                        smart = carinfo13.smart,
                        power = carinfo13.power,
                        mana = carinfo13.mana,
                        hp = carinfo13.hp,
                        color = 0
                    });
                    UIManager.instance.playerInfo.carid = carinfo13.id;
                    // Saved before the menu refresh, so MainMenuUICtrl reads the new carid.
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    MainMenuUICtrl.instance.UpdateCarInfo();
                    MainMenuUICtrl.instance.LockDisappearAnim();
                    MessageBoxCtrl.ShowUp("恭喜你，获得奥迪R8！");
                    AchievementManager.UpdateAchievementState(61, 10);
                }
                break;
            case 14:     // 购买迈凯伦12C LP67
                {
                    StCarInfo carinfo14 = LocalDataService.GetStCarInfoById(14);
                    LocalDataService.InsertDyCarInfo(new DyCarInfo()
                    {
                        id = LocalDataService.GetAllDyCarInfo().Length + 1,
                        st_id = carinfo14.id,
                        speed = carinfo14.speed,
                        turto = carinfo14.turto,
                        smart = carinfo14.smart,
                        power = carinfo14.power,
                        mana = carinfo14.mana,
                        hp = carinfo14.hp,
                        color = 0
                    });
                    UIManager.instance.playerInfo.carid = carinfo14.id;
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    MainMenuUICtrl.instance.UpdateCarInfo();
                    MainMenuUICtrl.instance.LockDisappearAnim();
                    MessageBoxCtrl.ShowUp("恭喜你，获得迈凯伦12C！");
                    AchievementManager.UpdateAchievementState(61, 20);
                }
                break;
            case 16:     // 购买宾利C
                {
                    // Car 3 is added without being selected; the menu refresh runs only if it is
                    // already the current car.
                    StCarInfo carinfo16 = LocalDataService.GetStCarInfoById(3);
                    LocalDataService.InsertDyCarInfo(new DyCarInfo()
                    {
                        id = LocalDataService.GetAllDyCarInfo().Length + 1,
                        st_id = carinfo16.id,
                        speed = carinfo16.speed,
                        turto = carinfo16.turto,
                        smart = carinfo16.smart,
                        power = carinfo16.power,
                        mana = carinfo16.mana,
                        hp = carinfo16.hp,
                        color = 0
                    });
                    if (UIManager.instance.playerInfo.carid == carinfo16.id)
                    {
                        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                        MainMenuUICtrl.instance.UpdateCarInfo();
                        MainMenuUICtrl.instance.LockDisappearAnim();
                    }
                    MessageBoxCtrl.ShowUp("恭喜你，获得宾利C！");
                    // Cases 16 to 18 close PurchaseBoxCtrl.instance, so that box must be open or
                    // at least exist.
                    PurchaseBoxCtrl.instance.Close();
                    AchievementManager.UpdateAchievementState(61, 20);
                }
                break;
            case 17:     // 购买底盘、悬挂、引擎礼包
                {
                    // Components 4, 9 and 11 are fetched by id, each raised by 5 and written back;
                    // isBuyComps is then set and saved, and compsbtn is hidden.
                    ComponentInfo componentInfo1 = LocalDataService.GetComponentInfoById(4);
                    ComponentInfo componentInfo2 = LocalDataService.GetComponentInfoById(9);
                    ComponentInfo componentInfo3 = LocalDataService.GetComponentInfoById(11);
                    componentInfo1.num += 5;
                    componentInfo2.num += 5;
                    componentInfo3.num += 5;
                    LocalDataService.UpdateComponentInfoById(4, componentInfo1.num);
                    LocalDataService.UpdateComponentInfoById(9, componentInfo2.num);
                    LocalDataService.UpdateComponentInfoById(11, componentInfo3.num);
                    UIManager.instance.playerInfo.isBuyComps = true;
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    MainMenuUICtrl.instance.UpdateInterface();
                    MainMenuUICtrl.instance["compsbtn"].Set(false);
                    MessageBoxCtrl.ShowUp("恭喜你，获得B级底盘5个、A级悬挂5个、S级引擎5个！");
                    PurchaseBoxCtrl.instance.Close();
                    MainMenuUICtrl.instance.ReshowGiftButtons();
                    AchievementManager.UpdateAchievementState(61, 5);
                }
                break;
            case 18:     // 购买玩家礼包
                // Currencies and isBuyGift are saved before the car check below.
                UIManager.instance.playerInfo.nos += 10;
                UIManager.instance.playerInfo.diamond += 50;
                UIManager.instance.playerInfo.money += 1000;
                UIManager.instance.playerInfo.isBuyGift = true;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                // Car 10 is inserted only when no owned record has st_id 10, so a repeat purchase
                // adds no duplicate car but still grants the currencies.
                if (LocalDataService.GetDyCarInfoByStId(10) == null)  // 判断是否拥有特斯拉
                {
                    StCarInfo carinfo10 = LocalDataService.GetStCarInfoById(10);
                    LocalDataService.InsertDyCarInfo(new DyCarInfo()
                    {
                        id = LocalDataService.GetAllDyCarInfo().Length + 1,
                        st_id = carinfo10.id,
                        speed = carinfo10.speed,
                        turto = carinfo10.turto,
                        smart = carinfo10.smart,
                        power = carinfo10.power,
                        mana = carinfo10.mana,
                        hp = carinfo10.hp,
                        color = 0
                    });
                    MainMenuUICtrl.instance.UpdateInterface();
                    if (UIManager.instance.playerInfo.carid == carinfo10.id)
                    {
                        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                        MainMenuUICtrl.instance.UpdateCarInfo();
                        MainMenuUICtrl.instance.LockDisappearAnim();
                    }
                }
                MainMenuUICtrl.instance.UpdateUIFortuneInfo();
                MainMenuUICtrl.instance["giftbtn"].Set(false);
                MessageBoxCtrl.ShowUp("恭喜你，获得氮气10个、金币1000、钻石50和特斯拉！");
                PurchaseBoxCtrl.instance.Close();
                MainMenuUICtrl.instance.ReshowGiftButtons();
                AchievementManager.UpdateAchievementState(50, 1000);
                AchievementManager.UpdateAchievementState(51, 1000);
                AchievementManager.UpdateAchievementState(52, 1000);
                AchievementManager.UpdateAchievementState(61, 2);
                AchievementManager.UpdateAchievementState(62, 50);
                AchievementManager.UpdateAchievementState(63, 50);
                break;
        }
        // Clamp after every grant: sp 90 plus 20 gives 110, which is stored as 99.
        if (UIManager.instance.playerInfo.sp >= 99)                    // 是否超出体力上限
        {
            UIManager.instance.playerInfo.sp = 99;  // 到上限不执行操作
        }


        // Save and reload so playerInfo matches storage before temp and the label refresh read it.
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        if (temp != null)
        {
            temp();
        }
        // After Close, isOpen is false and no labels are touched.
        if (isOpen)
        {
            UpdateUIFortuneInfo();
        }
        AchievementManager.UpdateAchievementState(43, 1);
    }

    //是否有相同拥有的道具或车
    private static void RandomRepeat()
    {
        RandomId();

        num = 20;

        if (num < 30)
        {
            RandomCarSoul();
        }
        else if (num < 60)
        {
            RandomCarPart();
        }
        else if (num < 70)
        {
            RandomCar();
        }
        else if (num < 85)
        {
            if (num <= 70)
            {
                RandomDiamond();
            }
        }
        else if (num < 101)
        {
            RandomMoney();
        }
    }

    //获得属性
    private static void RandomId()
    {
        // Random.Range with int arguments excludes the max, so this draws 0 to 100. Draws of 60 to
        // 69 are rerolled, leaving 91 possible results.
        int num = UnityEngine.Random.Range(0, 101);
        if (num >= 60 && num < 70)
            RandomId();
        else
        {
            // The local num shadows the static field, hence the ShopUI prefix.
            ShopUI.num = num;
        }
    }

    //抽取零件
    private static void RandomCarPart()
    {
        // ParseOpenBox leaves its pick in Tools.dyPropId. Component ids are 1-based, so id 5 lives
        // at component[4].
        Tools.ParseOpenBox(0, "S");
        component[Tools.dyPropId - 1].num++;
        LocalDataService.UpdateComponentInfoById(Tools.dyPropId, component[Tools.dyPropId - 1].num);
        component = LocalDataService.GetAllComponentInfo();
        MessageBoxCtrl.ShowUp("恭喜你获得S级这系列的零部件。", null);
    }

    //抽到车魂
    private static void RandomCarSoul()
    {
        // Car souls are offset from the car id: car 3's soul is at component[14] and is stored as
        // component id 15.
        Tools.ParseOpenBox(1, "S");
        car = LocalDataService.GetStCarInfoById(Tools.dyPropId);
        component[Tools.dyPropId + 11].num++;
        LocalDataService.UpdateComponentInfoById(Tools.dyPropId + 12, component[Tools.dyPropId + 11].num);
        component = LocalDataService.GetAllComponentInfo();
        MessageBoxCtrl.ShowUp(string.Format("恭喜你获得 {0} 这辆车的车魂。", car.name), null);
    }

    //抽取车辆
    private static void RandomCar()
    {
        // The drawn prop entry is flagged as appeared before the car is picked.
        dyProp[9].appear = (int)AppearState.已出现;
        ///// 有相同的车变成该车的星级提升 
        Tools.ParseOpenBox(1, "B");
        // Every owned record with the drawn st_id gets one more star, is saved and produces a
        // message; hasCar is reloaded after each update.
        for (int i = 0; i < hasCar.Length; i++)
        {
            if (hasCar[i].st_id == Tools.dyPropId)
            {
                has = true;
                hasCar[i].star++;
                LocalDataService.UpdateDyCar(hasCar[i]);
                hasCar = LocalDataService.GetAllDyCarInfo();
                car = LocalDataService.GetStCarInfoById(Tools.dyPropId);
                MessageBoxCtrl.ShowUp(string.Format("你已经拥有 {0} 该车\n系统已经帮你转化成升级这辆车。", car.name), null);
            }
        }

        // With no owned copy, a new record is inserted with the static stats and colour 0.
        if (has == false)
        {
            car = LocalDataService.GetStCarInfoById(Tools.dyPropId);
            LocalDataService.InsertDyCarInfo(new DyCarInfo()
            {
                st_id = Tools.dyPropId,
                speed = car.speed,
                turto = car.turto,
                smart = car.smart,
                power = car.power,
                mana = car.mana,
                hp = car.hp,
                color = 0,
            });
            hasCar = LocalDataService.GetAllDyCarInfo();
            MessageBoxCtrl.ShowUp(string.Format("恭喜你获得 {0} 这辆车。", car.name), null);
        }
        LocalDataService.UpdateComponentInfoById(Tools.dyPropId, component[Tools.dyPropId - 1].num);
        component = LocalDataService.GetAllComponentInfo();
    }

    //获得钻石
    private static void RandomDiamond()
    {
        // SavePlayInfo adds the reward and saves it at once, playing the buy sound.
        UIManager.instance.playerInfo.diamond += 50;
        MessageBoxCtrl.ShowUp("恭喜你获得50钻石。", null);
        SavePlayInfo();
    }

    //获得金币
    private static void RandomMoney()
    {
        UIManager.instance.playerInfo.money += 5000;
        MessageBoxCtrl.ShowUp("恭喜你获得5000金币。", null);
        SavePlayInfo();
    }

    //购买动态道具
    public void BuyMoney(string name)
    {
        // Same "prefix_id" format as CostRMB. shopId is set first because BuyMoneyItem switches on
        // shopId, not on the id passed to BuyMoneyConfirm.
        string[] shopName = name.Split('_');
        shopId = int.Parse(shopName[1]);      // 获得所选道具的id
        BuyMoneyConfirm(shopId, UpdateUIFortuneInfo);
    }

    //购买动态道具
    public void BuyMoneyConfirm(int id, Action onPurchesd)
    {
        // onPurchesd is invoked without a null check, so callers must pass an action for ids 0 to
        // 8.
        switch (id) // shopId 对应ItemTable中的CoinData表中的Id
        {
            case 0:         // 回满体力
                // Only id 0 checks a precondition here. The refill size is the shortfall: sp 80
                // gives num 19.
                if (99 - UIManager.instance.playerInfo.sp > 0)                                     //当体力不为满值时，购买体力（num对应还差得体力值）(体力满值为99)
                {
                    num = 99 - UIManager.instance.playerInfo.sp;     // 获取需要购买的体力数
                    BuyMoneyItem();
                    onPurchesd();
                }
                else                                                                        //为满值无需购买 并提示
                {
                    MessageBoxCtrl.ShowUp("你的剩余体力已经是最大值了\n不能再购买了.", null);
                }
                break;
            case 1:         // 增加5次驾照
                BuyMoneyItem();
                onPurchesd();
                break;
            case 2:         // 增加15次驾照
                BuyMoneyItem();
                onPurchesd();
                break;
            case 3:         // 购买1次金宝箱
                BuyMoneyItem();
                onPurchesd();
                break;
            case 4:         // 购买1次银宝箱
                BuyMoneyItem();
                onPurchesd();
                break;
            case 5:         // 购买1次铜宝箱
                BuyMoneyItem();
                onPurchesd();
                break;
            case 6:         // 购买1次氮气
                BuyMoneyItem();
                onPurchesd();
                break;
            case 7:         // 购买1次修理包
                BuyMoneyItem();
                onPurchesd();
                break;
            case 8:         // 购买1次道具
                BuyMoneyItem();
                onPurchesd();
                break;
        }
        // Runs for every id, including a refused refill or an unknown id, and plays the buy sound
        // each time.
        SavePlayInfo();
    }

    //购买动态道具
    public void BuyMoneyItem()
    {
        // Each case spends coins or diamonds only when the balance covers the price; otherwise it
        // offers a currency pack and leaves the balance unchanged.
        has = false;
        switch (shopId)
        {
            case 0:     // 回满体力
                // The refill costs 2 diamonds per missing point: sp 79 gives num 20, which needs
                // 40 diamonds.
                if (UIManager.instance.playerInfo.diamond >= num*2)
                {
                    UIManager.instance.playerInfo.sp += num;     // 增加体力
                    UIManager.instance.playerInfo.diamond -= num*2;  // 减少钻石数
                    DataRecorder.OnDiamondUsing(num * 2, "一键回满体力");
                    AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, num * 2);
                    SavePlayInfo();
                }
                else  // 钻石数不足
                {
                    GameAudioManager.PlayAudio("ui_window");
                    // A low balance offers the 300-diamond pack, using the same prompt and Pay
                    // codes as CostRMBConfirm id 5.
                    MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () =>
                    {
                        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo.Call("Pay", "TOOL4");
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
									jo.Call("Pay", "024");
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
									jo.Call("Pay", "004");
                                }
                            }
                        }
                    });
                    // shopId and temp are set by hand to what CostRMBConfirm(5) would store, so
                    // CostRMBItem later grants the diamonds and refreshes the labels.
                    shopId = 5;
                    temp = UpdateUIFortuneInfo;
                }
                break;
            case 1:     // 增加5次驾照
                // 5000 coins buy 5 licence uses; achievement 53 receives the coins spent.
                if (UIManager.instance.playerInfo.money >= 5000)
                {
                    UIManager.instance.playerInfo.licnum += 5;     // 增加5次驾照
                    UIManager.instance.playerInfo.money -= 5000;  // 减少金币数
                    MessageBoxCtrl.ShowUp(string.Format("您已成功购买临时驾照5次，剩余临时驾照{0}次", UIManager.instance.playerInfo.licnum));
                    DataRecorder.OnCoinUsing(5000, "VIP驾照+5");
                    SavePlayInfo();
                    AchievementManager.UpdateAchievementState(53, 5000);
                }
                else  // 金币数不足 
                {
                    GameAudioManager.PlayAudio("ui_window");
                    MessageBoxCtrl.ShowUp("您的金币不足\n是否花费15元购买30000金币?", new Action(delegate
                    {
                        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo.Call("Pay", "TOOL9");
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
									jo.Call("Pay", "029");
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
									jo.Call("Pay", "009");
                                }
                            }
                        }
                    }));
                    // Coin shortages point at pack 7, the 30000-coin offer, with the same codes as
                    // CostRMBConfirm id 7.
                    shopId = 7;
                    temp = UpdateUIFortuneInfo;
                }
                break;
            case 2:     // 增加15次驾照
                // 100 diamonds buy 15 licence uses; diamond spending is reported under the 消费钻石
                // achievement type.
                if (UIManager.instance.playerInfo.diamond >= 100)
                {
                    UIManager.instance.playerInfo.licnum += 15;     // 增加15次驾照
                    UIManager.instance.playerInfo.diamond -= 100;  // 减少钻石数
                    MessageBoxCtrl.ShowUp(string.Format("您已成功购买临时驾照15次，剩余临时驾照{0}次", UIManager.instance.playerInfo.licnum));
					DataRecorder.OnDiamondUsing(100, "VIP驾照+15");
                    AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, 100);
                    SavePlayInfo();
                }
                else  // 钻石数不足
                {
                    GameAudioManager.PlayAudio("ui_window");
                    MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () =>
                    {
                        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo.Call("Pay", "TOOL4");
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
									jo.Call("Pay", "024");
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
									jo.Call("Pay", "004");
                                }
                            }
                        }
                    });
                    shopId = 5;
                    temp = UpdateUIFortuneInfo;
                }
                break;
            // Prop prices: id 3 costs 500 coins for dyProp[3], id 4 costs 15 diamonds for
            // dyProp[4], id 5 costs 20 diamonds for dyProp[5], id 6 costs 5000 coins for
            // dyProp[0], id 7 costs 15 diamonds for dyProp[1] and id 8 costs 20 diamonds for
            // dyProp[2].
            case 3:     // 购买金宝箱
                if (UIManager.instance.playerInfo.money >= 500)
                {
                    UIManager.instance.playerInfo.money -= 500;  // 减少金币数
                    dyProp[3].num += 1;
                    // SaveDyProp stores this entry and reloads the array; the currency change is
                    // stored later by the SavePlayInfo in BuyMoneyConfirm.
                    SaveDyProp(3);
                    AchievementManager.UpdateAchievementState(53, 500);
                }
                else  // 金币数不足 
                {
                    GameAudioManager.PlayAudio("ui_window");
                    MessageBoxCtrl.ShowUp("您的金币不足\n是否花费15元购买30000金币?", () =>
                    {
                        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo.Call("Pay", "TOOL9");
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
									jo.Call("Pay", "029");
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
									jo.Call("Pay", "009");
                                }
                            }
                        }
                    });
                    shopId = 7;
                    temp = UpdateUIFortuneInfo;
                }
                break;
            case 4:     // 购买银宝箱
                if (UIManager.instance.playerInfo.diamond >= 15)
                {
                    UIManager.instance.playerInfo.diamond -= 15;  // 减少钻石数
                    dyProp[4].num += 1;
                    SaveDyProp(4);
                    AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, 15);
                }
                else  // 钻石数不足
                {
                    GameAudioManager.PlayAudio("ui_window");
                    MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () =>
                    {
                        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo.Call("Pay", "TOOL4");
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
									jo.Call("Pay", "024");
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
									jo.Call("Pay", "004");
                                }
                            }
                        }
                    });
                    shopId = 5;
                    temp = UpdateUIFortuneInfo;
                }
                break;
            case 5:     // 购买铜宝箱
                if (UIManager.instance.playerInfo.diamond >= 20)
                {
                    UIManager.instance.playerInfo.diamond -= 20;  // 减少钻石数
                    dyProp[5].num += 1;
                    SaveDyProp(5);
                    AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, 20);
                }
                else  // 钻石数不足
                {
                    GameAudioManager.PlayAudio("ui_window");
                    MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () =>
                    {
                        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo.Call("Pay", "TOOL4");
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
									jo.Call("Pay", "024");
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
									jo.Call("Pay", "004");
                                }
                            }
                        }
                    });
                    shopId = 5;
                    temp = UpdateUIFortuneInfo;
                }
                break;
            case 6:     // 购买氮气
                if (UIManager.instance.playerInfo.money >= 5000)
                {
                    UIManager.instance.playerInfo.money -= 5000;  // 减少金币数
                    dyProp[0].num += 1;
                    SaveDyProp(0);
                    AchievementManager.UpdateAchievementState(53, 5000);
                }
                else  // 金币数不足
                {
                    GameAudioManager.PlayAudio("ui_window");
                    MessageBoxCtrl.ShowUp("您的金币不足\n是否花费15元购买30000金币?", () =>
                    {
                        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo.Call("Pay", "TOOL9");
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
									jo.Call("Pay", "029");
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
									jo.Call("Pay", "009");
                                }
                            }
                        }
                    });
                    shopId = 7;
                    temp = UpdateUIFortuneInfo;
                }
                break;
            case 7:     // 购买修理包
                if (UIManager.instance.playerInfo.diamond >= 15)
                {
                    UIManager.instance.playerInfo.diamond -= 15;  // 减少钻石数
                    dyProp[1].num += 1;
                    SaveDyProp(1);
                    AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, 15);
                }
                else  // 钻石数不足
                {
                    GameAudioManager.PlayAudio("ui_window");
                    MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () =>
                    {
                        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo.Call("Pay", "TOOL4");
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
									jo.Call("Pay", "024");
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
									jo.Call("Pay", "004");
                                }
                            }
                        }
                    });
                    shopId = 5;
                    temp = UpdateUIFortuneInfo;
                }
                break;
            case 8:     // 购买道具
                if (UIManager.instance.playerInfo.diamond >= 20)
                {
                    UIManager.instance.playerInfo.diamond -= 20;
                    dyProp[2].num += 1;
                    SaveDyProp(2);
                    AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, 20);
                }
                else  // 钻石数不足
                {
                    GameAudioManager.PlayAudio("ui_window");
                    MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () =>
                    {
                        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    jo.Call("Pay", "TOOL4");
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
									jo.Call("Pay", "024");
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
									jo.Call("Pay", "004");
                                }
                            }
                        }
                    });
                    shopId = 5;
                    temp = UpdateUIFortuneInfo;
                }
                break;
        }

    }

    private static void SaveDyProp(int id)
    {
        // Writes the one edited entry and reloads the whole array, so the cache stays equal to
        // storage.
        LocalDataService.UpdatePropInfo(dyProp[id]);
        dyProp = LocalDataService.GetDyPropAllInfos();
    }

    //更新检查存档数据
    private static void SavePlayInfo()
    {
        // The buy sound plays here, so every caller of this save also sounds a purchase.
        GameAudioManager.PlayAudio("ui_buy");
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
    }

    //更新金币钻石体力信息
    public void UpdateUIFortuneInfo()
    {
        // This also resets num, so any value rolled into num must be consumed before this runs.
        num = 99 - UIManager.instance.playerInfo.sp;     // 获取需要购买的体力数
        this["vit"].Set(UIManager.instance.playerInfo.sp.ToString());
        this["money"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
    }

    //从商城界面返回到主地图界面
    public void CloseShopUI()
    {
        UpdateUIFortuneInfo();
        MainMapUICtrl.instance.OpenMainMapUI();
        this.StartCoroutine(UIManager.instance.CutoverBg());
        // Moves the panel from the origin to (0, 1500, 0) over 0.1 seconds.
        UIManager.PanelTweenPosition(this.gameObject, 0.1f, Vector3.zero, new Vector3(0, 1500, 0), null);
    }

    //从商城界面返回到主菜单界面
    public void ShopUIToMainMenu()
    {
        UpdateUIFortuneInfo();
        GameAudioManager.PlayAudio("ui_back");
        // Unlike CloseShopUI, this switches to the main menu panel and reopens its 2D and 3D
        // controllers before the panel moves away.
        UIManager.instance.ChangePanel(this.gameObject, "MainMenuUIPanel", null);
        MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
        MainMenuUICtrl.instance.OpenMainMenuUI();
        UIManager.PanelTweenPosition(this.gameObject, 0.1f, Vector3.zero, new Vector3(0, 1500, 0), null);
        this.StartCoroutine(UIManager.instance.CutoverBg());
    }

    //打开商城界面
    public void OpenShopUI()
    {
        UpdateUIFortuneInfo();
        GameAudioManager.PlayAudio("ui_button");
        // Clearing first stops handlers from piling up across opens. The back button target
        // depends on whether the main menu is the current screen.
        this["back"].target.GetComponent<UIButton>().onClick.Clear();
        if (MainMenuUICtrl.instance.isMainMenu)
        {
            this["back"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(ShopUIToMainMenu));
        }
        else
        {
            this["back"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(CloseShopUI));
        }

        UpdateUIFortuneInfo();
        this.StartCoroutine(UIManager.instance.CutoverBg());
        // Reverse of the closing tween: slides from (0, 1500, 0) back to the origin.
        UIManager.PanelTweenPosition(this.gameObject, 0.1f, new Vector3(0, 1500, 0), Vector3.zero, null);
    }
    #region 商城抽取宝箱
    public void RandomRepeatJin()
    {
        // Costs 20 diamonds. The roll runs only when the balance covers it; otherwise the
        // 300-diamond pack is offered.
        if (UIManager.instance.playerInfo.diamond >= 20)
        {
            GameAudioManager.PlayAudio("ui_button");
            indexBox = 1;
            UIManager.instance.playerInfo.diamond -= 20;
            DataRecorder.OnDiamondUsing(20, "开启金宝箱");
            AchievementManager.UpdateAchievementState(64, 20);
            // Roll 0 to 100, 101 outcomes: 0-19 component[6], 20-39 component[23], 40-54
            // component[11], 55-69 component[9], 70-84 component[10], 85-94 give 50 diamonds,
            // 95-100 give component id 996.
            num = UnityEngine.Random.Range(0, 101);
            if (num < 20)
            {
                // GetComponent raises the cached count and reloads the array, so OpenBox gets the
                // updated record.
                GetComponent(6);
                OpenBoxCtrl.OpenBox(3, component[6]);
            }
            else if (num < 40)
            {
                GetComponent(23);
                OpenBoxCtrl.OpenBox(3, component[23]);
            }
            else if (num < 55)
            {
                GetComponent(11);
                OpenBoxCtrl.OpenBox(3, component[11]);
            }
            else if (num < 70)
            {
                GetComponent(9);
                OpenBoxCtrl.OpenBox(3, component[9]);
            }
            else if (num < 85)
            {
                GetComponent(10);
                OpenBoxCtrl.OpenBox(3, component[10]);
            }
            else if (num < 95)
            {
                UIManager.instance.playerInfo.diamond += 50;
                // Saved before OpenBox so the diamond label already includes the 50.
                SavePlayData();
                OpenBoxCtrl.OpenBox(3, null, null, 50);
                AchievementManager.UpdateAchievementState(62, 50);
                AchievementManager.UpdateAchievementState(63, 50);
            }
            else
            {
                componentInfo = LocalDataService.GetComponentInfoById(996);
                componentInfo.num += 1;
                LocalDataService.UpdateComponentInfoById(996, componentInfo.num);
                OpenBoxCtrl.OpenBox(3, componentInfo);
            }
            // Stores the 20-diamond cost for every branch. Its label refresh overwrites num, which
            // is no longer needed here.
            SavePlayData();
        }
        else 
        {
            GameAudioManager.PlayAudio("ui_window");
            MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () =>
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        if (Openning.SMSMODE.Equals("TELECOM"))
                        {
                            jo.Call("Pay", "TOOL4");
                        }
                        else if (Openning.SMSMODE.Equals("CMCC"))
                        {
							jo.Call("Pay", "024");
                        }
                        else if (Openning.SMSMODE.Equals("UNICOM"))
                        {
							jo.Call("Pay", "004");
                        }
                    }
                }
            });
            // Same pending-pack setup as in BuyMoneyItem, so CostRMBItem grants the 300 diamonds.
            shopId = 5;
            temp = UpdateUIFortuneInfo;
        }
        UpdateUIFortuneInfo();
    }

    public void RandomRepeatYin()
    {
        // Costs 15 diamonds. The roll is 0 to 100 as in RandomRepeatJin.
        if (UIManager.instance.playerInfo.diamond >= 15)
        {
            GameAudioManager.PlayAudio("ui_button");
            indexBox = 2;
            UIManager.instance.playerInfo.diamond -= 15;
            DataRecorder.OnDiamondUsing(15, "开启银宝箱");
            AchievementManager.UpdateAchievementState(64, 15);
            // Branches: 0-14 component[10], 15-29 an A car soul, 30-49 component[3], 50-64
            // component[9], 65-69 component[11], 70-89 component[23], 90-100 give 8000 coins.
            num = UnityEngine.Random.Range(0, 101);
            if (num < 15)
            {
                GetComponent(10);
                OpenBoxCtrl.OpenBox(2, component[10]);
            }
            else if (num < 30)
            {
                // indexBox is 2 here, so RandomCarSoul shows the soul with OpenBox type 4 - 2 = 2,
                // matching the literal calls in this method.
                RandomCarSoul("A");
            }
            else if (num < 50)
            {
                GetComponent(3);
                OpenBoxCtrl.OpenBox(2, component[3]);
            }
            else if (num < 65)
            {
                GetComponent(9);
                OpenBoxCtrl.OpenBox(2, component[9]);
            }
            else if (num < 70)
            {
                GetComponent(11);
                OpenBoxCtrl.OpenBox(2, component[11]);
            }
            else if (num < 90)
            {
                GetComponent(23);
                OpenBoxCtrl.OpenBox(2, component[23]);
            }
            else
            {
                UIManager.instance.playerInfo.money += 8000;
                SavePlayData();
                OpenBoxCtrl.OpenBox(2, null, null, 8000);
                AchievementManager.UpdateAchievementState(50, 8000);
                AchievementManager.UpdateAchievementState(51, 8000);
                AchievementManager.UpdateAchievementState(52, 8000);
            }
            SavePlayData();
        }
        else
        {
            GameAudioManager.PlayAudio("ui_window");
            MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () =>
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        if (Openning.SMSMODE.Equals("TELECOM"))
                        {
                            jo.Call("Pay", "TOOL4");
                        }
                        else if (Openning.SMSMODE.Equals("CMCC"))
                        {
							jo.Call("Pay", "024");
                        }
                        else if (Openning.SMSMODE.Equals("UNICOM"))
                        {
							jo.Call("Pay", "004");
                        }
                    }
                }
            });
            shopId = 5;
            // Unlike the other low-balance branches, this one sets shopId but does not assign
            // temp.
            this.UpdateUIFortuneInfo();
        }
        UpdateUIFortuneInfo();
    }

    public void RandomRepeatTong()
    {
        // Costs 5000 coins; spending is reported to achievement 53 with the coins spent.
        if (UIManager.instance.playerInfo.money >= 5000)
        {
            UIManager.instance.playerInfo.money -= 5000;
            AchievementManager.UpdateAchievementState(53, 5000);
            GameAudioManager.PlayAudio("ui_button");
            DataRecorder.OnCoinUsing(5000, "开启铜宝箱");
            indexBox = 3;
            // Branches: 0-19 component[21], 20-59 component[3], 60-89 component[9], 90-94 give
            // 6000 coins, 95-100 give 20 diamonds.
            num = UnityEngine.Random.Range(0, 101);
            if (num < 20)
            {
                GetComponent(21);
                OpenBoxCtrl.OpenBox(1, component[21]);
            }
            else if (num < 60)
            {
                GetComponent(3);
                OpenBoxCtrl.OpenBox(1, component[3]);
            }
            else if (num < 90)
            {
                GetComponent(9);
                OpenBoxCtrl.OpenBox(1, component[9]);
            }
            else if (num < 95)
            {
                // The coin or diamond reward is stored by the SavePlayData after the branches,
                // together with the 5000-coin cost.
                UIManager.instance.playerInfo.money += 6000;
                OpenBoxCtrl.OpenBox(1, null, null, 6000);
                AchievementManager.UpdateAchievementState(50, 6000);
                AchievementManager.UpdateAchievementState(51, 6000);
                AchievementManager.UpdateAchievementState(52, 6000);
            }
            else
            {
                UIManager.instance.playerInfo.diamond += 20;
                OpenBoxCtrl.OpenBox(1, null, null, 20);
                AchievementManager.UpdateAchievementState(62, 20);
                AchievementManager.UpdateAchievementState(63, 20);
            }
            SavePlayData();
        }
        else 
        {
            GameAudioManager.PlayAudio("ui_window");
            MessageBoxCtrl.ShowUp("您的金币不足\n是否花费15元购买30000金币?", () =>
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        if (Openning.SMSMODE.Equals("TELECOM"))
                        {
                            jo.Call("Pay", "TOOL9");
                        }
                        else if (Openning.SMSMODE.Equals("CMCC"))
                        {
							jo.Call("Pay", "029");
                        }
                        else if (Openning.SMSMODE.Equals("UNICOM"))
                        {
							jo.Call("Pay", "009");
                        }
                    }
                }
            });
            shopId = 7;
            temp = UpdateUIFortuneInfo;
        }
        UpdateUIFortuneInfo();
    }

    /// <summary>
    /// Opens the premium box with no currency cost; CostRMBItem calls it for id 9 after payment.
    /// </summary>
    public void RandomRepeatRMB()
    {
        indexBox = 0;
        // Branches: 0-9 a car from cars, 10-19 component[9], 20-29 component[10], 30-39
        // component[11], 40-64 an A car soul, 65-89 an S car soul, 90-100 component id 997.
        num = UnityEngine.Random.Range(0, 101);
        if (num >= 0 && num < 10)
        {
            randomCar = UnityEngine.Random.Range(0, 4);
            carbox = LocalDataService.GetStCarInfoById(cars[randomCar]);
            hasCarbox = LocalDataService.GetDyCarInfoByStId(cars[randomCar]);
            // A car that is already owned at star 9 is not awarded. The roll moves to 10-59 or
            // 70-100 with equal chance, which lands in a component or soul branch.
            if (null != hasCarbox && 9 == hasCarbox.star)
            {
                int tmpInt = UnityEngine.Random.Range(0, 2);
                if (0 == tmpInt)
                {
                    num = UnityEngine.Random.Range(10, 60);
                }
                else
                {
                    num = UnityEngine.Random.Range(70, 101);
                }
            }
        }
        // Only a first roll below 10 that was not moved reaches this branch, because a moved roll
        // is at least 10.
        if (num < 10)
        {
            // An owned car gains a star; otherwise a new record is inserted. Either way OpenBox
            // shows the static car data.
            if (null != hasCarbox)
            {
                UpdateDyCarInfo(1);
            }
            else
            {
                UpdateDyCarInfo(0);
            }
            OpenBoxCtrl.OpenBox(4, null, carbox);
        }
        else if (num < 20)
        {
            GetComponent(9);
            OpenBoxCtrl.OpenBox(4, component[9]);
        }
        else if (num < 30)
        {
            GetComponent(10);
            OpenBoxCtrl.OpenBox(4, component[10]);
        }
        else if (num < 40)
        {
            GetComponent(11);
            OpenBoxCtrl.OpenBox(4, component[11]);
        }
        else if (num < 65)
        {
            // indexBox is 0, so RandomCarSoul shows the soul with OpenBox type 4, matching the
            // literal calls here.
            RandomCarSoul("A");
        }
        else if (num < 90)
        {
            RandomCarSoul("S");
        }
        else
        {
            componentInfo = LocalDataService.GetComponentInfoById(997);
            componentInfo.num += 1;
            LocalDataService.UpdateComponentInfoById(997, componentInfo.num);
            OpenBoxCtrl.OpenBox(4, componentInfo);
        }
    }

    /// <summary>
    /// Takes a 0-based index: GetComponent(9) raises component[9], stores it under id 10 and
    /// reloads the cache. The int parameter keeps this overload apart from Unity's Type, string and
    /// generic GetComponent forms.
    /// </summary>
    public void GetComponent(int id)
    {
        component[id].num += 1;
        LocalDataService.UpdateComponentInfoById(id + 1, component[id].num);
        component = LocalDataService.GetAllComponentInfo();
    }

    /// <summary>
    /// num 1 raises hasCarbox by one star and adds stat gains; num 0 builds a new record from
    /// carbox and inserts it. The parameter shadows the static num.
    /// </summary>
    public void UpdateDyCarInfo(int num)
    {
        int index = 0;

        // Quality selects the first index into MainMenuUICtrl.data: S is 0, A is 1, B is 2, C is
        // 3, and any other string stays at 0.
        if (carbox.quality == "S")
        {
            index = 0;
        }
        else if (carbox.quality == "A")
        {
            index = 1;
        }
        else if (carbox.quality == "B")
        {
            index = 2;
        }
        else if (carbox.quality == "C")
        {
            index = 3;
        }

        int level = 0;

        // Stars 0-3 use level 0, 4-6 use level 1, 7-8 use level 2, and 9 or more use level 3.
        if (num == 1)
        {
            if (hasCarbox.star < 4)
            {
                level = 0;
            }
            else if (hasCarbox.star < 7)
            {
                level = 1;
            }
            else if (hasCarbox.star < 9)
            {
                level = 2;
            }
            else
            {
                level = 3;
            }
        }
        else
        {
            level = 0;
            hasCarbox = new DyCarInfo();
        }
        hasCarbox.st_id = carbox.id;
        // data[index][stat][level] is the gain per stat, in the order speed, turto, power, hp,
        // mana, smart. For example, an A car at star 5 adds data[1][0][1] to speed and reaches
        // star 6.
        hasCarbox.star = num == 0 ? 0 : hasCarbox.star + 1;
        hasCarbox.speed = num == 0 ? carbox.speed : hasCarbox.speed + MainMenuUICtrl.data[index][0][level];
        hasCarbox.turto = num == 0 ? carbox.turto : hasCarbox.turto + MainMenuUICtrl.data[index][1][level];
        hasCarbox.power = num == 0 ? carbox.power : hasCarbox.power + MainMenuUICtrl.data[index][2][level];
        // hp and mana gains are rounded up with CeilToInt before they are added.
        hasCarbox.hp = num == 0 ? carbox.hp : hasCarbox.hp + Mathf.CeilToInt(MainMenuUICtrl.data[index][3][level]);
        hasCarbox.mana = num == 0 ? carbox.mana : hasCarbox.mana + Mathf.CeilToInt(MainMenuUICtrl.data[index][4][level]);
        hasCarbox.smart = num == 0 ? carbox.smart : hasCarbox.smart + MainMenuUICtrl.data[index][5][level];
        hasCarbox.color = num == 0 ? 0 : hasCarbox.color;

        if (num == 0)
        {
            LocalDataService.InsertDyCarInfo(hasCarbox);
        }
        else
        {
            LocalDataService.UpdateDyCar(hasCarbox);
        }
    }

    /// <summary>
    /// Instance form of the static part draw that also shows the part through OpenBox with type 4 -
    /// indexBox.
    /// </summary>
    public void RandomCarPart(string type)
    {
        Tools.ParseOpenBox(0, type);
        component[Tools.dyPropId - 1].num++;
        LocalDataService.UpdateComponentInfoById(Tools.dyPropId, component[Tools.dyPropId - 1].num);
        component = LocalDataService.GetAllComponentInfo();
        OpenBoxCtrl.OpenBox(4 - indexBox, component[Tools.dyPropId - 1]);
    }

    /// <summary>
    /// Unlike SavePlayInfo, this plays no sound but refreshes the labels, which rewrites num.
    /// </summary>
    private void SavePlayData()
    {
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        UpdateUIFortuneInfo();
    }

    /// <summary>
    /// Same soul offset as the static version: index dyPropId + 11, stored id dyPropId + 12.
    /// </summary>
    public void RandomCarSoul(string type)
    {
        Tools.ParseOpenBox(1, type);
        component[Tools.dyPropId + 11].num += 1;
        LocalDataService.UpdateComponentInfoById(Tools.dyPropId + 12, component[Tools.dyPropId + 11].num);
        component = LocalDataService.GetAllComponentInfo();
        OpenBoxCtrl.OpenBox(4 - indexBox, component[Tools.dyPropId + 11]);
    }
    #endregion

	#region 一键作弊
	public void OpenCheats() // 一键作弊
    {
        this["cheats"].Set(true);
    }

    public void CloseCheats()
    {
        this["cheats"].Set(false);
        // Scale is set to zero and the TweenScale is reset and re-enabled, so the scale-in plays
        // from its start on the next open.
        this["cheats"].target.transform.localScale = Vector3.zero;
        this["cheats"].target.GetComponent<TweenScale>().ResetToBeginning();
        this["cheats"].target.GetComponent<TweenScale>().enabled = true;
    }

    public void BuyPackage(string index)
    {
        // An unknown index leaves price, roleId and carId at 0.
        int price = 0;
        int roleId = 0;
        int carId = 0;
        switch (index)
        {
            case "0":
                price = 500;
                roleId = 6;
                carId = 12;
                break;
            case "1":
                price = 500;
                roleId = 13;
                carId = 7;
                break;
            case "2":
                price = 400;
                roleId = 9;
                carId = 13;
                break;
            case "3":
                price = 400;
                roleId = 12;
                carId = 10;
                break;
            case "4":
                price = 500;
                roleId = 14;
                carId = 15;
                break;
        }
        DyRoleInfo role = LocalDataService.GetDyRoleById(roleId);
        DyCarInfo car = LocalDataService.GetDyCarInfoByStId(carId);
        // The package is sold only when the role is not gained and the car is not owned; owning
        // either one refuses the whole package.
        if (role.gain != 1 && car == null)
        {
            if (UIManager.instance.playerInfo.diamond >= price)
            {
                GameAudioManager.PlayAudio("ui_buy");
                UIManager.instance.playerInfo.diamond -= price;
                AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石, price);
                StRoleInfo stRole = LocalDataService.GetStRoleById(roleId);
                // The role is unlocked at level 1 and saved before the car is created.
                role.gain = 1;
                role.level = 1;
                LocalDataService.UpdateDyRole(role);
                if (role.color.Equals("S"))
                {
                    // The unlock achievement counts only roles whose color is "S".
                    AchievementManager.UpdateAchievementState((int)EAchievementType.解锁人物, 1);
                }
                AchievementManager.UpdateAchievementState((int)EAchievementType.一键作弊, 1);
                car = new DyCarInfo();
                StCarInfo stCar = LocalDataService.GetStCarInfoById(carId);
                // The new car gets id = car count + 1, the static stats of carId, star 0 and
                // colour 0.
                car.id = LocalDataService.GetAllDyCarInfo().Length + 1;
                car.st_id = carId;
                car.hp = stCar.hp;
                car.mana = stCar.mana;
                car.power = stCar.power;
                car.smart = stCar.smart;
                car.turto = stCar.turto;
                car.speed = stCar.speed;
                car.star = 0;
                car.color = 0;
                LocalDataService.InsertDyCarInfo(car);
                // playerInfo is saved with the diamond cost but not reloaded here.
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                this.UpdateUIFortuneInfo();
                MessageBoxCtrl.ShowUp(string.Format("恭喜你，获得{0}和{1}！", stRole.name, stCar.name));
            }
            else  // 钻石数不足
            {
                GameAudioManager.PlayAudio("ui_window");
                MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () =>
                {
                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (Openning.SMSMODE.Equals("TELECOM"))
                            {
                                jo.Call("Pay", "TOOL4");
                            }
                            else if (Openning.SMSMODE.Equals("CMCC"))
                            {
								jo.Call("Pay", "024");
                            }
                            else if (Openning.SMSMODE.Equals("UNICOM"))
                            {
								jo.Call("Pay", "004");
                            }
                        }
                    }
                });
                // shopId points at the 300-diamond pack, but temp is left as it was.
                shopId = 5;
            }
        }
        else
        {
            GameAudioManager.PlayAudio("ui_window");
            MessageBoxCtrl.ShowUp("您已经拥有了套餐中的一部分元素，将无法购买本套餐，请通过其他途径获得车辆与角色。");
        }
    }
	#endregion

    public override void Close()
    {
        // Cleared before base.Close so CostRMBItem stops refreshing this panel.
        isOpen = false;
        base.Close();
    }
}
