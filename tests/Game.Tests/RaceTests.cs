/*
 * Checks how each game type ends a race and what the result screen then saves. StartRace builds a
 * save past the guides with driver 2 and car 1, starts the game, calls GameManager.StartGame with
 * the static and dynamic records of map, car and driver, and runs Countdown. Finishing is driven
 * by calling RaceFinished, moving the car between waypoints or triggering a crash target. ToResult
 * clicks the end mask and dialogue to reach MainGameResultUICtrl, whose BackToMenu, ReloadLevel or
 * an application quit commit the rewards.
 */
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>The race's end rules per game type (JOBS.md 5.3) and J12, collecting the results (5.6).</summary>
public class RaceTests
{
    /// <summary>A save past the guide (driver 2, car 1), started at the menu, then a race on the map.</summary>
    static void StartRace(int mapId, int sp = 50, int diamond = 0, int level = 1, int exp = 0)
    {
        TestGame.NewSave();
        PlayerInfo p = LocalDataService.GetPlayerInfo();
        p.roleid = p.selectroleid = 2; p.teamname = "Alpha"; p.uiguide = 10; p.gameguide = 15;
        p.storyboard1 = p.storyboard2 = 1; p.sp = sp; p.diamond = diamond;
        LocalDataService.UpdatePlayerInfo(p);
        DyRoleInfo r = LocalDataService.GetDyRoleById(2);
        r.unlock = r.gain = 1; r.level = level; r.exp = exp;
        LocalDataService.UpdateDyRole(r);
        OwnStarterCar();
        TestGame.Start();
        // UIManager.instance.playerInfo is passed rather than a fresh read, so StartGame gets the
        // record the running game holds.
        GameManager.StartGame(UIManager.instance.playerInfo, LocalDataService.GetStMapInfoById(mapId), LocalDataService.GetDyMapInfoById(mapId),
            LocalDataService.GetStCarInfoById(1), LocalDataService.GetDyCarInfoById(1), LocalDataService.GetStRoleById(2), LocalDataService.GetDyRoleById(2));
        Countdown();
    }

    /// <summary>The race scene loads, the opening dialogue is clicked through, 3-2-1-go.</summary>
    static void Countdown()
    {
        // 3 frames let the race scene load before the dialogue is clicked, and 220 more cover the
        // countdown.
        Engine.RunFrames(3);
        Talk();
        Engine.RunFrames(220);
        Assert.True(GameManager.isGaming);
    }

    static void Talk()
    {
        // Runs a frame after each OnClick so the panel can advance or close before the next
        // lookup.
        for (GameObject c; (c = TestGame.Find("ConversationUIPanel")) != null; Engine.RunFrames(1)) c.SendMessage("OnClick");
    }

    /// <summary>The car passes the finish line (the line is scene data: its trigger calls RaceFinished).</summary>
    static void Cross(CarBase car, int times = 1)
    {
        // Each call counts one crossing, so passing GameManager.laps as times completes the race
        // for that car.
        for (int i = 0; i < times; i++) { RaceManager.instance.RaceFinished(car); Engine.RunFrames(1); }
    }

    static string Message() => Text(MessageBoxCtrl.instance, "messagelb");

    static string Text(Component panel, string node) => panel.transform.Find(node).GetComponent<UILabel>().text;

    /// <summary>The player drives round into the lead: through the lap seam (the last waypoint) to mid-track.</summary>
    static void DriveIntoTheLead()
    {
        Transform[] wp = WayPointManager.instance.wayPointArray;
        // Moving the car to the last waypoint and then the middle one takes it across the lap
        // seam. One frame after each move lets position tracking see it there.
        foreach (Transform t in new[] { wp[wp.Length - 1], wp[wp.Length / 2] }) { GameManager.currentCar.transform.position = t.position; Engine.RunFrames(1); }
    }

    static CarBase AI(int i) => GameManager.carAIs[i];

    /// <summary>A crash target (scene data) is hit by the player's car ("Car") or an opponent ("CarAI").</summary>
    static void HitTarget(string car)
    {
        // Builds a bare Target item with a particle child, then fires OnTriggerEnter with a
        // collider whose object is named Car or CarAI.
        SceneItemCtrl target = new GameObject("target").AddComponent<SceneItemCtrl>();
        target.type = SceneItemCtrl.ItemType.Target;
        new GameObject("fx").AddComponent<ParticleSystem>().transform.parent = target.transform;
        target.SendMessage("OnTriggerEnter", new GameObject(car).AddComponent<BoxCollider>());
    }

