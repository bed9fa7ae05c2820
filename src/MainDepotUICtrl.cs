/*
 * Drives the depot panel: a left grid of item cells built per tab from LocalDataService data, a
 * right detail pane for the selected cell, and box opening that rolls a reward and writes it back.
 * DisplayProps rebuilds the grid when the tab changes and selects the first entry through
 * UpdatePropInfo. Cell clicks come back through SelectItem, which also records the chosen box.
 * OpenBox checks stock, OpenBoxs applies the open counter rule and one of three roll tables, and
 * each reward method persists its change and shows a message whose callback re-runs DisplayProps
 * and UpdateUIFortuneInfo. Data lives in cached arrays, several of them static, that are reloaded
 * from storage after each write.
 */
using UnityEngine;
using System;

/// <summary>
/// 仓库界面
/// </summary>
public class MainDepotUICtrl : GameCtrlBase
{

    /// <summary>
    /// Set by Init to the panel being initialised, so the most recently opened panel is the one
    /// reachable here.
    /// </summary>
    public static MainDepotUICtrl instance = null;
    /// <summary>
    /// Tab shown before the current DisplayProps call; used to give that tab button its unselected
    /// look again.
    /// </summary>
    private int lhit;
    /// <summary>
    /// Tab currently shown. Starting at 1 makes Start's DisplayProps("0") differ from it, so the
    /// first call builds the grid for tab 0.
    /// </summary>
    private int newHit = 1;
    /// <summary>
    /// Part and soul lists are reloaded on every DisplayProps call and indexed 0-based by grid
    /// position.
    /// </summary>
    private ComponentInfo[] carPart;
    private ComponentInfo[] carSoul;
    static StCarInfo stcar;
    static bool has;
    static int roll;
    /// <summary>
    /// Chosen box kind, 0..2, set in SelectItem. dyprop[boxId] is the box entry and dyprop[boxId +
    /// 3] is the entry that must also be in stock to open it.
    /// </summary>
    static int boxId;
    /// <summary>
    /// Tab of the last detail shown, as a string; reward message callbacks pass it back to
    /// DisplayProps.
    /// </summary>
    string indexId;
    /// <summary>
    /// Dynamic prop entries by position. The grid listings leave out the last element.
    /// </summary>
    static DyProp[] dyprop;
    static DyCarInfo[] hasCar;
    StProp stprop;
    /// <summary>
    /// Static so that the static CostRMBs can read the choice that CostRMB stored.
    /// </summary>
    static int costRMB;
    /// <summary>
    /// All component records. The record with id n sits at index n - 1, and car souls follow at id
    /// car + 12.
    /// </summary>
    static ComponentInfo[] component;
    void Start()
    {
        // Static fields keep their values from an earlier panel, so they are reset before the
        // first grid is built.
        costRMB = 0;
        roll = 0;
        boxId = 0;
        indexId = "0";
        has = false;
        DisplayProps("0");
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        UpdateUIFortuneInfo();
    }

    /// <summary>
    /// 打开仓库界面
    /// </summary>
    public static GameObject OpenMainDepotUICtrl(GameObject parent, Action onClose)
    {
        // The prefab is loaded from Resources and parented with NGUI. onClose becomes the close
        // callback, and Init must run before the panel is used.
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainDepotUI/MainDepotUIpanel"));
        go.name = "MainDepotUIPanel";
        MainDepotUICtrl ctrl = go.GetComponent<MainDepotUICtrl>();
        ctrl.onClose = onClose;
        ctrl.Init();
        return go;
    }

    protected override void Init()
    {
        // Publishes this panel as instance before the base initialisation runs.
        instance = this;
        base.Init();
    }


