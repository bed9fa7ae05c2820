/*
 * Runs the race rules: each late frame it re-ranks cars by distance and, by game mode, advances
 * knock-out rounds or time limits. Results live in static counters and flags that other scripts
 * raise during the race; InitGameData resets them when this component starts. Finishing, success
 * and failure all lead into GameResult, which stops the player car, stores settlement data and
 * shows the end screen. The later success or failure event opens a conversation whose callback
 * builds the main-menu popup list and opens the result UI.
 */
using UnityEngine;
using LitJson;


public class RaceManager : MonoBehaviour {
    
    /// <summary>
    /// Why the race was lost; Null means no failure has been recorded since InitGameData.
    /// </summary>
    public enum FailedType {
        HPTruck,//卡车类
        HP,//血量未0
        KnockOut,//淘汰
        Crash,
        TimeLimit,
        Rank,
        Null
    }

    public static RaceManager instance;
	public static FailedType failedType = FailedType.Null;
    private CarCompare carComparer;
    /// <summary>
    /// Static so item and car scripts can update them without a reference; InitGameData zeroes
    /// every one of them.
    /// </summary>
    public static int  coin, coinnum;
    public static float totalTime;
    public static int bumpPoliceCount, bumpBusCount, bumpTruckCount, bumpTaxiCount;
    public static int useDashCount, useSpeedUpCount, useFreezeCount, useShieldCount,
        useNOSCount, useMagnetCount, useFixCount, crashAICount, driftCount, getSpeedUp;
    /// <summary>
    /// The three result flags, written by CalcTarget, CalcMission and CalcTime.
    /// </summary>
    public static bool target, mission, time;
    public static bool isGameOver;
    private string tempTime;

    /// <summary>
    /// Built in GameResult and read again by OpenGameResultUI, so GameResult must run before that
    /// callback.
    /// </summary>
    SettlementData sd;

    /// <summary>
    /// instance is assigned here rather than in Awake, so RaceManager.instance is unset until this
    /// Start runs.
    /// </summary>
    void Start() {
        instance = this;
        carComparer = new CarCompare();

        InitGameData();
    }

    /// <summary>
    /// Runs after every Update of the frame, so ranks and timers see this frame's car state.
    /// </summary>
    void LateUpdate() {
        if (GameManager.isGaming) {
            CalcRankByDistance();

            if (GameManager.gameType == GameManager.GameType.KnockOut) {
                CalcKnockOutByTime();
            }
            else if (GameManager.gameType == GameManager.GameType.TimeLimit
                || GameManager.gameType == GameManager.GameType.Crash) {
                CalcTimeLimit();
            }
        }
    }

    public static void InitGameData() {
        coin = 0;
		coinnum = 0;
        totalTime = 0;
        useDashCount = 0;
        useSpeedUpCount = 0;
        useFreezeCount = 0;
        useShieldCount = 0;
        useNOSCount = 0;
        useMagnetCount = 0;
        useFixCount = 0;
        bumpPoliceCount = 0;
        bumpBusCount = 0;
        bumpTruckCount = 0;
        bumpTaxiCount = 0;
        crashAICount = 0;
        driftCount = 0;
        getSpeedUp = 0;
        target = false;
        mission = false;
        time = false;
        isGameOver = false;
		failedType = FailedType.Null;
    }

    /// <summary>
    /// Sorts GameManager.cars with CarCompare, then assigns ranks. A car already in carRanks keeps
    /// its finishing place; the others take their sorted position. Example: a car that finished
    /// first (carRanks index 0) gets rank 1 even if it sorts third.
    /// </summary>
    void CalcRankByDistance() {
        GameManager.cars.Sort(0, GameManager.cars.Count, carComparer);

        for (int i = 0; i < GameManager.cars.Count; i++) {
            if (GameManager.carRanks.Contains(GameManager.cars[i])) {
                GameManager.cars[i].rank = GameManager.carRanks.IndexOf(GameManager.cars[i]) + 1;
            }
            else {
                GameManager.cars[i].rank = i + 1;
            }
        }

        MainGameUICtrl.instance.ShowGameRank(GameManager.currentCar.rank, GameManager.cars.Count);
        MainGameUICtrl.instance.ShowItem1HighLight();
    }

