/*
 * Runs the in-race heads-up display: it builds the HUD panel from a prefab, waits for the map's
 * opening conversation, then shows all widgets, plays a 3-2-1-go countdown and starts the race
 * clock and the background coroutines. Widgets are reached through the string-keyed indexer
 * inherited from GameCtrlBase (for example "speed" or "hpbar") and updated with Set. Much of the
 * state lives in static fields on GameManager and RaceManager, and this class both reads and
 * writes them: item counts, power points, isGaming and the mission counters. Pausing, purchase
 * prompts and menu exits all flip isPause and derive Time.timeScale from it, so every flip needs a
 * matching flip on the way back. Two shared static lists, drive-info popups and screen-crack
 * overlays, are drained by coroutines while the race is live.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MainGameUICtrl : GameCtrlBase
{
    #region fields
    /// <summary>
    /// Set in Awake. Other code and this class's own skill and HP handlers reach the live panel
    /// through it.
    /// </summary>
    public static MainGameUICtrl instance;
    /// <summary>
    /// Last rank passed to ShowGameRank. SetUpResultData reads it to build the settlement.
    /// </summary>
    public static int rank;
    /// <summary>
    /// Last value passed to ShowGameSpeed, stored unpadded.
    /// </summary>
    public static int speed;
    /// <summary>
    /// Init resets this to false.
    /// </summary>
    public static bool isShown = false;

    /// <summary>
    /// Queue of drive-info popups. DriveInfoThread plays the entry at index 0; when the game is
    /// over it closes every remaining entry and clears the list.
    /// </summary>
    public static List<DriveInfo> driveInfos = new List<DriveInfo>();
    /// <summary>
    /// Active screen-crack overlays. ShowGameHp adds one only while there are fewer than three, and
    /// GlassThread closes them all once no new crack has appeared for about two seconds.
    /// </summary>
    public static List<GlassCtrl> glasses = new List<GlassCtrl>();
    /// <summary>
    /// Fractional progress toward the next power point, kept between 0 and 1 by ShowGameEnergybar.
    /// </summary>
    private float energy;

    private GameObject parent;
    /// <summary>
    /// Pause panel, created on the first Pause call and only re-shown after that.
    /// </summary>
    private GameObject pause = null;

    /// <summary>
    /// Always toggled, never assigned directly, and Time.timeScale is derived from it: 0 while
    /// true, 1 while false.
    /// </summary>
    public bool isPause;

    /// <summary>
    /// These three label colours are captured in ShowAllGameUI. The time-limit methods compare them
    /// with red so the warning tween starts only once.
    /// </summary>
    public Color curTimeColor;
    public Color knockoutTimeColor;
    public Color timeColor;

    /// <summary>
    /// HP from the previous ShowGameHp call. A value of 0 means there was no previous call, so the
    /// first call never spawns a crack.
    /// </summary>
    private int tempHp;
    /// <summary>
    /// New HP minus previous HP; a negative value means HP was lost.
    /// </summary>
    private int damage;
    /// <summary>
    /// True while ShowHpLoseBar runs, so that a new hit can stop it and start it again.
    /// </summary>
    private bool isHpLosing;
    /// <summary>
    /// Time.time when RecordTime ran; every elapsed-time display is measured from here.
    /// </summary>
    public float startTime;
    private string startGameTime;
    /// <summary>
    /// RecordTime sets this to 1. ShowGameTime compares it with the whole seconds divided by 60 to
    /// decide when to refresh the minute label.
    /// </summary>
    private int tempMinuteTime;
    private int second;
    private string secondTime;
    private int minute;
    private string minuteTime;
    #endregion

    #region MonoBehaviour methods

    void Awake()
    {
        // Statics outlive the scene, so they are rebound each time a panel wakes.
        instance = this;
        pause = null;
        // Fresh lists keep popups and cracks from an earlier race from leaking into this one.
        driveInfos = new List<DriveInfo>();
        glasses = new List<GlassCtrl>();
    }

    void Update()
    {
        ShowGameTime();
        // Escape acts only when the map id isn't 1 and isGaming is false.
        if (GameManager.stMapInfo.id != 1 && !GameManager.isGaming && Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isPause)
            {
                Pause();
            }
            else
            {
                // A second Escape hides the panel through PauseUICtrl rather than calling Resume
                // here.
                PauseUICtrl.instance.HidePauseUICtrl();
            }
        }
    }

    #endregion

    #region Ctrl

    /// <summary>
    /// Instantiates the HUD prefab under the given parent, stores that parent and runs Init, which
    /// starts the conversation that eventually shows the HUD.
    /// </summary>
    public static GameObject OpenMainGameUICtrl(GameObject _parent)
    {
        GameObject go = NGUITools.AddChild(
            _parent,
            Resources.Load<GameObject>("MainGameUI/MainGameUIPanel")
            );
        go.name = "MainGameUIPanel";
        MainGameUICtrl controller = go.GetComponent<MainGameUICtrl>();
        // This must be set before Init, because the pause panel and the HP-loss effects are later
        // attached to this parent.
        controller.parent = _parent;
        controller.Init();
        return go;
    }

    /// <summary>
    /// Seeds PauseUICtrl with 25 diamonds and 1000 coins. It then opens the conversation whose
    /// completion callback is ShowAllGameUI, and calls base.Init last.
    /// </summary>
    protected override void Init()
    {
        pause = null;
        isShown = false;
        PauseUICtrl.diamond = 25;
        PauseUICtrl.coin = 1000;
        ShowConversation();
        base.Init();
    }

    /// <summary>
    /// Builds the full HUD for the current map and game type, then starts the countdown. On map 1
    /// it shows the VIP gift panel first, and closing that panel starts the countdown instead.
    /// </summary>
    public void ShowAllGameUI()
    {
        ShowUIComingAnim();
        ShowItemCount();
        ShowGameRace(1, GameManager.laps);
        if (GameManager.stMapInfo.id == 1)
        {
            // On map 1 the bar starts full. With energy at 0, the call 0+1 ≥ 1 grants one power
            // point if the car is below its maximum and leaves energy at 0; at the maximum, energy
            // is pinned at 1.
            ShowGameEnergybar(1f);
            UpdatePowerPoint(0);
            // Map 1 hides the pause button.
            this["pause"].Set(false);
        }
        else
        { 
            ShowGameEnergybar(0f);
            UpdatePowerPoint(0);
        }
        

        InitEnergyBarPos();
        ShowSkillIcon();
        ShowGameHp(GameManager.currentCar.curHp);
        ShowGameSpeed(0);
        // The player starts as last of all cars; with 6 cars the HUD reads 6 of 6.
        ShowGameRank(GameManager.cars.Count, GameManager.cars.Count);
        ShowGameMoney(0);

        ShowMission();

        // Crash mode shows the time-limit panel in place of the rank panel.
        if(GameManager.gameType == GameManager.GameType.Crash)
        {
            this["timelimit"].Set(true);
        }
        else
        {
            this["rank"].Set(true);
        }
        if (GameManager.gameType == GameManager.GameType.KnockOut)
        {
            this["round"].Set(true);
            // The round is counted up from the remaining eliminations. With a maximum of 3,
            // knockOutTimes 3 gives round 1, and knockOutTimes 1 gives round 3.
            ShowKnockOutRound(GameManager.maxKnockOutTimes - GameManager.knockOutTimes + 1,
                              GameManager.maxKnockOutTimes);
        }
        else
        {
            this["race"].Set(true);
        }
        // These colours must be read before any time-limit call can turn the labels red.
        curTimeColor = this["curtime"].target.GetComponent<UILabel>().color;
        knockoutTimeColor = this["knockouttime"].target.GetComponent<UILabel>().color;
        timeColor = this["time"].target.GetComponent<UILabel>().color;
        if (GameManager.stMapInfo.id == 1)
        {
            ShowVIPGift();
        }
        else
        {
            StartCoroutine(ShowGameStartUI());
        }

    }

    private void InitEnergyBarPos()
    {
        // Shifts the bar left by 12 units per maximum power point, so that with 3 points the bar
        // sits at x = -36 and the pips at 184.
        this["energybar"].target.transform.localPosition = new Vector3(-(GameManager.currentCar.maxPowerPoint) * 12, 294, 0);
        this["energy"].target.transform.localPosition = new Vector3(220 + -(GameManager.currentCar.maxPowerPoint) * 12, 294, 0);
    }

    public void ShowUIComingAnim()
    {
        this["top"].Set(true);
        this["bottom"].Set(true);
    }

    public void ShowUIDismissAnim()
    {
        // Plays the entry tweens of the top and bottom bars backwards to slide them out.
        if ((this["top"].target.gameObject) != null)
        {
            this["top"].target.GetComponent<TweenPosition>().PlayReverse();
            this["bottom"].target.GetComponent<TweenPosition>().PlayReverse();
        }
    }

    public void ShowMission()
    {
        // Only the text before the first colon is shown; "A:B" displays "A".
        this["missionText"].Set(GameManager.stMapInfo.mission.Split(':')[0]);
        this["missionNum"].Set(GameManager.stMapInfo.count);
        this["targettext"].Set(GameManager.stMapInfo.target);
        // Appends "00" to the map's time string.
        this["timetext"].Set(GameManager.stMapInfo.time + "00");
    }

    public void ShowTargetComplete()
    {
        if (RaceManager.target)
        {
            this["targetwhite"].Set(true);
            this["targetcomplete"].Set(true);
        }
    }

    public void ShowTimeComplete()
    {
        if (RaceManager.time)
        {
            this["timewhite"].Set(true);
            this["timecomplete"].Set(true);
        }
    }

    /// <summary>
    /// Does nothing once the mission is done or the race is no longer live. Otherwise it asks
    /// RaceManager.CalcMission to re-evaluate, then shows either the completion marks or the
    /// current count.
    /// </summary>
    public void ShowMissionProgress(int num)
    {
        if (RaceManager.mission || !GameManager.isGaming)
        {
            return; //已经完成了
        }
        RaceManager.instance.CalcMission();
        if (RaceManager.mission)
        {
            this["missionwhite"].Set(true);
            this["missioncomplete"].Set(true);
        }
        else
        {
            this["missionCurNum"].Set(num);
        }
    }

    public void ShowGameMoney(int num)
    {
        // Negative amounts are shown as 0.
        num = num <= 0 ? 0 : num;
        // coinnum rises on every call, including the initial ShowGameMoney(0), so it counts calls
        // rather than coin value.
        RaceManager.coinnum++;
        this["gold"].Set(num.ToString());
        RaceManager.coin = num;
        // On these maps the mission counts coin pickups, so progress is reported using coinnum.
        if (GameManager.stMapInfo.id == 6 || GameManager.stMapInfo.id == 10 || GameManager.stMapInfo.id == 14 || 
            GameManager.stMapInfo.id == 20 ||  GameManager.stMapInfo.id == 23 || GameManager.stMapInfo.id == 28)
        {
            ShowMissionProgress(RaceManager.coinnum);
        }
    }

    /// <summary>
    /// Updates both rank labels and stores the rank for the settlement.
    /// </summary>
    public void ShowGameRank(int ranknum, int totalranknum)
    {
        this["ranknum"].Set(ranknum.ToString());
        this["totalranknum"].Set(totalranknum.ToString());
        rank = ranknum;
    }

    public void ShowGameSpeed(int num)
    {

        // Pads the speed to three digits: 7 becomes "007", 42 becomes "042", and 123 stays "123".
        if (num < 10)
        {
            this["speed"].Set("00" + num.ToString());
        }
        else if (num < 100)
        {
            this["speed"].Set("0" + num.ToString());
        }
        else
        {
            this["speed"].Set(num.ToString());
        }
        speed = num;
    }

    public void ShowGameRace(int racenum, int totalracenum)
    {
        this["racenum"].Set(racenum.ToString());
        this["totalracenum"].Set(totalracenum.ToString());
    }

    public void ShowKnockOutRound(int roundnum, int totalroundnum)
    {
        this["roundnum"].Set(roundnum.ToString());
        this["totalroundnum"].Set(totalroundnum.ToString());
    }

    /// <summary>
    /// Resets the slide-in tween and re-enables it so the message animates on each elimination.
    /// </summary>
    public IEnumerator ShowKnockOutTarget(int rank)
    {
        this["knocktarget"].target.GetComponent<TweenPosition>().ResetToBeginning();
        this["knocktarget"].target.GetComponent<TweenPosition>().enabled = true;
        this["knocktarget"].Set(string.Format("第{0}名被淘汰了！", rank.ToString()));
        // When no eliminations remain, the race is won after 1.5 s. The knockout timer is then
        // blanked and its scale tween destroyed so it stops pulsing.
        if (GameManager.knockOutTimes == 0)
        {
            yield return new WaitForSeconds(1.5f);
            RaceManager.instance.RaceSuccessed();
            MainGameUICtrl.instance["knockouttime"].Set("--:--.---");
            Destroy(MainGameUICtrl.instance["knockouttime"].target.GetComponent<TweenScale>());
        }
    }

    /// <summary>
    /// Adds to the fractional energy and turns each overflow into one power point, keeping the
    /// remainder. For example, 0.8 + 0.5 = 1.3 grants a point and leaves 0.3.
    /// </summary>
    public void ShowGameEnergybar(float num)
    {
        if (energy + num >= 1f)
        {
            if (GameManager.currentCar.curPowerPoint >= GameManager.currentCar.maxPowerPoint)
            {
                // At the maximum number of points the bar is pinned full and the surplus is
                // dropped.
                energy = 1f;
            }
            else
            {
                UpdatePowerPoint(1);
                energy = energy + num - 1;
            }
        }
        else
        {
            energy += num;
        }
        this["energybar"].Set(energy);
    }




    /// <summary>
    /// Adds num to the car's power points, clamping at 0, then redraws the pips found under
    /// "energy" in hierarchy order. The skill button is active only while at least one point is
    /// held.
    /// </summary>
    public void UpdatePowerPoint(int num)
    {
        GameManager.currentCar.curPowerPoint = GameManager.currentCar.curPowerPoint + num <= 0 ? 0 : 
                                               GameManager.currentCar.curPowerPoint + num;
        GameCtrlBase[] powerpoints = this["energy"].target.transform.GetComponentsInChildren<GameCtrlBase>();
        if (GameManager.currentCar.curPowerPoint >= 1)
        {
            this["skillBtn"].Set(true);
        }
        else
        {
            this["skillBtn"].Set(false);
        }

        for (int i = 0; i < powerpoints.Length; i++)
        {
            // Pip i is lit when i is below the current count. With 2 of 3 points, pips 0 and 1 are
            // yellow, pip 2 is dark, and any pip past the maximum is hidden.
            if (i <= GameManager.currentCar.curPowerPoint - 1)
            {
                powerpoints[i].GetComponent<UISprite>().spriteName = "pointyellow";
            }
            else
            {
                powerpoints[i].GetComponent<UISprite>().spriteName = "pointdark";
            }
            if (i > GameManager.currentCar.maxPowerPoint - 1)
            {
                NGUITools.SetActive(powerpoints[i].gameObject, false);
            }
        }
        // Flashes the pip that changed: index cur-1 for the point just gained, or index cur for
        // the point just spent. It uses the second UISprite under that pip.
        if (num > 0)
        {
            PowerPointAnim(powerpoints[GameManager.currentCar.curPowerPoint - 1].GetComponentsInChildren<UISprite>()[1]);
        }
        else if (num < 0)
        {
            PowerPointAnim(powerpoints[GameManager.currentCar.curPowerPoint].GetComponentsInChildren<UISprite>()[1]);
        }
    }

    /// <summary>
    /// Fades the sprite from 1 to 0 over 0.25 s. The tween is removed when finished so the next
    /// flash starts with a fresh one.
    /// </summary>
    private void PowerPointAnim(UISprite sp)
    {
        sp.alpha = 1;
        TweenAlpha tween = UITweener.Begin<TweenAlpha>(sp.gameObject, 0.25f);
        tween.from = 1;
        tween.to = 0;
        tween.AddOnFinished(new EventDelegate(() => { Destroy(sp.GetComponent<TweenAlpha>()); }));
    }

    public void ShowGameHp(int num)
    {
        // Must be computed before tempHp is overwritten at the end of this method.
        damage = num - tempHp;
        if (glasses.Count == 0 && GameManager.isGaming)
        {
            StartCoroutine(GlassThread());
        }
        // A single drop of 11 HP or more spawns a crack while fewer than three exist; 100 to 85
        // gives damage -15 and spawns one.
        if (tempHp != 0)
        {
            if (damage < 0 && glasses.Count < 3)
            {
                if (Mathf.Abs(damage) >= 11f)
                {
                    GlassCtrl.OpenGlassCtrl(this["glasses"].target.gameObject);
                }
            }
        }
        this["hp"].Set(num);
        if (damage < 0)
        {
            if (isHpLosing)
            {
                // Stopping by name works only because the coroutine is also started by name on the
                // next line, so a new hit restarts the 1-second bar.
                StopCoroutine("ShowHpLoseBar");
            }
            StartCoroutine("ShowHpLoseBar");

        }
        // Stored so the next call can compute its damage.
        tempHp = num;
        instance.ShowItem3HighLight();
    }

    public IEnumerator ShowHpLosingAnim()
    {
        // Spawns the HP-loss effect under the stored parent and removes it after 0.5 s.
        GameObject hplose = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/HpLose"));
        yield return new WaitForSeconds(0.5f);
        Destroy(hplose);
    }

    public IEnumerator ShowHpLoseBar()
    {
        isHpLosing = true;
        this["hpbar"].Set(true);
        // Car ids 4 and 5 get the bar raised by 30 units.
        this["hpbar"].target.transform.localPosition = (GameManager.stCarInfo.id == 4 || GameManager.stCarInfo.id == 5) ?
            Vector3.up * 30 : Vector3.zero;
        // The foreground width is the HP ratio times 190; 60 of 100 HP gives 114.
        this["hpbarfg"].Set(((float)GameManager.currentCar.curHp) / GameManager.currentCar.maxHp * 190);
        HpLoseLabel.OpenHpLoseLabel(parent, damage);
        yield return new WaitForSeconds(1f);
        this["hpbar"].Set(false);
        isHpLosing = false;
    }

    /// <summary>
    /// Formats the elapsed time with three decimals and reads the clock fields back out of that
    /// string by position.
    /// </summary>
    public void ShowGameTime()
    {
        if (GameManager.isGaming)
        {
            // Below 10 s a leading 0 is added so the first two characters are always whole
            // seconds; 7.25 s becomes "07.250".
            startGameTime = (Time.time - startTime) >= 10 ? string.Format("{0:N3}", Time.time - startTime) :
                                                      string.Format("0{0:N3}", Time.time - startTime);
            // The whole seconds are taken modulo 60. "75.500" gives 15; from 100 s on, three
            // integer digits are read instead.
            second = (Time.time - startTime < 100) ? 
                (int.Parse(startGameTime.Substring(0, 2)) % 60) : (int.Parse(startGameTime.Substring(0, 3)) % 60);
            //秒
            secondTime = (second < 10) ? string.Format("0{0}", second) : second.ToString();
            this["second"].Set(secondTime.Substring(0, 2));
            //毫秒
            this["millisecond"].Set(Time.time - startTime < 100 ? (startGameTime.Substring(3, 3)) : (startGameTime.Substring(4, 3)));
            //分
            if (int.Parse(secondTime) % 60 == 0 && int.Parse(startGameTime.Substring(0, 2)) / 60 != tempMinuteTime)
            {
                // The minute label changes only while the seconds read 00; at 60.2 s, 60/60 shows
                // minute 01.
                tempMinuteTime++;
                minute = (Time.time - startTime < 100) ?
                (int.Parse(startGameTime.Substring(0, 2)) / 60) : (int.Parse(startGameTime.Substring(0, 3)) / 60);
                minuteTime = (minute < 10) ? string.Format("0{0}", minute) : minute.ToString();
                this["minute"].Set(minuteTime.Substring(0, 2));
            }
        }
    }

    /// <summary>
    /// The time passed in is the time remaining. At 5 s or less the label turns red and pulses. The
    /// colour check keeps the tween from being restarted every frame, and ParseTimeToString takes
    /// milliseconds, so 4.5 s becomes 4500.
    /// </summary>
    public void CrashTimeLimit(float time)
    {
        if (time <= 5 && timeColor != Color.red)
        {
            timeColor = Color.red;
            this["time"].target.GetComponent<UILabel>().color = Color.red;

            TweenScale tween = UITweener.Begin<TweenScale>(this["time"].target.gameObject, 0.5f);
            tween.from = Vector3.one;
            tween.to = Vector3.one * 1.2f;
            tween.style = UITweener.Style.PingPong;
        }
        this["time"].Set(Tools.ParseTimeToString((int)(time * 1000)));
        // Once the race ends, the label shows dashes instead of a time.
        if (!GameManager.isGaming)
        {
            this["time"].Set("--:--.---");
        }
    }

    /// <summary>
    /// The time passed in is elapsed time, so the time remaining is timelimit minus time. With a 90
    /// s limit, 86 s elapsed leaves 4 s and triggers the red warning.
    /// </summary>
    public void TimeLimit(float time)
    {
        if (GameManager.stMapInfo.timelimit - time <= 5 && curTimeColor != Color.red)
        {
            curTimeColor = Color.red;
            this["curtime"].target.GetComponent<UILabel>().color = Color.red;

            TweenScale tween = UITweener.Begin<TweenScale>(this["curtime"].target.gameObject, 0.5f);
            tween.from = Vector3.one;
            tween.to = Vector3.one * 1.2f;
            tween.style = UITweener.Style.PingPong;
        }

        this["curtime"].Set(Tools.ParseTimeToString((int)(time * 1000)));
        if (!GameManager.isGaming)
        {
            this["curtime"].Set("--:--.---");
        }
    }

    /// <summary>
    /// The time passed in is the time remaining, as in CrashTimeLimit, but it drives the knockout
    /// label.
    /// </summary>
    public void KnockOutTimeLimit(float time)
    {
        if (time <= 5 && knockoutTimeColor != Color.red)
        {
            knockoutTimeColor = Color.red;
            this["knockouttime"].target.GetComponent<UILabel>().color = Color.red;

            TweenScale tween = UITweener.Begin<TweenScale>(this["knockouttime"].target.gameObject, 0.5f);
            tween.from = Vector3.one;
            tween.to = Vector3.one * 1.2f;
            tween.style = UITweener.Style.PingPong;
        }

        this["knockouttime"].Set(Tools.ParseTimeToString((int)(time * 1000)));
        if (!GameManager.isGaming)
        {
            this["knockouttime"].Set("--:--.---");
        }
    }

    /// <summary>
    /// Marks the race live and zeroes the clock fields.
    /// </summary>
    public IEnumerator RecordTime()
    {
        GameManager.isGaming = true;
        startTime = Time.time;
        second = 0;
        minute = 0;
        tempMinuteTime = 1;

        // First-time players on map 1 get the tutorial 0.5 s after the start.
        if (GameManager.playerInfo.gameguide == 0 
            && (GameManager.stMapInfo.id == 1))
        {
            yield return new WaitForSeconds(0.5f);
            ShowTutorials();
        }
    }

    public void ShowConversation()
    {
        // Opens this map's conversation under the UI root, passing ShowAllGameUI as the callback
        // so the HUD appears only after the conversation.
        ConvUIController.OpenConversation(GameManager.instance["uiroot"].target.gameObject, GameManager.stMapInfo.id,
                                          0, ShowAllGameUI);
    }

    public void ShowTutorials()
    {
        GameTutorialManager.OpenGameTutorial(GameManager.instance["uiroot"].target.gameObject);
    }


    public void ShowVIPGift()
    {
        this["vip"].Set(true);
    }

    /// <summary>
    /// On map 1, closing the gift panel is what starts the countdown.
    /// </summary>
    public void CloseVIPGift()
    {
        this["vip"].Set(false);
        StartCoroutine(ShowGameStartUI());
    }

    /// <summary>
    /// Runs the countdown: 3, 2, 1 and go at one-second steps, about 4 s in all, then starts the
    /// race.
    /// </summary>
    public IEnumerator ShowGameStartUI()
    {
        GameAudioManager.PlayBGM("game_environment");
        this["3"].Set(true);
        GameAudioManager.PlayAudio("game_count_down");
        yield return new WaitForSeconds(1f);
        this["2"].Set(true);
        GameAudioManager.PlayAudio("game_count_down");
        yield return new WaitForSeconds(1f);
        this["1"].Set(true);
        GameAudioManager.PlayAudio("game_count_down");
        yield return new WaitForSeconds(1f);
        this["go"].Set(true);
        GameAudioManager.PlayBGM("game_go");
        yield return new WaitForSeconds(1f);
        // The looping engine sound starts only with sound enabled, beginning at pitch 0.5.
        if (GameManager.playerInfo.sound)
        {
            GameManager.currentCar.runningBgm = GameAudioManager.PlayLoopBGM("game_speed").GetComponent<AudioSource>();
            GameManager.currentCar.runningBgm.pitch = 0.5f;
        }
        // The race clock starts only after "go", so the countdown is not counted in the race time.
        StartCoroutine(RecordTime());
        foreach (CarBase car in GameManager.cars)
        {
            // Clears every rigidbody constraint on every car.
            car.rigidbody.constraints = RigidbodyConstraints.None;
        }
        ShowAIInfo();
        ShowGameModeUI();
        StartCoroutine(DriveInfoThread());
        GameManager.currentCar.OpenningSpeedUp();
    }

    public void ShowGameModeUI()
    {
        if (GameManager.gameType == GameManager.GameType.Crash)
        {
            this["crashmode"].Set(true);
        }
        else if (GameManager.gameType == GameManager.GameType.TimeLimit)
        {
            // The cast applies before the multiplication, so fractional seconds are dropped: 90.5
            // gives 90000 ms.
            this["targettime"].Set(Tools.ParseTimeToString((int)GameManager.stMapInfo.timelimit * 1000));
            this["timelimitmode"].Set(true);
        }
        else if (GameManager.gameType == GameManager.GameType.KnockOut)
        {
            this["knockoutmode"].Set(true);
        }
    }

    public void DisableGameModeUI()
    {
        this["crashmode"].Set(false);
        this["timelimitmode"].Set(false);
        this["knockoutmode"].Set(false);
    }

    /// <summary>
    /// Plays the animation of the entry at index 0 and waits for it to finish, without removing the
    /// entry itself. When the list is empty it checks again every 0.5 s. The loop ends only when
    /// the game is over, closing anything still queued.
    /// </summary>
    public IEnumerator DriveInfoThread()
    {
        while (true)
        {
            if (driveInfos.Count != 0)
            {
                yield return StartCoroutine(driveInfos[0].PlayAnim());
            }
            else
            {
                yield return new WaitForSeconds(.5f);
            }
            if (RaceManager.isGameOver)
            {
                if (driveInfos.Count > 0)
                {
                    for (int u = 0; u < driveInfos.Count; u++)
                    {
                        driveInfos[u].Close();
                    }
                    driveInfos.Clear();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Samples the crack count every 0.25 s. A change while fewer than three existed resets the
    /// quiet counter. After 8 quiet ticks, about 2 s, all cracks are closed, the list is cleared
    /// and the coroutine ends.
    /// </summary>
    public IEnumerator GlassThread()
    {
        int lastCount = 0;
        int quietTicks = 0;
        while (true)
        {
            lastCount = glasses.Count;
            yield return new WaitForSeconds(0.25f);
            quietTicks++;
            if (lastCount != glasses.Count && lastCount < 3)
            {
                quietTicks = 0;
            }
            if (quietTicks == 8)
            {
                if (lastCount == glasses.Count || lastCount == 3)
                {
                    for (int i = 0; i < glasses.Count; i++)
                    {
                        glasses[i].OnClose();
                    }
                    glasses.Clear();
                    break;
                }
            }
        }
    }

    private void ShowAIInfo()
    {
        for (int i = 0; i < GameManager.carAIs.Count; i++)
        {
            // Turns on the rank widget of every AI car.
            GameManager.carAIs[i]["rank"].Set(true);
        }
    }

    public void UpdateCrashUI()
    {
        // Shows the crash-item counts of the AI and of the player.
        this["enemytargetnum"].Set(GameManager.aiCrashItemNum);
        this["playertargetnum"].Set(GameManager.playerCrashItemNum);
    }

    public void ShowWarningInfo(bool isShow)
    {
        this["warning"].Set(isShow);
    }

    public void PlayEndingStory()
    {
        StartCoroutine(StoryBoar2());
    }

    /// <summary>
    /// Hides the minimap, then shows two pictures for 3 s each. It then sets the storyboard2 flag,
    /// saves and reloads the player info, ends the race and loads the UIGame scene.
    /// </summary>
    public IEnumerator StoryBoar2()
    {
        if(MiniMapManager.minimapCamera != null)
        {
            MiniMapManager.minimapCamera.depth = 0;
        }
        this["mask"].Set(true);
        this["pic1"].Set(true);
        yield return new WaitForSeconds(3f);
        this["pic1"].Set(false);
        this["pic2"].Set(true);
        yield return new WaitForSeconds(3f);
        UIManager.instance.playerInfo.storyboard2 = 1;
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo();
        GameManager.isGaming = false;
        Loading.LoadingSceneName = "UIGame";
        Loading.EnterLoadingScene();
    }
    #endregion

    #region Game Control

    /// <summary>
    /// Toggles the pause state; the time scale is 0 while paused. The pause panel is created once
    /// with Resume, BackToMenu and ReloadLevel as its callbacks and is re-shown after that. The
    /// on-screen controls are hidden while paused.
    /// </summary>
    public void Pause()
    {
        DataRecorder.OnPauseClick();
        GameAudioManager.PlayAudio("ui_button");
        // 禁用小地图
        if (MiniMapManager.minimapCamera != null)
        {
            MiniMapManager.minimapCamera.depth = 0;
        }
        isPause = !isPause;
        Time.timeScale = isPause ? 0 : 1;
        if (pause == null)
        {
            pause = PauseUICtrl.OpenPauseUICtrl(parent, Resume, BackToMenu, ReloadLevel);
        }
        else
        {
            PauseUICtrl.ShowPauseUICtrl();
        }
        NGUITools.SetActive(this["operate"].target.gameObject, !isPause);
    }

    /// <summary>
    /// Undoes Pause: restores the minimap depth, flips isPause back so the time scale returns to 1,
    /// and re-shows the controls.
    /// </summary>
    public void Resume()
    {
        // 启用小地图
        if (MiniMapManager.minimapCamera != null)
        {
            MiniMapManager.minimapCamera.depth = 1;
        }
        isPause = !isPause;
        Time.timeScale = isPause ? 0 : 1;
        NGUITools.SetActive(this["operate"].target.gameObject, !isPause);
    }

    /// <summary>
    /// Time.timeScale is global and survives scene loads, so it is flipped back to 1 before the
    /// menu scene loads.
    /// </summary>
    public void BackToMenu()
    {
        isPause = !isPause;
        Time.timeScale = isPause ? 0 : 1;
        GameManager.isGaming = false;
        Loading.LoadingSceneName = "UIGame";
        Loading.EnterLoadingScene();
    }

    /// <summary>
    /// Same as BackToMenu, but it loads the MainGame scene to restart the race.
    /// </summary>
    public void ReloadLevel()
    {
        isPause = !isPause;
        Time.timeScale = isPause ? 0 : 1;
        GameManager.isGaming = false;
        Loading.LoadingSceneName = "MainGame";
        Loading.EnterLoadingScene();
    }

    /// <summary>
    /// The turn flags stay set while the button is held; the matching Stop method clears them.
    /// </summary>
    public void TurnLeft()
    {
        GameManager.currentCar.isTurningLeft = true;
    }

    public void TurnRight()
    {
        GameManager.currentCar.isTurningRight = true;
    }

    public void StopTurnLeft()
    {
        GameManager.currentCar.isTurningLeft = false;
    }

    public void StopTurnRight()
    {
        GameManager.currentCar.isTurningRight = false;
    }

    /// <summary>
    /// Recovers the car only while the race is live.
    /// </summary>
    public void Reset()
    {
        if (GameManager.isGaming)
        {
            GameManager.currentCar.RecoverCar();
        }
    }

    public void ShowItemCount()
    {
        // Map 1 hides the item count badges.
        if (GameManager.stMapInfo.id == 1)
        {
            this["btnnum1"].Set(false);
            this["btnnum2"].Set(false);
            this["btnnum3"].Set(false);
        }
        else if (GameManager.stMapInfo.id == 2)
        {
            // On map 2 the tutorial stage decides how many item buttons are masked: up to 6 masks
            // all three, 7 masks the second and third, 8 masks only the third, and above 8 none.
            if (GameManager.playerInfo.gameguide <= 6)
            {
                this["mask1"].Set(true);
                this["mask2"].Set(true);
                this["mask3"].Set(true);
            }
            else if (GameManager.playerInfo.gameguide <= 7)
            {
                this["mask2"].Set(true);
                this["mask3"].Set(true);
            }
            else if (GameManager.playerInfo.gameguide <= 8)
            {
                this["mask3"].Set(true);
            }
        }
        ShowItem1HighLight();
        ShowItem2HighLight();
        ShowItem3HighLight();
        this["num1"].Set(GameManager.playerInfo.nos);
        this["num2"].Set(GameManager.playerInfo.magnet);
        this["num3"].Set(GameManager.playerInfo.fix);
    }

    public void ShowItem1HighLight()
    {
        // Highlights the nitro slot when none are left and the player isn't leading.
        if (GameManager.playerInfo.nos == 0 && GameManager.currentCar.rank != 1)
        {
            this["itemhighlight1"].Set(true);
        }
        else
        {
            this["itemhighlight1"].Set(false);
        }
    }

    public void ShowItem2HighLight()
    {
        // Highlights the magnet slot when none are left on one of the listed maps. It then applies
        // the same repair-kit rule as ShowItem3HighLight.
        if (GameManager.playerInfo.magnet == 0 &&
            (GameManager.stMapInfo.id == 2
            || GameManager.stMapInfo.id == 3 || GameManager.stMapInfo.id == 5
            || GameManager.stMapInfo.id == 6
            || GameManager.stMapInfo.id == 7 || GameManager.stMapInfo.id == 9 ||
            GameManager.stMapInfo.id == 10
            || GameManager.stMapInfo.id == 11 || GameManager.stMapInfo.id == 12 ||
            GameManager.stMapInfo.id == 14
            || GameManager.stMapInfo.id == 16
            || GameManager.stMapInfo.id == 19 || GameManager.stMapInfo.id == 20
            || GameManager.stMapInfo.id == 21 || GameManager.stMapInfo.id == 22 ||
            GameManager.stMapInfo.id == 23
            || GameManager.stMapInfo.id == 25 || GameManager.stMapInfo.id == 26 ||
            GameManager.stMapInfo.id == 28 
            || GameManager.stMapInfo.id == 29 || GameManager.stMapInfo.id == 30)
            )
        {
            this["itemhighlight2"].Set(true);
        }
        else
        {
            this["itemhighlight2"].Set(false);
        }

        if (GameManager.playerInfo.fix == 0 && (float)GameManager.currentCar.curHp / GameManager.currentCar.maxHp <= 0.5f)
        {
            this["itemhighlight3"].Set(true);
        }
        else
        {
            this["itemhighlight3"].Set(false);
        }
    }

    public void ShowItem3HighLight()
    {
        // Highlights the repair slot when none are left and HP is at or below half; 50 of 100 HP
        // counts.
        if (GameManager.playerInfo.fix == 0 && (float)GameManager.currentCar.curHp / GameManager.currentCar.maxHp <= 0.5f)
        {
            this["itemhighlight3"].Set(true);
        }
        else
        {
            this["itemhighlight3"].Set(false);
        }
    }

    public void ShowSkillIcon()
    {
        // Existing handlers are cleared first so repeated calls don't stack several skills on one
        // click.
        this["skill"].target.GetComponent<UIButton>().onClick.Clear();
        // ShowAllGameUI calls this after UpdatePowerPoint, so on map 1 the skill button starts
        // hidden until the next point update.
        if (GameManager.stMapInfo.id == 1)
        {
            this["skillBtn"].Set(false);
        }
        this["skill"].Set("skill" + GameManager.stRoleInfo.skill1);
        // Skills 1 to 4 bind Dash, SpeedUp, Freeze and Shield. Any other value leaves the button
        // with no handler.
        switch (GameManager.stRoleInfo.skill1)
        {
            case 1:
                this["skill"].target.GetComponent<UIButton>().onClick.Add(
                        new EventDelegate(Dash)
                    );
                break;
            case 2:
                this["skill"].target.GetComponent<UIButton>().onClick.Add(
                    new EventDelegate(SpeedUp)
                    );
                break;
            case 3:
                this["skill"].target.GetComponent<UIButton>().onClick.Add(
                    new EventDelegate(Freeze)
                    );
                break;
            case 4:
                this["skill"].target.GetComponent<UIButton>().onClick.Add(
                    new EventDelegate(Shield)
                    );
                break;
        }
        this["skill"].target.GetComponentInChildren<UISprite>().spriteName = "skill" + GameManager.stRoleInfo.skill1;
    }

    public void NOS()
    {
        DataRecorder.OnPropUsing(1);
        StartCoroutine(UseNOS());
    }

    /// <summary>
    /// With nitro in stock it counts the use, reports mission progress on maps 4, 12 and 18, spends
    /// one, saves and fires the boost. With none left it shows a purchase prompt.
    /// </summary>
    IEnumerator UseNOS()
    {
        if (GameManager.isGaming && GameManager.playerInfo.nos > 0)
        {
            RaceManager.useNOSCount++;
            if (GameManager.stMapInfo.id == 4 || GameManager.stMapInfo.id == 12
                || GameManager.stMapInfo.id == 18)
            {
                ShowMissionProgress(RaceManager.useNOSCount);
            }
            GameManager.playerInfo.nos--;
            LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
            this["num1"].Set(GameManager.playerInfo.nos);
            ShowItem1HighLight();
            GameManager.currentCar.UseNOS();
            GameAudioManager.PlayBGM("game_item_rushing");
        }
        else if (GameManager.isGaming && GameManager.playerInfo.nos <= 0)
        {
            // 禁用小地图
            if (MiniMapManager.minimapCamera != null)
            {
                MiniMapManager.minimapCamera.depth = 0;
            }
            MessageBoxCtrl.ShowUp("你确定花费2元购买5个氮气?", () =>
            {
                // The confirm action asks the current Android activity to pay, choosing a code by
                // SMSMODE. Any other mode sends nothing.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        if (Openning.SMSMODE.Equals("TELECOM"))
                        {
                            jo.Call("Pay1", "TOOL27");
                        }
                        else if (Openning.SMSMODE.Equals("CMCC"))
                        {
                            jo.Call("Pay1", "040");
                        }
                        else if (Openning.SMSMODE.Equals("UNICOM"))
                        {
                            jo.Call("Pay1", "020");
                        }
                    }
                } 

            }, () =>
            {
                // 启用小地图
                if (MiniMapManager.minimapCamera != null)
                {
                    MiniMapManager.minimapCamera.depth = 1;
                }
                // Cancelling restores the minimap and flips isPause back, undoing the flip made
                // below.
                isPause = !isPause;
                Time.timeScale = isPause ? 0 : 1;
            });
            // The flip after this short wait pauses the game while the prompt is open. Confirming
            // leaves it paused until ItemCallBack flips it back.
            yield return new WaitForSeconds(0.1f);
            isPause = !isPause;
            Time.timeScale = isPause ? 0 : 1;
        }

    }

    public void Magnet()
    {
        DataRecorder.OnPropUsing(2);
        StartCoroutine(UseMagnet());
    }

    /// <summary>
    /// Works like UseNOS for the magnet. Mission progress is reported only on map 2, and the prompt
    /// offers the combined bundle.
    /// </summary>
    IEnumerator UseMagnet()
    {
        if (GameManager.isGaming && GameManager.playerInfo.magnet > 0)
        {
            RaceManager.useMagnetCount++;
            if (GameManager.stMapInfo.id == 2)
            {
                ShowMissionProgress(RaceManager.useMagnetCount);
            }
            GameManager.playerInfo.magnet--;
            LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
            this["num2"].Set(GameManager.playerInfo.magnet);
            ShowItem2HighLight();
            GameManager.currentCar.UseMagnet();
            GameAudioManager.PlayBGM("game_item_magnet");
        }
        else if (GameManager.isGaming && GameManager.playerInfo.magnet <= 0)
        {
            // 禁用小地图
            if (MiniMapManager.minimapCamera != null)
            {
                MiniMapManager.minimapCamera.depth = 0;
            }
            MessageBoxCtrl.ShowUp("你确定花费5元一键购买:\n10个氮气10个磁铁10修理包?", () =>
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    { 
                        if (Openning.SMSMODE.Equals("TELECOM"))
                        {
                            jo.Call("Pay1", "TOOL18");
                        }
                        else if (Openning.SMSMODE.Equals("CMCC"))
                        {
                            jo.Call("Pay1", "035");
                        }
                        else if (Openning.SMSMODE.Equals("UNICOM"))
                        {
                            jo.Call("Pay1", "015");
                        }
                       
                    }
                }
            }, () =>
            {
                // 启用小地图
                if (MiniMapManager.minimapCamera != null)
                {
                    MiniMapManager.minimapCamera.depth = 1;
                }
                isPause = !isPause;
                Time.timeScale = isPause ? 0 : 1;
            });
            yield return new WaitForSeconds(0.1f);
            isPause = !isPause;
            Time.timeScale = isPause ? 0 : 1;
        }
    }



    public void Fix()
    {
        DataRecorder.OnPropUsing(0);
        StartCoroutine(UseFix());
    }

    /// <summary>
    /// Works like UseNOS for the repair kit. Mission progress is reported on maps 21 and 29, and
    /// the prompt offers the same bundle as UseMagnet.
    /// </summary>
    IEnumerator UseFix()
    {
        if (GameManager.isGaming && GameManager.playerInfo.fix > 0)
        {
            RaceManager.useFixCount++;
            if (GameManager.stMapInfo.id == 21 || GameManager.stMapInfo.id == 29)
            {
                ShowMissionProgress(RaceManager.useFixCount);
            }
            GameManager.playerInfo.fix--;
            LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
            this["num3"].Set(GameManager.playerInfo.fix);
            ShowItem3HighLight();
            GameManager.currentCar.UseFix();
            GameAudioManager.PlayBGM("game_item_fix_up");
        }
        else if (GameManager.isGaming && GameManager.playerInfo.fix <= 0)
        {
            // 禁用小地图
            if (MiniMapManager.minimapCamera != null)
            {
                MiniMapManager.minimapCamera.depth = 0;
            }
            MessageBoxCtrl.ShowUp("你确定花费5元一键购买:\n10个氮气10个磁铁10修理包?", () =>
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        if (Openning.SMSMODE.Equals("TELECOM"))
                        {
                            jo.Call("Pay1", "TOOL18");
                        }
                        else if (Openning.SMSMODE.Equals("CMCC"))
                        {
                            jo.Call("Pay1", "035");
                        }
                        else if (Openning.SMSMODE.Equals("UNICOM"))
                        {
                            jo.Call("Pay1", "015");
                        }
                    }  
                }
            }, () =>
            {
                // 启用小地图
                if (MiniMapManager.minimapCamera != null)
                {
                    MiniMapManager.minimapCamera.depth = 1;
                }
                isPause = !isPause;
                Time.timeScale = isPause ? 0 : 1;
            });
            yield return new WaitForSeconds(0.1f);
            isPause = !isPause;
            Time.timeScale = isPause ? 0 : 1;
        }
    }

    /// <summary>
    /// Flips the pause state back when a prompt is dismissed.
    /// </summary>
    public void OnCancle()
    {
        isPause = !isPause;
        Time.timeScale = isPause ? 0 : 1;
    }

    /// <summary>
    /// Result of a purchase. It first flips isPause back to end the prompt's pause. A code matching
    /// the current mode grants 5 nitro or the 10-of-each bundle. An unknown code returns before
    /// saving, leaving the counts unchanged.
    /// </summary>
    public void ItemCallBack(string paycode)
    {
        isPause = !isPause;
        Time.timeScale = isPause ? 0 : 1;
        //成功
        if ((Openning.SMSMODE.Equals("TELECOM") && paycode.Equals("TOOL27"))
                || (Openning.SMSMODE.Equals("CMCC") && paycode.Equals("040")) 
                || (Openning.SMSMODE.Equals("UNICOM") && paycode.Equals("020")))
        {
            GameManager.playerInfo.nos += 5;
            ShowItem1HighLight();
            AchievementManager.UpdateAchievementState(61, 2);
        }
        else if ((Openning.SMSMODE.Equals("TELECOM") && paycode.Equals("TOOL18"))
                || (Openning.SMSMODE.Equals("CMCC") && paycode.Equals("035"))
                || (Openning.SMSMODE.Equals("UNICOM") && paycode.Equals("015")))
        {
            GameManager.playerInfo.nos += 10;
            GameManager.playerInfo.magnet += 10;
            GameManager.playerInfo.fix += 10;
            ShowItem1HighLight();
            ShowItem2HighLight();
            ShowItem3HighLight();
            AchievementManager.UpdateAchievementState(61, 5);
        }
        else
        {
            return;
        }
        // Saves and redraws the counts only after a recognised code.
        LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
        this["num1"].Set(GameManager.playerInfo.nos);
        this["num2"].Set(GameManager.playerInfo.magnet);
        this["num3"].Set(GameManager.playerInfo.fix);
        AchievementManager.UpdateAchievementState(43, 1);
    }

    public void Dash()
    {
        // Each skill needs a live race and at least one point, and spends one through
        // UpdatePowerPoint(-1), which also flashes the spent pip.
        if (GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1)
        {
            RaceManager.useDashCount++;
            instance.UpdatePowerPoint(-1);
            GameManager.currentCar.UseDash();
            GameAudioManager.PlayBGM("game_skill_dash");
        }
    }

    public void SpeedUp()
    {
        if (GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1)
        {
            RaceManager.useSpeedUpCount++;
            instance.UpdatePowerPoint(-1);
            GameManager.currentCar.UseSpeedUp();
            GameAudioManager.PlayBGM("game_skill_speed_up");
        }
    }

    public void Freeze()
    {
        if (GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1)
        {
            RaceManager.useFreezeCount++;
            instance.UpdatePowerPoint(-1);
            GameManager.currentCar.UseFreeze();
            GameAudioManager.PlayBGM("game_skill_freeze");
            // Freeze also freezes every AI car.
            foreach (CarAICtrl ai in GameManager.carAIs)
            {
                ai.Freezed();
            }
        }
    }

    public void Shield()
    {
        // The click is logged even when the shield cannot be used.
        DataRecorder.OnPlayerSkillClick();
        if (GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1)
        {
            RaceManager.useShieldCount++;
            instance.UpdatePowerPoint(-1);
            GameManager.currentCar.UseShield();
            GameAudioManager.PlayBGM("game_skill_shield");
        }
    }

    public void SkillMask(float time)
    {
        StartCoroutine(ShowSkillCD(time));
    }

    public IEnumerator ShowSkillCD(float time)
    {
        // The number of 0.05 s steps; a 2 s cooldown gives 40 steps, each lowering the fill by
        // 0.025.
        float rate = time / 0.05f;
        UISprite[] sprites = this["cds"].target.transform.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            // On map 1 the first three cooldown sprites are skipped.
            if (GameManager.stMapInfo.id == 1 && (i == 0 || i == 1 || i == 2))
            {
                continue;
            }
            sprites[i].fillAmount = 1;
            sprites[i].collider.enabled = true;
        }
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            for (int i = 0; i < sprites.Length; i++)
            {
                if (GameManager.stMapInfo.id == 1 && (i == 0 || i == 1 || i == 2))
                {
                    continue;
                }

                sprites[i].fillAmount -= 1f / rate;
            }
            // The loop ends when the sprite at index 3 reaches exactly 0.
            if(sprites[3].fillAmount == 0)
            {
                break;
            }
        }
        {
            // After the cooldown, every sprite's collider is disabled and every sprite is set
            // active.
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].collider.enabled = false;
                NGUITools.SetActive(sprites[i].gameObject, true);
            }
        }
    }

    /// <summary>
    /// Lowers the game music to 0.2 for 4.6 s, then sets it to 0.5.
    /// </summary>
    public IEnumerator GameBGMVolumnCtrl()
    {
        if (GameManager.gamebgm != null)
        {
            GameManager.gamebgm.GetComponent<AudioSource>().volume = 0.2f;
            yield return new WaitForSeconds(4.6f);
            GameManager.gamebgm.GetComponent<AudioSource>().volume = 0.5f;
        }
    }

    #endregion

    #region Game Over
    /// <summary>
    /// Disables the minimap camera and builds the settlement data. Coins are scaled by the car's
    /// passive bonus and truncated, so 200 coins at 1.25 gives 250. Time is in milliseconds and
    /// rank comes from the static field.
    /// </summary>
    public static SettlementData SetUpResultData()
    {

        // 禁用小地图
        if (MiniMapManager.minimapCamera != null)
        {
            MiniMapManager.minimapCamera.enabled = false;
        }
            
        return new SettlementData(null, null, null, null, null, null, null, 
                       (int)(RaceManager.coin * GameManager.currentCar.coinPassiveBonus),
                       (int)(RaceManager.totalTime * 1000), rank);
    }

    public void ShowSuccessedInfo()
    {
        this["successedpanel"].Set(true);
    }

    public void ShowFailedInfo()
    {
        this["failedpanel"].Set(true);
        this["failedbg"].Set(true);
        // Shows one reason per failure type; any other type shows only the panel and its
        // background.
        switch (RaceManager.failedType)
        {
            case RaceManager.FailedType.HPTruck:
                this["failed_hptruck"].Set(true);
                break;
            case RaceManager.FailedType.HP:
                this["failed_hp"].Set(true);
                break;
            case RaceManager.FailedType.KnockOut:
                this["failed_knockout"].Set(true);
                break;
            case RaceManager.FailedType.Crash:
                this["failed_crash"].Set(true);
                break;
            case RaceManager.FailedType.TimeLimit:
                this["failed_timelimit"].Set(true);
                break;
            case RaceManager.FailedType.Rank:
                this["failed_rank"].Set(true);
                break;
        }
    }

    public void AddGameSuccessedEvent()
    {
        // Each call adds another handler, so calling it twice would fire RaceSuccessedEvent twice.
        this["successedmask"].target.GetComponent<UIEventTrigger>().onClick.Add(
            new EventDelegate(() =>
                              {
                                  RaceManager.instance.RaceSuccessedEvent();
                              })
            );
    }

    public void AddGameFailedEvent()
    {
        this["failedmask"].target.GetComponent<UIEventTrigger>().onClick.Add(
            new EventDelegate(() =>
                              {
                                  RaceManager.instance.RaceFailedEvent();
                              })
            );
    }

    /// <summary>
    /// Destroys the looping friction, drift and engine sources, then mutes every source under the
    /// audio root.
    /// </summary>
    public void DisableGameAudios()
    {
        if (EffectManager.frictionBgm != null)
        {
            Destroy(EffectManager.frictionBgm);
        }
        if (EffectManager.driftBgm != null)
        {
            Destroy(EffectManager.driftBgm);
        }
        if (GameManager.currentCar.runningBgm != null)
        { 
            Destroy(GameManager.currentCar.runningBgm);
        }
        AudioSource[] sources = GameManager.instance["audioroot"].target.GetComponentsInChildren<AudioSource>();
        for(int i = 0; i < sources.Length; i++)
        {
            sources[i].mute = true;
        }
    }

    #endregion

    #region Destroy

    /// <summary>
    /// On quit, a UI guide step of 4 advances to 5 if this map has stars, and a game guide step of
    /// 11 or less on map 1 becomes 11. The quit time is stored as a string before saving.
    /// </summary>
    void OnApplicationQuit()
    {
        if (GameManager.playerInfo.uiguide == 4 && GameManager.dyMapInfo.star != 0)
        {
            GameManager.playerInfo.uiguide = 5;
        }
        if (GameManager.playerInfo.gameguide <= 11 && GameManager.stMapInfo.id == 1)
        {
            GameManager.playerInfo.gameguide = 11;
        }
        GameManager.playerInfo.sptime = System.DateTime.Now.ToString();
        LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
    }

    void OnDestroy()
    {
        StopCoroutine("ShowMissionComplete");
    }
    #endregion

    #region TipsType enum
    /// <summary>
    /// police is pinned to 0 and the rest follow in order, so drift is 7.
    /// </summary>
    public enum TipsType : int
    {
        police = 0,
        truck,
        taxi,
        bus,
        ai,
        wall,
        speedup,
        drift
    }
    #endregion
}