    /// <summary>
    /// 仓库左侧道具显示
    /// </summary>
    public void DisplayProps(string name)
    {
        // The right pane starts hidden; UpdatePropInfo shows it again when an entry gets selected.
        this["right"].Set(false);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        // Every call reloads the cached lists, including calls that keep the same tab, so reward
        // callbacks refresh the data.
        carPart = LocalDataService.GetComponentPAllInfos();
        carSoul = LocalDataService.GetSoulAllInfos();
        dyprop = LocalDataService.GetDyPropAllInfos();
        component = LocalDataService.GetAllComponentInfo();
        hasCar = LocalDataService.GetAllDyCarInfo();
        // The scroll view is reset to its start position with a zero clip offset.
        this["proplist"].Set(new Vector3(-468, 135, 0));
        this["proplist"].target.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
        lhit = newHit;
        // The grid is only rebuilt when the requested tab differs from the current one. For the
        // same tab, the call stops after reloading data and hiding the right pane.
        if (lhit != int.Parse(name))
        {
            if (this["grid"].target.transform.childCount > 0)
            {
                for (int i = 0; i < this["grid"].target.transform.childCount; i++)
                {
                    // Destroy is deferred to the end of the frame, so childCount does not shrink
                    // inside this loop and every child is reached.
                    UnityEngine.Object.Destroy(this["grid"].target.transform.GetChild(i).gameObject);
                }
            }
            newHit = int.Parse(name);
            // The old tab button gets its first sprite and label off and its second on, and is
            // drawn below at depth 2. The new tab gets the reverse at depth 3.
            UISprite[] lsprite = this["btn_show_" + lhit].target.GetComponentsInChildren<UISprite>();
            lsprite[0].gameObject.GetComponent<UISprite>().enabled = false;
            lsprite[1].gameObject.GetComponent<UISprite>().enabled = true;
            UILabel[] llabel = this["btn_show_" + lhit].target.GetComponentsInChildren<UILabel>();
            llabel[0].gameObject.GetComponent<UILabel>().enabled = false;
            llabel[1].gameObject.GetComponent<UILabel>().enabled = true;
            this["btn_show_" + lhit].target.GetComponent<UIPanel>().depth = 2;
            UISprite[] nsprite = this["btn_show_" + newHit].target.GetComponentsInChildren<UISprite>();
            nsprite[0].gameObject.GetComponent<UISprite>().enabled = true;
            nsprite[1].gameObject.GetComponent<UISprite>().enabled = false;
            UILabel[] nlabel = this["btn_show_" + newHit].target.GetComponentsInChildren<UILabel>();
            nlabel[0].gameObject.GetComponent<UILabel>().enabled = true;
            nlabel[1].gameObject.GetComponent<UILabel>().enabled = false;
            this["btn_show_" + newHit].target.GetComponent<UIPanel>().depth = 3;
            switch (newHit)
            {
                case 0:
                    // Tab 0 lists everything in one grid with running indices: parts 0..P-1, souls
                    // P..P+S-1, then props. For example, with 12 parts and 19 souls, the first
                    // soul cell has index 12 and the first prop cell index 31. The argument 1, 2
                    // or 3 marks the kind of cell.
                    if (((carPart.Length) + (carSoul.Length) + (dyprop.Length - 1)) > 0)
                    {
                        if (carPart.Length > 0)
                        {
                            for (int j = 0; j < carPart.Length; j++)
                            {
                                DepotChildItem.OpenDepotChildCtrl(this["grid"].target.gameObject, SelectItem, 1, j, carPart[j].type, carPart[j].num, carPart[j].id % 3);
                            }
                        }
                        if (carSoul.Length > 0)
                        {
                            for (int j = (carPart.Length); j < (carSoul.Length + carPart.Length); j++)
                            {
                                stcar = LocalDataService.GetStCarInfoById(carSoul[j - (carPart.Length)].car_stid);
                                DepotChildItem.OpenDepotChildCtrl(this["grid"].target.gameObject, SelectItem, 2, j, carSoul[j - (carPart.Length)].type, carSoul[j - (carPart.Length)].num, carSoul[j - (carPart.Length)].car_stid);
                            }
                        }
                        // Props with a zero count get no cell, but j still advances, so a cell's
                        // index always matches its position in the combined list.
                        if ((dyprop.Length - 1) > 0)
                        {
                            for (int j = (carSoul.Length + carPart.Length); j < (carSoul.Length + carPart.Length + dyprop.Length - 1); j++)
                            {
                                if (dyprop[j - (carSoul.Length) - (carPart.Length)].num != 0)
                                {
                                    DepotChildItem.OpenDepotChildCtrl(this["grid"].target.gameObject, SelectItem, 3, j, null, dyprop[j - (carSoul.Length) - (carPart.Length)].num, dyprop[j - (carSoul.Length) - (carPart.Length)].id);
                                }
                            }
                        }
                        // Selects entry 1 (indices here are 1-based) so the right pane is filled.
                        UpdatePropInfo(0, 1);
                    }
                    break;
                case 1:
                    if (carPart.Length > 0)
                    {
                        for (int j = 0; j < carPart.Length; j++)
                        {
                            DepotChildItem.OpenDepotChildCtrl(this["grid"].target.gameObject, SelectItem, 1, j, carPart[j].type, carPart[j].num, carPart[j].id % 3);
                        }
                        UpdatePropInfo(1, 1);
                    }
                    break;
                case 2:
                    if (carSoul.Length > 0)
                    {
                        for (int j = 0; j < carSoul.Length; j++)
                        {
                            stcar = LocalDataService.GetStCarInfoById(carSoul[j].car_stid);
                            DepotChildItem.OpenDepotChildCtrl(this["grid"].target.gameObject, SelectItem, 2, j, carSoul[j].type, carSoul[j].num, carSoul[j].car_stid);
                        }
                        UpdatePropInfo(2, 1);
                    }
                    break;
                case 3:
                    if ((dyprop.Length - 1) > 0)
                    {
                        for (int j = 0; j < dyprop.Length - 1; j++)
                        {
                            if (dyprop[j].num != 0)
                            {
                                DepotChildItem.OpenDepotChildCtrl(this["grid"].target.gameObject, SelectItem, 3, j, null, dyprop[j].num, dyprop[j].id);
                            }
                        }
                        UpdatePropInfo(3, 1);
                    }
                    break;
            }
            this["grid"].Set(true);
        }
    }

