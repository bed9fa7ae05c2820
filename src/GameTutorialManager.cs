/*
 * Runs a numbered in-game tutorial driven by the player's gameguide counter. Each ShowTutorial
 * call pauses the game, shows the overlay for the current counter value, then increments the
 * counter and passes the player info to LocalDataService.UpdatePlayerInfo. Button or timer
 * handlers set time back to normal, fire the matching MainGameUICtrl action and hide their panel.
 * They then either call ShowTutorial again to chain to the next step or call Close. The chains are
 * ShowStep1→ShowStep2, ShowStep4→ShowStep5→ShowStep6 and ShowStep12→ShowStep13, while the warning
 * steps ShowStep7–11 register an onClose delegate to resume time.
 */
using UnityEngine;

public class GameTutorialManager : GameCtrlBase
{

	/// <summary>
	/// Instantiates the tutorial prefab under the given parent and calls Init, which immediately
	/// shows the step for the current gameguide value.
	/// </summary>
	public static GameObject OpenGameTutorial(GameObject _parent){
		GameObject go = NGUITools.AddChild (_parent, Resources.Load<GameObject> ("MainGameUI/GameTutorial"));
		go.name = "GameTutorial";
		GameTutorialManager ctrl = go.GetComponent <GameTutorialManager> ();
		ctrl.Init ();
		return go;
	}

	protected override void Init()
	{
		ShowTutorial ();
		base.Init();
	}

	public void ShowTutorial(){
		// Freezing scaled time stops gameplay while a step waits for input; every handler sets it
		// back to 1 except the warning steps, which defer that to onClose.
		Time.timeScale = 0f;
		this ["mask"].Set (true);
		// Values 0–14 map to ShowStep1–ShowStep15; any other value matches no case, so time stays
		// at 0 with only the mask shown.
		switch (GameManager.playerInfo.gameguide) {
		case 0:
			ShowStep1 ();
			break;
		case 1:
			ShowStep2 ();
			break;
		case 2:
			ShowStep3 ();
			break;
		case 3:
			ShowStep4 ();
			break;
		case 4:
			StartCoroutine (ShowStep5 ());
			break;
		case 5:
			StartCoroutine (ShowStep6 ());
			break;
		case 6:
			ShowStep7 ();
			break;
		case 7:
			ShowStep8 ();
			break;
		case 8:
			ShowStep9 ();
			break;
		case 9:
			ShowStep10 ();
			break;
		case 10:
			ShowStep11 ();
			break;
		case 11:
			ShowStep12 ();
			break;
		case 12:
			StartCoroutine (ShowStep13 ());
			break;
		case 13:
			ShowStep14 ();
			break;
		case 14:
			ShowStep15 ();
			break;

		}

		// The counter advances when a step is shown, not when it finishes. For example, 0 shows
		// ShowStep1 and stores 1, so when Step1 calls ShowTutorial it reads 1 and shows ShowStep2.
		GameManager.playerInfo.gameguide++;
		LocalDataService.UpdatePlayerInfo (GameManager.playerInfo);
	}

