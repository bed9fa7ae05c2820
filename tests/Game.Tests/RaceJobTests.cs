/*
 * Exercises the map screen, the race setup screen, and the in-race HUD, pause menu and revive
 * offer. StartAtMap writes a save past both guides with driver 1, the starter car and 30 stamina,
 * starts the game and presses StartGame on the menu. Later steps open the setup panel, start the
 * race and click through dialogue until GameManager.isGaming is set. Sql edits the static database
 * file for values the data layer cannot set, and SetMap writes a map's state and goal flags.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Jobs J8-J11: pick a level, prepare the race, race (HUD, pause menu), revive.</summary>
public class RaceJobTests
{
    static GameObject Map => TestGame.Find("MainMapUIPanel");
    static GameObject Configure => TestGame.Find("MainConfigureUIpanel");
    static GameObject Hud => TestGame.Find("MainGameUIPanel");

    static PlayerInfo Saved => LocalDataService.GetPlayerInfo();

    /// <summary>A saved game past the guide (lead 1 in car 1, 30 stamina), opened at the map screen.</summary>
    static void StartAtMap(Action<PlayerInfo> edit = null, Action data = null)
    {
        TestGame.NewSave();
        PlayerInfo p = Saved;
        p.roleid = p.selectroleid = 1; p.teamname = "Alpha"; p.uiguide = 10; p.gameguide = 15;
        // With 30 stamina as the base, each race start in these tests leaves 25.
        p.storyboard1 = p.storyboard2 = 1; p.sp = 30; p.sptime = "";
        edit?.Invoke(p);
        LocalDataService.UpdatePlayerInfo(p);
        DyRoleInfo r = LocalDataService.GetDyRoleById(1);
        r.unlock = r.gain = r.level = 1;
        LocalDataService.UpdateDyRole(r);
        // The starter car is written after the edit callback, and data runs last, so callbacks can
        // add or overwrite records such as a second car or map states.
        OwnStarterCar();
        data?.Invoke();
        TestGame.Start();
        Send(TestGame.Find("MainMenuUIPanel"), "StartGame");
        // 30 frames let the map screen open before the test acts on it.
        Engine.RunFrames(30);
    }

    static void OpenConfigure()
    {
        Send(Map, "OpenMainConfigureUI");
        Engine.RunFrames(30);
    }

    /// <summary>Starts the race from the setup screen, clicks through the opening dialogue and the countdown.</summary>
    static void StartRace()
    {
        Send(Configure, "StartGame");
        Engine.RunFrames(60);
        GoRace();
    }

    static void GoRace()
    {
        // Clicks Next until no conversation panel remains. The 250 frames then cover the
        // countdown, and the assertion fails if the race has not begun.
        for (GameObject conv; (conv = TestGame.Find("ConversationUIPanel")) != null;) Send(conv, "Next");
        Engine.RunFrames(250);
        Assert.True(GameManager.isGaming);
    }

    /// <summary>Changes a static row the data layer has no setter for.</summary>
    static void Sql(string sql)
    {
        // Pooling=False makes disposing actually close the file when the using block ends.
        using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, "staticdb.db") + ";Pooling=False"))
        {
            c.Open();
            using (SqliteCommand cmd = c.CreateCommand()) { cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
        }
    }

    /// <summary>
    /// Overwrites a map's state and both stored goal flags; by default both flags are cleared.
    /// </summary>
    static void SetMap(int id, int state, bool target0 = false, bool target2 = false)
    {
        DyMapInfo m = LocalDataService.GetDyMapInfoById(id);
        m.state = state; m.target0 = target0; m.target2 = target2;
        LocalDataService.UpdateDyMap(m);
    }

    /// <summary>
    /// Map 3 keeps its new-save state, so its button shows btn_start1 and the setup screen refuses
    /// to open. Map 2 at state 1 shows btn_start0 and the flags SetMap wrote: target and time
    /// complete, mission left incomplete.
    /// </summary>
    [Fact]
    public void J8_SelectLevelShowsTheMapAndALockedMapStaysShut()
    {
        StartAtMap(data: () => SetMap(2, 1, target0: true, target2: true));
        Send(Map, "SelectLevel", "map03");
        Engine.RunFrames(40);
        Assert.Equal("广州", Label(Map, "cityname"));
        Assert.Equal("追逐赛", Label(Map, "type"));
        Assert.Equal("btn_start1", Label(Map, "btn_start"));
        Send(Map, "OpenMainConfigureUI");
        Assert.Equal("关卡未解锁,请完成之前关卡", Message);
        Assert.Null(Configure);

        Send(Map, "SelectLevel", "map02");
        Engine.RunFrames(40);
        Assert.Equal("上海", Label(Map, "cityname"));
        Assert.Equal("btn_start0", Label(Map, "btn_start"));
        // target, mission and time goals each show their own flag
        Assert.Equal(("Base_complete", "Base_incomplete", "Base_complete"),
            (Label(Map, "targetbg"), Label(Map, "skillbg"), Label(Map, "timebg")));
    }

    /// <summary>
    /// propsbtn0 spends all 5 diamonds for one nos, and propsbtn3 all 500 coins for the revive
    /// speed-up. propsbtn1 then lacks diamonds and propsbtn4 lacks coins. Exactly one billing
    /// request, Pay 024, is recorded, and magnet, money and energybonus stay unchanged.
    /// </summary>
    [Fact]
    public void J9_ItemsAndBoostersCostDiamondsAndCoinsAndAShortfallOpensTheOffer()
    {
        StartAtMap(p => { p.diamond = 5; p.money = 500; });
        OpenConfigure();
        Send(Configure, "CostProp", "propsbtn0");
        Send(Configure, "CostProp", "propsbtn3");
        Assert.Equal((0, 1, 0, true), (Saved.diamond, Saved.nos, Saved.money, Saved.rebornspeedup));
        Assert.Equal("1", Label(Configure, "prop0"));
        Assert.Equal("fhjs2", Label(Configure, "rebornSpeed"));

        Send(Configure, "CostProp", "propsbtn1");
        Assert.StartsWith("你的钻石不足", Message);
        Send(TestGame.Find("MessageBox(Clone)"), "OkButton");
        Send(Configure, "CostProp", "propsbtn4");
        Assert.Contains("30000金币", Message);
        Assert.Equal(new[] { "Pay 024" }, AndroidJavaObject.calls);
        Assert.Equal((0, 0, false), (Saved.magnet, Saved.money, Saved.energybonus));
    }

    /// <summary>
    /// Car 7 is owned as dynamic car 2 with hp 140 and mana 120. With one licence, CheckLic sets
    /// useLic without opening LicenceBox, and starting uses the licence and 5 stamina.
    /// </summary>
    [Fact]
    public void J9_CheckLicMarksALicenceUseForACarAboveTheDriversGrade()
    {
        StartAtMap(p => { p.carid = 7; p.licnum = 1; }, () =>
            LocalDataService.InsertDyCarInfo(new DyCarInfo { id = 2, st_id = 7, hp = 140, mana = 120 }));
        OpenConfigure();
        MainMenuUICtrl.useLic = false;
        Send(Configure, "CheckLic");
        Assert.True(MainMenuUICtrl.useLic);
        Assert.Null(TestGame.Find("LicenceBox"));
        Send(Configure, "StartGame");
        Engine.RunFrames(60);
        Assert.Equal((0, 25), (Saved.licnum, Saved.sp));
        Assert.Equal(7, GameManager.stCarInfo.id);
    }

    /// <summary>
    /// Starting costs 5 stamina. NOS uses the saved one and sets the car's nos to 1.5, and Fix
    /// restores full hp from 10. A full power point fires driver 1's dash and is spent. Pause holds
    /// timeScale at 0 until the pause panel is hidden.
    /// </summary>
    [Fact]
    public void J10_StartTakesTheStaminaAndTheHudControlsActOnTheCar()
    {
        StartAtMap(p => { p.nos = 1; p.magnet = 0; p.fix = 1; });
        OpenConfigure();
        StartRace();
        Assert.Equal("MainGame", Application.loadedLevelName);
        Assert.Equal((25, 2), (Saved.sp, GameManager.stMapInfo.id));
        CarCtrl car = GameManager.currentCar;

        Send(Hud, "NOS");
        Assert.Equal((0, 1.5f), (Saved.nos, car.nos));
        car.curHp = 10;
        Send(Hud, "Fix");
        Assert.Equal((0, car.maxHp), (Saved.fix, car.curHp));
        Assert.Equal(car.maxHp.ToString(), Label(Hud, "hp"));

        // Fills the power gauge directly so the skill button has a point to spend.
        MainGameUICtrl.instance.UpdatePowerPoint(1);
        Send(Hud.transform.Find("skill").gameObject, "OnClick");   // lead 1's skill: dash
        Assert.Equal((0, true), (car.curPowerPoint, car.isDash));

        Send(Hud, "Pause");
        Assert.Equal(0f, Time.timeScale);
        Send(TestGame.Find("PauseUICtrl"), "HidePauseUICtrl");
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// With 3 stamina, below the 5 a start costs, the shortage offer opens, stamina stays 3 and the
    /// race scene is not loaded.
    /// </summary>
    [Fact]
    public void J10_TooLittleStaminaOpensTheOfferAndStaysOnTheSetupScreen()
    {
        StartAtMap(p => p.sp = 3);
        OpenConfigure();
        Send(Configure, "StartGame");
        Engine.RunFrames(60);
        Assert.StartsWith("您的体力不足", Message);
        Assert.Equal(3, Saved.sp);
        Assert.NotEqual("MainGame", Application.loadedLevelName);
    }

    /// <summary>
    /// With no magnets, the button opens a paid offer and pauses. Closing it resumes time with no
    /// billing call and no magnet.
    /// </summary>
    [Fact]
    public void J10_AnItemOutOfStockOffersThePackAndPausesUntilCancelled()
    {
        StartAtMap(p => p.magnet = 0);
        OpenConfigure();
        StartRace();
        Send(Hud, "Magnet");
        Engine.RunFrames(10);
        Assert.StartsWith("你确定花费5元一键购买", Message);
        Assert.Equal(0f, Time.timeScale);
        Send(TestGame.Find("MessageBox(Clone)"), "CloseButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(AndroidJavaObject.calls);
        Assert.False(GameManager.currentCar.isMagnet);
    }

    /// <summary>
    /// The pause menu names the level and lists one grid child per enemy. ReloadLevel charges
    /// another 5 stamina (25 to 20). BackToMenu then sets isPauseToMainmenu and reaches the main
    /// menu.
    /// </summary>
    [Fact]
    public void J10_PauseMenuShowsTheLevelAndEnemiesAndReloadTakesTheStamina()
    {
        StartAtMap();
        OpenConfigure();
        StartRace();
        Send(Hud, "Pause");
        GameObject pause = TestGame.Find("PauseUICtrl");
        Assert.Equal("1.第2站", Label(pause, "levelname"));
        Send(pause, "OpenEnemyInfo");
        Assert.Equal(GameManager.enemyInfos.Count, pause.transform.Find("enemyGrid").childCount);
        Send(pause, "OpenLevelInfo");
        Assert.True(pause.transform.Find("levelInfo").gameObject.activeSelf);

        Send(pause, "ReloadLevel");
        Assert.Equal(20, Saved.sp);
        GoRace();
        Send(Hud, "Pause");
        Send(TestGame.Find("PauseUICtrl"), "BackToMenu");
        Engine.RunFrames(2);
        Assert.True(GameManager.isPauseToMainmenu);
        Assert.NotNull(TestGame.Find("MainMenuUIPanel"));
    }

    /// <summary>
    /// Two reloads after the start cost 5 each, taking 30 to 15. Using a fix afterwards must not
    /// undo or repeat those charges, so stamina stays 15 and fix drops to 1.
    /// </summary>
    [Fact]
    public void J10_RestartsKeepTheirStaminaChargeWhenAnItemIsUsedLater()
    {
        StartAtMap(p => p.fix = 2);
        OpenConfigure();
        StartRace();
        for (int i = 0; i < 2; i++)
        {
            Send(Hud, "Pause");
            Send(TestGame.Find("PauseUICtrl"), "ReloadLevel");
            GoRace();
        }
        Send(Hud, "Fix");
        Assert.Equal((15, 1), (Saved.sp, Saved.fix));
    }

    [Fact]
    public void J10_ASetupScreenOpenedAgainStartsTheMapPickedNowAtItsCost()
    {
        // Map 3 becomes the current map with a 7-stamina cost, and map 2 is set to state 0.
        // Reopening setup after picking map 2 must start map 2 and charge its 5 (30 to 25), not
        // map 3's 7.
        StartAtMap(data: () => { SetMap(2, 0); SetMap(3, 1); Sql("UPDATE st_map SET vitnum = 7 WHERE id = 3"); });
        OpenConfigure();                                   // map 3, the current one
        Send(Configure, "CloseMainConfigureUI");
        Engine.RunFrames(30);
        Send(Map, "SelectLevel", "map02");
        Engine.RunFrames(40);
        OpenConfigure();
        Assert.Equal("1.第2站", Label(Configure, "levelname"));
        Send(Configure, "StartGame");
        Engine.RunFrames(60);
        Assert.Equal(2, GameManager.stMapInfo.id);
        Assert.Equal(25, Saved.sp);
    }

    /// <summary>
    /// Shared setup for J11: a race is started and the car destroyed, and 120 frames later the
    /// revive offer must be showing.
    /// </summary>
    static void DestroyCar()
    {
        StartAtMap();
        OpenConfigure();
        StartRace();
        GameManager.currentCar.gameObject.SendMessage("CarDestroy");
        Engine.RunFrames(120);
        Assert.StartsWith("你确定花费2元复活", Message);
    }

    /// <summary>
    /// Accepting sends Pay1 032 to billing. With no payment result delivered, the race stays paused
    /// with the car dead, the mask shown and isGaming still true.
    /// </summary>
    [Fact]
    public void J11_TheReviveOfferGoesToBillingAndTheRaceStaysPausedUnpaid()
    {
        DestroyCar();
        Send(TestGame.Find("MessageBox(Clone)"), "OkButton");
        Engine.RunFrames(50);
        Assert.Equal(new[] { "Pay1 032" }, AndroidJavaObject.calls);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameManager.currentCar.isDead);
        Assert.True(Hud.transform.Find("mask").gameObject.activeSelf);
        Assert.True(GameManager.isGaming);
    }

    /// <summary>
    /// Declining resumes time and ends the race as an HP failure with the failed_hp panel shown.
    /// </summary>
    [Fact]
    public void J11_CancellingTheReviveFailsTheRace()
    {
        DestroyCar();
        Send(TestGame.Find("MessageBox(Clone)"), "CloseButton");
        Assert.Empty(AndroidJavaObject.calls);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal((false, RaceManager.FailedType.HP), (GameManager.isGaming, RaceManager.failedType));
        Assert.True(Hud.transform.Find("failed_hp").gameObject.activeSelf);
    }
}