    /// <summary>
    /// 选择左侧不同的道具
    /// </summary>
    /// <param name="name">类型</param>
    public void SelectItem(string name)
    {
 
        // Fields are separated by '_'. Field 3 is the 0-based cell index, turned into the 1-based
        // index UpdatePropInfo expects. For example, "3_x_2_5" selects entry 6 of the current tab
        // and sets boxId to 1.
        string[] names = name.Split(new Char[] { '_' });
        UpdatePropInfo(newHit, int.Parse(names[3]) + 1);

        //如果是宝箱，保存值
        if (int.Parse(names[0]) == 3 && (int.Parse(names[2])) < 4)
        {
            // A field 2 value of 2 gives boxId 1. Cells that fail the test leave boxId unchanged.
            boxId = int.Parse(names[2]) - 1;
        }
    }

    /// <summary>
    /// 打开宝箱
    /// </summary>
    public void OpenBox()
    {
        //先判断有没有宝箱
        if (dyprop[boxId + 3].num > 0)
        {
            // Stock is checked on dyprop[boxId + 3], the companion entry that SaveDyProp
            // decrements along with the box itself.
            OpenBoxs();
        }
    }

    /// <summary>
    /// Each box kind keeps an open counter in total. Once the counter reaches 10, it resets, and
    /// unless appear is set the open yields a car soul: grade B for boxId 0, S for 1 and 2. With
    /// appear set, the flag is cleared and the normal table runs instead. From total 0, the
    /// eleventh open is the first to hit the check. After that, total restarts at 1, so every tenth
    /// open hits it. Any other boxId does nothing, not even the save.
    /// </summary>
    public void OpenBoxs()
    {
        switch (boxId)
        {
            case 0:
                if (dyprop[boxId].total >= 10)
                {
                    dyprop[boxId].total = 0;
                    if (dyprop[boxId].appear == 0)
                    {

                        RandomCarSoul("B");
                    }
                    else
                    {
                        dyprop[boxId].appear = 0;
                        RandomRepeatTong();
                    }
                }
                else
                {
                    RandomRepeatTong();
                }
                // Counter and flag changes live in dyprop[boxId]. SaveDyProp persists that entry
                // before reloading, so these updates must come before the call.
                dyprop[boxId].total += 1;
                SaveDyProp(boxId);
                break;
            case 1:
                if (dyprop[boxId].total >= 10)
                {
                    dyprop[boxId].total = 0;
                    if (dyprop[boxId].appear == 0)
                    {
                        RandomCarSoul("S");
                    }
                    else
                    {
                        dyprop[boxId].appear = 0;
                        RandomRepeatYin();
                    }
                }
                else
                {
                    RandomRepeatYin();
                }
                dyprop[boxId].total += 1;
                SaveDyProp(boxId);
                break;
            case 2:
                if (dyprop[boxId].total >= 10)
                {
                    dyprop[boxId].total = 0;
                    if (dyprop[boxId].appear == 0)
                    {
                        RandomCarSoul("S");
                    }
                    else
                    {
                        dyprop[boxId].appear = 0;
                        RandomRepeatJin();
                    }
                }
                else
                {
                    RandomRepeatJin();
                }
                dyprop[boxId].total += 1;
                SaveDyProp(boxId);
                break;
        }
    }

