/*
 * Runs a treasure-spin panel with three modes, selected by the static lastHit ("0", "1" or "2"),
 * each drawing one of eight slot prizes from a fixed table. Start loads the component, search and
 * player records, picks a table row and lays out the slots through RandomPutThing. Confirming goes
 * BtnConfirm, then BtnConfirms, which charges and bumps the mode's use counter, then RandomSpin,
 * which picks the slot, then the Turnaround coroutine, which animates, awards the item and saves.
 * The static lastHit, costRMB and search hold state that the static methods also use, so Start
 * resets them on each open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SearchUI : GameCtrlBase
{
    [HideInInspector]
    public static SearchUI instance = null;
    [HideInInspector]
    public static string lastHit = "0";
    /// <summary>
    /// Local copy of every component record; it is indexed by table value minus one and reloaded
    /// after each award so counts stay current.
    /// </summary>
    private ComponentInfo[] carComponent;
    private StCarInfo stCarInfo;
    /// <summary>
    /// Row of the prize table (0..3) used for both slot layout and awarding; it is fixed at Start,
    /// so switching modes keeps the same row.
    /// </summary>
    private int index;
    /// <summary>
    /// Purchase choice parsed in CostRMB and read by the static CostRMBs; only 0, 1 and 2 trigger a
    /// purchase.
    /// </summary>
    private static int costRMB = 0;

    /// <summary>
    /// Per-mode use counters (searchtotal0..2) and spin counters (sccnum0..2), saved back at the
    /// end of every spin.
    /// </summary>
    public static Search search;
    /// <summary>
    /// Prize table indexed [mode][row][slot], with eight slots per row matching the eight children
    /// of "itemlist". Values 1..12 are part components and values above 12 are car-soul components;
    /// both are turned into a zero-based index into carComponent by subtracting one.
    /// </summary>
    int[][][] data = new int[][][] 
    {
        new int[][]{ 
	        new int[]{ 14, 15, 9, 18, 5, 4, 16, 17 },
	        new int[]{ 16, 15, 8, 17, 13, 6, 14, 18 },
	        new int[]{ 14, 9, 17, 13, 5, 15, 19, 16 },
	        new int[]{ 8, 19, 20, 18, 5, 17, 22, 21 }
            },		//Coin
        new  int[][]{ 
	        new int[]{ 9, 7, 20, 13, 8, 5, 20, 17 },
	        new int[]{ 8, 23, 20, 17, 13, 6, 19, 8 },
	        new int[]{ 9, 8, 26, 13, 6, 18, 23, 17 },
	        new int[]{ 11, 21, 12, 22, 24, 20, 25, 23 }
            },//Diamond
        new int[][]{ 
	        new int[]{ 9, 21, 24, 10, 20, 25, 23, 11 },
	        new int[]{ 8, 23, 26, 22, 11, 10, 24, 20 },
	        new int[]{ 9, 21, 26, 22, 10, 12, 25, 23 },
	        new int[]{ 11, 26, 25, 25, 21, 26, 23, 24 }
            }//RMB
    };

    /// <summary>
    /// Winning slot 0..7, chosen in RandomSpin or forced during the guide, and read by Turnaround.
    /// </summary>
    private int random;
    private string strCar;

    /// <summary>
    /// Instantiates the panel prefab under parent, wires the close callback and runs Init before
    /// Unity later calls Start, so instance is set before any button handler can run.
    /// </summary>
    public static GameObject OpenSearchUICtrl(GameObject parent, Action onClose)
    {
        GameObject searchUIPanel = NGUITools.AddChild(parent, Resources.Load<GameObject>("SearchUI/SearchUIpanel"));
        searchUIPanel.name = "SearchUIPanel";
        SearchUI searchUICtrl = searchUIPanel.GetComponent<SearchUI>();
        searchUICtrl.onClose = onClose;
        searchUICtrl.Init();
        return searchUIPanel;
    }
    protected override void Init()
    {
        instance = this;
        base.Init();
    }

    void Start()
    {
        // Static state survives between panel instances, so each open starts in mode "0" with no
        // purchase choice.
        lastHit = "0";
        costRMB = 0;
        carComponent = LocalDataService.GetAllComponentInfo();
        search = LocalDataService.GetSearchInfoId();
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        // Minutes since midnight; 11:30–13:30 is 690..810 and 19:00–21:00 is 1140..1260, both
        // inclusive. For example, 12:00 gives 720 and selects row 3.
        int minutes = (int)DateTime.Now.TimeOfDay.TotalMinutes;
        //上班高峰期和下班高峰期出红车的概率提高
        if ((minutes >= 11*60+30 && minutes <= 13*60+30) || (minutes >= 19*60 && minutes <= 21*60))
        {
            index = 3;
        }else{
            // Integer Range excludes the upper bound, so outside the windows the row is 0, 1 or 2.
            index = UnityEngine.Random.Range(0, 3);
        }
        if (TeachLead.instance && UIManager.instance.playerInfo.uiguide == 8)
        {
            index = 3;//新手引导阶段第二次固定出现红车
        }
        this["mask"].Set(false);
        // Remaining paid uses are three minus the counter; a counter of 1 shows "2".
        this["lastnum"].Set((3 - search.searchtotal0).ToString());
        RandomPutThing(int.Parse(lastHit),index);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        UpdateUIFortuneInfo();
        // At three uses the paid button and its label hide and the "free" marker shows, because
        // the next confirm resets the counter without charging.
        if ((3 - search.searchtotal0) == 0)
        {
            this["free"].Set(true);
            this["lb"].Set(false);
            this["btn0"].Set(false);
        }
        else
        {
            this["free"].Set(false);
            this["lb"].Set(true);
            this["btn0"].Set(true);
        }
    }
    /// <summary>
    /// 选择探索方式
    /// </summary>
    public void ChooseItem(string name)
    {

        GameAudioManager.PlayAudio("ui_select_map");
        // The fifth character of the button name is the mode digit; a click on the current mode
        // does nothing.
        if (name.Substring(4, 1) != lastHit)
        {
            // The selection frame jumps back to the first slot and the old and new mode buttons
            // swap sprites and label colours before the mode-specific toggles below.
            this["frame"].target.transform.localPosition = this["itemlist"].target.transform.GetChild(0).transform.localPosition;
            this["btn_" + lastHit].Set("Btn_grey");
            this["btn_" + lastHit].target.GetComponentInChildren<UILabel>().color = Color.cyan;
            this["btn_" + name.Substring(4, 1)].Set("Btn_buy_yellow");
            this["btn_" + name.Substring(4, 1)].target.GetComponentInChildren<UILabel>().color = Color.black;

            if (name.Substring(4, 1) == "0")
            {
                this["btn0"].Set(true);
                this["btn1"].Set(false);
                this["btn2"].Set(false);
                this["lastnum"].Set((3 - search.searchtotal0).ToString());
                if ((3 - search.searchtotal0) == 0)
                {
                    this["free"].Set(true);
                    this["lb"].Set(false);
                    this["btn0"].Set(false);
                }
                else
                {
                    this["free"].Set(false);
                    this["lb"].Set(true);
                    this["btn0"].Set(true);
                }
                DataRecorder.OnCoinExplorePanel();
            }
            else if (name.Substring(4, 1) == "1")
            {
                this["btn0"].Set(false);
                this["btn1"].Set(true);
                this["btn2"].Set(false);
                this["lastnum"].Set((3 - search.searchtotal1).ToString());
                if ((3 - search.searchtotal1) == 0)
                {
                    this["free"].Set(true);
                    this["lb"].Set(false);
                    this["btn1"].Set(false);
                }
                else
                {
                    this["free"].Set(false);
                    this["lb"].Set(true);
                    this["btn1"].Set(true);
                }
                DataRecorder.OnDiamondExplorePanel();
            }
            else if (name.Substring(4, 1) == "2")
            {
                this["btn0"].Set(false);
                this["btn1"].Set(false);
                this["btn2"].Set(true);
                this["lastnum"].Set((3 - search.searchtotal2).ToString());
                if ((3 - search.searchtotal2) == 0)
                {
                    this["free"].Set(true);
                    this["lb"].Set(false);
                    this["btn2"].Set(false);
                }
                else
                {
                    this["free"].Set(false);
                    this["lb"].Set(true);
                    this["btn2"].Set(true);
                }
                DataRecorder.OnCNYExplorePanel();
            }
            // lastHit must change before RandomPutThing so the slots are redrawn from the new
            // mode's row.
            lastHit = name.Substring(4, 1);
            RandomPutThing(int.Parse(lastHit),index);
        }
    }

    /// <summary>
    /// 花钱获得宝藏
    /// </summary>
    public void CostRMB(string name)
    {
        // The name's second underscore-separated part is the purchase choice, so a name with no
        // underscore throws here.
        string[] guide_type = name.Split(new char[] { '_' });
        costRMB = int.Parse(guide_type[1]);

        // Choice 0 is refused while sp is already 99 or more.
        if (costRMB == 0 && UIManager.instance.playerInfo.sp >= 99)
        {
            GameAudioManager.PlayAudio("ui_window");
            MessageBoxCtrl.ShowUp("体力已达上限", null);
        }
        else
        {
            GameAudioManager.PlayAudio("ui_buy");
            CostRMBs(UpdateUIFortuneInfo);
        }
    }

    public static void CostRMBs(Action onPurchesd)
    {
        // Maps the choice to the id passed to ShopUI.CostRMBConfirm, with 0→2, 1→7 and 2→5; any
        // other value does nothing and the callback never runs.
        switch (costRMB)
        {
            case 0:
                ShopUI.CostRMBConfirm(2, onPurchesd);
                break;
            case 1:                
                ShopUI.CostRMBConfirm(7, onPurchesd);
                break;
            case 2:
                ShopUI.CostRMBConfirm(5, onPurchesd);
                break;
        }
    }

    /// <summary>
    /// 与体力相关信息刷新，近郊探索次数
    /// </summary>
    public void UpdateUIFortuneInfo()
    {
        // Only mode "2" has its buttons refreshed here, since this method is also handed to ShopUI
        // as a callback after purchases; the currency labels refresh in every mode.
        if(lastHit == "2")
        {
            if ((3 - search.searchtotal2) == 0)
            {
                this["free"].Set(true);
                this["lb"].Set(false);
                this["btn2"].Set(false);
            }
            else
            {
                this["free"].Set(false);
                this["lb"].Set(true);
                this["btn2"].Set(true);
            }
        }
        this["vitper"].Set(UIManager.instance.playerInfo.sp.ToString());
        this["money"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());   
    }

    /// <summary>
    /// 确认消费金额
    /// </summary>
    public void BtnConfirm()
    {
        // The guide step moves from 8 to 9 before BtnConfirms runs, so the coin branch treats this
        // spin as the uncharged guide spin.
        if (TeachLead.instance && UIManager.instance.playerInfo.uiguide == 8)
        {
            UIManager.instance.playerInfo.uiguide = 9;
            TeachLead.instance.SaveDate();
            UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
            TeachLead.instance.HideSelf();
        }
        BtnConfirms(RandomSpin);
     
        // Button state is refreshed from the counters that BtnConfirms may just have changed.
        switch(lastHit)
        {
            case "0":
                if ((3 - search.searchtotal0) == 0)
                {
                    this["free"].Set(true);
                    this["lb"].Set(false);
                    this["btn0"].Set(false);
                }
                else
                {
                    this["free"].Set(false);
                    this["lb"].Set(true);
                    this["btn0"].Set(true);
                }
                break;
            case "1":
                if ((3 - search.searchtotal1) == 0)
                {
                    this["free"].Set(true);
                    this["lb"].Set(false);
                    this["btn1"].Set(false);
                }
                else
                {
                    this["free"].Set(false);
                    this["lb"].Set(true);
                    this["btn1"].Set(true);
                }
                break;
            case "2":
                if ((3 - search.searchtotal2) == 0)
                {
                    this["free"].Set(true);
                    this["lb"].Set(false);
                    this["btn2"].Set(false);
                }
                else
                {
                    this["free"].Set(false);
                    this["lb"].Set(true);
                    this["btn2"].Set(true);
                }
                break;
        }
        ShopUI.temp = UpdateUIFortuneInfo;
    }

    public static void BtnConfirms(Action onPurchesd)
    {
        switch (lastHit)
        {
            case "0":           
                    // Proceeds when in guide step 9, with at least 1000 coins, or when the counter
                    // is at 3, where the spin is free.
                    if (UIManager.instance.playerInfo.uiguide == 9 || UIManager.instance.playerInfo.money >= 1000|| search.searchtotal0 == 3)
                    {                        
                        GameAudioManager.PlayAudio("ui_buy");
                        // In guide step 9 nothing is charged and the counter is untouched.
                        if(UIManager.instance.playerInfo.uiguide != 9){
                            // Counter 0..2 charges 1000 and counts the use; at 3 it wraps to 0, so
                            // every fourth spin is free.
                            if(search.searchtotal0 < 3)
                            {
                                search.searchtotal0 += 1;
                                UIManager.instance.playerInfo.money -= 1000;
                                DataRecorder.OnCoinUsing(1000, "近郊探索");
                                AchievementManager.UpdateAchievementState(53,1000);
                            }
                            else
                            {
                                search.searchtotal0 = 0;
                            }
                        }
                        
                        // Starts the spin; it is reached only when the checks above pass.
                        onPurchesd();
                    }
                    else
                    {
                        GameAudioManager.PlayAudio("ui_window");
                        MessageBoxCtrl.ShowUp("您的金币不足\n是否花费15元购买30000金币?", () =>
                        {
                            // On shortage the dialog's confirm button calls the Android activity's
                            // "Pay" method with a code chosen by Openning.SMSMODE; an unmatched
                            // mode makes no call.
                            using (AndroidJavaClass androidClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                            {
                                using (AndroidJavaObject activity = androidClass.GetStatic<AndroidJavaObject>("currentActivity"))
                                {
                                    if (Openning.SMSMODE.Equals("TELECOM"))
                                    {
                                        activity.Call("Pay", "TOOL9");
                                    }
                                    else if (Openning.SMSMODE.Equals("CMCC"))
                                    {
                                        activity.Call("Pay", "029");
                                    }
                                    else if (Openning.SMSMODE.Equals("UNICOM"))
                                    {
                                        activity.Call("Pay", "009");
                                    }
                                }
                            }
                        }, null);
                        // Recorded before the dialog is answered, so it is set even if the player
                        // declines.
                        ShopUI.shopId = 7;
                    }
                    DataRecorder.OnCoinExploreClick();
                break;
            case "1":
                // Same pattern as coins with a cost of 20 diamonds, but with no guide exemption.
                if (UIManager.instance.playerInfo.diamond >= 20 || search.searchtotal1 == 3)
                {
                    GameAudioManager.PlayAudio("ui_buy");
                    if(search.searchtotal1 < 3)
                    {
                        search.searchtotal1 += 1;
                        UIManager.instance.playerInfo.diamond -= 20;
                        DataRecorder.OnDiamondUsing(20, "市区探索");
                        AchievementManager.UpdateAchievementState(64,20);
                    }
                    else
                    {
                        search.searchtotal1 = 0;
                    }
                    onPurchesd();
                }
                else
                {
                    GameAudioManager.PlayAudio("ui_window");
                    MessageBoxCtrl.ShowUp("您的钻石不足\n是否花费15元购买300钻石?", () =>
                    {
                        using (AndroidJavaClass androidClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject activity = androidClass.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                if (Openning.SMSMODE.Equals("TELECOM"))
                                {
                                    activity.Call("Pay", "TOOL4");
                                }
                                else if (Openning.SMSMODE.Equals("CMCC"))
                                {
                                    activity.Call("Pay", "024");
                                }
                                else if (Openning.SMSMODE.Equals("UNICOM"))
                                {
                                    activity.Call("Pay", "004");
                                }
                            }
                        }
                    }, null);
                     ShopUI.shopId = 5;
                }
                DataRecorder.OnDiamondExploreClick();
                break;
            case "2":
                // Below three uses the purchase goes through ShopUI with a null callback, so this
                // call does not start a spin; at three the counter resets and the spin runs free.
                if(search.searchtotal2 < 3)
                {
                    ShopUI.CostRMBConfirm(11,null);
                }
                else
                {
                    search.searchtotal2 = 0;
                    onPurchesd();
                }
                DataRecorder.OnCNYExploreClick();
                break;
        }       
    }

    /// <summary>
    /// 转圈
    /// </summary>
    public void RandomSpin()
    {
        // The mask blocks input until Turnaround finishes.
        this["mask"].Set(true);
        GameAudioManager.PlayAudio("ui_xunbao");
        if (lastHit == "0")
        {
            if (UIManager.instance.playerInfo.uiguide != 9)
            {
                // Every spin counts up; when the count reaches 10, that spin forces slot 5 and the
                // count restarts. Other spins draw any slot except 5.
                if (search.sccnum0 != 10)
                {
                    search.sccnum0 += 1;
                    RandomSccnum0();
                }
                else
                {
                    search.sccnum0 = 0;
                    random = 5;
                }
            }
            else
            {
                // In guide step 9 the coin spin always lands on slot 5.
                random = 5;
            }
            this["lastnum"].Set((3 - search.searchtotal0).ToString());
        }
        else if (lastHit == "1")
        {
            // Spins normally land on slots 3..7; when the count reaches 10, that spin lands on
            // 0..2 instead.
            if (search.sccnum1 != 10)
            {
                search.sccnum1 += 1;
                random = UnityEngine.Random.Range(3, 8);
            }
            else
            {
                search.sccnum1 = 0;
                random = UnityEngine.Random.Range(0, 3);
            }
            this["lastnum"].Set((3 - search.searchtotal1).ToString());
        }
        else if (lastHit == "2")
        {
            // Spins normally avoid slots 3..5; when the count reaches 10, that spin lands on 3..5.
            if (search.sccnum2 != 10)
            {
                search.sccnum2 += 1;
                RandomSccnum2();
            }
            else
            {
                search.sccnum2 = 0;
                random = UnityEngine.Random.Range(3, 6);
            }
            this["lastnum"].Set((3 - search.searchtotal2).ToString());
        }
        UpdateUIFortuneInfo();
        StartCoroutine(Turnaround());
    }

    /// <summary>
    /// 转圈
    /// </summary>
    IEnumerator Turnaround()
    {
        // In guide step 8 the result is forced to slot 5, overriding RandomSpin.
        if (TeachLead.instance && UIManager.instance.playerInfo.uiguide == 8)
        {
            random = 5;//新手引导阶段固定出现红色悬挂
        }
        float timer = 0.05f;
        List<int> nums = new List<int>();
        // Builds 49 + random steps cycling through slots 0..7. Because 48 is a multiple of 8, the
        // last step is always slot random; for random = 5 there are 54 steps ending on 53 % 8 = 5.
        for (int i = 0; i <= 48 + random; i++)
        {
            nums.Add(i % 8);
        }
        for (int i = 0; i < nums.Count; i++)
        {
            // The last nine steps each add 0.05s, so the delay climbs from 0.05s to 0.50s as the
            // frame slows onto the result.
            if (i > nums.Count - 10)
            {
                timer += 0.05f;
            }
            GameAudioManager.PlayAudio("ui_turn");
            this["frame"].target.transform.localPosition = this["itemlist"].target.transform.GetChild(nums[i]).transform.localPosition;
            yield return new WaitForSeconds(timer);
            if (i == nums.Count-1)
            {
                GameAudioManager.PlayBGM("ui_result");
            }
        }
        this["mask"].Set(false);
        int id = 0;
        // Both branches do the same thing: the table value minus one indexes carComponent, the
        // count goes up by one, and it is saved and reloaded. For example, value 17 gives id 16,
        // which is a car soul.
        if (data[int.Parse(lastHit)][index][random] <= 12)//图鉴中表示物品的位置
        {
            id = data[int.Parse(lastHit)][index][random]-1;
            carComponent[id].num += 1;
            LocalDataService.UpdateComponentInfoById(carComponent[id].id, carComponent[id].num);
            carComponent = LocalDataService.GetAllComponentInfo();

        }else{
            id = data[int.Parse(lastHit)][index][random]-1;//因为赛车信息是从1开始，车魂从13开始
            carComponent[id].num += 1;
            LocalDataService.UpdateComponentInfoById(carComponent[id].id, carComponent[id].num);          
            carComponent = LocalDataService.GetAllComponentInfo();
        }

        string text = string.Empty;
        // The local strCar hides the field of the same name, which RandomPutThing uses instead.
        string strCar = string.Empty;
        if (carComponent[id].name.Equals("底盘"))
        {
            strCar = "底盘";
        }else if(carComponent[id].name.Equals("引擎"))
        {
            strCar = "引擎";
        }else
        {
            strCar = "悬挂";
        }
        // id below 12 means a table value of 12 or less, which is a part; the text uses its type
        // and the part name chosen above.
        if (id < 12)//赛车零件
        {            
            text = string.Format("获得{0}级{1}", carComponent[id].type, strCar);           
        }
        else//赛车车魂
        {            
            // A car soul is named from the car record linked by car_stid.
            StCarInfo carInfo = LocalDataService.GetStCarInfoById(carComponent[id].car_stid);
            text = string.Format("获得{0}车魂", carInfo.name);
        }
        // In guide step 9 the result dialog reopens the guide when closed and advances it.
        if (UIManager.instance.playerInfo.uiguide != 9)
        {
            MessageBoxCtrl.ShowUp(text, null);
        }
        else
        {
            MessageBoxCtrl.ShowUp(text, TeachLead.instance.ShowSelf);
            TeachLead.instance.OpenStep83();
        }
        // The player record, which holds the currency spent in BtnConfirms, is saved and reloaded;
        // the search counters are saved last, so an interrupted spin leaves them unsaved.
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        this.UpdateUIFortuneInfo();
        LocalDataService.UpdateSearchInfo(search);
        search = LocalDataService.GetSearchInfoId();
    }

    /// <summary>
    /// Redraws until the slot is not 5, so every other slot has equal chance; the recursion depth
    /// is small because each draw fails only one time in eight.
    /// </summary>
    void RandomSccnum0()
    {
        int i = UnityEngine.Random.Range(0, 8);
        if (i == 5)
        {
            RandomSccnum0();
        }
        else
        {
            random = i;
        }
    }

    /// <summary>
    /// Redraws until the slot is outside 3..5, leaving slots 0, 1, 2, 6 and 7 equally likely.
    /// </summary>
    void RandomSccnum2()
    {
        int i = UnityEngine.Random.Range(0, 8);
        if (i == 3 || i == 4 || i == 5)
        {
            RandomSccnum2();
        }
        else
        {
            random = i;
        }
    }

    /// <summary>
    /// Sets the icon, frame and label of each of the eight slots from data[id][randomId], where id
    /// is the mode and randomId is the table row.
    /// </summary>
    void RandomPutThing(int id, int randomId)
    {
       
        for (int i = 0; i < 8; i++)
        {
            // Car souls use the value minus 12 for both the icon number and the car record; value
            // 17 shows "car_soul5" and the name of car 5.
            if(data[id][randomId][i] > 12)
            {
                UISprite[] sprites = this["itemlist"].target.transform.GetChild(i).GetComponentsInChildren<UISprite>();
                sprites[0].spriteName = "car_soul" + (data[id][randomId][i] - 12);
                sprites[1].spriteName = "Square_carsoul_" + carComponent[data[id][randomId][i]-1].type;
                stCarInfo = LocalDataService.GetStCarInfoById(data[id][randomId][i] - 12);
                UILabel[] labels =  this["itemlist"].target.transform.GetChild(i).GetComponentsInChildren<UILabel>();
                labels[0].text = stCarInfo.name+"车魂";
            }else{
                // tp is id % 3 with 0 mapped to 3, giving 1..3; whichever case is taken, the label
                // text is the same.
                int tp = carComponent[data[id][randomId][i]].id % 3;
                if (tp == 0)
                {
                    tp = 3;
                }
                UISprite[] sprites = this["itemlist"].target.transform.GetChild(i).GetComponentsInChildren<UISprite>();
                sprites[1].spriteName = "Square_carsoul_" + carComponent[data[id][randomId][i]-1].type;
                UILabel[] labels = this["itemlist"].target.transform.GetChild(i).GetComponentsInChildren<UILabel>();
                // The part's name picks both the label word and one of three fixed item icons.
                if (carComponent[data[id][randomId][i] - 1].name.Equals("底盘"))
                {
                    strCar = "底盘";
                    sprites[0].spriteName = "Square_item1_0";
                }
                else if (carComponent[data[id][randomId][i] - 1].name.Equals("引擎"))
                {
                    strCar = "引擎";
                    sprites[0].spriteName = "Square_item2_0";
                }
                else
                {
                    strCar = "悬挂";
                    sprites[0].spriteName = "Square_item3_0";
                }
                // The icon is resized to its sprite's native size because the three item sprites
                // replace whatever was there.
                sprites[0].MakePixelPerfect();
                switch(tp)
                {
                    case 1: labels[0].text = carComponent[data[id][randomId][i] - 1].type + " 级赛车 " + strCar; break;
                    case 2: labels[0].text = carComponent[data[id][randomId][i] - 1].type + " 级赛车 " + strCar; break;
                    case 3: labels[0].text = carComponent[data[id][randomId][i] - 1].type + " 级赛车 " + strCar; break;
                }
                
            }
        }
    }

    /// <summary>
    /// Refreshes the counts, then slides the panel from 1500 units above into place over 0.1s while
    /// the background changes.
    /// </summary>
    public void OpenSearchUI()
    {
        GameAudioManager.PlayAudio("ui_button");
        UpdateUIFortuneInfo();        
        StartCoroutine(UIManager.instance.CutoverBg());
        UIManager.PanelTweenPosition(gameObject, 0.1f, new Vector3(0, 1500, 0), Vector3.zero, null);
    }
    
}