    /// <summary>Clicks the end mask, then the closing dialogue, and lets the result screen's animations run.</summary>
    static MainGameResultUICtrl ToResult()
    {
        Engine.RunFrames(100);
        // Whether the successed panel is active decides which mask gets clicked.
        bool won = MainGameUICtrl.instance["successedpanel"].target.gameObject.activeSelf;
        MainGameUICtrl.instance[won ? "successedmask" : "failedmask"].target.gameObject.SendMessage("OnClick");
        Engine.RunFrames(1);
        Talk();
        // 400 frames let the result screen's animations finish before it is read.
        Engine.RunFrames(400);
        return MainGameResultUICtrl.instance;
    }

    static void Flip(int card)
    {
        // TurnCard is called on the card directly; the cards are children of cardGrid named by
        // their index.
        MainGameResultUICtrl.instance["cardGrid"].target.transform.Find(card.ToString()).GetComponent<CardItemCtrl>().TurnCard();
        Engine.RunFrames(30);
    }

    [Theory]
    [InlineData(2, true)]   // Racing: all 3 laps in the top three
    [InlineData(2, false)]  // Racing: four opponents finish first
    [InlineData(3, true)]   // Chase: first over the line
    [InlineData(3, false)]  // Chase: an opponent first
    [InlineData(4, true)]   // KnockOut: the laps finished before being knocked out
    [InlineData(4, false)]  // KnockOut: last when the first round ends
    [InlineData(5, true)]   // TimeLimit: 3 laps inside the limit
    [InlineData(5, false)]  // TimeLimit: the limit runs out
    [InlineData(6, true)]   // Crash: 30 targets first
    [InlineData(6, false)]  // Crash: the opponents hit 30 first
    public void EachGameTypeEndsByItsRuleInTheResultScreen(int mapId, bool win)
    {
        StartRace(mapId);
        // Read after StartRace, once the race for this map has begun.
        int laps = GameManager.laps;
        RaceManager.FailedType lost = RaceManager.FailedType.Null;
        switch (GameManager.gameType)
        {
            case GameManager.GameType.Racing:
                // Four opponents completing every lap first leave the player fifth, a rank
                // failure. Otherwise the player finishes alone.
                if (!win) { for (int i = 0; i < 4; i++) Cross(AI(i), laps); lost = RaceManager.FailedType.Rank; }
                Cross(GameManager.currentCar, laps);
                break;
            case GameManager.GameType.Chase:
                // A Chase win needs the player in the lead before crossing. For a loss, opponent 0
                // crosses all laps first.
                if (win) DriveIntoTheLead(); else { Cross(AI(0), laps); lost = RaceManager.FailedType.Rank; }
                Cross(GameManager.currentCar, laps);
                break;
            case GameManager.GameType.KnockOut:
                if (win) Cross(GameManager.currentCar, laps);
                else { for (int i = 0; i < 5; i++) Cross(AI(i)); Engine.RunFrames(800); lost = RaceManager.FailedType.KnockOut; }
                break;
            case GameManager.GameType.TimeLimit:
                if (win) Cross(GameManager.currentCar, laps);
                else { Engine.RunFrames(4800); lost = RaceManager.FailedType.TimeLimit; }
                break;
            case GameManager.GameType.Crash:
                // Both counts start at 29, so a single hit brings whichever side hits to 30.
                GameManager.playerCrashItemNum = GameManager.aiCrashItemNum = 29;
                HitTarget(win ? "Car" : "CarAI");
                if (!win) lost = RaceManager.FailedType.Crash;
                Engine.RunFrames(2);
                break;
        }
        Assert.False(GameManager.isGaming);
        Assert.Equal(win, RaceManager.target);
        Assert.Equal(lost, RaceManager.failedType);
        MainGameResultUICtrl result = ToResult();
        Assert.Equal(win ? "successed" : "failed", Text(result, "title"));
        // The race's car list must be empty once the result screen is reached.
        Assert.Empty(GameManager.cars);
    }

