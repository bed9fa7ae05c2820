/*
 * Drives a tutorial overlay whose progress lives in UIManager.instance.playerInfo.uiguide. Init
 * shows the "step{uiguide}" object and, for values 1 to 9, binds that step's button to an action
 * on another controller. Sub-steps such as 31, 71 or 81 are opened later by outside calls, and
 * each hides the object before it. Progress is saved by writing playerInfo through
 * LocalDataService and reading it back, so UIManager then holds the stored copy.
 * TeachLead.instance is set only at the end of Init.
 */
using System;
using System.Collections;
using UnityEngine;

public class TeachLead : GameCtrlBase
{
	public static TeachLead instance;

	public static GameObject OpenTeachLeadUICtrl(GameObject parent)
	{
		GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/TeachLead"));
		go.name = "TeachLead";
		TeachLead ctrl = go.GetComponent<TeachLead>();
		ctrl.Init();
		return go;
	}

	protected override void Init()
	{
		// The step object is shown for any uiguide value, but only values 1 to 9 also get a button
		// bound.
		this[string.Format("step{0}", UIManager.instance.playerInfo.uiguide)].Set(true);
		if (UIManager.instance.playerInfo.uiguide == 1)
		{
			this.OpenStep1();
		}
		else if (UIManager.instance.playerInfo.uiguide == 2)
		{
			GameAudioManager.PlayAudio("uistep2");
			this.OpenStep2();
		}
		else if (UIManager.instance.playerInfo.uiguide == 3)
		{
			this.OpenStep3();
		}
		else if (UIManager.instance.playerInfo.uiguide == 4)
		{
			this.OpenStep4();
		}
		else if (UIManager.instance.playerInfo.uiguide == 5)
		{
			this.OpenStep5();
		}
		else if (UIManager.instance.playerInfo.uiguide == 6)
		{
			this.OpenStep6();
		}
		else if (UIManager.instance.playerInfo.uiguide == 7)
		{
			this.OpenStep7();
		}
		else if (UIManager.instance.playerInfo.uiguide == 8)
		{
			this.OpenStep8();
		}
		else if (UIManager.instance.playerInfo.uiguide == 9)
		{
			this.OpenStep9();
		}
		TeachLead.instance = this;
		base.Init();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OpenStep()
	{
		// Expects uiguide to have been advanced already. It shows the current step, hides the one
		// numbered one lower, then saves and reloads playerInfo.
		this[string.Format("step{0}", UIManager.instance.playerInfo.uiguide)].Set(true);
		this[string.Format("step{0}", UIManager.instance.playerInfo.uiguide - 1)].Set(false);
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
	}

	public void ConfirmReceive()
	{
		GameAudioManager.PlayAudio("ui_button");
		// The starting grant changes only the in-memory playerInfo; the OpenStep call below is
		// what saves it.
		UIManager.instance.playerInfo.money += 5000;
		UIManager.instance.playerInfo.nos += 5;
		UIManager.instance.playerInfo.magnet += 5;
		UIManager.instance.playerInfo.fix += 5;
		UIManager.instance.playerInfo.licnum += 10;
		// Setting uiguide to 1 makes OpenStep show step1 and hide step0.
		UIManager.instance.playerInfo.uiguide = 1;
		StCarInfo stCarInfoById = LocalDataService.GetStCarInfoById(1);
		DyCarInfo dyCarInfoById = LocalDataService.GetDyCarInfoById(1);
		// Car 1's stored stats are reset to car 1's static values, and component 5 gains one unit.
		dyCarInfoById.st_id = stCarInfoById.id;
		dyCarInfoById.hp = stCarInfoById.hp;
		dyCarInfoById.mana = stCarInfoById.mana;
		dyCarInfoById.power = stCarInfoById.power;
		dyCarInfoById.smart = stCarInfoById.smart;
		dyCarInfoById.turto = stCarInfoById.turto;
		dyCarInfoById.speed = stCarInfoById.speed;
		LocalDataService.UpdateDyCar(dyCarInfoById);
		ComponentInfo componentInfoById = LocalDataService.GetComponentInfoById(5);
		componentInfoById.num++;
		LocalDataService.UpdateComponentInfoById(5, componentInfoById.num);
		this.OpenStep();
		MainMenuUICtrl.instance.UpdateCarInfo();
		MainMenuUICtrl.instance.UpdateUIFortuneInfo();
		this.OpenStep1();
	}

	public void SaveDate()
	{
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
	}

	public void OpenStep1()
	{
		// The callback binds to the MainMenuUICtrl instance present at this moment, so that
		// controller must exist before the step opens. The other step methods depend on their
		// controllers in the same way.
		this["btn_step1"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(MainMenuUICtrl.instance.RightArrow)));
	}

