/*
 * Runs a summon screen where the player spends coins, diamonds or a purchase confirm to draw role
 * cards, then reveals them. Each draw method builds a pool of eligible role ids from the
 * per-player role table. It then rolls a list of "id_flag" entries (flag 1 is a whole role, 0 is
 * one fragment) and applies each entry: it grants a new role, levels an owned one through Promote,
 * or raises its pic count, saving through LocalDataService. Single draws reveal their card through
 * RandomCtr, which walks the entries with index and total and places cards at the pos slots;
 * ten-draws hand display to RewardDrawing. CostRMB writes the static costRMB before CostRMBs reads
 * it, and exitRoleId keeps the last whole role granted.
 */
using UnityEngine;
using System.Collections.Generic;

public class SummonUICtrl : GameCtrlBase
{
    public static SummonUICtrl instance;

    /// <summary>
    /// Static, so it can be read without the panel instance. Start resets it to -1, and each
    /// whole-role result overwrites it with that role's id.
    /// </summary>
    public static int exitRoleId = -1;
    /// <summary>
    /// Filled only by the ten-draw branches, with zero-based indexes (id minus one) of every
    /// unlocked role past the first three records.
    /// </summary>
    private List<int> listRole;
    /// <summary>
    /// One-based ids of the roles eligible for the current draw, rebuilt empty at the start of each
    /// draw method. Later code subtracts one from these ids to index both hasRoleInfos and
    /// roleInfos, so it relies on the record at position n having id n + 1.
    /// </summary>
    private List<int> listSpRole;
    /// <summary>
    /// One "roleId_flag" string per card in the current draw, in reveal order; flag 1 means a whole
    /// role and 0 means one fragment.
    /// </summary>
    private List<string> haslistRole;
    /// <summary>
    /// Static role table, read for pexp, name and color; it is only read here, never written back.
    /// </summary>
    public StRoleInfo[] roleInfos;
    /// <summary>
    /// Per-player role state (unlock, gain, level, exp, pic, seed). It is reloaded from
    /// LocalDataService after each save, so the array in memory follows what was stored.
    /// </summary>
    public DyRoleInfo[] hasRoleInfos;
    /// <summary>
    /// Despite the name, this holds an index into listSpRole, not a role id; the id is
    /// listSpRole[roldId].
    /// </summary>
    public int roldId;
    /// <summary>
    /// Reveal cursor for RandomCtr: index is the next entry to show and total is how many entries
    /// the current draw has (1 or 10).
    /// </summary>
    int index;
    int total;
    /// <summary>
    /// Static so the static CostRMBs can read it; CostRMB must set it first.
    /// </summary>
    static int costRMB;
    
    /// <summary>
    /// Ten card slots in two rows of five, 160 units apart, with the rows at y 130 and y -30.
    /// RandomCtr picks pos[index], so total must not exceed 10.
    /// </summary>
    private Vector3[] pos = new Vector3[]  {  new Vector3(-320,130,0),
                                                       new Vector3(-160,130,0),
                                                       new Vector3(0,130,0),
                                                       new Vector3(160,130,0),
                                                       new Vector3(320,130,0),
                                                       new Vector3(-320,-30,0),
                                                       new Vector3(-160,-30,0),
                                                       new Vector3(0,-30,0),
                                                       new Vector3(160,-30,0),
                                                       new Vector3(320,-30,0)};

    /// <summary>
    /// Loads the panel prefab from Resources, adds it under parent, renames it, wires the close
    /// callback, then runs Init before returning the new object. The prefab must carry a
    /// SummonUICtrl component, or the next-but-one line dereferences null.
    /// </summary>
    public static GameObject OpenSummonUICtrl(GameObject parent, System.Action onClose)
    {
        GameObject go = NGUITools.AddChild(parent, (GameObject)Resources.Load("SummonUI/SummonUIpanel"));
        go.name = "SummonUIPanel";
        SummonUICtrl ctrl = go.GetComponent<SummonUICtrl>();
        ctrl.onClose = onClose;
        ctrl.Init();


        return go;
    }

    /// <summary>
    /// Loads both role tables and registers the static instance before the base setup, so instance
    /// is valid as soon as OpenSummonUICtrl returns, before Unity runs Start.
    /// </summary>
    protected override void Init()
    {
        roleInfos = LocalDataService.GetAllStRoleInfo();
        hasRoleInfos = LocalDataService.GetAllDyRoleInfo();
        instance = this;
        base.Init();
    }

