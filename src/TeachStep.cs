/*
 * Shows a one-off tutorial hint. TeachStep1 starts a coroutine that plays a sound and opens
 * teachstep1. After 1.5 seconds it swaps ts1tbg1 for ts1tbg2 and binds the shop button to
 * MainRoleUICtrl.instance.OpenShopUI, and two seconds later it destroys the overlay. Init stores
 * the component in the static instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class TeachStep : GameCtrlBase
{
	public static TeachStep instance;

	public static GameObject OpenTeachStepUICtrl(GameObject parent)
	{
		GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/TeachStep"));
		go.name = "TeachStep";
		TeachStep ctrl = go.GetComponent<TeachStep>();
		ctrl.Init();
		return go;
	}

	protected override void Init()
	{
		TeachStep.instance = this;
		base.Init();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SaveDate()
	{
		LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
		UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
	}

	public void DestorySelf()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void TeachStep1()
	{
		base.StartCoroutine(this.YieldTeachStep1());
	}

	private IEnumerator YieldTeachStep1()
	{
		GameAudioManager.PlayAudio("uiteachstep1");
		this["teachstep1"].Set(true);
		yield return new WaitForSeconds(1.5f);
		this["ts1tbg1"].Set(false);
		this["ts1tbg2"].Set(true);
		this["ts1btn_shop"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(MainRoleUICtrl.instance.OpenShopUI)));
		yield return new WaitForSeconds(2f);
		// Unity's overloaded bool check is false once the object is destroyed, so a hint that is
		// already gone is not destroyed again.
		if (TeachStep.instance)
		{
			this.DestorySelf();
		}
		yield break;
	}
}
