/*
 * Runs the role-selection panel: opening it builds a row of head entries, highlights the stored
 * role and fills labels, badges and stats from the static and per-player role records. Picking a
 * head or stepping with the arrows changes roleId, highlights the matching entry in the static
 * rolenames list by panel depth and scale, and redraws. Promotion, fragment composing,
 * potential-point training and choosing the active role read and write records through
 * LocalDataService and then redraw. roleId, lastselectroleId, roleInfo and hasRoleInfo are shared
 * by most handlers, so UpdateRoleInformation must run after roleId changes before promotion relies
 * on hasRoleInfo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainRoleUICtrl:GameCtrlBase
{
	/// <summary>
	/// Set in Init, so it refers to the most recently initialised panel.
	/// </summary>
	public static MainRoleUICtrl instance;
	/// <summary>
	/// Id of the role on show. Ids 1 to 3 all use name slot 0, and any id above 3 uses slot
	/// roleId-3.
	/// </summary>
	public int roleId=1;

	/// <summary>
	/// Scratch list holding the three point shares before they are shuffled into lrandoms;
	/// CloseCulturemenu clears it.
	/// </summary>
	private List<int> brandoms;
	/// <summary>
	/// Shuffled shares, applied in order to ap, at and ash by ChangeRolePoint and CloseCulturemenu.
	/// </summary>
	private List<int> lrandoms;
	/// <summary>
	/// Points drawn by the current training; subtracted from seed when the training is confirmed.
	/// </summary>
	private int total;
	/// <summary>
	/// The three shares of total; OpenCulturemenu resets them to 0 before each draw.
	/// </summary>
	private int a;
	private int b;
	private int c;
	/// <summary>
	/// Static purchase option parsed from a button name by CostRMB and read by CostRMBs.
	/// </summary>
	private static int costRMB = 0;
	/// <summary>
	/// Cleared by SelectedRole when a role is put into use.
	/// </summary>
	public bool roleUse;
	private StRoleInfo roleInfo;
	private DyRoleInfo hasRoleInfo;
	private RoleSkillInfo roleSkillInfo;
	/// <summary>
	/// False while Init builds the head entries, so the SelectHead calls made there only set roleId
	/// and skip highlighting and sound.
	/// </summary>
	private bool isFirst;
	/// <summary>
	/// Role highlighted before the current change; the highlight code uses it to find the name slot
	/// to dim.
	/// </summary>
	public int lastselectroleId=1;
	/// <summary>
	/// Static, so it outlives a panel; Init clears it and then expects it to be refilled as head
	/// entries are created, with index 0 for roles 1 to 3 and index roleId-3 above.
	/// </summary>
	public static List<GameObject> rolenames = new List<GameObject>();
	/// <summary>
	/// False until the first change to a role above 3 after Init; switches which highlight branch
	/// runs.
	/// </summary>
	private bool isFirstSelect;
	/// <summary>
	/// Experience needed for the shown role's level, from Tools.CalcRoleExp; kept as a float so the
	/// bar ratio is not truncated.
	/// </summary>
	private float exp;
	
	/// <summary>
	/// 页面加载
	/// </summary>
	public static GameObject OpenMainRoleUICtrl(GameObject parent,Action onClose)
	{
		// The prefab must carry a MainRoleUICtrl component. onClose is stored on the controller and is
		// not called here.
		GameObject mainroleUI = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainRoleUI/MainRoleUIPanel"));
		mainroleUI.name = "MainRoleUIPanel";
		MainRoleUICtrl ctrl=mainroleUI.GetComponent<MainRoleUICtrl>();
		ctrl.onClose = onClose;
		// Init runs only after onClose is stored, so both are set before the panel does any work.
		ctrl.Init();
		return mainroleUI;
	}

	/// <summary>
	/// 初始化数据
	/// </summary>
	protected override void Init()
	{
		// Reset every field that could carry over from a previous opening, because costRMB and
		// rolenames are static.
		instance = this;
		rolenames.Clear();
		costRMB = 0;
		isFirst = false;
		isFirstSelect = false;
		// Reload the saved player so roleid, selectroleid and uiguide reflect the stored state.
		UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
		roleId=UIManager.instance.playerInfo.roleid;
		// Loads roleInfo and hasRoleInfo, which the tutorial check further down reads.
		UpdateRoleInformation();
		UpdateUIFortuneInfo();
		//默认人物名字
		HeadChild.OpenMainRoleChildCtrl(this["grid"].target.gameObject,SelectHead,UIManager.instance.playerInfo.selectroleid);
		// SelectHead reads two digits at index 4, so "head0" plus the id only parses correctly for
		// ids below 10.
		SelectHead("head0" + UIManager.instance.playerInfo.selectroleid);
		// Creates head entries for ids 4 to 15 (i+1). The SelectHead names use i, so i=3 gives
		// "head03" and i=12 gives "head12"; with isFirst false these calls only overwrite roleId.
		for(int i=3;i<15;i++)
		{
			HeadChild.OpenMainRoleChildCtrl(this["grid"].target.gameObject,SelectHead,i+1);
			if(i<10){
				SelectHead("head0" + i);
			}else{
				SelectHead("head" + i);
			}
		}

		//名字列表默认显示选择人物的名字
		roleId=UIManager.instance.playerInfo.roleid;
		lastselectroleId=UIManager.instance.playerInfo.roleid;
		// Highlight the stored role's name slot: depth 10 and scale 1.2 mark the highlighted
		// entry, depth 9 and scale 1 a plain one. Role 5 uses slot 2 and roles 1 to 3 use slot 0.
		if(roleId>3){
			rolenames[roleId-3].GetComponent<UIPanel>().depth=10;
			rolenames[roleId-3].transform.localScale=new Vector3(1.2f,1.2f,1f);
		}else{
			rolenames[0].GetComponent<UIPanel>().depth=10;
			rolenames[0].transform.localScale=new Vector3(1.2f,1.2f,1f);
		}

		//名字和列表移动
		if(roleId >= 11){
			this["manlist"].Set(new Vector2(700f,0));
			this["manlist"].target.transform.localPosition=new Vector3(-700f,-310f,0);
		}else{
			this["manlist"].Set(new Vector2(0,0));
			this["manlist"].target.transform.localPosition=new Vector3(0,-310f,0);
		}
		
		// From here on SelectHead reacts to clicks.
		isFirst = true;

		//触发引导界面
		if(UIManager.instance.playerInfo.uiguide==6 || UIManager.instance.playerInfo.uiguide==7){
			TeachLead.OpenTeachLeadUICtrl(UIManager.instance.ui);
		}

		//触发引导界面
		Teachstep teach=LocalDataService.GetTeachstep();
		// The first tutorial step opens once: for roles 1 to 3 at level 10 or more with no lead
		// guide open. step1 is set to 1 and saved before opening so the step does not reopen.
		if(roleId<4 && hasRoleInfo.level >= 10 && !TeachLead.instance && teach.step1 == 0){
			teach.step1=1;
			LocalDataService.UpdateTeachstep(teach);
			TeachStep.OpenTeachStepUICtrl(UIManager.instance.ui);
			TeachStep.instance.TeachStep1();
		}
		base.Init();
	}

	/// <summary>
	/// 选中英雄
	/// </summary>
	public void SelectHead(string name)
	{
		// Characters 4 and 5 of the name give the role id, so "head07" gives 7 and "role12" gives
		// 12; shorter names throw.
		roleId=int.Parse(name.Substring(4,2));
		// Ignores calls made during Init and repeated clicks on the role already shown.
		if(isFirst &&  lastselectroleId != roleId){
			GameAudioManager.PlayAudio("ui_select_map");
			if(roleId>3){
				// The first change to a role above 3 dims either slot 0 or the previous role's
				// slot, depending on whether the previous role was 1 to 3.
				if(!isFirstSelect){
					rolenames[roleId-3].GetComponent<UIPanel>().depth=10;
					rolenames[roleId-3].transform.localScale=new Vector3(1.2f,1.2f,1f);
					if(lastselectroleId < 4){
						rolenames[0].GetComponent<UIPanel>().depth=9;
						rolenames[0].transform.localScale=Vector3.one;
					}else{
						rolenames[lastselectroleId-3].GetComponent<UIPanel>().depth=9;
						rolenames[lastselectroleId-3].transform.localScale=Vector3.one;
					}
					isFirstSelect=true;
				}else{
					if(roleId-3<=0){
						rolenames[0].GetComponent<UIPanel>().depth=10;
						rolenames[0].transform.localScale=new Vector3(1.2f,1.2f,1f);
						rolenames[lastselectroleId-3].GetComponent<UIPanel>().depth=9;
						rolenames[lastselectroleId-3].transform.localScale=Vector3.one;
					}else{
						rolenames[roleId-3].GetComponent<UIPanel>().depth=10;
						rolenames[roleId-3].transform.localScale=new Vector3(1.2f,1.2f,1f);
						if(lastselectroleId-3>=0){
							rolenames[lastselectroleId-3].GetComponent<UIPanel>().depth=9;
							rolenames[lastselectroleId-3].transform.localScale=Vector3.one;
						}else{
							rolenames[0].GetComponent<UIPanel>().depth=9;
							rolenames[0].transform.localScale=Vector3.one;
						}
					}
				}
			}else{
				rolenames[0].GetComponent<UIPanel>().depth=10;
				rolenames[0].transform.localScale=new Vector3(1.2f,1.2f,1f);
				if(lastselectroleId-3<=0){
					rolenames[0].GetComponent<UIPanel>().depth=9;
					rolenames[0].transform.localScale=Vector3.one;
				}else{
					rolenames[lastselectroleId-3].GetComponent<UIPanel>().depth=9;
					rolenames[lastselectroleId-3].transform.localScale=Vector3.one;
				}
			}
			// Remembered so the next change knows which slot to dim.
			lastselectroleId=roleId;
			// Redraw the whole panel for the new role.
			UpdateRoleInfo();
			UpdateUIFortuneInfo();
		}
	}

	/// <summary>
	/// 选择模式
	/// </summary>
	public void ChangeRoleInfo(string id)
	{
		GameAudioManager.PlayAudio("ui_change");
		StRoleInfo[] all=LocalDataService.GetAllStRoleInfo();
		// id is a signed step such as "-1" or "1". Stepping down from 4 reaches 3 and jumps to
		// selectroleid; stepping down from selectroleid jumps to the last id.
		if(int.Parse(id) < 0){
			if(roleId>3){
				roleId+=int.Parse(id);
				if(roleId==3){
					roleId=UIManager.instance.playerInfo.selectroleid;
				}
			}else if(roleId==UIManager.instance.playerInfo.selectroleid){
				// The last id is the number of static role records, so stepping left from the main
				// character wraps to the end.
				roleId=all.Length;
			}

		}else{
			// Stepping up past the number of static records wraps back to selectroleid, and
			// stepping up from selectroleid goes to 4. A role 1 to 3 other than selectroleid does
			// not move.
			if(roleId>3){
				roleId+=int.Parse(id);
				if(roleId>all.Length){
					roleId=UIManager.instance.playerInfo.selectroleid;
				}
			}else if(roleId==UIManager.instance.playerInfo.selectroleid){
				roleId=4;
			}
		}
		
		//名字和列表移动
		if(lastselectroleId != roleId){
			// Roles 8 and above scroll the list 516 units left so their name entry stays on
			// screen.
			if(roleId >= 8){
				this["manlist"].Set(new Vector2(516f,0));
				this["manlist"].target.transform.localPosition=new Vector3(-516f,-310f,0);
			}else{
				this["manlist"].Set(new Vector2(0,0));
				this["manlist"].target.transform.localPosition=new Vector3(0,-310f,0);
			}
			if(roleId>3){
				if(!isFirstSelect){
					rolenames[roleId-3].GetComponent<UIPanel>().depth=10;
					rolenames[roleId-3].transform.localScale=new Vector3(1.2f,1.2f,1f);
					// The previous role's slot is 0 for roles 1 to 3 and lastselectroleId-3
					// otherwise; for example, previous role 6 uses slot 3.
					rolenames[lastselectroleId<4?0:lastselectroleId-3].GetComponent<UIPanel>().depth=9;
					rolenames[lastselectroleId<4?0:lastselectroleId-3].transform.localScale=Vector3.one;
					isFirstSelect=true;
				}else{
					if(roleId-3 > 0){
						rolenames[roleId-3].GetComponent<UIPanel>().depth=10;
						rolenames[roleId-3].transform.localScale=new Vector3(1.2f,1.2f,1f);
						if(lastselectroleId > 3){
							rolenames[lastselectroleId-3].GetComponent<UIPanel>().depth=9;
							rolenames[lastselectroleId-3].transform.localScale=Vector3.one;
						}else{
							rolenames[0].GetComponent<UIPanel>().depth=9;
							rolenames[0].transform.localScale=Vector3.one;
						}
					}else{
						rolenames[0].GetComponent<UIPanel>().depth=10;
						rolenames[0].transform.localScale=new Vector3(1.2f,1.2f,1f);
						rolenames[lastselectroleId-1].GetComponent<UIPanel>().depth=9;
						rolenames[lastselectroleId-1].transform.localScale=Vector3.one;
					}
				}
			}else{
				rolenames[0].GetComponent<UIPanel>().depth=10;
				rolenames[0].transform.localScale=new Vector3(1.2f,1.2f,1f);
				if(lastselectroleId-3<=0){
					rolenames[0].GetComponent<UIPanel>().depth=9;
					rolenames[0].transform.localScale=Vector3.one;
				}else{
					rolenames[lastselectroleId-3].GetComponent<UIPanel>().depth=9;
					rolenames[lastselectroleId-3].transform.localScale=Vector3.one;
				}
			}
			// Stored before the redraws so the next step dims the right slot.
			lastselectroleId=roleId;
			UpdateRoleInfo();
			// UpdateRoleInfo already calls UpdateRoleInformation, so the panel is filled twice for
			// one step.
			UpdateRoleInformation();
			UpdateUIFortuneInfo();
		}
	}

	/// <summary>
	/// 更新角色UI数据
	/// </summary>
	private void UpdateRoleInformation()
	{
		//没有解锁引导时选卡不可点击
		if(UIManager.instance.playerInfo.uiguide==5 || UIManager.instance.playerInfo.uiguide==6 || UIManager.instance.playerInfo.uiguide==7){
			this["btnlarrow"].Set(false);
			this["btnrarrow"].Set(false);
		}else{
			this["btnlarrow"].Set(true);
			this["btnrarrow"].Set(true);
		}
		
		//角色静态数据
		if(roleId==0)roleId = UIManager.instance.playerInfo.roleid;
		// Static data (name, skills, base stats, fragment cost) and per-player data (ownership,
		// level, quality, fragments) for the shown role.
		roleInfo = LocalDataService.GetStRoleById (roleId);
		hasRoleInfo = LocalDataService.GetDyRoleById (roleId);

		//列表数据
		this ["charname"].Set (roleInfo.name);
		this ["charintro"].Set (roleInfo.intro);
		// Roles above 3 show the fragment panel; roles 1 to 3 show the main-character panel with
		// quality promotion.
		if (roleId > 3) {
			//碎片UI
			this ["peijue"].Set (true);
			this ["zhujue"].Set (false);
			this ["zhujuelogo"].Set (false);
			this ["charpatchname"].Set (roleInfo.name + "碎片");
			this ["charpnum"].Set (hasRoleInfo.pic);
			this ["charptnum"].Set (roleInfo.tpic);
			this["chartype"].Set("type"+roleInfo.type);
			// Integer division is above 0 once the player holds at least tpic fragments; 25 of 20
			// gives 1 and makes compose available, 19 of 20 gives 0.
			if (hasRoleInfo.pic / roleInfo.tpic > 0) {
				this ["composelb"].Set (true);
				this ["ucomposelb"].Set (false);
				this["btn_compose"].Set ("Btn_buy_yellow");
			} else {
				this ["composelb"].Set (false);
				this ["ucomposelb"].Set (true);
				this["btn_compose"].Set ("Btn_cmix");
			}
		} else {
			//主角UI
			this ["peijue"].Set (false);
			this ["zhujue"].Set (true);
			this ["zhujuelogo"].Set (true);
			//品质UI
			if (hasRoleInfo.color == "S") {
				this["zjpart"].Set(false);
			}else if (hasRoleInfo.color == "B") {
				this["colorq"].Set("Square_badge_B");
				this["colorh"].Set("Square_badge_A");
				this["huizhang"].Set("huizhangA");
			}else {
				this["colorq"].Set("Square_badge_A");
				this["colorh"].Set("Square_badge_S");
				this["huizhang"].Set("huizhangS");
			}
			UpdatePromoteInfo();
		}

		//技能UI
		this["jineng1"].Set("skill"+roleInfo.skill1);
		this["jineng2"].Set("skill"+roleInfo.skill2);
		// A skill3 of 0 means the role has no third skill, so its background is hidden.
		if(roleInfo.skill3 != 0){
			this["skillbg2"].Set(true);
			this["jineng3"].Set("skill"+roleInfo.skill3);
		}else{
			this["skillbg2"].Set(false);
		}
		// Skill info is looked up for all three slots, but the third title is only set when skill3
		// is not 0.
		skills=new int[]{roleInfo.skill1,roleInfo.skill2,roleInfo.skill3};
		for(int i=0;i<3;i++){
			roleSkillInfo=LocalDataService.GetRoleSkillInfoById(skills[i]);
			if(i==2){
				if(roleInfo.skill3 != 0){
					this["skilltitle"+(i+1)].Set(roleSkillInfo.name);
				}
			}else{
				this["skilltitle"+(i+1)].Set(roleSkillInfo.name);
			}
		}

		//财富列表
		this["money"].Set(UIManager.instance.playerInfo.money);
		this["diamond"].Set(UIManager.instance.playerInfo.diamond);

		// Experience needed for the current level; for an unowned role this is computed from its
		// stored level.
		exp=Tools.CalcRoleExp(hasRoleInfo.level);

		//是否为解锁角色
		if(hasRoleInfo.gain==1){
			//角色解锁后数据
			if(hasRoleInfo.color=="C"){
				Color c;
				ColorUtility.TryParseHtmlString("#5AC75AFF",out c);
				this["roleframe"].target.gameObject.GetComponent<UISprite>().color=c;
			}else if(hasRoleInfo.color=="B"){
				Color c;
				ColorUtility.TryParseHtmlString("#5AD7FFFF",out c);
				this["roleframe"].target.gameObject.GetComponent<UISprite>().color=c;
			}else if(hasRoleInfo.color=="A"){
				Color c;
				ColorUtility.TryParseHtmlString("#AD65FFFF",out c);
				this["roleframe"].target.gameObject.GetComponent<UISprite>().color=c;
			}else if(hasRoleInfo.color=="S"){
				Color c;
				ColorUtility.TryParseHtmlString("#FFAE6BFF",out c);
				this["roleframe"].target.gameObject.GetComponent<UISprite>().color=c;
			}
			this["license"].Set("jiazhao"+hasRoleInfo.lic);
			this["charbadge"].Set("Square_badge_"+hasRoleInfo.color);
			this["mileagenum"].Set(hasRoleInfo.mileage);
			this["gradenum"].Set(hasRoleInfo.level);
			this["fightnum"].Set(hasRoleInfo.seed);
			this["apnum"].Set(hasRoleInfo.ap);
			this["atnum"].Set(hasRoleInfo.at);
			this["ashnum"].Set(hasRoleInfo.ash);
			this["expnum"].Set(hasRoleInfo.exp+"/"+exp);
			// Fill ratio of the experience bar; exp is a float, so 50 of 200 gives 0.25 and not 0.
			this["expbg"].Set(hasRoleInfo.exp/exp);
			this["hasnorolebg"].Set(false);
			this["lock"].Set(false);
		}else{
			//角色没有解锁时数据显示
			if(roleInfo.color=="C"){
				Color c;
				ColorUtility.TryParseHtmlString("#5AC75AFF",out c);
				this["roleframe"].target.gameObject.GetComponent<UISprite>().color=c;
			}else if(roleInfo.color=="B"){
				Color c;
				ColorUtility.TryParseHtmlString("#5AD7FFFF",out c);
				this["roleframe"].target.gameObject.GetComponent<UISprite>().color=c;
			}else if(roleInfo.color=="A"){
				Color c;
				ColorUtility.TryParseHtmlString("#AD65FFFF",out c);
				this["roleframe"].target.gameObject.GetComponent<UISprite>().color=c;
			}else if(roleInfo.color=="S"){
				Color c;
				ColorUtility.TryParseHtmlString("#FFAE6BFF",out c);
				this["roleframe"].target.gameObject.GetComponent<UISprite>().color=c;
			}
			this["license"].Set("jiazhao"+roleInfo.lic);
			this["charbadge"].Set("Square_badge_"+roleInfo.color);
			this["mileagenum"].Set(0);
			this["gradenum"].Set(0);
			this["fightnum"].Set("0");
			this["apnum"].Set(roleInfo.ap);
			this["atnum"].Set(roleInfo.at);
			this["ashnum"].Set(roleInfo.ash);
			this["expnum"].Set(0+"/"+exp);
			this["expbg"].Set(0f);
			this["hasnorolebg"].Set(true);

			this["lock"].Set(true);
		}

		// Portrait sprites use two-digit names, for example role 7 loads "Characters/07" and role
		// 12 loads "Characters/12".
		this["character"].Set (Resources.Load<Sprite>(roleId<10?"Characters/0" + roleId:"Characters/" + roleId));
		this ["character"].target.GetComponent<UI2DSprite>().MakePixelPerfect();
		this["characterpatch"].Set("rolehead" + roleId);

		// Marks the role as in use when it matches the main menu's current role.
		this["used"].Set(roleId==MainMenuUICtrl.instance.roleId);
	}

	public void OpenShopUI()
	{
		// Records that the shop was opened from this panel; OpenMainRoleUI resets it to 0.
		shopUIIndex = 3;
		GameAudioManager.PlayAudio("ui_button");

		Teachstep teach=LocalDataService.GetTeachstep();
		// A tutorial step still open at step1 1 is destroyed before the panel leaves.
		if(TeachStep.instance && teach.step1 == 1){
			TeachStep.instance.DestorySelf();
		}
		CloseMainRoleUI();
		// The shop gets OpenMainRoleUI as its return callback, which tweens this hidden panel
		// back.
		ShopUI.OpenShoppUICtrl (UIManager.instance.ui,OpenMainRoleUI);
		StartCoroutine(UIManager.instance.CutoverBg());
	}

	private int[] skills;
	public void SkillName(string name)
	{
		GameAudioManager.PlayAudio("ui_button");
		skills=new int[]{roleInfo.skill1,roleInfo.skill2,roleInfo.skill3};
		// The character at index 7 of the button name picks skill slot 0, 1 or 2; that skill's
		// intro is then shown in a message box.
		roleSkillInfo = LocalDataService.GetRoleSkillInfoById(skills[int.Parse(name.Substring(7,1))]);
		SkillNames();
		GameAudioManager.PlayAudio("ui_plusbtn");
	}	

	public void SkillNames()
	{
		MessageBoxCtrl.ShowUp(string.Format("{0}", roleSkillInfo.intro));
	}

	/// <summary>
	/// Writes the same three counters as UpdateUIFortuneInfo.
	/// </summary>
	public void UpdateUIInfo()
	{
		this["vitper"].Set(UIManager.instance.playerInfo.sp.ToString());
		this["money"].Set(UIManager.instance.playerInfo.money.ToString());
		this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
	}
	public void UpdatePromoteInfo()
	{
		// Counts of promotion items 996 and 997; PromoteCharacter consumes them.
		ComponentInfo rps = LocalDataService.GetComponentInfoById(996);
		ComponentInfo sps = LocalDataService.GetComponentInfoById(997);
		// && binds tighter than ||, so this reads (B and either item held) or (A and item 997
		// held). The promote button is bright and the shop button hidden only when a promotion is
		// possible.
		if(hasRoleInfo.color.Equals("B") && (rps.num!=0 || sps.num!=0) || (hasRoleInfo.color.Equals("A") && sps.num!=0)){
			this["btn_shop"].Set(false);
			this["btn_promote"].target.GetComponent<UIButton>().defaultColor=Color.white;
			this["btn_promote"].target.GetComponentInChildren<UISprite>().color=Color.white;
			this["lbdark"].Set(true);
			this["lblight"].Set(false);
		}else{
			this["btn_shop"].Set(true);
			this["btn_promote"].target.GetComponent<UIButton>().defaultColor=Color.grey;
			this["btn_promote"].target.GetComponentInChildren<UISprite>().color=Color.grey;
			this["lbdark"].Set(false);
			this["lblight"].Set(true);
		}
	}

	/// <summary>
	/// 角色升级
	/// </summary>
	public void PromoteCharacter()
	{
		// B to A needs either item and level 10; item 996 is used first, then 997.
		if (hasRoleInfo.color == "B") {
			ComponentInfo rps = LocalDataService.GetComponentInfoById(996);
			ComponentInfo sps = LocalDataService.GetComponentInfoById(997);
			if (rps.num > 0 || sps.num > 0) {
				if (hasRoleInfo.level < 10) {
					GameAudioManager.PlayAudio("ui_window");
					MessageBoxCtrl.ShowUp("角色等级未达到10级,无法进阶.");
					return;
				}
				// The item count is saved before the role changes, so the item is spent once the
				// quality is set.
				if (rps.num > 0) {
					rps.num--;
					LocalDataService.UpdateComponentInfoById (996, rps.num);
				} else {
					sps.num--;
					LocalDataService.UpdateComponentInfoById (997, sps.num);
				}
				hasRoleInfo.color = "A";
				Color c;
				ColorUtility.TryParseHtmlString("#AD65FFFF",out c);
				this["roleframe"].target.gameObject.GetComponent<UISprite>().color=c;
				this["charbadge"].Set("Square_badge_"+hasRoleInfo.color);
				// Each stat rises by a fifth, rounded down: ap 37 gains 7 and becomes 44.
				hasRoleInfo.ap += Mathf.FloorToInt(hasRoleInfo.ap / 5.0f);
				hasRoleInfo.ash += Mathf.FloorToInt(hasRoleInfo.ash / 5.0f);
				hasRoleInfo.at += Mathf.FloorToInt(hasRoleInfo.at / 5.0f);
				this["apnum"].Set(hasRoleInfo.ap);
				this["atnum"].Set(hasRoleInfo.at);
				this["ashnum"].Set(hasRoleInfo.ash);
				LocalDataService.UpdateDyRole (hasRoleInfo);
				//红紫UI更新
				this["colorq"].Set("Square_badge_A");
				this["colorh"].Set("Square_badge_S");
				this["huizhang"].Set("huizhangS");
				MessageBoxCtrl.ShowUp ("恭喜,主角品质已经由B级升级到A级");
				GameAudioManager.PlayAudio("ui_level_up");
				// Re-checks the counts so the promote button dims once no item is left.
				UpdatePromoteInfo();
			} else {
				GameAudioManager.PlayAudio("ui_window");
				MessageBoxCtrl.ShowUp ("没有足够的主角升级专属道具.");
			}
		} else if (hasRoleInfo.color == "A") {
			// A to S accepts only item 997 and needs level 15.
			ComponentInfo sps = LocalDataService.GetComponentInfoById(997);
			if (sps.num > 0) {
				if (hasRoleInfo.level < 15) {
					GameAudioManager.PlayAudio("ui_window");
					MessageBoxCtrl.ShowUp("角色等级未达到15级,无法进阶.");
					return;
				}
				sps.num--;
				LocalDataService.UpdateComponentInfoById (997, sps.num);
				hasRoleInfo.color = "S";
				Color c;
				ColorUtility.TryParseHtmlString("#FFAE6BFF",out c);
				this["roleframe"].target.gameObject.GetComponent<UISprite>().color=c;
				this["charbadge"].Set("Square_badge_"+hasRoleInfo.color);
				// ap / 10 is integer division before the multiply by 3: ap 47 gives 4*3 = 12 and
				// becomes 59, and ap 9 gains nothing.
				hasRoleInfo.ap += Mathf.FloorToInt(hasRoleInfo.ap / 10 * 3f);
				hasRoleInfo.ash += Mathf.FloorToInt(hasRoleInfo.ash / 10 * 3f);
				hasRoleInfo.at += Mathf.FloorToInt(hasRoleInfo.at / 10 * 3f);
				this["apnum"].Set(hasRoleInfo.ap);
				this["atnum"].Set(hasRoleInfo.at);
				this["ashnum"].Set(hasRoleInfo.ash);
				LocalDataService.UpdateDyRole (hasRoleInfo);
				// S is the top quality, so the promotion part is hidden.
				this["zjpart"].Set(false);
				MessageBoxCtrl.ShowUp ("恭喜,主角品质已经升级到最高的等级.");
				GameAudioManager.PlayAudio("ui_window");
				UpdatePromoteInfo();
				//成就相关
				AchievementManager.UpdateAchievementState((int)EAchievementType.解锁人物,1);
			} else {
				GameAudioManager.PlayAudio ("ui_window");
				MessageBoxCtrl.ShowUp ("没有足够的主角升级专属道具.");
			}
		} else {
			GameAudioManager.PlayAudio("ui_window");
			MessageBoxCtrl.ShowUp ("主角品质已经升级到最高的等级.");
		}
	}

	/// <summary>
	/// 角色碎片合成
	/// </summary>
	public void ComposePatch()
	{
		// Reloaded from storage so the fragment count is current for roleId.
		roleInfo = LocalDataService.GetStRoleById (roleId);
		hasRoleInfo = LocalDataService.GetDyRoleById (roleId);
		if (hasRoleInfo.pic / roleInfo.tpic > 0) {
			// Each compose uses exactly one batch of tpic fragments, even when more batches are
			// held.
			hasRoleInfo.pic -= roleInfo.tpic;
			// For an owned role the batch is turned into pexp experience through Promote;
			// otherwise it unlocks the role at level 1.
			if(hasRoleInfo.gain==1){
				int level=hasRoleInfo.level;
				int exp = hasRoleInfo.exp;
				int pexp=roleInfo.pexp;
				Promote(exp,pexp,level,roleId);
			}else{
				hasRoleInfo.gain=1;
				hasRoleInfo.level=1;
				LocalDataService.UpdateDyRole (hasRoleInfo);
				// Reread after saving so hasRoleInfo holds what storage now has.
				hasRoleInfo = LocalDataService.GetDyRoleById (roleId);
				MessageBoxCtrl.ShowUp(string.Format("恭喜你获得{0}这个新的人物",roleInfo.name));
				// Children 2 and 3 of the role's name entry are hidden once the role is owned;
				// OpenMainRoleUI does the same for every owned role.
				UISprite[] sprites=rolenames[roleId-3].transform.GetComponentsInChildren<UISprite>();
				sprites[2].enabled=false;
				sprites[3].enabled=false;
				//成就相关
				if(hasRoleInfo.color.Equals("S")){
					AchievementManager.UpdateAchievementState((int)EAchievementType.解锁人物,1);
				}
				AchievementManager.UpdateAchievementState(54,1);	//解锁一个人物
			}
			// Redraw so the fragment panel, lock and stats match the new record.
			UpdateRoleInformation ();
			UpdateUIFortuneInfo();
			GameAudioManager.PlayAudio("ui_level_up");
		} else {
			GameAudioManager.PlayAudio("ui_window");
			MessageBoxCtrl.ShowUp ("请收集足够的人物碎片再来.");
		}
	}

	/// <summary>
	/// 升级
	/// </summary>
	private void Promote(int exp,int expPlus,int level,int id)
	{
		// Adds the gained experience, then levels up recursively while the total is strictly above
		// the current level's requirement. With exp 80, gain 100 and a need of 150: 180-150 = 30
		// gives the next level and a recursive call with 0 and 30; an exact 150 does not level.
		int ownedExp=exp+expPlus;//当前拥有的经验值
		if(ownedExp-Tools.CalcRoleExp(level)>0){
			ownedExp-=Tools.CalcRoleExp(level);
			level++;

			//提高当前战功值
			if(hasRoleInfo.color=="C"){
				hasRoleInfo.seed+=3;
			}else if(hasRoleInfo.color=="B"){
				hasRoleInfo.seed+=5;
			}else if(hasRoleInfo.color=="A"){
				hasRoleInfo.seed+=6;
			}else if(hasRoleInfo.color=="S"){
				hasRoleInfo.seed+=8;
			}

			
			Promote(0,ownedExp,level,id);

		}else{
			hasRoleInfo.exp = ownedExp;
			// Tools.RoleLevelUp is applied once with the final level, and the leftover experience
			// is stored before that call.
			hasRoleInfo = Tools.RoleLevelUp(roleInfo,hasRoleInfo,level);
			hasRoleInfo.level=level;
			LocalDataService.UpdateDyRole (hasRoleInfo);
			// Reload so hasRoleInfo holds what storage now has.
			hasRoleInfo = LocalDataService.GetDyRoleById (roleId);
		}
	}

	public void CostRMB(string name)
	{
		GameAudioManager.PlayAudio("ui_plusbtn");
		// The part after the first underscore is the purchase option; a name like "x_1" gives 1,
		// and a name without an underscore throws.
		string[] btnTag = name.Split('_');
		costRMB = int.Parse(btnTag[1]);
		// Option 0 is refused while sp is at 99 or above.
		if (costRMB == 0 && UIManager.instance.playerInfo.sp >= 99) {
			GameAudioManager.PlayAudio("ui_window");
			MessageBoxCtrl.ShowUp ("体力已达上限");
		} else {
			CostRMBs (UpdateUIFortuneInfo);
		}
	}

	private static void CostRMBs(Action onPurchesd)
	{
		// Maps option 0, 1 or 2 to shop ids 2, 7 and 5 for ShopUI.CostRMBConfirm, which gets the
		// fortune refresh as its callback; any other option does nothing.
		switch (costRMB) {
		case 0:
			ShopUI.CostRMBConfirm(2,onPurchesd);
			break;
		case 1:
			ShopUI.CostRMBConfirm(7,onPurchesd);
			break;
		case 2:
			ShopUI.CostRMBConfirm(5,onPurchesd);
			break;
		}
	}

	/// <summary>
	/// 更新财富列表
	/// </summary>
	public void UpdateUIFortuneInfo()
	{
		this["vitper"].Set(UIManager.instance.playerInfo.sp.ToString());
		this["money"].Set(UIManager.instance.playerInfo.money.ToString());
		this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
	}

	/// <summary>
	/// 打开经验培养菜单
	/// </summary>
	public void OpenCulturemenu(string btnname)
	{
		// In guide stage 6 the lead guide is hidden so the training menu can be used.
		if(UIManager.instance.playerInfo.uiguide == 6){
			TeachLead.instance.HideSelf();
		}
		// Reloaded so seed, ownership and stats are current for roleId.
		roleInfo = LocalDataService.GetStRoleById (roleId);
		hasRoleInfo = LocalDataService.GetDyRoleById (roleId);
		// Training spends potential points, so it needs at least one in seed.
		if (hasRoleInfo.seed > 0) {
			//潜能点随机数据设置
			brandoms=new List<int>();
			lrandoms=new List<int>();
			total=0;
			a=0;b=0;c=0;
			// Button 0 trains with 500 coins, 1 with 20 diamonds, 2 with 50 diamonds.
			switch (int.Parse(btnname)) {
			case 0:
				DataRecorder.OnCoinTrainingClick();
				// In guide stage 6 coin training is free and works without owning the role.
				if(UIManager.instance.playerInfo.uiguide == 6 || (UIManager.instance.playerInfo.money >= 500 && hasRoleInfo.gain == 1)){
					GameAudioManager.PlayAudio("ui_button");
					if(UIManager.instance.playerInfo.uiguide != 6){
						UIManager.instance.playerInfo.money -= 500;
						DataRecorder.OnCoinUsing(500,"金币培养");
						AchievementManager.UpdateAchievementState(53,500); //金币消费成就
					}
					this ["culturemenu"].Set (true);
					UIManager.PanelTweenScale (this ["ctmenu"].target.gameObject, 0.2f, Vector3.zero, new Vector3 (1, 1, 1), null);
					// total is the whole seed when under 10; otherwise a random 5 to 10, since
					// Random.Range with ints excludes the upper bound.
					if (hasRoleInfo.seed < 10) {
						total = hasRoleInfo.seed;
					} else {
						total=UnityEngine.Random.Range(5,11);
					}
					ChangeRolePoint();
				}else{
					GameAudioManager.PlayAudio("ui_window");
					if(UIManager.instance.playerInfo.money<500){
						// Confirming calls the Android activity's Pay method with a code chosen by
						// Openning.SMSMODE; ShopUI.shopId and ShopUI.temp are set so the purchase
						// result can refresh this panel.
						MessageBoxCtrl.ShowUp("您的金币不足\n是否花费15元购买30000金币?",()=>{
							using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
								using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
									if(Openning.SMSMODE.Equals("TELECOM")){
										jo.Call("Pay","TOOL9");
									}else if(Openning.SMSMODE.Equals("CMCC")){
										jo.Call("Pay","029");
									}else if(Openning.SMSMODE.Equals("UNICOM")){
										jo.Call("Pay","009");
									}
								}
							}
						});
						ShopUI.shopId=7;
						ShopUI.temp=UpdateUIFortuneInfo;
					}else{
						MessageBoxCtrl.ShowUp("尚未拥有该角色");
					}
				}
				break;
			case 1:
				DataRecorder.OnDiamondTrainingClick();
				if (UIManager.instance.playerInfo.diamond >= 20 && hasRoleInfo.gain == 1) {
					GameAudioManager.PlayAudio("ui_button");
					this ["culturemenu"].Set (true);
					UIManager.instance.playerInfo.diamond -= 20;
					DataRecorder.OnCoinUsing(20,"钻石培养");
					AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石,20); //钻石消费成就
					UIManager.PanelTweenScale (this ["ctmenu"].target.gameObject, 0.2f, Vector3.zero, new Vector3 (1, 1, 1), null);
					// total is the whole seed when under 30, otherwise a random 20 to 30.
					if (hasRoleInfo.seed < 30) {
						total = hasRoleInfo.seed;
					} else {
						total=UnityEngine.Random.Range(20,31);
					}
					ChangeRolePoint();
				}else if(UIManager.instance.playerInfo.diamond < 20){
					GameAudioManager.PlayAudio("ui_window");
					MessageBoxCtrl.ShowUp("你的钻石不足\n是否花费15元购买300钻石?",()=>{
						using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
							using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
								if(Openning.SMSMODE.Equals("TELECOM")){
									jo.Call("Pay","TOOL4");
								}else if(Openning.SMSMODE.Equals("CMCC")){
									jo.Call("Pay","024");
								}else if(Openning.SMSMODE.Equals("UNICOM")){
									jo.Call("Pay","004");
								}
							}
						}
					});
					ShopUI.shopId=5;
					ShopUI.temp=UpdateUIFortuneInfo;
				}else{
					GameAudioManager.PlayAudio("ui_window");
					MessageBoxCtrl.ShowUp("尚未拥有该角色");
				}
				break;
			case 2:
				DataRecorder.OnOneKeyTrainingClick();
				GameAudioManager.PlayAudio("ui_window");
				if(UIManager.instance.playerInfo.diamond>=50 && hasRoleInfo.gain==1){
					GameAudioManager.PlayAudio("ui_button");
					this ["culturemenu"].Set (true);
					UIManager.instance.playerInfo.diamond -= 50;
					DataRecorder.OnCoinUsing(50,"钻石培养");
					AchievementManager.UpdateAchievementState((int)EAchievementType.消费钻石,50); //钻石消费成就
					UIManager.PanelTweenScale (this ["ctmenu"].target.gameObject, 0.2f, Vector3.zero, new Vector3 (1, 1, 1), null);
					// total is the whole seed when under 50, otherwise a random 40 to 50.
					if (hasRoleInfo.seed < 50) {
						total = hasRoleInfo.seed;
					} else {
						total=UnityEngine.Random.Range(40,51);
					}
					ChangeRolePoint();
				}else if(UIManager.instance.playerInfo.diamond < 50){
					GameAudioManager.PlayAudio("ui_window");
					MessageBoxCtrl.ShowUp("你的钻石不足\n是否花费15元购买300钻石?",()=>{
						using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
							using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
								if(Openning.SMSMODE.Equals("TELECOM")){
									jo.Call("Pay","TOOL4");
								}else if(Openning.SMSMODE.Equals("CMCC")){
									jo.Call("Pay","024");
								}else if(Openning.SMSMODE.Equals("UNICOM")){
									jo.Call("Pay","004");
								}
							}
						}
					});
					ShopUI.shopId=5;
					ShopUI.temp=UpdateUIFortuneInfo;
				}else{
					GameAudioManager.PlayAudio("ui_window");
					MessageBoxCtrl.ShowUp("尚未拥有该角色");
				}
				break;
			}
			// Saved on every branch, including those that spent nothing.
			LocalDataService.UpdatePlayerInfo (UIManager.instance.playerInfo);
			UpdateUIFortuneInfo();
		} else {
			GameAudioManager.PlayAudio("ui_window");
			MessageBoxCtrl.ShowUp ("没有多余的潜能点");
		}
	}

	public void UpdateRoleInfo()
	{
		UpdateRoleInformation();
	}

	/// <summary>
	/// 使用当前角色
	/// </summary>
	public void SelectedRole()
	{
		// Reloaded so ownership is checked against storage.
		hasRoleInfo = LocalDataService.GetDyRoleById (roleId);
		if(hasRoleInfo.gain==1){
			GameAudioManager.PlayAudio("ui_button");
			roleUse=false;
			// Hand the role to the main menu and save the player before reading it back.
			MainMenuUICtrl.instance.roleId=roleId;
			this["used"].Set(true);
			MainMenuUICtrl.instance.UpdateRoleInfo();
			LocalDataService.UpdatePlayerInfo (UIManager.instance.playerInfo);
			UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
			// Slides the panel away and opens the main menu, which may already open the lead guide
			// for stage 8.
			MainRoleUIToMainMenu();
			// After guide stage 8, once map 3 has at least one star, the lead guide opens unless
			// MainRoleUIToMainMenu has just opened it.
			if(UIManager.instance.playerInfo.uiguide == 8 && TeachLead.instance == null){
				if(LocalDataService.GetDyMapInfoById(3).star != 0){
					TeachLead.OpenTeachLeadUICtrl(UIManager.instance.ui);
					MainMenuUICtrl.instance.IsHideArrow();
				}
			}
			// The panel is destroyed here, while the shop and summon paths only tween it off
			// screen.
			Destroy(gameObject);
		}else{
			GameAudioManager.PlayAudio("ui_window");
			MessageBoxCtrl.ShowUp ("尚未解锁该角色");
		}
	}

	/// <summary>
	/// 设置给角色加潜能点
	/// </summary>
	private void ChangeRolePoint()
	{
		// Splits total into three shares. a is drawn from 0 to total-1, b from 0 to total-a-1, and
		// c takes the rest. With total 10: a=3, b=4, c=3. If seed-a is not above 0, b and c stay
		// 0.
		a = UnityEngine.Random.Range(0,total);
		if(hasRoleInfo.seed-a > 0){
			b = UnityEngine.Random.Range(0,total-a);
			if(total-a-b > 0){
				c = total-a-b;
			}
		}

		brandoms.Add(a);
		brandoms.Add(b);
		brandoms.Add(c);
		// Shuffle: each pass moves a random remaining share into lrandoms, so which stat gets the
		// largest share varies.
		while(true){
			if(brandoms.Count == 0) {
				break;
			}
			int index=UnityEngine.Random.Range(0,brandoms.Count);
			lrandoms.Add(brandoms[index]);
			brandoms.Remove(brandoms[index]);
		}

		int _ap = hasRoleInfo.ap;
		int _at = hasRoleInfo.at;
		int _ash = hasRoleInfo.ash;
		
		this["bap"].Set(_ap);
		this["bat"].Set(_at);
		this["bash"].Set(_ash);
		
		// Preview of each stat after training; the stored values do not change until
		// CloseCulturemenu confirms.
		this["lap"].Set(_ap + lrandoms[0]);
		this["lat"].Set(_at + lrandoms[1]);
		this["lash"].Set(_ash + lrandoms[2]);
		
		this["rdap"].Set(lrandoms[0]);
		this["rdat"].Set(lrandoms[1]);
		this["rdash"].Set(lrandoms[2]);

		this["lseed"].Set(hasRoleInfo.seed);
		// Seed left after the training, for example 12 minus 10 leaves 2.
		this["reduceseed"].Set(hasRoleInfo.seed-total);;

		// Current seed and stats are appended after the shuffle, so brandoms is not empty until
		// CloseCulturemenu clears it.
		brandoms.Add(hasRoleInfo.seed);
		brandoms.Add(hasRoleInfo.ap);
		brandoms.Add(hasRoleInfo.at);
		brandoms.Add(hasRoleInfo.ash);

	}

	/// <summary>
	/// 关闭经验培养菜单
	/// </summary>
	public void CloseCulturemenu(string btnname)
	{
		GameAudioManager.PlayAudio("ui_button");
		// Button 0 applies the previewed shares and spends total from seed; button 1 only closes,
		// and the coins or diamonds already spent in OpenCulturemenu are not refunded.
		switch (int.Parse(btnname)) {
		case 0:
			hasRoleInfo.ap += lrandoms[0];
			hasRoleInfo.at += lrandoms[1];
			hasRoleInfo.ash += lrandoms[2];
			hasRoleInfo.seed -= total;
			
			LocalDataService.UpdateDyRole (hasRoleInfo);
			// Reloaded after saving, before the panel is redrawn.
			hasRoleInfo = LocalDataService.GetDyRoleById (roleId);

			UIManager.PanelTweenScale (this ["ctmenu"].target.gameObject, 0f, new Vector3 (1, 1, 1), Vector3.zero, null);
			this ["culturemenu"].Set (false);
			UpdateRoleInformation();
			LocalDataService.UpdatePlayerInfo (UIManager.instance.playerInfo);
			break;
		case 1:
			UIManager.PanelTweenScale (this ["ctmenu"].target.gameObject, 0f, new Vector3 (1, 1, 1), Vector3.zero, null);
			this ["culturemenu"].Set (false);
			break;
		}

		// Cleared so the next training starts from empty lists.
		brandoms.Clear();
		lrandoms.Clear();
		// Closing the training in guide stage 6 moves the guide to stage 7.
		if(UIManager.instance.playerInfo.uiguide == 6){
			UIManager.instance.playerInfo.uiguide=7;
			TeachLead.instance.OpenStep7();
		}
	}




	/// <summary>
	/// 3 after OpenShopUI and 0 after OpenMainRoleUI.
	/// </summary>
	public int shopUIIndex;
	public void OpenSummonUI()
	{
		DataRecorder.OnSummonDriverClick();
		GameAudioManager.PlayAudio("ui_button");
		// The panel is only tweened away, not destroyed; the summon screen gets OpenMainRoleUI as
		// its return callback.
		CloseMainRoleUI ();
		SummonUICtrl.OpenSummonUICtrl(UIManager.instance.ui,OpenMainRoleUI);
		
		//引导
		if(UIManager.instance.playerInfo.uiguide == 7){
			TeachLead.instance.OpenStep71();
		}
	}

	public void CloseMainRoleUI()
	{
		// Moves the panel 1500 units up with zero duration and keeps it alive, so OpenMainRoleUI
		// can slide it back.
		UpdateUIFortuneInfo();
		StartCoroutine(UIManager.instance.CutoverBg());
		UIManager.PanelTweenPosition (gameObject, 0f, Vector3.zero, new Vector3 (0, 1500f, 0), null);
	}
	/// <summary>
	/// 点击关闭按钮
	/// </summary>
	public void MainRoleUIToMainMenu()
	{
		// Leaves the panel off screen and rebuilds the main menu, its 3D view and its combat
		// number.
		UpdateUIFortuneInfo();
		GameAudioManager.PlayAudio("ui_back");
		UIManager.PanelTweenPosition (gameObject, 0f, Vector3.zero, new Vector3 (0, 1500f, 0), null);
		MainMenuUICtrl.instance.OpenMainMenuUI ();
		MainMenu3DUICtrl.instance.OpenMainMenu3DUICtrl ();
		MainMenuUICtrl.instance.UpdateCombatnum ();

		// In guide stage 8, once map 3 has any star, the lead guide opens over the main menu.
		if(UIManager.instance.playerInfo.uiguide == 8){
			if(LocalDataService.GetDyMapInfoById(3).star != 0){
				TeachLead.OpenTeachLeadUICtrl(UIManager.instance.ui);
				MainMenuUICtrl.instance.IsHideArrow();
			}
		}
	}

	/// <summary>
	/// 点击打开界面
	/// </summary>
	public void OpenMainRoleUI()
	{
		// -1 means the summon screen left no role to show; otherwise that role becomes the shown
		// role.
		if(SummonUICtrl.exitRoleId!=-1){
			roleId=SummonUICtrl.exitRoleId;
		}
		shopUIIndex = 0;
		GameAudioManager.PlayAudio("ui_button");

		// In guide stage 8 the role is selected through SelectHead with a two-digit name, such as
		// "role05"; otherwise the shown role resets to the saved roleid.
		if (UIManager.instance.playerInfo.uiguide == 8) {
			if(roleId<10){
				SelectHead ("role0" + roleId);
			}else{
				SelectHead ("role" + roleId);
			}
		} else {
			roleId = UIManager.instance.playerInfo.roleid;
		}
		UpdateUIFortuneInfo();
		StartCoroutine(UIManager.instance.CutoverBg());
		// Brings the panel back from 1500 units up.
		UIManager.PanelTweenPosition (gameObject, 0f, new Vector3 (0, 1500f, 0), Vector3.zero, null);
		//刷新选择角色数据
		UpdateRoleInfo();

		// Slot i stands for role i+3. Each owned role's unlock marks (children 2 and 3) are
		// hidden, which covers roles gained in the shop or summon screen.
		for(int i=1;i<rolenames.Count;i++){
			DyRoleInfo slotRole=LocalDataService.GetDyRoleById(i+3);
			if(slotRole.gain==1){
				UISprite[] sprites=rolenames[i].transform.GetComponentsInChildren<UISprite>();
				if(sprites.Length >= 3 && sprites[2].enabled){
					sprites[2].enabled=false;
					sprites[3].enabled=false;
				}
			}
		}
	}
}