    /// <summary>
    /// Unity calls Start later, before the first Update. Here it reloads both tables, resets the
    /// reveal cursor, costRMB and exitRoleId, and refreshes the shared playerInfo from storage
    /// before writing the labels.
    /// </summary>
    void Start()
    {
        instance = this;
        exitRoleId = -1;
        index = 0;
        total = index;
        costRMB = 0;
        roleInfos = LocalDataService.GetAllStRoleInfo();
        hasRoleInfos = LocalDataService.GetAllDyRoleInfo();
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        UpdateUIFortuneInfo();
    }
    /// <summary>
    /// Splits the button name on '_' and parses the second part; for example, a name ending "_2"
    /// gives 2, and CostRMBs then passes 5. A name without '_' throws on strs[1].
    /// </summary>
    public void CostRMB(string name)
    {
        string[] strs = name.Split('_');
        costRMB = int.Parse(strs[1]);
        // Values 0 to 2 pass UpdateUIFortuneInfo as the after-purchase callback; value 0 is
        // refused with a message while sp is already 99 or more.
        if(costRMB == 0 || costRMB == 1 || costRMB == 2)
        {
            if(costRMB == 0 && UIManager.instance.playerInfo.sp >= 99)
            {
				GameAudioManager.PlayAudio("ui_window");
                MessageBoxCtrl.ShowUp("体力已达上限.", null);
            }else
            {
                CostRMBs(UpdateUIFortuneInfo);
            }
        }
        // Value 3 passes no callback; values outside 0 to 3 do nothing at all.
        if(costRMB == 3)
        {
            CostRMBs(null);
        }
    }