    /// <summary>
    /// Counts down a knock-out round. When knockOutTime seconds pass, the last car is removed, or
    /// the race fails if the player is last.
    /// </summary>
    void CalcKnockOutByTime() {
        if (GameManager.knockOutTimes == 0 && GameManager.isGaming) {
            return;
        }

        // A start time of 0 marks a round not yet started, so the first call stamps the current
        // time.
        if (GameManager.knockOutStartTime == 0) {
            GameManager.knockOutStartTime = Time.time;
        }

        if (Time.time - GameManager.knockOutStartTime >= GameManager.knockOutTime) {
            GameManager.knockOutTimes--;
            MainGameUICtrl.instance.ShowKnockOutRound(GameManager.maxKnockOutTimes - GameManager.knockOutTimes + 1, GameManager.maxKnockOutTimes);
            // Rank equal to the car count means the player is last, using ranks set by
            // CalcRankByDistance earlier this frame.
            if (GameManager.currentCar.rank == GameManager.cars.Count) {
                GameManager.currentCar.isKonckOut = true;
				failedType = FailedType.KnockOut;
                RaceFailed();
            }
            else {
                StartCoroutine(MainGameUICtrl.instance.ShowKnockOutTarget(GameManager.cars.Count));

                // The last entry of cars is the last-placed car because the list was sorted this
                // frame.
                CarBase car = GameManager.cars[GameManager.cars.Count - 1];
                GameManager.cars.RemoveAt(GameManager.cars.Count - 1);
                Destroy(car.gameObject);

                GameManager.knockOutStartTime = Time.time;
                // Round length follows the rounds left: 3 to 5 gives 15 s, 2 gives 10 s, 1 gives 5
                // s, and anything else 0. Example: knockOutTimes drops from 3 to 2, so the next
                // round lasts 10 s.
                GameManager.knockOutTime = GameManager.knockOutTimes >= 3 && GameManager.knockOutTimes <= 5 ? 15 :
                    GameManager.knockOutTimes == 2 ? 10 : GameManager.knockOutTimes == 1 ? 5 : 0;
                MainGameUICtrl.instance.knockoutTimeColor = Color.white;
                MainGameUICtrl.instance["knockouttime"].target.GetComponent<UILabel>().color = Color.white;
                // Removing the TweenScale ends the timer label's scaling animation, alongside the
                // colour reset to white.
                Destroy(MainGameUICtrl.instance["knockouttime"].target.GetComponent<TweenScale>());
            }
        }
        // Shows the seconds left in the round every frame, including the frame a round ends.
        MainGameUICtrl.instance.KnockOutTimeLimit(GameManager.knockOutTime - (Time.time - GameManager.knockOutStartTime));
    }

    /// <summary>
    /// Used by both TimeLimit and Crash modes. A start time of 0 is stamped on the first call; on
    /// expiry the failure type follows the mode.
    /// </summary>
    void CalcTimeLimit() {
        if (GameManager.timeLimitStartTime == 0) {
            GameManager.timeLimitStartTime = Time.time;
        }

        if (Time.time - GameManager.timeLimitStartTime > GameManager.timeLimit) {
			if(GameManager.gameType == GameManager.GameType.TimeLimit)
				failedType = FailedType.TimeLimit;
			else if(GameManager.gameType  == GameManager.GameType.Crash)
				failedType = FailedType.Crash;
            // The clock label is pinned to the map's limit, multiplied by 1000 before formatting.
            MainGameUICtrl.instance["curtime"].Set(Tools.ParseTimeToString((int)GameManager.stMapInfo.timelimit * 1000));
            RaceFailed();
        }
        else {
            // TimeLimit shows elapsed time counting up; Crash shows the time remaining counting
            // down.
            if (GameManager.gameType == GameManager.GameType.TimeLimit) {
                MainGameUICtrl.instance.TimeLimit(Time.time - GameManager.timeLimitStartTime);
            }
            else {
                MainGameUICtrl.instance.CrashTimeLimit(GameManager.timeLimit - (Time.time - GameManager.timeLimitStartTime));
            }
        }
    }