    public void RandomRepeatJin()
    {
        // Random.Range with int arguments excludes the upper bound, so roll is 0..100: 101 equally
        // likely values. For example, roll < 25 covers 25 of 101 values (about 24.8%), and the
        // final money bucket, 85..100, covers 16 of them.
        roll = UnityEngine.Random.Range(0, 101);
        // Counts out of 101 values: part A 25, soul A 25, part S 10, soul S 10, diamonds 15, money
        // 16.
        if (roll < 25)
            RandomCarPart("A");
        else if (roll < 50)
            RandomCarSoul("A");
        else if (roll < 60)
            RandomCarPart("S");
        else if (roll < 70)
            RandomCarSoul("S");
        else if (roll < 85)
            RandomDiamond();
        else if (roll < 101)
            RandomMoney();
    }

    /// <summary>
    /// Uses the same 0..100 roll as RandomRepeatJin. Out of 101 values: part A 20, soul A 20, part
    /// B 10, soul B 10, part S 5, soul S 5, diamonds 15, money 16.
    /// </summary>
    public void RandomRepeatYin()
    {
        roll = UnityEngine.Random.Range(0, 101);
        if (roll < 20)
            RandomCarPart("A");
        else if (roll < 40)
            RandomCarSoul("A");
        else if (roll < 50)
            RandomCarPart("B");
        else if (roll < 60)
            RandomCarSoul("B");
        else if (roll < 65)
            RandomCarPart("S");
        else if (roll < 70)
            RandomCarSoul("S");
        else if (roll < 85)
            RandomDiamond();
        else if (roll < 101)
            RandomMoney();
    }

    /// <summary>
    /// Out of 101 values: part B 20, soul B 20, part C 10, soul C 10, part A 5, soul A 5, diamonds
    /// 15, money 16. The last test always passes because roll never exceeds 100.
    /// </summary>
    public void RandomRepeatTong()
    {
        roll = UnityEngine.Random.Range(0, 101);
        if (roll < 20)
            RandomCarPart("B");
        else if (roll < 40)
            RandomCarSoul("B");
        else if (roll < 50)
            RandomCarPart("C");
        else if (roll < 60)
            RandomCarSoul("C");
        else if (roll < 65)
            RandomCarPart("A");
        else if (roll < 70)
            RandomCarSoul("A");
        else if (roll < 85)
            RandomDiamond();
        else if (roll < 101)
            RandomMoney();
    }

    /// <summary>
    /// 获得随机的配件
    /// </summary>
    public void RandomCarPart(string type)
    {

        // ParseOpenBox leaves the picked id in the static Tools.dyPropId, which the next lines
        // read, so it must be used before any other ParseOpenBox call.
        Tools.ParseOpenBox(0, type);
        // The count is raised in the cached record at index id - 1, written back by id, and then
        // the whole list is reloaded.
        component[Tools.dyPropId - 1].num++;
        LocalDataService.UpdateComponentInfoById(Tools.dyPropId, component[Tools.dyPropId - 1].num);
        component = LocalDataService.GetAllComponentInfo();
        // The callback re-lists the tab recorded in indexId and refreshes the stamina, money and
        // diamond labels.
        MessageBoxCtrl.ShowUp("恭喜你获得C级的零部件。", () =>
        {
            DisplayProps(indexId);
            UpdateUIFortuneInfo();
        });
    }

    /// <summary>
    /// 获得随机的车魂
    /// </summary>
    public void RandomCarSoul(string type)
    {

        // For souls, dyPropId is a car static id k, and its soul record has id k + 12 at index k +
        // 11. For example, car 3 uses record id 15 at index 14.
        Tools.ParseOpenBox(1, type);
        stcar = LocalDataService.GetStCarInfoById(Tools.dyPropId);
        component[Tools.dyPropId + 11].num++;
        LocalDataService.UpdateComponentInfoById(Tools.dyPropId + 12, component[Tools.dyPropId + 11].num);
        component = LocalDataService.GetAllComponentInfo();
        MessageBoxCtrl.ShowUp("恭喜你获得 " + stcar.name + " 的车魂。", () =>
        {
            DisplayProps(indexId);
            UpdateUIFortuneInfo();
        });
    }

