/*
 * Drives the level map screen. It builds one MapChildLevel entry per map table row after the first
 * and tracks the chosen level in the static levelId. It fills the track panel (start button, type,
 * targets, up to three rewards) from that level's static and dynamic map data. Init starts
 * InitMapLevel before its own tweens read levelId. Clicking an entry calls SelectLevel, which
 * slides the map, then refreshes the coordinates and labels through UpdateMapPos and
 * DyUpdateTrackInfo. The open, close and configure methods slide the top, middle and bottom panels
 * in or out when moving to other panels.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MainMapUICtrl : GameCtrlBase
{
    /// <summary>
    /// Set in Init; MapChildLevel.Init writes selectmapId through it, so it must be assigned before
    /// the level entries are built.
    /// </summary>
    public static MainMapUICtrl instance;
    /// <summary>
    /// Static, so the last chosen level survives this panel being rebuilt; RefreshSmallMap also
    /// reads it.
    /// </summary>
    public static int levelId = 0;
    /// <summary>
    /// Id of the entry highlighted in mapnames; SelectLevel moves the highlight from this id to the
    /// new one.
    /// </summary>
    public int selectmapId;
    public DyMapInfo dymapInfo;
    public StMapInfo stmapInfo;
    private int rotationSpeed = 50;
    public int mapId;

    //当前选中关卡包含的奖励
    private int[] rewardIds;
    private bool isFirst = true;

    /// <summary>
    /// False until OpenMainMapUI first runs, so the first opening plays ui_button and later returns
    /// from other panels play ui_back.
    /// </summary>
    public bool smallMenu = false;

    #region  创建主菜单UI
    /// <summary>
    /// Builds the panel under parent, stores onClose as the close callback and runs Init before
    /// returning the new object.
    /// </summary>
    public static GameObject OpenMainMapUICtrl(GameObject parent, System.Action onClose)
    {

        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMapUI/MainMapUIPanel"));

        go.name = "MainMapUIPanel";

        MainMapUICtrl ctrl = go.GetComponent<MainMapUICtrl>();
        ctrl.onClose = onClose;
        ctrl.Init();

        return go;
    }
    #endregion

    #region  private member data
    /// <summary>
    /// Index parsed from the button name in CostRMB; the static CostRMBs reads it from here. Reset
    /// to 0 on each Init.
    /// </summary>
    static int costRMB = 0;
    #endregion

    protected override void Init()
    {
        costRMB = 0;
        // Must be set before InitMapLevel starts, because each MapChildLevel.Init writes
        // selectmapId through instance.
        instance = this;
        this["vitper"].Set(UIManager.instance.playerInfo.sp.ToString());
        // StartCoroutine runs InitMapLevel up to its first yield at once, so the entries exist and
        // levelId equals selectmapId before ZoomRatio and the tween below read them.
        StartCoroutine(InitMapLevel());
        OpenMainMapUI();
        ZoomRatio();
        TweenPosition tween = UITweener.Begin<TweenPosition>(this["mapPos"].target.gameObject, 0.5f);
        tween.from = this["mapPos"].target.transform.localPosition;
        // Target is the negated local position of the {levelId}Pos marker plus a fixed (190, -50)
        // offset: a marker at (300, 100) gives (-490, -50, 0).
        tween.to = -1f * (this[string.Format("{0}Pos", levelId)].target.transform.localPosition + new Vector3(190f, -50f, 0));
        UpdateMapPos();

        DyMapInfo lastdymapInfo = LocalDataService.GetDyMapInfoById(2);

        // The guide popup opens only at guide step 4 once level id 2 has stars; BackMainMenu
        // advances to step 5 under the same test.
        if (UIManager.instance.playerInfo.uiguide == 4 && lastdymapInfo.star != 0)
        {
            TeachLead.OpenTeachLeadUICtrl(UIManager.instance.ui);
        }

        base.Init();
    }

    void Update()
    {

        // Spins the location sprite about z at rotationSpeed degrees per second, scaled by frame
        // time so the speed does not depend on frame rate.
        this["location"].target.GetComponentInChildren<UISprite>().transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));

    }
    public void SelectLevel(string name)
    {
        // The mask stays up while the map slides; the tween's finish callback or the else branch
        // clears it.
        this["mask"].Set(true);
        // MapChildLevel names entries map plus a two-digit id, so characters 3 and 4 are the id:
        // map07 gives 7, map12 gives 12.
        levelId = int.Parse(name.Substring(3, 2));
        dymapInfo = LocalDataService.GetDyMapInfoById(levelId);

        // Reselecting the current level skips the slide and only clears the mask.
        if (levelId != selectmapId || (isFirst && levelId != selectmapId))

        {
            GameAudioManager.PlayAudio("ui_select_map");
            isFirst = false;
            TweenPosition tween = UITweener.Begin<TweenPosition>(this["mapPos"].target.gameObject, 0.5f);
            // mapnames index 0 holds level id 2, because InitMapLevel skips the first table
            // entry. So the offset is id - 2, and a level id below 2 would index out of range.
            mapnames[levelId - 2].GetComponentsInChildren<UISprite>()[0].enabled = true;
            mapnames[selectmapId - 2].GetComponentsInChildren<UISprite>()[0].enabled = false;
            selectmapId = levelId;

            // Fills the panel labels one by one while the map tween runs.
            StartCoroutine(DyUpdateTrackInfo());
            ZoomRatio();

            tween.from = this["mapPos"].target.transform.localPosition;
            tween.to = -1f * (this[string.Format("{0}Pos", levelId)].target.transform.localPosition + new Vector3(190f, -50f, 0));
            // On finish the location marker fades back, then the coordinates and blink are
            // refreshed for the new level.
            tween.AddOnFinished(() =>
            {
                this["location"].target.GetComponent<TweenAlpha>().PlayReverse();

                UpdateMapPos();
                this["mask"].Set(false);
            });
        }
        else
        {
            this["mask"].Set(false);
        }
    }
    //更新地图位置
    public void UpdateMapPos()
    {


        // Coordinates come from the static row's pos field split on underscores, longitude first
        // and latitude second; a pos with no underscore leaves pos[1] out of range.
        stmapInfo = LocalDataService.GetStMapInfoById(levelId);

        string[] pos = stmapInfo.pos.Split('_');


        this["longitudelb"].Set(pos[0]);

        this["latitudelb"].Set(pos[1]);

        // Scales the map point from 8 down to 1 over 0.5 s, then removes the TweenScale component
        // when it finishes.
        TweenScale ts1 = UITweener.Begin<TweenScale>(this["mappoint"].target.gameObject, 0.5f);
        ts1.from = new Vector3(8, 8, 1);
        ts1.to = new Vector3(1, 1, 1);
        ts1.AddOnFinished(() =>
        {
            Destroy(this["mappoint"].target.GetComponent<TweenScale>());

        });

        //开启地图闪烁特效协程


        StartCoroutine(MapDetail2());

    }
    /// <summary>
    /// Four alpha tweens on mapDetail2, 0.1 s apart, with the last two arguments swapped each time,
    /// so the panel blinks twice.
    /// </summary>
    private IEnumerator MapDetail2()
    {
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0, 0.1f, 1, 0);
        yield return new WaitForSeconds(0.1f);
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0, 0.1f, 0, 1);
        yield return new WaitForSeconds(0.1f);
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0, 0.1f, 1, 0);
        yield return new WaitForSeconds(0.1f);
        UIManager.PanelTweenAlpha(this["mapDetail2"].target.gameObject, 0, 0.1f, 0, 1);
    }

    /// <summary>
    /// 缩放比例
    /// </summary>
    public void ZoomRatio()
    {
        float Ratio = 0;
        float width = 0;
        // Shifts the marker x by 640 and maps 1280 units onto 290: x = 0 gives 145, x = -640 gives
        // 0, x = 640 gives 290.
        width = this[string.Format("{0}Pos", levelId)].target.transform.localPosition.x + 640;
        Ratio = width / 1280 * 290;

        TweenPosition tween = UITweener.Begin<TweenPosition>(this["mapDetail4"].target.gameObject, 0.5f);
        tween.from = this["mapDetail4"].target.transform.localPosition;
        // Only x changes; y keeps the current value.
        tween.to = new Vector3(Ratio, this["mapDetail4"].target.transform.localPosition.y, 0);

        tween.AddOnFinished(() =>
        {
            Destroy(this["mapDetail4"].target.GetComponent<TweenPosition>());
        });
    }


    /// <summary>
    /// Runs once at the end of InitMapLevel and sets the panel at once; DyUpdateTrackInfo writes
    /// the same fields with staggered flashes.
    /// </summary>
    public void UpdateTrackInfo()
    {
        dymapInfo = LocalDataService.GetDyMapInfoById(levelId);

        // A state other than CAN_POINT counts as playable here, as in OpenMainConfigureUI and
        // MapChildLevel, which show the lock for CAN_POINT.
        if (dymapInfo.state != (int)UIConstant.MapState.CAN_POINT)
        {
            this["btn_start"].Set("btn_start0");
        }
        else
        {
            this["btn_start"].Set("btn_start1");
        }
       
        this["btime"].Set(dymapInfo.btime.ToString());

        stmapInfo = LocalDataService.GetStMapInfoById(levelId);
        this["vitnum"].Set("x" + stmapInfo.vitnum.ToString());
        this["target"].Set(stmapInfo.target);
        this["mission"].Set(stmapInfo.mission);
        this["cityname"].Set(stmapInfo.cityname);
        this["cityenname"].Set(stmapInfo.cityenname);



        // Types outside these five cases leave the type label unchanged.
        switch (stmapInfo.type)
        {
            case "Chase":
                this["type"].Set("追逐赛");
                break;
            case "Racing":
                this["type"].Set("竞速赛");
                break;
            case "Crash":
                this["type"].Set("冲撞赛");
                break;
            case "TimeLimit":
                this["type"].Set("限时赛");
                break;
            case "KnockOut":
                this["type"].Set("淘汰赛");
                break;
        }

		// time must have at least five characters; only the first five are shown.
		this["targettime"].Set(stmapInfo.time.Substring(0,5));
		this["rewardexp"].Set(stmapInfo.rewardexperience);
        this["rewardmoney"].Set(stmapInfo.rewardmoney);

		// Reward ids of 998 or more are skipped as empty.
		rewardIds = new int[] {
			stmapInfo.reward_1,
			stmapInfo.reward_2,
			stmapInfo.reward_3,
			stmapInfo.reward_4,
			stmapInfo.reward_5
		};

		// slot counts the shown reward cards, frame0 to frame2. With ids 5, 999, 7, 8, 9: 5 takes
		// slot 0, 999 is skipped, 7 takes slot 1, 8 slot 2, and 9 raises slot to 3 and ends the
		// loop.
		int slot = -1;
		

        //获取默认第一个关卡的奖励
		for(int i = 0; i < rewardIds.Length; i++)
		{
			if(rewardIds[i] < 998)
			{
				slot++;
				if(slot >= 3)
				{
					break;
				}
				ComponentInfo creward = LocalDataService.GetComponentInfoById(rewardIds[i]);
				// car_stid 0 marks a plain component: frame, type and name come from it, and the
				// side icon is chosen by name, with unknown names using the first icon.
				if(creward.car_stid == 0)
				{	
                    if(creward.type == "A")
                    { 
                        this[string.Format("frame{0}", slot)].Set(string.Format("Square_carsoul_A"));
                    }
                    else
                    {
					    this[string.Format("frame{0}", slot)].Set(string.Format("Square_carsoul_{0}", creward.type));
					}
				    this[string.Format("type{0}", slot)].Set(creward.type);
					this[string.Format("name{0}", slot)].Set(creward.name);
					if(creward.name.Equals("底盘"))
					{
						this[string.Format("side{0}", slot)].Set("Square_item1_0");
					}
					else if(creward.name.Equals("引擎"))	
					{
						this[string.Format("side{0}", slot)].Set("Square_item2_0");
					}
					else if(creward.name.Equals("悬挂"))
					{
						this[string.Format("side{0}", slot)].Set("Square_item3_0");
					}
					else
					{
						this[string.Format("side{0}", slot)].Set("Square_item1_0");
					}
				}
				else
				{
					// A car_stid of -1 still uses up a slot but sets nothing, so that slot keeps
					// the labels of the level shown before.
					if(creward.car_stid != -1)
					{
						// Other values point at a car; its name, soul sprite and quality fill the
						// slot, and type joins quality with the component name.
						StCarInfo stcar = LocalDataService.GetStCarInfoById(creward.car_stid);
						
						this[string.Format("name{0}", slot)].Set(stcar.name);
						this[string.Format("side{0}", slot)].Set(stcar.soul);
						this[string.Format("type{0}", slot)].Set(string.Format("{0}{1}", stcar.quality, creward.name));
						this[string.Format("frame{0}", slot)].Set(string.Format("Square_carsoul_{0}", stcar.quality));
					}
				}
			}
		}

        // Each of the three target flags picks a completed or incomplete background.
        this["targetbg"].Set(dymapInfo.target0 ? "Base_complete" : "Base_incomplete");
        this["skillbg"].Set(dymapInfo.target1 ? "Base_complete" : "Base_incomplete");
        this["timebg"].Set(dymapInfo.target2 ? "Base_complete" : "Base_incomplete");
      }
    public void SelectLevelAnim()
    {
        StartCoroutine(DyUpdateTrackInfo());
    }
    /// <summary>
    /// Sets the same fields as UpdateTrackInfo, except vitnum has no x prefix here, and fills the
    /// text labels inside the flash loop below.
    /// </summary>
    public IEnumerator DyUpdateTrackInfo()
    {
        dymapInfo = LocalDataService.GetDyMapInfoById(levelId);
        stmapInfo = LocalDataService.GetStMapInfoById(levelId);

        if (dymapInfo.state != (int)UIConstant.MapState.CAN_POINT)
        {
            this["btn_start"].Set("btn_start0");
        }
        else
        {
            this["btn_start"].Set("btn_start1");
        }
        this["vitnum"].Set(stmapInfo.vitnum.ToString());

        rewardIds = new int[] {
			stmapInfo.reward_1,
			stmapInfo.reward_2,
			stmapInfo.reward_3,
			stmapInfo.reward_4,
			stmapInfo.reward_5
		};

        int slot = -1;

        //获取默认第一个关卡的奖励
        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (rewardIds[i] < 998)
            {
                slot++;
                if (slot >= 3)
                {
                    break;
                }
                ComponentInfo creward = LocalDataService.GetComponentInfoById(rewardIds[i]);
                if (creward.car_stid == 0)
                {
                    if (creward.type == "A")
                    {
                        this[string.Format("frame{0}", slot)].Set(string.Format("Square_carsoul_A"));
                    }
                    else
                    {
                    this[string.Format("frame{0}", slot)].Set(string.Format("Square_carsoul_{0}", creward.type));
                    }
                    this[string.Format("type{0}", slot)].Set(creward.type);
                    this[string.Format("name{0}", slot)].Set(creward.name);
                    if (creward.name.Equals("底盘"))
                    {
                        this[string.Format("side{0}", slot)].Set("Square_item1_0");
                    }
                    else if (creward.name.Equals("引擎"))
                    {
                        this[string.Format("side{0}", slot)].Set("Square_item2_0");
                    }
                    else if (creward.name.Equals("悬挂"))
                    {
                        this[string.Format("side{0}", slot)].Set("Square_item3_0");
                    }
                    else
                    {
                        this[string.Format("side{0}", slot)].Set("Square_item1_0");
                    }
                }
                else
                {
                    if (creward.car_stid != -1)
                    {
                        StCarInfo stcar = LocalDataService.GetStCarInfoById(creward.car_stid);

                        this[string.Format("name{0}", slot)].Set(stcar.name);
                        this[string.Format("side{0}", slot)].Set(stcar.soul);
                        this[string.Format("type{0}", slot)].Set(string.Format("{0}{1}", stcar.quality, creward.name));
                        this[string.Format("frame{0}", slot)].Set(string.Format("Square_carsoul_{0}", stcar.quality));
                    }
                }
            }
        }


        this["targetbg"].Set(dymapInfo.target0 ? "Base_complete" : "Base_incomplete");
        this["skillbg"].Set(dymapInfo.target1 ? "Base_complete" : "Base_incomplete");
        this["timebg"].Set(dymapInfo.target2 ? "Base_complete" : "Base_incomplete");


        // This order must match the index branches in the loop, since i decides which field is
        // written.
        List<GameObject> gos = new List<GameObject>();
        gos.Add(this["cityenname"].target.gameObject);
        gos.Add(this["cityname"].target.gameObject);
        gos.Add(this["target"].target.gameObject);
        gos.Add(this["type"].target.gameObject);
        gos.Add(this["mission"].target.gameObject);
        gos.Add(this["targettime"].target.gameObject);
        gos.Add(this["btime"].target.gameObject);
        gos.Add(this["rewardmoney"].target.gameObject);
        gos.Add(this["rewardexp"].target.gameObject);
        int tempWidth = 0;
        for (int i = 0; i < gos.Count; i++)
        {

            // Width is read before the new text is set, so the flash size follows the label as it
            // stood for the previous level.
            tempWidth = gos[i].GetComponent<UILabel>().width / 2;

            if (i == 0)
            {
                this["cityenname"].Set(stmapInfo.cityenname);
            }
            else if (i == 1)
            {
                this["cityname"].Set(stmapInfo.cityname);
            }
            else if (i == 2)
            {
                this["target"].Set(stmapInfo.target);
            }
            else if (i == 3)
            {
                switch (stmapInfo.type)
                {
                    case "Chase":
                        this["type"].Set("追逐赛");
                        break;
                    case "Racing":
                        this["type"].Set("竞速赛");
                        break;
                    case "Crash":
                        this["type"].Set("冲撞赛");
                        break;
                    case "TimeLimit":
                        this["type"].Set("限时赛");
                        break;
                    case "KnockOut":
                        this["type"].Set("淘汰赛");
                        break;
                }
            }
            else if (i == 4)
            {
                this["mission"].Set(stmapInfo.mission);
            }
            else if (i == 5)
            {
                this["targettime"].Set(stmapInfo.time.Substring(0, 5));
            }
            else if (i == 6)
            {
                this["btime"].Set(dymapInfo.btime.ToString());
            }
            else if (i == 7)
            {
                this["rewardmoney"].Set(stmapInfo.rewardmoney);
            }
            else if (i == 8)
            {
                this["rewardexp"].Set(stmapInfo.rewardexperience);
            }
            // Each label flashes with size 20 plus half its width and the next starts 0.05 s
            // later, so the nine labels take about 0.45 s.
            FlashCtrl.OpenFlash(gos[i], 20 + tempWidth, 1, FlashCtrl.FlashType.right);
            yield return new WaitForSeconds(0.05f);
        }
    }

    private int ReturnBancTime(string times)
    {
        int hour = int.Parse(times.Substring(0, 2));
        int min = int.Parse(times.Substring(3, 2));
        int mapec = int.Parse(times.Substring(6, 3));
        int allTime = hour * 60 * 60 + min * 60 + mapec;
        return allTime;
    }

    public static List<GameObject> mapnames = new List<GameObject>();
    public static int rankSmallMap = 0;
    /// <summary>
    /// Rebuilds the level list from the map table, skipping index 0; entries in CURRENT state set
    /// selectmapId during their own Init.
    /// </summary>
    private IEnumerator InitMapLevel ()
	{
        mapnames.Clear();
		// Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
		// runs.
		if (this ["maprank"].target.transform.childCount > 0) {
			for (int i = 0; i < this ["maprank"].target.transform.childCount; i++) {
				GameObject go = this ["maprank"].target.transform.GetChild (i).gameObject;
				Destroy (go);
			}
		}

		StMapInfo[] maps = LocalDataService.GetAllStMapInfo ();
		for (int i = 0; i < maps.Length-1; i++) {

           MapChildLevel.OpenMapChildCtrl (this ["maprank"].target.gameObject, maps [i+1], SelectLevel);
		
		}
		// selectmapId now holds the id set by a CURRENT entry, if there was one.
		levelId = selectmapId;
		stmapInfo = LocalDataService.GetStMapInfoById (selectmapId);
		dymapInfo = LocalDataService.GetDyMapInfoById (selectmapId);

		// Waiting for the end of the frame lets the destroyed entries go before the grid is
		// repositioned.
		yield return new WaitForEndOfFrame ();
            if (levelId >= 5)
            {
                // From level 5 on the list is scrolled 220 units per level. For levelId 7, pos =
                // -115 - 440 = -555, so mapPanel gets (555, 0) and moves to (-670, -281, 0).
                int pos = -115 + -220 * (levelId - 5);
                this["mapPanel"].Set(new Vector2(-pos, 0));
                this["mapPanel"].target.transform.localPosition = new Vector3(pos-115, -281, 0);
            }
		this ["maprank"].target.transform.GetComponent<UIGrid> ().Reposition ();
        UpdateTrackInfo ();

	}
    
    public void BackMainMenu()
    {
        DyMapInfo lastdymapInfo = LocalDataService.GetDyMapInfoById(2);

        // At guide step 4 with a starred level id 2, moves the guide to step 5 and opens its
        // steps.
        if (UIManager.instance.playerInfo.uiguide == 4 && lastdymapInfo.star != 0)
        {
            UIManager.instance.playerInfo.uiguide = 5;
            TeachLead.instance.OpenStep();
            TeachLead.instance.OpenStep5();
        }
        // onDismiss is set to CloseMainMapUI before the panel change is requested.
        this.onDismiss = CloseMainMapUI;
        UIManager.instance.ChangePanel(this.gameObject, "MainMenuUIPanel", null);

        MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl();
        MainMenuUICtrl.instance.OpenMainMenuUI();
        StartCoroutine(UIManager.instance.CutoverBg());
    }
     
    public void OpenMainMapUI()
    {
        // Slides the three panels back to the origin, fades the light panel in, plays the mapPos
        // alpha forward and refreshes the stamina label; also the return callback of the summon,
        // search and shop panels.
        if(smallMenu)
        {
             GameAudioManager.PlayAudio("ui_back");
        }
        else
        {
            GameAudioManager.PlayAudio("ui_button");
        }
       UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.1f, this["top"].target.transform.localPosition, Vector3.zero, null);
       UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.2f, this["middle"].target.transform.localPosition, Vector3.zero, null);
       UIManager.PanelTweenPosition(this["bot"].target.gameObject, 0.2f, this["bot"].target.transform.localPosition, Vector3.zero, null);
       UIManager.PanelTweenAlpha(this["lightPanel"].target.gameObject, 0.4f, 0.2f, 0, 1, null);
        this["mapPos"].target.GetComponent<TweenAlpha>().PlayForward();
        UpdateUIFortuneInfo();
        this.smallMenu = true;
    }
    private IEnumerator RefreshSmallMap()
    {
       // Records the current level in mapId, rebuilds the list, then resets the maprank position
       // 0.2 s later.
       mapId = MainMapUICtrl.levelId;
       StartCoroutine(InitMapLevel());
       yield return new WaitForSeconds(0.2f);
       this["maprank"].target.transform.localPosition = new Vector3(0, -7.4f, 0);
    }
    public void ConfigureToMainMap()
    {
        // Same slide-in as OpenMainMapUI, without sound, label refresh or the mapPos alpha.
        UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.2f, this["top"].target.transform.localPosition, Vector3.zero, null);
        UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.2f, this["middle"].target.transform.localPosition, Vector3.zero, null);
        UIManager.PanelTweenPosition(this["bot"].target.gameObject, 0.2f, this["bot"].target.transform.localPosition, Vector3.zero, null);
        UIManager.PanelTweenAlpha(this["lightPanel"].target.gameObject, 0.4f, 0.2f, 0, 1, null);
    }

    public void CloseMainMapUI()
    {
       // Rebuilds the list and slides the panels out: top up, middle right, bottom down, light
       // panel faded.
       StartCoroutine(RefreshSmallMap());
       UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.1f, new Vector3(0, -29, 0), new Vector3(0, 200, 0), null);
       UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.1f, this["middle"].target.transform.localPosition, new Vector3(1500f, 0, 0), null);   
       UIManager.PanelTweenPosition(this["bot"].target.gameObject, 0.1f, this["bot"].target.transform.localPosition, new Vector3(0, -200, 0), null);
       UIManager.PanelTweenAlpha(this["lightPanel"].target.gameObject, 0.2f, 0, 1, 0, null);

        this["mapPos"].target.GetComponent<TweenAlpha>().PlayReverse();



    }
    public void MainMapToConfigure()
    {
        // Like CloseMainMapUI, except the top bar starts from the origin and mapPos keeps its
        // alpha.
        StartCoroutine(RefreshSmallMap());
        UIManager.PanelTweenPosition(this["top"].target.gameObject, 0.1f, Vector3.zero, new Vector3(0, 200, 0), null);
        UIManager.PanelTweenPosition(this["middle"].target.gameObject, 0.1f, this["middle"].target.transform.localPosition, new Vector3(1500f, 0, 0), null);
        UIManager.PanelTweenPosition(this["bot"].target.gameObject, 0.1f, this["bot"].target.transform.localPosition, new Vector3(0, -200, 0), null);
        UIManager.PanelTweenAlpha(this["lightPanel"].target.gameObject, 0.2f, 0, 1, 0, null);
    }
    public void OpenMainConfigureUI()
    {

        DataRecorder.OnStartMatch();

       // A level in CAN_POINT state shows a message box instead of opening the configure panel.
       if (dymapInfo.state != (int)UIConstant.MapState.CAN_POINT)
      {
            GameAudioManager.PlayAudio("ui_button");
			this.onDismiss = MainMapToConfigure;
            // An existing configure panel is opened through its own method; without one the list
            // is rebuilt instead.
            if (MainConfigureUI.instance != null)
            {
                UIManager.instance.ChangePanel(this.gameObject, "MainConfigureUIpanel", MainConfigureUI.instance.OpenMainConfigureUI);
            }
            else
            {
                UIManager.instance.ChangePanel(this.gameObject, "MainConfigureUIpanel", ()=>StartCoroutine(RefreshSmallMap()));
            }

            StartCoroutine(UIManager.instance.CutoverBg());

        // Guide step 3 goes on into the pre-race guide.
        if (UIManager.instance.playerInfo.uiguide == 3)
        { 
            //进入赛前相应引导
            TeachLead.instance.OpenStep32();
        }

          DataRecorder.OnPrepare();
      }
      else
      {
            GameAudioManager.PlayAudio("ui_window");   
            MessageBoxCtrl.ShowUp("关卡未解锁,请完成之前关卡", null);
        }
    }

    public void CostRMB(string name)
    {
        // The second underscore-separated part is the index, e.g. buy_1 gives 1; indexes 0 to 2
        // are refused with a message once sp is 99 or more.
        string[] type = name.Split('_');
        costRMB = int.Parse(type[1]);
        if(costRMB >= 0 && costRMB <= 2 && UIManager.instance.playerInfo.sp >= 99)
        {
            GameAudioManager.PlayAudio("ui_buy");
            MessageBoxCtrl.ShowUp("体力已达上限", null);
            return;
        } 
        CostRMBs(UpdateUIFortuneInfo);
    }

	public static void CostRMBs(System.Action onPurchesd)
    {
       
        // Index 0 opens a purchase confirmation with 2 and onPurchesd as its callback; other
        // indexes do nothing here.
        int nextPayCost = costRMB;
        switch (nextPayCost)
        {
            case 0:
                ShopUI.CostRMBConfirm(2, onPurchesd);
                break;
        }
    }

    public void UpdateUIFortuneInfo()
    { 
        this["vitper"].Set(UIManager.instance.playerInfo.sp.ToString());
    }
    
    public void PVPGame()
    {
        GameAudioManager.PlayAudio("ui_cancle");
        MessageBoxCtrl.ShowUp("敬请期待!!!", null);
    }

    //打开牌库界面
    public void OpenSummonUI()
    {
        // Each of these three openers sets smallMenu, so OpenMainMapUI, passed as the return
        // callback, plays ui_back when the map comes back.
        smallMenu = true;
        GameAudioManager.PlayAudio("ui_button");
        CloseMainMapUI();
        SummonUICtrl.OpenSummonUICtrl(UIManager.instance.ui, OpenMainMapUI);

        DataRecorder.OnSummonDriverFromMapClick();
    }		

    //打开探索界面
    public void OpenSearchUI()
    { 
        smallMenu = true;
        GameAudioManager.PlayAudio("ui_button");
        CloseMainMapUI();
        SearchUI.OpenSearchUICtrl(UIManager.instance.ui, OpenMainMapUI);

        DataRecorder.OnExploreClick();
    }

    //打开商城界面
    public void OpenShopUI()
    {
        smallMenu = true;
        GameAudioManager.PlayAudio("ui_button");
		CloseMainMapUI();
        ShopUI.OpenShoppUICtrl(UIManager.instance.ui, OpenMainMapUI);
        StartCoroutine(UIManager.instance.CutoverBg());

        DataRecorder.OnShopClick();
    }
}
