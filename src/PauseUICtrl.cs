/*
 * Runs the in-game pause panel, which has a level-info tab, an enemy-info tab and buttons to
 * resume, return to the menu or retry. OpenPauseUICtrl instantiates the panel, stores the three
 * callbacks, and then calls Init, which records the static instance and opens the level tab. The
 * panel is shown and hidden by moving it between x = 0 and x = 2000, not by deactivating it. Each
 * tab fills its content only the first time it is opened on an instance, while the tab switch and
 * the click logging happen on every call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PauseUICtrl : GameCtrlBase {
	public static PauseUICtrl instance = null;
	private bool levelInfoIsShowed;
	private bool enemyInfoIsShowed;

	private StMapInfo stMapInfo;

	private Action OnClose;
	private Action OnBack;
	private Action OnReload;

	/// <summary>
	/// Static amounts shown as the labels for the coin (998) and diamond (999) drop entries.
	/// </summary>
	public static int diamond;
	public static int coin;
	private UILabel dropLabel;
	private UISprite dropSprite;
	private ComponentInfo comp;

	public static GameObject OpenPauseUICtrl(GameObject parent, Action _onClose, Action _onBack, Action _onReload) {

		GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/PauseUIPanel"));
		go.name = "PauseUICtrl";

		PauseUICtrl pc = go.GetComponent<PauseUICtrl>();
		pc.OnClose = _onClose;
		pc.OnBack = _onBack;
		pc.OnReload = _onReload;
		pc.Init ();
		return go;
	}

    public static void ShowPauseUICtrl()
    {
        // Uses the static instance, so it only works after Init has run on a panel.
        PauseUICtrl.instance.transform.localPosition = new Vector3(0, 0, 0);
    }

	public void HidePauseUICtrl()
	{
		GameAudioManager.PlayAudio("ui_button");
        PauseUICtrl.instance.transform.localPosition = new Vector3(2000, 0, 0);
        OnClose.Invoke();
        DataRecorder.OnReturnClick();
	}

	protected override void Init ()
	{
		instance = this;
		OpenLevelInfo();

        base.Init();
	}

    public void OpenLevelInfo()
    {
		this["levelInfo"].Set (true);
		this["levelInfoBg"].Set (true);
		this["enemyInfo"].Set (false);
		this["enemyInfoBg"].Set (false);

		if (!levelInfoIsShowed)
        {
			GameAudioManager.PlayAudio ("ui_select_map");
			levelInfoIsShowed = true;
			// Shows the map id minus one, so a map with id 3 and title T reads "2.T".
			this["levelname"].Set (string.Format ("{0}.{1}", GameManager.stMapInfo.id-1, GameManager.stMapInfo.title));
			this["levelpos"].Set (GameManager.stMapInfo.cityname);
			this["target"].Set (GameManager.stMapInfo.target);
			this["mission"].Set (GameManager.stMapInfo.mission);
			this["time"].Set (GameManager.stMapInfo.time);
			this["exp"].Set (GameManager.stMapInfo.rewardexperience);
			this["coin"].Set (GameManager.stMapInfo.rewardmoney);

			int[] rewards = new int[5]{GameManager.stMapInfo.reward_1,GameManager.stMapInfo.reward_2,
										GameManager.stMapInfo.reward_3,GameManager.stMapInfo.reward_4,GameManager.stMapInfo.reward_5};

			List<int> rewardIds = Tools.RemoveRepeatReward(rewards);

			// Fills three drop slots from the first three deduplicated reward ids, so rewardIds
			// needs at least three entries.
			for(int i=0;i<3;i++)
			{
				dropSprite = this["drop" + (i+1)].target.GetComponentInChildren<UISprite>();
				dropLabel = this["drop" + (i+1)].target.GetComponentInChildren<UILabel>();

				comp = LocalDataService.GetComponentInfoById(rewardIds[i]);
				if(comp.id >= 1 && comp.id <= 12)
				{
					// Ids 1–12 map to item sprites 1, 2, 3 by id % 3, with a remainder of 0 mapped
					// to 3. For example, id 5 gives "Square_item2_0" and id 6 gives
					// "Square_item3_0".
					if(comp.id%3==0)
					{
						dropSprite.spriteName = "Square_item3_0";
					}
					else
					{
						dropSprite.spriteName = string.Format("Square_item{0}_0",comp.id%3);
					}
					dropSprite.MakePixelPerfect();
					dropLabel.text = string.Format("{0}级{1}",comp.type,comp.name);
				}
				else if(comp.id >= 13 && comp.id <= 30)
				{
					// Ids 13–30 show the soul sprite of the car that the component points to.
					StCarInfo stCarInfo = LocalDataService.GetStCarInfoById(comp.car_stid);
					dropSprite.spriteName = "car_soul" + stCarInfo.id;
					dropSprite.MakePixelPerfect();
					dropLabel.text = string.Format("{0}{1}",stCarInfo.name,"车魂");
				}
				else if(comp.id == 996)
				{
					dropSprite.spriteName = "huizhangS";
					dropSprite.width = 120;
					dropSprite.height = 96;
					dropLabel.text = comp.name;
				}
				else if(comp.id == 997)
				{
					dropSprite.spriteName = "huizhang3";
					dropSprite.width = 120;
					dropSprite.height = 96;
					dropLabel.text = comp.name;
				}
				else if(comp.id == 998)
				{
					dropSprite.spriteName = "coin";
					dropSprite.width = 100;
					dropSprite.height = 80;
					dropLabel.text = coin.ToString();
				}
				else if(comp.id == 999)
				{
					dropSprite.spriteName = "diamond";
					dropSprite.width = 100;
					dropSprite.height = 80;
					dropLabel.text = diamond.ToString();
				}
			}
		}
    }

    public void OpenEnemyInfo()
    {
		int enemyIndex = 0;
		this["enemyInfo"].Set (true);
		this["enemyInfoBg"].Set (true);
		this["levelInfo"].Set (false);
		this["levelInfoBg"].Set (false);
		if (!enemyInfoIsShowed)
		{
			GameAudioManager.PlayAudio ("ui_select_map");
			enemyInfoIsShowed = true;
			// Skips the player's car. Each enemy's row in enemyInfos is found through the index of
			// its CarAICtrl in carAIs, and the row's entries 1 and 2 are passed on.
			for(int i=0;i<GameManager.cars.Count;i++)
			{
				if(GameManager.cars[i] == GameManager.currentCar)
				{
					continue;
				}
				enemyIndex = GameManager.carAIs.IndexOf(GameManager.cars[i].GetComponent<CarAICtrl>());
				EnemyInfoCtrl.OpenEnemyInfoCtrl(this["enemyGrid"].target.gameObject,true,
				                                GameManager.cars[i].isBoss,
				                                GameManager.cars[i].GetComponent<CarAICtrl>().isSpEnemy,
				                                GameManager.enemyInfos[enemyIndex][1],GameManager.enemyInfos[enemyIndex][2]);
			}
			// Lays out the grid again after the enemy entries have been added.
			this["enemyGrid"].target.GetComponent<UIGrid>().Reposition();

		}


		
		DataRecorder.OnEnemyInfoClick();
    }

    public void BackToMenu()
    {
		GameAudioManager.PlayAudio("ui_button");
		GameManager.isPauseToMainmenu = true;
		OnBack.Invoke();
		DataRecorder.OnReturnToCarportClick();
    }

    public void ReloadLevel()
    {
		GameAudioManager.PlayAudio ("ui_button");
		// Retrying costs the map's vitnum from the player's sp. The new value is saved and then
		// read back from storage before the reload callback runs.
		if(GameManager.playerInfo.sp >= GameManager.stMapInfo.vitnum)
		{
			GameManager.playerInfo.sp -= GameManager.stMapInfo.vitnum;
			LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
			GameManager.playerInfo = LocalDataService.GetPlayerInfo();
			OnReload.Invoke();
		}
		else
		{
			GameAudioManager.PlayAudio("ui_window");
			MessageBoxCtrl.ShowUp("没有足够的体力值,请到商城购买.",null);
		}
		// Logged whether or not the retry went ahead.
		DataRecorder.OnRematchClick();
    }
}