    /// <summary>
    /// isGameOver is set on any call while gaming, before it checks which car called or how many
    /// laps it has.
    /// </summary>
    public void RaceFinished(CarBase car) {
        if (!GameManager.isGaming) {
            return;
        }

        isGameOver = true;

        // On map 1 with storyboard2 still 0, the player car ends the race on its first call,
        // before laps are counted, and takes the story path (GameResult 0).
        if (GameManager.stMapInfo.id == 1 && GameManager.playerInfo.storyboard2 == 0 && car.tag.Equals("Car")) {
            MainGameUICtrl.instance.DisableGameAudios();
            GameResult(0);
            return;
        }

        // lap counts completed laps. Once it reaches GameManager.laps, the car joins carRanks in
        // arrival order, which CalcRankByDistance uses as its final rank.
        car.lap++;
        if (car.lap >= GameManager.laps) {
            GameManager.carRanks.Add(car);

            if (car.tag.Equals("Car")) {
                MainGameUICtrl.instance.DisableGameAudios();
                GameAudioManager.PlayBGM("game_end_of_game");

				
                // target is computed here so the mode branches below can read it; RaceSuccessed
                // computes all three flags again after setting totalTime.
                CalcTarget();
                CalcMission();
                CalcTime();
				
                if (GameManager.gameType == GameManager.GameType.Racing
                    || GameManager.gameType == GameManager.GameType.Chase) {
                    if (target) {
                        RaceSuccessed();
                    }
                    else {
						failedType = FailedType.Rank;
                        RaceFailed();
                    }
                }

                // Here only success ends the race: a TimeLimit or KnockOut finish that misses
                // target, and any finish in Crash mode, leaves isGaming set.
                if (GameManager.gameType == GameManager.GameType.TimeLimit 
                    || GameManager.gameType == GameManager.GameType.KnockOut) {
                    if (target) {
                        RaceSuccessed();
                    }
                }
            }
        }
        else {
            // Shows the lap now being driven by the calling car, one more than its completed
            // count.
            MainGameUICtrl.instance.ShowGameRace(car.lap + 1, GameManager.laps);
        }
    }

    /// <summary>
    /// Chase needs rank 1, Racing the top 3, Crash at least 30 player hits within the time limit,
    /// KnockOut not being knocked out, and TimeLimit a total time within the limit. Other modes
    /// leave target unchanged.
    /// </summary>
    public void CalcTarget() {
        switch (GameManager.gameType) {
            case GameManager.GameType.Chase:
                target = GameManager.currentCar.rank == 1;
                break;
            case GameManager.GameType.Racing:
                target = GameManager.currentCar.rank <= 3;
                break;
            case GameManager.GameType.Crash:
                target = GameManager.playerCrashItemNum >= 30 && totalTime <= GameManager.timeLimit;
                break;
            case GameManager.GameType.KnockOut:
                target = !GameManager.currentCar.isKonckOut;
                break;
            case GameManager.GameType.TimeLimit:
                target = totalTime <= GameManager.timeLimit;
                break;
        }
    }

	//特殊任务
    public void CalcMission() {
        switch (GameManager.stMapInfo.id) {
            case 1:
                mission = driftCount >= 1;
                break;
            case 2:
                mission = useMagnetCount >= 1;
                break;
            case 3:
                mission = bumpPoliceCount >= 1;
                break;
            case 4:
				mission = useNOSCount >= 1;
                break;
            case 5:
				mission = bumpTaxiCount >= 1;
                break;
            case 6:
				mission = coinnum >= 50;
                break;
            case 7:
                mission = crashAICount >= 1;
                break;
            case 8:
                mission = bumpTaxiCount >= 2;
                break;
            case 9:
                mission = getSpeedUp >= 2;
                break;
            case 10:
                mission = coinnum >= 60;
                break;
            case 11:
                mission = bumpPoliceCount >= 2;
                break;
            case 12:
                mission = useNOSCount >= 3;
                break;
            case 13:
                mission = getSpeedUp >= 2;
                break;
            case 14:
                mission = coinnum >= 80;
                break;
            case 15:
                mission = crashAICount >= 3;
                break;
            case 16:
                mission = driftCount >= 3;
                break;
            case 17:
                mission = getSpeedUp >= 5;
                break;
            case 18:
                mission = useNOSCount >= 5;
                break;
            case 19:
                mission = driftCount >= 5;
                break;
            case 20:
                mission = coinnum >= 90;
                break;
            case 21:
                mission = useFixCount >= 5;
                break;
            case 22:
                mission = getSpeedUp >= 8;
                break;
            case 23:
                mission = coinnum >= 50;
                break;
            case 24:
                mission = crashAICount >= 5;
                break;
            case 25:
                mission = bumpPoliceCount >= 2;
                break;
            case 26:
                mission = getSpeedUp >= 10;
                break;
            case 27:
                mission = crashAICount >= 8;
                break;
            case 28:
                mission = coinnum >= 100;
                break;
            case 29:
                mission = useFixCount >= 8;
                break;
            case 30:
                mission = crashAICount >= 10;
                break;
        }
    }