	public void OpenStep2()
	{
		this["btn_step2"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(MainMenuUICtrl.instance.BuyCar)));
	}

	public void OpenStep3()
	{
		this["btn_step3"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(MainMenuUICtrl.instance.StartGame)));
	}

	public void OpenStep31()
	{
		GameAudioManager.PlayAudio("uistep3-1");
		this["step3"].Set(false);
		this["step31"].Set(true);
		// Step 31 replaces step3 and needs MainMapUICtrl.instance to be set when it opens.
		this["btn_step31"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(MainMapUICtrl.instance.OpenMainConfigureUI)));
	}

	public void OpenStep32()
	{
		this["step31"].Set(false);
		this["step32"].Set(true);
		this["npc"].Set(false);
		this["btn_step32"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(MainConfigureUI.instance.StartGame)));
	}

	public void OpenStep4()
	{
		this["npc"].Set(false);
		this["btn_step4"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(MainMapUICtrl.instance.BackMainMenu)));
	}

	public void OpenStep5()
	{
		// The step51 image is picked by the player's role id, so roleid 2 gives "rolehead2".
		this["step51"].Set("rolehead" + UIManager.instance.playerInfo.roleid);
		this["npc"].Set(true);
		this["btn_step5"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(MainMenuUICtrl.instance.OpenRoleUI)));
	}

	public void OpenStep6()
	{
		base.StartCoroutine(this.Step6());
	}

	public IEnumerator Step6()
	{
		// The second and third talk lines and then the button appear 0.5 seconds apart, so the
		// button is bound 1.5 seconds after the step opens.
		yield return new WaitForSeconds(0.5f);
		this["step6talk2"].Set(true);
		yield return new WaitForSeconds(0.5f);
		this["step6talk3"].Set(true);
		yield return new WaitForSeconds(0.5f);
		this["step6btn"].Set(true);
		this["btn_step6"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OpenCulturemenus)));
		yield break;
	}

	private void OpenCulturemenus()
	{
		MainRoleUICtrl.instance.OpenCulturemenu("0");
	}

	public void OpenStep7()
	{
		// Re-shows the whole overlay, swaps step6 for step7 and saves playerInfo through SaveDate.
		this.ShowSelf();
		GameAudioManager.PlayAudio("uistep7");
		this["step6"].Set(false);
		this["step7"].Set(true);
		this["btn_step7"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(MainRoleUICtrl.instance.OpenSummonUI)));
		this.SaveDate();
	}

	public void OpenStep71()
	{
		this["npc"].Set(false);
		this["step7"].Set(false);
		this["step71"].Set(true);
		this["btn_step71"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.CostDiamonds)));
	}

	public void OpenStep8()
	{
		GameAudioManager.PlayAudio("uistep8");
		this["npc"].Set(false);
		this["step8"].Set(true);
		base.StartCoroutine(this.HideTeachLead8());
	}

	private IEnumerator HideTeachLead8()
	{
		// After one second MainMenuUICtrl.TeachLead8 is called and stepcircle8 is hidden. Step 81
		// is not opened here.
		yield return new WaitForSeconds(1f);
		MainMenuUICtrl.instance.TeachLead8();
		this["stepcircle8"].Set(false);
		yield break;
	}

	public void OpenStep81()
	{
		this["step8"].Set(false);
		this["step81"].Set(true);
		this["btn_step81"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(MainMenuUICtrl.instance.OpenSearchUI)));
	}

	public void OpenStep82()
	{
		GameAudioManager.PlayBGM("uistep8-2");
		this["step81"].Set(false);
		this["step82"].Set(true);
		this["btn_step82"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(SearchUI.instance.BtnConfirm)));
	}

	public void OpenStep83()
	{
		this["step82"].Set(false);
		this["step83"].Set(true);
		this["btn_step83"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(SearchUI.instance.Close)));
		// Two listeners are added: the search UI closes first, then step 9 opens on
		// TeachLead.instance, which Init must already have set.
		this["btn_step83"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(TeachLead.instance.OpenStep9)));
	}

	public void OpenStep9()
	{
		GameAudioManager.PlayAudio("uistep9");
		this["npc"].Set(false);
		this["step83"].Set(false);
		this["step9"].Set(true);
		this["btn_step9"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(MainMenuUICtrl.instance.ComposeCarComponent)));
	}

	public void CostDiamonds()
	{
		// Step 71's button spends through SummonUICtrl using the fixed key "btn_costd0".
		SummonUICtrl.instance.CostDiamond("btn_costd0");
	}

	public void DestorySelf()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void HideSelf()
	{
		// Only the "TeachLead" child object is toggled, so the component and its bound buttons
		// stay alive, unlike with DestorySelf.
		this["TeachLead"].Set(false);
	}

	public void ShowSelf()
	{
		this["TeachLead"].Set(true);
	}

	public override void Close()
	{
		base.Close();
	}
}