    /// <summary>
    /// 获得随机的完整车
    /// </summary>
    public void RandomCar()
    {
        // Sets the appear flag on dyprop entry 9 in the cached array.
        dyprop[9].appear = 1;
        has = false;
        Tools.ParseOpenBox(1, "B");
        // A car that is already owned gains one star instead of being added again; has records
        // whether a match was found.
        for (int i = 0; i < hasCar.Length; i++)
        {
            if (hasCar[i].st_id == Tools.dyPropId)
            {
                has = true;
                hasCar[i].star++;
                LocalDataService.UpdateDyCar(hasCar[i]);
                // hasCar is reloaded inside the loop, so the remaining iterations run over the
                // fresh array.
                hasCar = LocalDataService.GetAllDyCarInfo();
                stcar = LocalDataService.GetStCarInfoById(Tools.dyPropId);
                MessageBoxCtrl.ShowUp("你已经拥有 " + stcar.name + " 该车,系统已经帮你转化成升级这辆车。", () =>
                {
                    DisplayProps(indexId);
                    UpdateUIFortuneInfo();
                });
            }
        }
        if (!has)
        {
            stcar = LocalDataService.GetStCarInfoById(Tools.dyPropId);
            // The new car copies its base stats from the static car record, with color 0.
            LocalDataService.InsertDyCarInfo(new DyCarInfo
            {
                st_id = Tools.dyPropId,
                speed = stcar.speed,
                turto = stcar.turto,
                smart = stcar.smart,
                power = stcar.power,
                mana = stcar.mana,
                hp = stcar.hp,
                color = 0,
            });
            hasCar = LocalDataService.GetAllDyCarInfo();

            MessageBoxCtrl.ShowUp("恭喜你获得 " + stcar.name + " 这辆车。", () =>
            {
                DisplayProps(indexId);
                UpdateUIFortuneInfo();
            });
        }
        // Writes the current count of record dyPropId back unchanged and reloads the components.
        LocalDataService.UpdateComponentInfoById(Tools.dyPropId, component[Tools.dyPropId - 1].num);
        component = LocalDataService.GetAllComponentInfo();
    }

    /// <summary>
    /// 获得随机的钻石
    /// </summary>
    public void RandomDiamond()
    {
        // The reward scales with boxId: 10, 20 or 30 diamonds. Other values add nothing but still
        // save.
        switch (boxId)
        {
            case 0:
                UIManager.instance.playerInfo.diamond += 10;
                MessageBoxCtrl.ShowUp("恭喜你获得10钻石。", () =>
                {
                    DisplayProps(indexId);
                    UpdateUIFortuneInfo();
                });
                break;
            case 1:
                UIManager.instance.playerInfo.diamond += 20;
                MessageBoxCtrl.ShowUp("恭喜你获得20钻石。", () =>
                {
                    DisplayProps(indexId);
                    UpdateUIFortuneInfo();
                });
                break;
            case 2:
                UIManager.instance.playerInfo.diamond += 30;
                MessageBoxCtrl.ShowUp("恭喜你获得30钻石。", () =>
                {
                    DisplayProps(indexId);
                    UpdateUIFortuneInfo();
                });
                break;
        }
        // Persists the in-memory player change in every case.
        SavePlayInfo();
    }