    public void CalcTime() {
        // Appends "00" to the map's time string before parsing, then divides by 1000 to compare
        // against totalTime in seconds.
        float stMapTime = (float)Tools.ParseStringToTime(GameManager.stMapInfo.time + "00") / 1000;
        time = totalTime <= stMapTime;
    }

    /// <summary>
    /// The isGaming guard makes success and failure exclusive: whichever runs first clears
    /// isGaming, and the other then returns.
    /// </summary>
    public void RaceSuccessed() {
        if (!GameManager.isGaming) {
            return;
        }

        MainGameUICtrl.instance.DisableGameAudios();
        GameManager.isGaming = false;

        // totalTime is measured from the UI's start time, and the flags are recomputed after it so
        // time-based targets and the time flag use the final value.
        totalTime = Time.time - MainGameUICtrl.instance.startTime;
        MainGameUICtrl.instance["endingmask"].Set(true);

        CalcTarget();
        CalcMission();
        CalcTime();
        MainGameUICtrl.instance.ShowTargetComplete();
        MainGameUICtrl.instance.ShowTimeComplete();

        GameResult(1);
    }

    /// <summary>
    /// Blanks every timer label so no stale time remains on the failure screen.
    /// </summary>
    public void RaceFailed() {
        if (!GameManager.isGaming) {
            return;
        }

        MainGameUICtrl.instance.DisableGameAudios();
        GameManager.isGaming = false;

        MainGameUICtrl.instance["knockouttime"].Set(@"--:--.---");
        MainGameUICtrl.instance["curtime"].Set(@"--:--.---");
        MainGameUICtrl.instance["time"].Set(@"--:--.---");

        GameResult(2);
    }

    /// <summary>
    /// state 0 is the map-1 story ending, 1 is success and 2 is failure. All three stop the player
    /// car, freeze its position and store settlement data before the end audio and UI.
    /// </summary>
    void GameResult(int state) {
        GameManager.isGaming = false;
        GameManager.currentCar.isDead = true;
        StartCoroutine(GameManager.currentCar.CarStopping());
        StartCoroutine(MainGameUICtrl.instance.GameBGMVolumnCtrl());

        // Kept in a field because OpenGameResultUI, reached later through a conversation callback,
        // needs the same data.
        sd = MainGameUICtrl.SetUpResultData();

        GameManager.SetData(sd);

        GameManager.currentCar.rigidbody.constraints = RigidbodyConstraints.FreezePosition;

        switch (state) {
            case 0:
                GameAudioManager.PlayBGM("game_victory");
                ConvUIController.OpenConversation(GameManager.instance["uiroot"].target.gameObject,
                    GameManager.stMapInfo.id, 1, MainGameUICtrl.instance.PlayEndingStory);
                break;
            case 1:
                GameAudioManager.PlayBGM("game_victory");
                MainGameUICtrl.instance.ShowSuccessedInfo();
                break;
            case 2:
                GameAudioManager.PlayBGM("game_defeat");
                MainGameUICtrl.instance.ShowFailedInfo();
                break;
        }
    }

    /// <summary>
    /// Hides the success panel and game UI, then opens the map's conversation with OpenGameResultUI
    /// as its callback.
    /// </summary>
    public void RaceSuccessedEvent() {
        MainGameUICtrl.instance.ShowUIDismissAnim();
        MainGameUICtrl.instance.DisableGameModeUI();

        MainGameUICtrl.instance["successedpanel"].Set(false);
        ConvUIController.OpenConversation(GameManager.instance["uiroot"].target.gameObject,
            GameManager.stMapInfo.id, 1, OpenGameResultUI);
    }

    /// <summary>
    /// Follows the same flow as RaceSuccessedEvent, with the failure panel and the failure
    /// conversation.
    /// </summary>
    public void RaceFailedEvent() {
        MainGameUICtrl.instance.ShowUIDismissAnim();
        MainGameUICtrl.instance.DisableGameModeUI();

        MainGameUICtrl.instance["failedpanel"].Set(false);

        FailedConvUIController.OpenConversation(GameManager.instance["uiroot"].target.gameObject, GameManager.stMapInfo, OpenGameResultUI);
    }