	private void ShowStep1(){
		GameAudioManager.PlayAudio ("gametutorial1");
		this ["common"].Set (true);
		this ["step1"].Set (true);
		this ["textFrame"].target.GetComponent<TweenScale> ().ResetToBeginning ();
		this ["textFrame"].target.GetComponent<TweenScale> ().PlayForward ();
		this ["text"].Set ("点击左侧屏幕车辆会向左移动");
		// A coroutine is needed because the handler waits between starting and stopping the turn.
		this ["step1Btn"].target.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate(delegate() {
			StartCoroutine (Step1 ());
		}));
	}

	System.Collections.IEnumerator Step1(){
		MainGameUICtrl.instance.TurnLeft ();
		// Time is restored before the waits because WaitForSeconds counts scaled time and would
		// never finish at a time scale of 0.
		Time.timeScale = 1f;
		this ["step1"].Set (false);
		this ["mask"].Set (false);
		// Holds the left turn for 0.1 s, releases it, then pauses 0.5 s before chaining into the
		// next step.
		yield return new WaitForSeconds (0.1f);
		MainGameUICtrl.instance.StopTurnLeft ();
		yield return new WaitForSeconds(.5f);
		ShowTutorial ();
	}

	private void ShowStep2(){
		GameAudioManager.PlayAudio ("gametutorial2");
		this ["common"].Set (true);
		this ["step2"].Set (true);
		this ["textFrame"].target.GetComponent<TweenScale> ().ResetToBeginning ();
		this ["textFrame"].target.GetComponent<TweenScale> ().PlayForward ();
		this ["text"].Set ("点击右侧屏幕车辆会向右移动");
		this ["step2Btn"].target.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate(delegate() {
			StartCoroutine (Step2 ());
		}));
	}

	System.Collections.IEnumerator Step2(){
		MainGameUICtrl.instance.TurnRight ();
		Time.timeScale = 1f;
		this ["step2"].Set (false);
		this ["mask"].Set (false);
		yield return new WaitForSeconds (0.1f);
		MainGameUICtrl.instance.StopTurnRight ();
		yield return new WaitForSeconds(.15f);
		// Ends this chain; the next ShowTutorial call comes from whatever opens the tutorial
		// again.
		Close ();
	}

	private void ShowStep3(){
		GameAudioManager.PlayAudio ("gametutorial3");
		this ["common"].Set (true);
		this ["step3"].Set (true);
		this ["textFrame"].target.GetComponent<TweenScale> ().ResetToBeginning ();
		this ["textFrame"].target.GetComponent<TweenScale> ().PlayForward ();
		this ["text"].Set ("长按可快速漂移转向");
		this ["step3Btn"].target.GetComponent<UIEventTrigger> ().onClick.Add (new EventDelegate(delegate() {
			StartCoroutine (Step3 ());
		}));
	}

	System.Collections.IEnumerator Step3(){
		MainGameUICtrl.instance.TurnRight ();
		Time.timeScale = 1f;
		// Unlike Step2, this also triggers a drift on the current car along with the right turn.
		GameManager.currentCar.Drift ();
		this ["step3"].Set (false);
		this ["mask"].Set (false);
		yield return new WaitForSeconds (0.1f);
		MainGameUICtrl.instance.StopTurnRight ();
		yield return new WaitForSeconds(.15f);
		Close ();
	}

	private void ShowStep4(){
		GameAudioManager.PlayAudio ("gametutorial4");
		this ["common"].Set (true);
		this ["step4"].Set (true);
		this ["textFrame"].target.GetComponent<TweenScale> ().ResetToBeginning ();
		this ["textFrame"].target.GetComponent<TweenScale> ().PlayForward ();
		this ["text"].Set ("使用技能可以更快的追上对手");
		// The button's normal sprite and its child sprite are both set to "skill" plus the skill1
		// number, e.g. skill1 = 3 gives "skill3".
		this ["step4Btn"].target.GetComponentInChildren<UIButton> ().normalSprite = "skill" + GameManager.stRoleInfo.skill1;
		this ["step4Btn"].target.GetComponentInChildren<UISprite> ().spriteName = "skill" + GameManager.stRoleInfo.skill1;
		// Unlike steps 1–3, this listens on a UIButton's onClick rather than a UIEventTrigger.
		this ["step4Btn"].target.GetComponent<UIButton> ().onClick.Add (new EventDelegate(delegate() {
			StartCoroutine (Step4 ());
		}));
	}

	System.Collections.IEnumerator Step4(){
		Time.timeScale = 1f;
		this ["step4"].Set (false);
		this ["mask"].Set (false);
		// Only skill1 values 1–4 fire a skill; any other value fires nothing, but the tutorial
		// still chains on.
		switch (GameManager.stRoleInfo.skill1) {
		case 1:
			MainGameUICtrl.instance.Dash ();
			break;
		case 2:
			MainGameUICtrl.instance.SpeedUp ();
			break;
		case 3:
			MainGameUICtrl.instance.Freeze ();
			break;
		case 4:
			MainGameUICtrl.instance.Shield ();
			break;
		}
		yield return new WaitForSeconds (0.1f);
		ShowTutorial ();
	}

	System.Collections.IEnumerator ShowStep5(){
		// This step has no button: time runs for a 2-second message, then ShowTutorial advances to
		// ShowStep6.
		Time.timeScale = 1f;
		this ["common"].Set (true);
		this ["step5"].Set (true);
		this ["mask"].Set (false);
		this ["textFrame"].target.GetComponent<TweenScale> ().ResetToBeginning ();
		this ["textFrame"].target.GetComponent<TweenScale> ().PlayForward ();
		this ["text"].Set ("使用技能会消耗能量");
		yield return new WaitForSeconds (2f);
		this ["step5"].Set (false);
		ShowTutorial ();
	}

	System.Collections.IEnumerator ShowStep6(){
		Time.timeScale = 1f;

		// This step does not turn on common itself. When it is reached from ShowStep5, common is
		// still on from that step.
		this ["step6"].Set (true);
		this ["mask"].Set (false);
		this ["textFrame"].target.GetComponent<TweenScale> ().ResetToBeginning ();
		this ["textFrame"].target.GetComponent<TweenScale> ().PlayForward ();
		this ["text"].Set ("可以通过漂移和碰撞来补充能量");
		yield return new WaitForSeconds (2f);
		this ["step6"].Set (false);
		Close ();
	}

	private void ShowStep7(){
		this ["warning"].Set (true);
		this ["warningicon"].Set ("warning1");
		this ["warninglabel"].Set ("撞击出租车：车辆碰撞到出租车会扣除10金币");
		// No button is wired and time stays at 0. Resuming relies on onClose, which replaces any
		// delegate set by an earlier warning step.
		onClose = delegate() {
			Time.timeScale = 1f;
		};
	}

	private void ShowStep8(){
		this ["warning"].Set (true);
		this ["warningicon"].Set ("warning2");
		this ["warninglabel"].Set ("撞击警车：车辆碰撞到警车会惩罚1颗能量星");
		onClose = delegate() {
			Time.timeScale = 1f;
		};
	}

	private void ShowStep9(){
		this ["warning"].Set (true);
		this ["warningicon"].Set ("warning3");
		this ["warninglabel"].Set ("撞击卡车：车辆碰撞到卡车会直接死亡！请千万小心");
		onClose = delegate() {
			Time.timeScale = 1f;
		};
	}

	private void ShowStep10(){
		this ["warning"].Set (true);
		this ["warningicon"].Set ("warning4");
		this ["warninglabel"].Set ("撞击油桶：车辆碰撞到油桶会损失20HP");
		onClose = delegate() {
			Time.timeScale = 1f;
		};
	}

	private void ShowStep11(){
		this ["warning"].Set (true);
		this ["warningicon"].Set ("warning5");
		this ["warninglabel"].Set ("撞击公交车：车辆碰撞到公交车会损失5%-30%HP，冲撞值越高损失越少");
		onClose = delegate() {
			Time.timeScale = 1f;
		};
	}

	private void ShowStep12(){
		GameAudioManager.PlayAudio ("gametutorial7");
		this ["common"].Set (true);
		this ["step7"].Set (true);
		this ["textFrame"].target.GetComponent<TweenScale> ().ResetToBeginning ();
		this ["textFrame"].target.GetComponent<TweenScale> ().PlayForward ();
		this ["text"].Set ("不要放过任何一个游戏币，快试试磁铁道具");
		this ["step7Btn"].target.GetComponent<UIButton> ().onClick.Add (new EventDelegate(delegate() {
			// Step12 runs directly rather than as a coroutine because it has no timed waits.
			Step12 ();
		}));
	}

	private void Step12(){
		Time.timeScale = 1f;
		MainGameUICtrl.instance.Magnet ();
		this ["step7"].Set (false);
		this ["mask"].Set (false);
		// Also hides mask1 on the main game UI along with this overlay's own mask.
		MainGameUICtrl.instance ["mask1"].Set (false);
		ShowTutorial ();
	}

	/// <summary>
	/// Shown right after Step12 via ShowTutorial; it runs 2 seconds of normal time and then closes.
	/// </summary>
	System.Collections.IEnumerator ShowStep13(){
		Time.timeScale = 1f;
		this ["step8"].Set (true);
		this ["mask"].Set (false);
		this ["textFrame"].target.GetComponent<TweenScale> ().ResetToBeginning ();
		this ["textFrame"].target.GetComponent<TweenScale> ().PlayForward ();
		this ["text"].Set ("赛道内吃到的一个金币可以获得10游戏币");
		yield return new WaitForSeconds (2f);
		this ["step8"].Set (false);
		Close ();
	}

	private void ShowStep14(){
		GameAudioManager.PlayAudio ("gametutorial9");
		this ["common"].Set (true);
		this ["step9"].Set (true);
		this ["textFrame"].target.GetComponent<TweenScale> ().ResetToBeginning ();
		this ["textFrame"].target.GetComponent<TweenScale> ().PlayForward ();
		this ["text"].Set ("试试氮气，它会让你快到不可思议");
		this ["step9Btn"].target.GetComponent<UIButton> ().onClick.Add (new EventDelegate(delegate() {
			Step14 ();
		}));
	}

	private void Step14(){
		Time.timeScale = 1f;
		MainGameUICtrl.instance.NOS ();
		this ["step9"].Set (false);
		this ["mask"].Set (false);
		// Hides the main UI's mask2, the counterpart of mask1 in Step12 and mask3 in Step15.
		MainGameUICtrl.instance ["mask2"].Set (false);
		Close ();
	}

	private void ShowStep15(){
		GameAudioManager.PlayAudio ("gametutorial10");
		this ["common"].Set (true);
		this ["step10"].Set (true);
		this ["textFrame"].target.GetComponent<TweenScale> ().ResetToBeginning ();
		this ["textFrame"].target.GetComponent<TweenScale> ().PlayForward ();
		this ["text"].Set ("赛车快要散架了，你必须赶快修理它");
		this ["step10Btn"].target.GetComponent<UIButton> ().onClick.Add (new EventDelegate(delegate() {
			Step15 ();
		}));
	}

	private void Step15(){
		Time.timeScale = 1f;
		MainGameUICtrl.instance.Fix ();
		this ["step10"].Set (false);
		this ["mask"].Set (false);
		MainGameUICtrl.instance ["mask3"].Set (false);
		Close ();
	}
}