    /// <summary>
    /// Map 2's first win adds 600 coins to 1000 and levels driver 2 to 2 with seed +5. It stores
    /// two stars, targets 0 and 2 and the best time, unlocks map 3, and the free card gives
    /// component 4.
    /// </summary>
    [Fact]
    public void J12_WinThenBackToMenuSavesMoneyExperienceStarUnlockAndBestTime()
    {
        StartRace(2);
        Engine.RunFrames(500);
        Cross(GameManager.currentCar, GameManager.laps);
        MainGameResultUICtrl result = ToResult();
        Assert.Equal("Square_complete", Text(result, "targetCheckBox"));
        int time = result.settlementData.time;
        Flip(0);   // the first flip is free; map 2's first pass gives the B chassis (4)
        Assert.Equal("B级底盘", Text(result, "cardGrid/0/name"));
        result.BackToMenu();
        Engine.RunFrames(5);

        Assert.NotNull(TestGame.Find("MainMenuUIPanel"));
        PlayerInfo p = LocalDataService.GetPlayerInfo();
        Assert.Equal(1000 + 600, p.money);
        Assert.Equal(0, p.diamond);
        DyRoleInfo r = LocalDataService.GetDyRoleById(2);
        // The race gives 120 exp; the level-1 requirement is subtracted on reaching level 2 and
        // the remainder is kept.
        Assert.Equal((2, 120 - Tools.CalcRoleExp(1), 1 + 5), (r.level, r.exp, r.seed));
        // Mileage rises from 7 by between 1 and 999.
        Assert.InRange(r.mileage, 7 + 1, 7 + 999);
        DyMapInfo map = LocalDataService.GetDyMapInfoById(2);
        Assert.Equal((0, 2, true, false, true), (map.state, map.star, map.target0, map.target1, map.target2));
        Assert.Equal(Tools.ParseTimeToString(time), map.btime);
        Assert.Equal(1, LocalDataService.GetDyMapInfoById(3).state);
        Assert.Equal(1, LocalDataService.GetComponentInfoById(4).num);
        Assert.Equal(0, LocalDataService.GetComponentInfoById(2).num);
        Assert.Equal(2, MainMenuUICtrl.lastPassLevel);
    }

    /// <summary>
    /// Starting 100 short of level 20 with 120 earned leaves 20 exp at level 20, and achievement 42
    /// (index 41) counts it.
    /// </summary>
    [Fact]
    public void J12_ALevel19DriverReachesLevel20WithTheRestOfTheExperience()
    {
        StartRace(2, level: 19, exp: Tools.CalcRoleExp(19) - 100);
        Cross(GameManager.currentCar, GameManager.laps);
        MainGameResultUICtrl result = ToResult();
        Assert.EndsWith("20", Text(result, "nameandlevel"));
        result.BackToMenu();
        Engine.RunFrames(5);
        DyRoleInfo r = LocalDataService.GetDyRoleById(2);
        Assert.Equal((20, 120 - 100, 1 + 5), (r.level, r.exp, r.seed));
        Assert.Equal(1, LocalDataService.GetAllAchievements()[42 - 1].num);
    }

    /// <summary>
    /// The first win pays 600 (1600), and reloading costs 5 stamina (10 to 5). On the second
    /// result, the first flip is free and gives component 2, and the second costs 10 diamonds (15
    /// to 5) for component 6. The third is refused at 5, leaving component 15 at 0. Going back to
    /// the menu adds the second 600 for 2200.
    /// </summary>
    [Fact]
    public void J12_ReloadLevelTakesStaminaAndLaterFlipsCostTenDiamondsWhileTheyLast()
    {
        StartRace(2, sp: 10, diamond: 15);
        Cross(GameManager.currentCar, GameManager.laps);
        ToResult().ReloadLevel();
        Assert.Equal((1600, 5), (LocalDataService.GetPlayerInfo().money, LocalDataService.GetPlayerInfo().sp));
        Countdown();
        Cross(GameManager.currentCar, GameManager.laps);
        ToResult();
        Flip(0);   // free, and no first pass now: the card's own reward, C engine (2)
        Assert.Equal((1, 0), (LocalDataService.GetComponentInfoById(2).num, LocalDataService.GetComponentInfoById(4).num));
        Flip(1);   // 10 diamonds, B suspension (6)
        Assert.Equal((5, 1), (LocalDataService.GetPlayerInfo().diamond, LocalDataService.GetComponentInfoById(6).num));
        Flip(2);   // 5 diamonds left: refused
        Assert.Equal("钻石不够,无法继续翻卡", Message());
        Assert.Equal((5, 0), (LocalDataService.GetPlayerInfo().diamond, LocalDataService.GetComponentInfoById(15).num));
        MainGameResultUICtrl.instance.BackToMenu();
        Engine.RunFrames(5);
        Assert.Equal((2200, 5), (LocalDataService.GetPlayerInfo().money, LocalDataService.GetPlayerInfo().diamond));
    }