    /// <summary>
    /// On odd map ids from 5 up, builds candidate main-menu popups and draws one at random.
    /// Example: map 7 qualifies, while maps 3 and 8 go straight to destroying cars and opening the
    /// result UI.
    /// </summary>
    void OpenGameResultUI() {
        if (GameManager.stMapInfo.id >= 5 && GameManager.stMapInfo.id % 2 != 0) {
            // This race's offers only: entries left from an earlier race may no longer hold.
            MainMenuUICtrl.popupList.Clear();
            // If the player raced a car other than the map's car, it compares speed with the map's
            // car. It uses GetDyCarInfoByStId when that returns a record and GetStCarInfoById
            // otherwise. A slower player car adds RecommendationCar; otherwise it adds none.
            if (sd.playerinfo.carid != GameManager.stMapInfo.st_carid) {
                if (LocalDataService.GetDyCarInfoByStId(GameManager.stMapInfo.st_carid) == null
                    && LocalDataService.GetDyCarInfoByStId(sd.playerinfo.carid).speed < LocalDataService.GetStCarInfoById(GameManager.stMapInfo.st_carid).speed) {
                    MainMenuUICtrl.popupList.Add(MainMenuUICtrl.MainMenuPopUp.RecommendationCar);
                }
                else if (LocalDataService.GetDyCarInfoByStId(GameManager.stMapInfo.st_carid) != null
                    && LocalDataService.GetDyCarInfoByStId(sd.playerinfo.carid).speed < LocalDataService.GetDyCarInfoByStId(GameManager.stMapInfo.st_carid).speed) {
                    MainMenuUICtrl.popupList.Add(MainMenuUICtrl.MainMenuPopUp.RecommendationCar);
                }
                else {
                    MainMenuUICtrl.popupList.Add(MainMenuUICtrl.MainMenuPopUp.none);
                }
            }

            MainMenuUICtrl.popupList.Add(MainMenuUICtrl.MainMenuPopUp.RecommendationCar);

            // RecommendationRole is added if any one of the listed roles has gain 0.
            if (LocalDataService.GetDyRoleById(6).gain == 0 || LocalDataService.GetDyRoleById(9).gain == 0
                || LocalDataService.GetDyRoleById(12).gain == 0 || LocalDataService.GetDyRoleById(13).gain == 0
                || LocalDataService.GetDyRoleById(14).gain == 0 || LocalDataService.GetDyRoleById(15).gain == 0) {
                MainMenuUICtrl.popupList.Add(MainMenuUICtrl.MainMenuPopUp.RecommendationRole);
            }

            if (LocalDataService.GetDyCarInfoByStId(13) == null) {
                MainMenuUICtrl.popupList.Add(MainMenuUICtrl.MainMenuPopUp.AMG);
            }

            if (LocalDataService.GetDyCarInfoByStId(3) == null) {
                MainMenuUICtrl.popupList.Add(MainMenuUICtrl.MainMenuPopUp.Bentley);
            }

            if (!sd.playerinfo.isBuyComps) {
                MainMenuUICtrl.popupList.Add(MainMenuUICtrl.MainMenuPopUp.ComponentBox);
            }

            if (!sd.playerinfo.isBuyGift) {
                MainMenuUICtrl.popupList.Add(MainMenuUICtrl.MainMenuPopUp.GiftBox);
            }

            if (!sd.playerinfo.isBuyMale) {
                MainMenuUICtrl.popupList.Add(MainMenuUICtrl.MainMenuPopUp.MaleCharacterBox);
            }

            if (!sd.playerinfo.isBuyFemale) {
                MainMenuUICtrl.popupList.Add(MainMenuUICtrl.MainMenuPopUp.FemaleCharacterBox);
            }

            if (MainMenuUICtrl.popupList.Count != 0) {
                // The int overload excludes the max, so any index from 0 to Count - 1 can be
                // drawn.
                MainMenuUICtrl.popup = MainMenuUICtrl.popupList[Random.Range(0, MainMenuUICtrl.popupList.Count)];
            }
            else {
                MainMenuUICtrl.popup = MainMenuUICtrl.MainMenuPopUp.none;
            }
        }

        GameManager.instance.DestroyAllCars();
        MainGameResultUICtrl.OpenMainGameResultUI(GameManager.instance["uiroot"].target.gameObject, sd);
    }
}