    /// <summary>
    /// 获得随机的金币
    /// </summary>
    public void RandomMoney()
    {
        // The reward scales with boxId: 1000, 2000 or 3000 money.
        switch (boxId)
        {
            case 0:
                UIManager.instance.playerInfo.money += 1000;
                MessageBoxCtrl.ShowUp("恭喜你获得1000金币。", () =>
                {
                    DisplayProps(indexId);
                    UpdateUIFortuneInfo();
                });
                break;
            case 1:
                UIManager.instance.playerInfo.money += 2000;
                MessageBoxCtrl.ShowUp("恭喜你获得2000金币。", () =>
                {
                    DisplayProps(indexId);
                    UpdateUIFortuneInfo();
                });
                break;
            case 2:
                UIManager.instance.playerInfo.money += 3000;
                MessageBoxCtrl.ShowUp("恭喜你获得3000金币。", () =>
                {
                    DisplayProps(indexId);
                    UpdateUIFortuneInfo();
                });
                break;
        }
        SavePlayInfo();
    }


    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveDyProp(int id)
    {
        // Opening uses up one box and one of its companion entry three positions later. Both are
        // persisted, including the total and appear values OpenBoxs changed, and then dyprop is
        // reloaded so later reads see the stored values.
        dyprop[id].num--;
        dyprop[id + 3].num--;
        LocalDataService.UpdatePropInfo(dyprop[id]);
        LocalDataService.UpdatePropInfo(dyprop[id + 3]);
        dyprop = LocalDataService.GetDyPropAllInfos();
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SavePlayInfo()
    {
        // Writes the shared player record and reads it back, so UIManager holds the stored copy.
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
    }




    /// <summary>
    /// 更新右侧道具显示
    /// </summary>
    /// <param name="item">1级目录</param>
    /// <param name="index">2级目录索引</param>
    private void UpdatePropInfo(int item, int index)
    { 
        // index is 1-based. On tab 0 it is mapped to a section: with 12 parts and 19 souls, index
        // 5 is part 5, index 13 is soul 1 and index 32 is prop 1. Indices past the props change
        // nothing.
        switch(item)
        {
            case 0:
                if(index <= carPart.Length)
                {
                    UpdateItem1(index);
                }
                else if(index <= (carPart.Length+carSoul.Length))
                {
                    UpdateItem2(index-carPart.Length);
                }
                else if (index < (carPart.Length+carSoul.Length+dyprop.Length))
                {
                   
                    UpdateItem3(index-carPart.Length-carSoul.Length);
                }
                break;
            case 1:
                UpdateItem1(index);
                break;
            case 2:
                UpdateItem2(index);
                break;
            case 3:
                UpdateItem3(index);
                break;
        }
        // Recorded even when no branch matched; reward callbacks re-list this tab.
        indexId = item.ToString();
    }

    /// <summary>
    /// 更新表零部件信息
    /// </summary>
    private void UpdateItem1(int index)
    {
        int count = 0;
        for (int i = 0; i < carPart.Length; i++)
        {
            if (carPart[i].num == 0)
                count++;
        }

        // A count of 12 means every part is empty. The grid check at the end overwrites this
        // result.
        if (count == 12)
        {
            this["right"].Set(false);
        }
        else
        {
            this["right"].Set(true);
        }

        HideNoUse();
        this["title"].Set("零件 ： " + carPart[index - 1].name);
        // id % 3 picks the part kind: 1 is chassis (Square_item1_0), 2 is engine (Square_item2_0)
        // and 0 is suspension (Square_item3_0). For example, id 7 gives 1 and id 9 gives 0.
        int partKind = carPart[index - 1].id % 3;
        if (partKind == 1 || partKind == 2)
        {
            this["proppic"].Set("Square_item" + partKind + "_0");
            if (partKind == 1)
                this["intro"].Set(carPart[index - 1].type + "级车底盘,可用于" + carPart[index - 1].type + "级车辆合成或者升级!");
            else
            {
                this["intro"].Set(carPart[index - 1].type + "级车引擎,可用于" + carPart[index - 1].type + "级车辆合成或者升级!");
            }
        }
        else
        {
            this["proppic"].Set("Square_item3_0");
            this["intro"].Set(carPart[index - 1].type + "级车悬挂,可用于" + carPart[index - 1].type + "级车辆合成或者升级!");
        }
        this["frame"].Set("frame_" + carPart[index - 1].type);
        this["propnum"].Set(carPart[index - 1].num);
        // The child count includes cells queued for destruction in the same frame, because Destroy
        // is deferred.
        if (this["grid"].target.transform.childCount == 0)
        {
            this["right"].Set(false);
        }
        else
        {
            this["right"].Set(true);
        }
    }

    /// <summary>
    /// 更新表车魂信息
    /// </summary>
    private void UpdateItem2(int index)
    {
        int count = 0;
        for (int i = 0; i < carSoul.Length; i++)
        {
            if (carSoul[i].num == 0)
                count++;
        }

        // Nineteen empty souls hides the pane, but the grid check below overwrites this as well.
        if (count == 19)
        {
            this["right"].Set(false);
        }
        else
        {
            this["right"].Set(true);
        }
        HideNoUse();
        // The displayed name comes from the static car record of the soul's car_stid.
        stcar = LocalDataService.GetStCarInfoById(carSoul[index - 1].car_stid);
        this["title"].Set("车魂 ： " + stcar.name);
        this["proppic"].Set("car_soul" + carSoul[index - 1].car_stid);
        this["frame"].Set("frame_" + carSoul[index - 1].type);
        this["propnum"].Set(carSoul[index - 1].num);
        this["intro"].Set(stcar.name + "车魂,可用于" + stcar.name + "车合成或升级!");
        if (this["grid"].target.transform.childCount == 0)
        {
            this["right"].Set(false);
        }
        else
        {
            this["right"].Set(true);
        }
    }

    /// <summary>
    /// 更新表道具信息
    /// </summary>
    private void UpdateItem3(int index)
    {
        // Counts empty entries across all of dyprop, including the last one that the grid skips;
        // ten empty entries hides the pane.
        int count = 0;
        for (int i = 0; i < dyprop.Length; i++)
        {
            if (dyprop[i].num == 0)
                count++;
        }
        if (count == 10)
        {
            this["right"].Set(false);
        }
        else
        {
            this["right"].Set(true);
        }
        // Static prop info is looked up by the 1-based index, not by the entry's st_id.
        stprop = LocalDataService.GetStPropInfoId(index);

        this["propnum"].Set(dyprop[index - 1].num.ToString());
        if (dyprop[index - 1].st_id == 1 || dyprop[index - 1].st_id == 2 || dyprop[index - 1].st_id == 3)
        {

            this["title"].Set("宝箱 ： " + stprop.name);
            // The open button appears only when the entry sits at the position matching its st_id
            // and the companion entry three positions later (0-based index + 2) is in stock.
            // OpenBox makes the same stock test.
            if (dyprop[index - 1].st_id == index && dyprop[index + 2].num > 0)
            {
                this["btn_0"].Set(true);
            }
            else
            {
                this["btn_0"].Set(false);
            }
        }
        else
        {
            this["title"].Set(stprop.name);
            this["btn_0"].Set(false);
        }
        this["proppic"].Set("daoju" + dyprop[index - 1].id);
        this["frame"].Set("frame_G");
        this["intro"].Set(stprop.intro);
        if (this["grid"].target.transform.childCount == 0)
        {
            this["right"].Set(false);
        }
        else
        {
            this["right"].Set(true);
        }
    }

    /// <summary>
    /// 隐藏无效按钮
    /// </summary>
    private void HideNoUse()
    {
        // Parts and souls never offer btn_0, the open button that UpdateItem3 toggles.
        this["btn_0"].Set(false);
    }

    /// <summary>
    /// 花费RMB
    /// </summary>
    public void CostRMB(string name)
    {
        // Field 1 of the '_'-separated name selects purchase 0..2. Option 0 is refused with a
        // sound and a message when sp is 99 or more.
        string[] names = name.Split(new Char[] { '_' });
        costRMB = int.Parse(names[1]);
        if (costRMB == 0 && UIManager.instance.playerInfo.sp >= 99)
        {
            GameAudioManager.PlayAudio("ui_cancle");
            MessageBoxCtrl.ShowUp("体力已达上限", null);
        }
        else
        {
            // The fortune labels are refreshed as the purchase callback.
            CostRMBs(UpdateUIFortuneInfo);
        }
    }


    /// <summary>
    /// Maps the stored choice to the value passed to ShopUI.CostRMBConfirm: 0 gives 1, 1 gives 6, 2
    /// gives 4, and other values do nothing. It reads costRMB, so that must be set first.
    /// </summary>
    public static void CostRMBs(Action onPurchesd)
    {
        switch (costRMB)
        {
            case 0:
                ShopUI.CostRMBConfirm(1,onPurchesd);
                break;
            case 1:
                ShopUI.CostRMBConfirm(6, onPurchesd);
                break;
            case 2:
                ShopUI.CostRMBConfirm(4, onPurchesd);
                break;
        }
    }

    /// <summary>
    /// 更新UI中的体力、金币、钻石
    /// </summary>
    public void UpdateUIFortuneInfo()
    {
        // Reads the shared player record, so it shows stored values after a SavePlayInfo reload.
        this["vitper"].Set(UIManager.instance.playerInfo.sp.ToString());
        this["money"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
    }
}