    /// <summary>
    /// With 4 stamina, reloading shows a message and keeps the same result screen. The 1600 coins
    /// show the win was already saved once, so BackToMenu must add neither coins nor mileage again.
    /// </summary>
    [Fact]
    public void J12_ReloadLevelShortOfStaminaShowsTheMessageAndBackToMenuSavesOnce()
    {
        StartRace(2, sp: 4);
        Cross(GameManager.currentCar, GameManager.laps);
        MainGameResultUICtrl result = ToResult();
        result.ReloadLevel();
        Engine.RunFrames(5);
        Assert.StartsWith("没有足够的体力值", Message());
        Assert.Same(result, MainGameResultUICtrl.instance);
        Assert.Equal((1600, 4), (LocalDataService.GetPlayerInfo().money, LocalDataService.GetPlayerInfo().sp));
        int mileage = LocalDataService.GetDyRoleById(2).mileage;
        result.BackToMenu();
        Engine.RunFrames(5);
        Assert.Equal(1600, LocalDataService.GetPlayerInfo().money);
        Assert.Equal(mileage, LocalDataService.GetDyRoleById(2).mileage);
    }

    /// <summary>
    /// Quitting from the result screen must commit the same money, stars and unlock that BackToMenu
    /// does.
    /// </summary>
    [Fact]
    public void J12_QuittingOnTheResultScreenAfterAWinSavesIt()
    {
        StartRace(2);
        Cross(GameManager.currentCar, GameManager.laps);
        ToResult();
        Application.Quit();
        Assert.Equal(1000 + 600, LocalDataService.GetPlayerInfo().money);
        Assert.Equal(2, LocalDataService.GetDyMapInfoById(2).star);
        Assert.Equal(1, LocalDataService.GetDyMapInfoById(3).state);
    }

    /// <summary>
    /// Pointing the car 0.2 downward must raise the camera more than 0.4 above its rest height
    /// within 50 frames. Once level again, it must settle within 0.02 of rest after 100 frames.
    /// </summary>
    [Fact]
    public void J10_TheChaseCameraRisesDownhillAndSettlesBackOnLevelGround()
    {
        StartRace(2);
        float rest = CarCamera.instance.height;
        GameManager.currentCar.transform.forward = new Vector3(0, -0.2f, 1);
        Engine.RunFrames(50);
        Assert.True(CarCamera.instance.height > rest + 0.4f);
        GameManager.currentCar.transform.forward = Vector3.forward;
        Engine.RunFrames(100);
        Assert.InRange(CarCamera.instance.height, rest - 0.02f, rest + 0.02f);
    }

    /// <summary>
    /// Map 5's result queues the MainMenuPopUp.AMG offer. Once car 13 is owned, the reload's result
    /// must drop that offer while still listing MainMenuUICtrl.popup.
    /// </summary>
    [Fact]
    public void OffersAfterAnOddMapRaceAreThatRacesOnly()
    {
        StartRace(5);
        Cross(GameManager.currentCar, GameManager.laps);
        ToResult();
        Assert.Contains(MainMenuUICtrl.MainMenuPopUp.AMG, MainMenuUICtrl.popupList);
        LocalDataService.InsertDyCarInfo(new DyCarInfo { id = 2, st_id = 13 });   // the AMG is bought meanwhile
        MainGameResultUICtrl.instance.ReloadLevel();
        Countdown();
        Cross(GameManager.currentCar, GameManager.laps);
        ToResult();
        Assert.DoesNotContain(MainMenuUICtrl.MainMenuPopUp.AMG, MainMenuUICtrl.popupList);
        Assert.Contains(MainMenuUICtrl.popup, MainMenuUICtrl.popupList);
    }
}