    /// <summary>
    /// Maps costRMB to the item number handed to ShopUI.CostRMBConfirm: 0 to 2, 1 to 7, 2 to 5, 3
    /// to 12. Any other value makes no call. Being static, it uses whatever costRMB was last set.
    /// </summary>
    public static void CostRMBs(System.Action onPurchesd)
    {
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
            case 3:
                ShopUI.CostRMBConfirm(12, onPurchesd);
                break;
        }
    }

    /// <summary>
    /// Writes sp, money and diamond from the shared playerInfo as text into three labels through
    /// the base indexer, so callers must update playerInfo first.
    /// </summary>
    public void UpdateUIFortuneInfo()
    {
        this["vitper"].Set(UIManager.instance.playerInfo.sp.ToString());
        this["money"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
    }

    /// <summary>
    /// Coin draws. The character at index 9 of the button name picks the mode: 0 is one draw for
    /// 2000 coins, 1 is ten draws for 18000. Other digits draw nothing but still reach the save and
    /// refresh at the end. Names shorter than ten characters throw.
    /// </summary>
    public void CostMoney(string name)
    {
        // Fresh lists each call, so no entries carry over from an earlier draw.
        listRole = new List<int>();
        listSpRole = new List<int>();
        haslistRole = new List<string>();
        int typeNum = int.Parse(name.Substring(9, 1));
        switch (typeNum)
        {
            case 0:
                DataRecorder.OnNormalLotteryOnceClick();
                if (UIManager.instance.playerInfo.money >= 2000)
                {
					GameAudioManager.PlayAudio("ui_buy");
                    index = 0;
                    total = 1;
					this["result"].Set(true);
                    // The deduction is made in memory only; the save after the switch persists it.
                    UIManager.instance.playerInfo.money -= 2000;
					DataRecorder.OnCoinUsing(2000, "普通召唤一次");
					AchievementManager.UpdateAchievementState(53,2000);
					AchievementManager.UpdateAchievementState(65,1);
					AchievementManager.UpdateAchievementState(67,1);
                    // Starts at 3, skipping the first three records. Only unlocked roles of color
                    // C or B enter the pool. At least one must qualify, or listSpRole[roldId]
                    // below throws.
                    for (int i = 3; i < hasRoleInfos.Length; i++)
                    {
                        if (hasRoleInfos[i].unlock == 1)
                        {
                            if (hasRoleInfos[i].color.Equals("C") || hasRoleInfos[i].color.Equals("B"))
                            {
                                listSpRole.Add(hasRoleInfos[i].id);
                            }
                        }
                    }

                    // Random.Range with ints excludes the upper bound, so rand is 1 to 100. Values
                    // above 90 (91 to 100) are ten of a hundred, giving a 10% chance of a whole
                    // role.
                    int rand = Random.Range(1, 101);
                    if (rand > 90)
                    {
                        roldId = Random.Range(0, listSpRole.Count);
                        haslistRole.Add(string.Format("{0}_{1}", listSpRole[roldId], 1));
                        // An owned role (gain 1) is not added twice; it gets its pexp from
                        // roleInfos as bonus experience through Promote, which takes the
                        // zero-based index id - 1.
                        if (hasRoleInfos[listSpRole[roldId] - 1].gain == 1)
                        {
                            int level = hasRoleInfos[listSpRole[roldId] - 1].level;
                            int exp = hasRoleInfos[listSpRole[roldId] - 1].exp;
                            int pExp = roleInfos[listSpRole[roldId] - 1].pexp;
                            Promote(exp, pExp, level, hasRoleInfos[listSpRole[roldId] - 1].id - 1);
                        }
                        else
                        {
                            // A newly gained role starts at level 1 and is saved immediately.
                            // Achievement 44 counts only S roles, and achievement 66 counts every
                            // new role.
                            hasRoleInfos[listSpRole[roldId] - 1].gain = 1;
                            hasRoleInfos[listSpRole[roldId] - 1].level = 1;
                            LocalDataService.UpdateDyRole(hasRoleInfos[listSpRole[roldId] - 1]);
                            if (hasRoleInfos[listSpRole[roldId] - 1].color.Equals("S"))
                            {
                                AchievementManager.UpdateAchievementState(44, 1);
                            }
							AchievementManager.UpdateAchievementState(66,1);
                        }
                        exitRoleId = listSpRole[roldId];
                    }
                    else
                    {
                        // Fragment result: the role's pic count goes up by one and is saved.
                        roldId = Random.Range(0, listSpRole.Count);
                        haslistRole.Add(string.Format("{0}_{1}", listSpRole[roldId], 0));
                        hasRoleInfos[listSpRole[roldId] - 1].pic++;
                        LocalDataService.UpdateDyRole(hasRoleInfos[listSpRole[roldId] - 1]);
                    }
                    // Reloads the table so it matches storage, then RandomCtr reveals the single
                    // card at slot 0.
                    hasRoleInfos = LocalDataService.GetAllDyRoleInfo();
                    RandomCtr();
                }else
                {
					GameAudioManager.PlayAudio("ui_window");
					// Insufficient coins. The confirm callback calls Pay on the current Android
					// activity with a code chosen by Openning.SMSMODE; an unmatched mode makes no
					// call.
					MessageBoxCtrl.ShowUp(
								"您的金币不足\n是否花费15元购买30000金币?",
								() =>
								{
									using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
									{
										using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(
											"currentActivity"))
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
								},
								null);
                    // Set as soon as the message box opens, before the player answers. It is the
                    // same number CostRMBs passes when costRMB is 1, and ShopUI.temp is given the
                    // label refresh.
                    ShopUI.shopId = 7;
                    ShopUI.temp = UpdateUIFortuneInfo;
                }
                break; 
            case 1:
                DataRecorder.OnNormalLotteryTenTimesClick();
                if (UIManager.instance.playerInfo.money >= 18000)
                {
					GameAudioManager.PlayAudio("ui_level_up");
                    index = 0;
                    total = 10;
                    // Ten-draws open RewardDrawing on the item list instead of calling RandomCtr;
                    // total is still set to 10.
                    RewardDrawing.OpenRandomCardsUICtrl(this["itemlist"].target.gameObject);
                    UIManager.instance.playerInfo.money -= 18000;
					DataRecorder.OnCoinUsing(18000,"普通召唤10次");
					AchievementManager.UpdateAchievementState(53,18000);
					AchievementManager.UpdateAchievementState(65,1);
					AchievementManager.UpdateAchievementState(67,1);
                    for (int i = 3; i < hasRoleInfos.Length; i++)
                    {
                        if (hasRoleInfos[i].unlock == 1)
                        {
                            listRole.Add(hasRoleInfos[i].id - 1);
                            if (hasRoleInfos[i].color.Equals("C") || hasRoleInfos[i].color.Equals("B"))
                            {
                                listSpRole.Add(hasRoleInfos[i].id);
                            }
                        }

                    }

                    // Starts with ten fragment entries, each drawn independently, so the same role
                    // can appear more than once.
                    for (int j = 0; j < 10; j++)
                    {
                        roldId = Random.Range(0, listSpRole.Count);
                        haslistRole.Add(string.Format("{0}_{1}", listSpRole[roldId], 0));
                    }
                    // One random slot is forced to a whole role. Later rewrites only ever write
                    // flag 1, so every ten-draw yields at least one whole role.
                    int firstHl = Random.Range(0, haslistRole.Count);
                    roldId = Random.Range(0, listSpRole.Count);
                    haslistRole[firstHl] = string.Format("{0}_{1}", listSpRole[roldId], 1);

                    // Ten more rolls on 0 to 99; above 90 is 91 to 99, a 9% chance each. A hit
                    // rewrites a random slot with a new whole role, possibly one that is already
                    // whole. For example, two hits on two other slots give three whole roles.
                    for (int t = 0; t < 10; t++)
                    {
                        int rand = Random.Range(0, 100);

                        if (rand > 90)
                        {
                            firstHl = Random.Range(0, haslistRole.Count);
                            roldId = Random.Range(0, listSpRole.Count);
                            haslistRole[firstHl] = string.Format("{0}_{1}", listSpRole[roldId], 1);
                        }
                    }

                    // Applies entries in order. A repeated role is handled once per entry: each
                    // fragment adds one pic, and each whole copy of an owned role runs Promote
                    // again.
                    for (int x = 0; x < haslistRole.Count; x++)
                    {
                        string[] strs = haslistRole[x].Split('_');
                        if (int.Parse(strs[1]) == 1)
                        {
                            if (hasRoleInfos[int.Parse(strs[0]) - 1].gain == 1)
                            {
                                int level = hasRoleInfos[int.Parse(strs[0]) - 1].level;
                                int exp = hasRoleInfos[int.Parse(strs[0]) - 1].exp;
                                int pExp = roleInfos[int.Parse(strs[0]) - 1].pexp;
                                Promote(exp, pExp, level, hasRoleInfos[int.Parse(strs[0]) - 1].id - 1);
                            }
                            else
                            {
                                hasRoleInfos[int.Parse(strs[0]) - 1].gain = 1;
                                hasRoleInfos[int.Parse(strs[0]) - 1].level = 1;
                                LocalDataService.UpdateDyRole(hasRoleInfos[int.Parse(strs[0]) - 1]);
                                if (hasRoleInfos[int.Parse(strs[0]) - 1].color.Equals("S"))
                                {
                                    AchievementManager.UpdateAchievementState(44, 1);
                                }
                                AchievementManager.UpdateAchievementState(66, 1);
                            }
                            exitRoleId = listSpRole[roldId];
                        }
                        else
                        {
                            hasRoleInfos[int.Parse(strs[0]) - 1].pic++;
                            LocalDataService.UpdateDyRole(hasRoleInfos[int.Parse(strs[0]) - 1]);
                        }
                    }
                    // Reload so the next draw sees every change made above.
                    hasRoleInfos = LocalDataService.GetAllDyRoleInfo();
                }
				else
                {
					GameAudioManager.PlayAudio("ui_window");
					MessageBoxCtrl.ShowUp(
											"您的金币不足\n是否花费15元购买30000金币?",
											() =>
											{
												using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
												{
													using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(
														"currentActivity"))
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
											},
											null);
                    ShopUI.shopId = 7;
                    ShopUI.temp = UpdateUIFortuneInfo;
                }
                break;
        }
		// Runs for every mode, including the insufficient-funds path. It saves playerInfo (with
		// any deduction), reloads it, and refreshes the labels.
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        UpdateUIFortuneInfo();
    }

    public void ShowResult()
    {
        this["result"].Set(true);
    }
    /// <summary>
    /// Adds expPlus to exp and levels up while the total is above the requirement for the current
    /// level. For example, exp 50 plus 80 against a requirement of 100 leaves 30 at level + 1, then
    /// stops if the next requirement is 30 or more. The id parameter is a zero-based array index.
    /// </summary>
    private void Promote(int exp, int expPlus, int level, int id)
    {
        int tExp = exp + expPlus;
        // Strictly greater: a total equal to the requirement stays at the current level with that
        // exp.
        if (tExp - Tools.CalcRoleExp(level) > 0)
        {
            tExp -= Tools.CalcRoleExp(level);
            level++;
            // Each level gained adds seed by color: C 3, B 5, A 6, S 8; other colors add nothing.
            if (hasRoleInfos[id].color == "C")
            {
                hasRoleInfos[id].seed += 3;
            }
            else if (hasRoleInfos[id].color == "B")
            {
                hasRoleInfos[id].seed += 5;
            }
            else if (hasRoleInfos[id].color == "A")
            {
                hasRoleInfos[id].seed += 6;
            }
            else if (hasRoleInfos[id].color == "S")
            {
                hasRoleInfos[id].seed += 8;
            }
            // Recurses with exp 0 and the remainder as the bonus, one level per call, so the depth
            // equals the levels gained. Seed changes stay in the in-memory entry until the final
            // branch saves it.
            Promote(0, tExp, level, id);
        }
        else
        {
            // The final call stores the leftover exp and lets Tools.RoleLevelUp rebuild the entry
            // from roleInfos for the reached level. Level is reassigned after that call, then
            // saved and the whole table reloaded, so callers then read a fresh array.
            hasRoleInfos[id].exp = tExp;
            hasRoleInfos[id] = Tools.RoleLevelUp(roleInfos[id], hasRoleInfos[id], level);
			hasRoleInfos[id].level = level;
            LocalDataService.UpdateDyRole(hasRoleInfos[id]);
            hasRoleInfos = LocalDataService.GetAllDyRoleInfo();
        }
    }
    /// <summary>
    /// Diamond draws with the same index-9 mode digit: 0 is one draw for 30 diamonds, 1 is ten
    /// draws for 200. Guide step 7 (uiguide == 7) turns the single draw into a scripted free one.
    /// </summary>
    public void CostDiamond(string name)
    {
        listRole = new List<int>();
        listSpRole = new List<int>();
        haslistRole = new List<string>();
        int typeNum = int.Parse(name.Substring(9, 1));
        switch (typeNum)
        {
            case 0:
                DataRecorder.OnExpertLotteryOnceClick();			
                // In guide step 7 the draw goes ahead whatever the diamond balance.
                if (UIManager.instance.playerInfo.uiguide == 7 || UIManager.instance.playerInfo.diamond >= 30)
                {
					GameAudioManager.PlayAudio("ui_buy");
                    index = 0;
                    total = 1;
                    this["result"].Set(true);
                    // In step 7 nothing is deducted and achievement 64 is not advanced, though
                    // DataRecorder still logs 30.
                    if (UIManager.instance.playerInfo.uiguide != 7)
                    {
                        UIManager.instance.playerInfo.diamond -= 30;
                        AchievementManager.UpdateAchievementState(64,30);
                    }
					DataRecorder.OnDiamondUsing(30,"精英召唤1次");
					AchievementManager.UpdateAchievementState(65,1);
					AchievementManager.UpdateAchievementState(67,1);
                    for (int i = 3; i < hasRoleInfos.Length; i++)
                    {
                        if (hasRoleInfos[i].unlock == 1)
                        {
                            // Normal pool is unlocked A or B roles; in step 7 the pool is narrowed
                            // to B only.
                            if (UIManager.instance.playerInfo.uiguide != 7)
                            {
                                if (hasRoleInfos[i].color.Equals("A") || hasRoleInfos[i].color.Equals("B"))
                                {
                                    listSpRole.Add(hasRoleInfos[i].id);
                                }
                            }
                            else
                            {
                                if (hasRoleInfos[i].color.Equals("B"))
                                {
                                    listSpRole.Add(hasRoleInfos[i].id);
                                }
                            }
                        }
                    }

                    int rand = Random.Range(1, 101);
                    // Forcing 100 makes the step-7 draw always a whole role.
                    if (UIManager.instance.playerInfo.uiguide == 7)
                    {
                        rand = 100;
                    }
                    if (rand > 90)
                    {
                        roldId = Random.Range(0, listSpRole.Count);
                        haslistRole.Add(string.Format("{0}_{1}", listSpRole[roldId], 1));
                        if (hasRoleInfos[listSpRole[roldId] - 1].gain == 1)
                        {
                            int level = hasRoleInfos[listSpRole[roldId] - 1].level;
                            int exp = hasRoleInfos[listSpRole[roldId] - 1].exp;
                            int pExp = roleInfos[listSpRole[roldId] - 1].pexp;
                            Promote(exp, pExp, level, hasRoleInfos[listSpRole[roldId] - 1].id - 1);
                        }
                        else
                        {
                            hasRoleInfos[listSpRole[roldId] - 1].gain = 1;
                            hasRoleInfos[listSpRole[roldId] - 1].level = 1;
                            LocalDataService.UpdateDyRole(hasRoleInfos[listSpRole[roldId] - 1]);
                            if (hasRoleInfos[listSpRole[roldId] - 1].color.Equals("S"))
                            {
                                AchievementManager.UpdateAchievementState(44, 1);
                            }
							AchievementManager.UpdateAchievementState(66,1);
                        }
                        // In step 7 the drawn id plus one is handed to
                        // MainRoleUICtrl.instance.roleId, and playerInfo is saved straight away.
                        if (UIManager.instance.playerInfo.uiguide == 7)
                        {
                            MainRoleUICtrl.instance.roleId = listSpRole[roldId] + 1;
                            LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                        }
                        exitRoleId = listSpRole[roldId];
                    }
                    else
                    {
                        roldId = Random.Range(0, listSpRole.Count);
                        haslistRole.Add(string.Format("{0}_{1}", listSpRole[roldId], 0));
                        hasRoleInfos[listSpRole[roldId] - 1].pic++;
                        LocalDataService.UpdateDyRole(hasRoleInfos[listSpRole[roldId] - 1]);
                    }
                    hasRoleInfos = LocalDataService.GetAllDyRoleInfo();
                    RandomCtr();
                }
                else
                {
					GameAudioManager.PlayAudio("ui_cancle");
					MessageBoxCtrl.ShowUp(
												"您的钻石不足\n是否花费15元购买300钻石?",
												() =>
												{
													using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
													{
														using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(
															"currentActivity"))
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
												},
												null);
                    ShopUI.shopId = 5;
                    ShopUI.temp = UpdateUIFortuneInfo;
                }
                // Checked after the draw, so the draw itself still saw step 7. If a TeachLead
                // exists, the guide advances to 8, is saved and reloaded, and the guide object is
                // destroyed.
                if(TeachLead.instance && UIManager.instance.playerInfo.uiguide == 7)
                {
                    UIManager.instance.playerInfo.uiguide = 8;
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
                    TeachLead.instance.DestorySelf();
                }
                break;
            case 1:
                DataRecorder.OnExpertLotteryTenTimesClick();
                if (UIManager.instance.playerInfo.diamond >= 200)
                {
					GameAudioManager.PlayAudio("ui_level_up");
                    index = 0;
                    total = 10;
                    RewardDrawing.OpenRandomCardsUICtrl(this["itemlist"].target.gameObject);
                    UIManager.instance.playerInfo.diamond -= 200;
					DataRecorder.OnDiamondUsing(200,"精英召唤10次");
					AchievementManager.UpdateAchievementState(64,200);
					AchievementManager.UpdateAchievementState(65,1);
					AchievementManager.UpdateAchievementState(67,1);
					// Achievement 68 is advanced only by this diamond ten-draw.
					AchievementManager.UpdateAchievementState(68,1);
                    for (int i = 3; i < hasRoleInfos.Length; i++)
                    {
                        if (hasRoleInfos[i].unlock == 1)
                        {
                            listRole.Add(hasRoleInfos[i].id - 1);

                            if (hasRoleInfos[i].color.Equals("B") || hasRoleInfos[i].color.Equals("A"))
                            {
                                listSpRole.Add(hasRoleInfos[i].id);
                            }
                        }

                    }
                    for (int j = 0; j < 10; j++)
                    {
                        roldId = Random.Range(0, listSpRole.Count);
                        haslistRole.Add(string.Format("{0}_{1}", listSpRole[roldId], 0));
                    }

                    int firstHl = Random.Range(0, haslistRole.Count);
                    roldId = Random.Range(0, listSpRole.Count);
                    haslistRole[firstHl] = string.Format("{0}_{1}", listSpRole[roldId], 1);

                    for (int t = 0; t < 10; t++)
                    {
                        int rand = Random.Range(0, 100);

                        if (rand > 90)
                        {
                            firstHl = Random.Range(0, haslistRole.Count);
                            roldId = Random.Range(0, listSpRole.Count);
                            haslistRole[firstHl] = string.Format("{0}_{1}", listSpRole[roldId], 1);
                        }
                    }

                    for (int x = 0; x < haslistRole.Count; x++)
                    {
                        string[] strs = haslistRole[x].Split('_');
                        if (int.Parse(strs[1]) == 1)
                        {
                            if (hasRoleInfos[int.Parse(strs[0]) - 1].gain == 1)
                            {
                                int level = hasRoleInfos[int.Parse(strs[0]) - 1].level;
                                int exp = hasRoleInfos[int.Parse(strs[0]) - 1].exp;
                                int pExp = roleInfos[int.Parse(strs[0]) - 1].pexp;
                                Promote(exp, pExp, level, hasRoleInfos[int.Parse(strs[0]) - 1].id - 1);
                            }
                            else
                            {
                                hasRoleInfos[int.Parse(strs[0]) - 1].gain = 1;
                                hasRoleInfos[int.Parse(strs[0]) - 1].level = 1;
	                            LocalDataService.UpdateDyRole(hasRoleInfos[int.Parse(strs[0]) - 1]);
	                            if (hasRoleInfos[int.Parse(strs[0]) - 1].color.Equals("S"))
	                            {
	                                AchievementManager.UpdateAchievementState(44, 1);
	                            }
								AchievementManager.UpdateAchievementState(66,1);
                            }
							exitRoleId = listSpRole[roldId];
                        }
                        else
                        {
                            hasRoleInfos[int.Parse(strs[0]) - 1].pic++;
                            LocalDataService.UpdateDyRole(hasRoleInfos[int.Parse(strs[0]) - 1]);
                        }
                        
                    }

                    hasRoleInfos = LocalDataService.GetAllDyRoleInfo();
                }
                else
                {
					GameAudioManager.PlayAudio("ui_window");
					MessageBoxCtrl.ShowUp(
												"您的钻石不足\n是否花费15元购买300钻石?",
												() =>
												{
													using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
													{
														using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(
															"currentActivity"))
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
												},
												null);
                    ShopUI.shopId = 5;
                    ShopUI.temp = UpdateUIFortuneInfo;
                }
                break;
        }
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        UpdateUIFortuneInfo();
    }

    /// <summary>
    /// Separate from CostRMB: draws from the unlocked A and S pool using the same index-9 mode
    /// digit. Mode 0 has no balance check or deduction in this method; mode 1 costs 900 diamonds.
    /// </summary>
    public void CostRmb(string name)
    {
        listRole = new List<int>();
        listSpRole = new List<int>();
        haslistRole = new List<string>();
        int typeNum = int.Parse(name.Substring(9, 1));
        switch (typeNum)
        {
            case 0:
                DataRecorder.OnSuperLotteryOnceClick();
				AchievementManager.UpdateAchievementState(65,1);
				AchievementManager.UpdateAchievementState(67,1);
                index = 0;
                total = 1;
                this["result"].Set(true);
                for (int i = 3; i < hasRoleInfos.Length; i++)
                {
                    if (hasRoleInfos[i].unlock == 1)
                    {
                        if (hasRoleInfos[i].color.Equals("A") || hasRoleInfos[i].color.Equals("S"))
                        {
                            listSpRole.Add(hasRoleInfos[i].id);
                        }
                    }
                }

                // Same 10% whole-role chance as the other single draws.
                int rand = Random.Range(1, 101);
                if (rand > 90)
                {
                    roldId = Random.Range(0, listSpRole.Count);
                    haslistRole.Add(string.Format("{0}_{1}", listSpRole[roldId], 1));
                    if (hasRoleInfos[listSpRole[roldId] - 1].gain == 1)
                    {
                        int level = hasRoleInfos[listSpRole[roldId] - 1].level;
                        int exp = hasRoleInfos[listSpRole[roldId] - 1].exp;
                        int pExp = roleInfos[listSpRole[roldId] - 1].pexp;
                        Promote(exp, pExp, level, hasRoleInfos[listSpRole[roldId] - 1].id - 1);
                    }
                    else
                    {
                        hasRoleInfos[listSpRole[roldId] - 1].gain = 1;
                        hasRoleInfos[listSpRole[roldId] - 1].level = 1;
                        LocalDataService.UpdateDyRole(hasRoleInfos[listSpRole[roldId] - 1]);
                        if (hasRoleInfos[listSpRole[roldId] - 1].color.Equals("S"))
                        {
                            AchievementManager.UpdateAchievementState(44, 1);
                        }
						AchievementManager.UpdateAchievementState(66,1);
                    }
                    exitRoleId = listSpRole[roldId];
                }
                else
                {
                    roldId = Random.Range(0, listSpRole.Count);
                    haslistRole.Add(string.Format("{0}_{1}", listSpRole[roldId], 0));
                    hasRoleInfos[listSpRole[roldId] - 1].pic++;
                    LocalDataService.UpdateDyRole(hasRoleInfos[listSpRole[roldId] - 1]);
                }
                hasRoleInfos = LocalDataService.GetAllDyRoleInfo();
                RandomCtr();
                break;
            case 1:
                DataRecorder.OnSuperLotteryTenTimesClick();
                if (UIManager.instance.playerInfo.diamond >= 900)
                {
					GameAudioManager.PlayAudio("ui_level_up");
                    index = 0;
                    total = 10;
                    RewardDrawing.OpenRandomCardsUICtrl(this["itemlist"].target.gameObject);
                    UIManager.instance.playerInfo.diamond -= 900;
					DataRecorder.OnDiamondUsing(900, "超次元召唤10次");
					AchievementManager.UpdateAchievementState(64,900);
					AchievementManager.UpdateAchievementState(65,1);
					AchievementManager.UpdateAchievementState(67,1);
                    for (int i = 3; i < hasRoleInfos.Length; i++)
                    {
                        if (hasRoleInfos[i].unlock == 1)
                        {
                            listRole.Add(hasRoleInfos[i].id - 1);
                            if (hasRoleInfos[i].color.Equals("A") || hasRoleInfos[i].color.Equals("S"))
                            {
                                listSpRole.Add(hasRoleInfos[i].id);
                            }
                        }

                    }
                    for (int j = 0; j < 10; j++)
                    {
                        roldId = Random.Range(0, listSpRole.Count);
                        haslistRole.Add(string.Format("{0}_{1}", listSpRole[roldId], 0));
                    }
                    int firstHl = Random.Range(0, haslistRole.Count);
                    roldId = Random.Range(0, listSpRole.Count);
                    haslistRole[firstHl] = string.Format("{0}_{1}", listSpRole[roldId], 1);

                    // The assignment below reuses the rand declared in case 0, because C# switch
                    // sections share one scope. It is assigned here before it is read, so it
                    // compiles and holds a fresh 0 to 99 roll.
                    for (int t = 0; t < 10; t++)
                    {
                        rand = Random.Range(0, 100);

                        if (rand > 90)
                        {
                            firstHl = Random.Range(0, haslistRole.Count);
                            roldId = Random.Range(0, listSpRole.Count);
                            haslistRole[firstHl] = string.Format("{0}_{1}", listSpRole[roldId], 1);
                        }
                    }

                    for (int x = 0; x < haslistRole.Count; x++)
                    {
                        string[] strs = haslistRole[x].Split('_');
                        if (int.Parse(strs[1]) == 1)
                        {
                            if (hasRoleInfos[int.Parse(strs[0]) - 1].gain == 1)
                            {
                                int level = hasRoleInfos[int.Parse(strs[0]) - 1].level;
                                int exp = hasRoleInfos[int.Parse(strs[0]) - 1].exp;
                                int pExp = roleInfos[int.Parse(strs[0]) - 1].pexp;
                                Promote(exp, pExp, level, hasRoleInfos[int.Parse(strs[0]) - 1].id - 1);
                            }
                            else
                            {
                                hasRoleInfos[int.Parse(strs[0]) - 1].gain = 1;
                                hasRoleInfos[int.Parse(strs[0]) - 1].level = 1;
                                LocalDataService.UpdateDyRole(hasRoleInfos[int.Parse(strs[0]) - 1]);
                                if (hasRoleInfos[int.Parse(strs[0]) - 1].color.Equals("S"))
                                {
                                    AchievementManager.UpdateAchievementState(44, 1);
                                }
								AchievementManager.UpdateAchievementState(66,1);
                            }
                            exitRoleId = listSpRole[roldId];
                        }
                        else
                        {
                            hasRoleInfos[int.Parse(strs[0]) - 1].pic++;
                            LocalDataService.UpdateDyRole(hasRoleInfos[int.Parse(strs[0]) - 1]);
                        }
                    }
                    // Unlike the other two draw methods, the save happens here inside the ten-draw
                    // branch, and there is no save after the switch; mode 0 persists only the role
                    // changes.
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    UpdateUIFortuneInfo();
                }else
                {
					GameAudioManager.PlayAudio("ui_window");
					MessageBoxCtrl.ShowUp(
												"您的钻石不足\n是否花费15元购买300钻石?",
												() =>
												{
													using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
													{
														using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(
															"currentActivity"))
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
												},
												null);
                    ShopUI.shopId = 5;
                    ShopUI.temp = UpdateUIFortuneInfo;
                }
                break;
        }
    }
    /// <summary>
    /// Each call places the entry at index into pos[index] and advances index. Once index reaches
    /// total, the next call turns the confirm button on instead. After a single draw, the first
    /// call shows the card and the second enables confirm. Entries must be "id_flag" strings.
    /// </summary>
    public void RandomCtr()
    {
        if (index < total)
        {
            string[] strs = haslistRole[index].Split('_');
            RandomCards(int.Parse(strs[0]), int.Parse(strs[1]), pos[index]);
            index++;
        }
        else
        {
            this["btn_confirm"].Set(true);
        }
    }
    /// <summary>
    /// Name and colour come from roleInfos at roleId minus one.
    /// </summary>
    private void RandomCards(int roleId, int full, Vector3 slot)
    {
        // roleId must be the one-based id from the entry, and full is its flag (1 whole role, 0
        // fragment).
        RandomCard.OpenRandomCardUICtrl(this["itemlist"].target.gameObject, roleId, roleInfos[roleId - 1].name, roleInfos[roleId - 1].color, full,slot);
    }
    public void ConfirmBtn()
    {
        // Unity's Object.Destroy is deferred to the end of the frame, so childCount does not
        // shrink during the loop and every child index stays valid; all revealed cards go.
        for (int i = 0; i < this["itemlist"].target.gameObject.transform.childCount; i++)
        {
            Object.Destroy(this["itemlist"].target.transform.GetChild(i).gameObject);
        }
        // Hides confirm and turns the result view off, undoing what ShowResult and RandomCtr
        // turned on.
        this["btn_confirm"].Set(false);
        this["result"].Set(false);
        
    }

    /// <summary>
    /// Refreshes the labels, plays the button sound, starts the background switch coroutine, and
    /// slides the panel from 1500 units above down to the origin over 0.1 seconds.
    /// </summary>
    public void OpenSummonUI()
    {
        UpdateUIFortuneInfo();
		GameAudioManager.PlayAudio("ui_button");
        UpdateUIFortuneInfo();
        StartCoroutine(UIManager.instance.CutoverBg());
        UIManager.PanelTweenPosition(this.gameObject, 0.1f, new Vector3(0, 1500, 0), Vector3.zero, null );
    }
}
