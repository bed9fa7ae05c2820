/*
 * Shows a collision or bonus tip panel in the game UI. OpenDriveInfo creates the panel under a
 * parent, records it in MainGameUICtrl.driveInfos and sets its type before calling Init, which
 * fills in the title, colour and text for that type. PlayAnim slides the panel across the screen.
 * It shortens the pause while other tips are waiting, then removes the panel from the shared list
 * and closes it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DriveInfo :GameCtrlBase {
	MainGameUICtrl.TipsType tipstype;
	public static GameObject OpenDriveInfo(GameObject _parent,MainGameUICtrl.TipsType _tipstype){
		// Loads the prefab from Resources and adds it as an NGUI child of the parent.
		GameObject driveInfo=NGUITools.AddChild(_parent,Resources.Load<GameObject>("MainGameUI/DriveInfo"));
		driveInfo.name="DriveInfo";
		DriveInfo info=driveInfo.GetComponent<DriveInfo>();
		// The type must be set before Init, because Init uses it to choose the text.
		info.tipstype=_tipstype;
		MainGameUICtrl.driveInfos.Add(info);
		info.Init();
		return driveInfo;
	}
	
	protected override void Init(){
		switch (tipstype){
		// Penalties use a red title and rewards a yellow one; a type with no case keeps the
		// prefab's default text.
		case MainGameUICtrl.TipsType.police:
			this["title"].Set("能量惩罚");
			this["titlecolor"].Set(Color.red);
			this["info"].Set("撞击警车");
			break;
		case MainGameUICtrl.TipsType.truck:
			this["title"].Set("死亡惩罚");
			this["titlecolor"].Set(Color.red);
			this["info"].Set("撞击卡车");
			break;
		case MainGameUICtrl.TipsType.taxi:
			this["title"].Set("金钱惩罚");
			this["titlecolor"].Set(Color.red);
			this["info"].Set("撞击出租车");
			break;
		case MainGameUICtrl.TipsType.bus:
			this["title"].Set("速度惩罚");
			this["titlecolor"].Set(Color.red);
			this["info"].Set("撞击公交车");
			break;	
		case MainGameUICtrl.TipsType.ai:
			this["title"].Set("能量奖励");
			this["titlecolor"].Set(Color.yellow);
			this["info"].Set("撞击对手");
			break;	
		case MainGameUICtrl.TipsType.wall:
			this["title"].Set("速度惩罚");
			this["titlecolor"].Set(Color.red);
			this["info"].Set("撞击护栏");
			break;	
		case MainGameUICtrl.TipsType.speedup:
			this["title"].Set("速度奖励");
			this["titlecolor"].Set(Color.yellow);
			this["info"].Set("获得加速");
			break;	
		case MainGameUICtrl.TipsType.drift:
			this["title"].Set("能量奖励");
			this["titlecolor"].Set(Color.yellow);
			this["info"].Set("漂移");
			break;	
		}
		base.Init();
	}
	
	public IEnumerator PlayAnim(){
		TweenPosition tp1=UITweener.Begin<TweenPosition>(gameObject,0.25f);
		tp1.from=new Vector3(0,-185,0);
		tp1.to=new Vector3(1200,-185,0);
		// Tips stay on screen for 1.25 seconds when few are waiting, and for 0.5 seconds when two
		// or more are queued, so a backlog clears faster.
		if(MainGameUICtrl.driveInfos.Count<2){
			yield return new WaitForSeconds(1.25f);}
		else{
			yield return new WaitForSeconds(0.5f);
		}
		TweenPosition tp2=UITweener.Begin<TweenPosition>(gameObject,0.25f);
		tp2.from=new Vector3(1200,-185,0);
		tp2.to=new Vector3(1800,-185,0);
		yield return new WaitForSeconds(0.25f);		
		// Removing the tip from the shared list keeps the count in later PlayAnim calls accurate.
		MainGameUICtrl.driveInfos.Remove(GetComponent<DriveInfo>());
		Close();
	}
}
