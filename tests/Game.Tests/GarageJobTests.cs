/*
 * Drives the game's opening flow and garage screen end to end through the test harness. Each test
 * builds a new save, edits the player record and lead driver through LocalDataService, starts the
 * game, then sends UI messages and runs frames before checking saved records and label text.
 * StartAtMenu is the shared setup for tests that begin at the main menu. SetParts seeds component
 * counts, and Touch fakes one touch frame on a menu node. Records are written before
 * TestGame.Start so the started game begins from them.
 */
using System;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Jobs J1-J7: new team and lead driver, intro race start, starter pack and guide, garage.</summary>
public class GarageJobTests
{
    /// <summary>
    /// Looked up by name on every access rather than cached, so each use finds the panel present in
    /// the scene at that moment.
    /// </summary>
    static GameObject Menu => TestGame.Find("MainMenuUIPanel");


    /// <summary>A saved game past driver select, with lead 1 and the given changes, opened at the main menu.</summary>
    static void StartAtMenu(int uiguide, Action<PlayerInfo> edit = null)
    {
        // The fetched record is changed in memory and written back only after the edit callback,
        // so the defaults here and the caller's changes are saved in one write.
        TestGame.NewSave();
        PlayerInfo p = LocalDataService.GetPlayerInfo();
        // Driver 1 is both the current and the selected role. A uiguide of 0 is the state before
        // the starter pack is claimed (J3), and 10 is what the garage tests use to be past the
        // guide.
        p.roleid = p.selectroleid = 1; p.teamname = "Alpha"; p.uiguide = uiguide;
        DyRoleInfo r = LocalDataService.GetDyRoleById(1);
        // Unlocks, gains and sets to level 1 the same driver record that J1 shows driver select
        // saving.
        r.unlock = r.gain = r.level = 1;
        LocalDataService.UpdateDyRole(r);
        if (uiguide > 0)
        {   // the starter pack has turned the intro race's car record into car 1
            OwnStarterCar();
        }
        // The caller's edit runs after the defaults so it can override them, as J5 does with carid
        // 7 and diamond 400. It can also write other records, as J6 does with SetParts.
        edit?.Invoke(p);
        LocalDataService.UpdatePlayerInfo(p);
        TestGame.Start();
    }

    /// <summary>
    /// Sets the owned count of each listed component id to num. For example, SetParts(2, 4, 5, 6,
    /// 17) gives two of each of the four parts J6 composes from.
    /// </summary>
    static void SetParts(int num, params int[] ids)
    {
        foreach (int id in ids) LocalDataService.UpdateComponentInfoById(id, num);
    }

    /// <summary>
    /// Fakes one touch frame for the UI camera: sets the selected object and an optional raycast
    /// hit, injects a single touch of the given phase, and runs one frame. Began, then Moved with a
    /// hit on another node, then Ended emulates a drag from one button onto another.
    /// </summary>
    static void Touch(TouchPhase phase, string selected, string hit = null)
    {
        UICamera.selectedObject = Menu.transform.Find(selected).gameObject;
        // Only the Moved step passes hit, standing for the collider the finger is over.
        if (hit != null) UICamera.lastHit = new RaycastHit { collider = Menu.transform.Find(hit).GetComponent<BoxCollider>() };
        Input.touches = new[] { new Touch { phase = phase } };
        Engine.RunFrames(1);
        // Cleared so the same touch is not seen again on the following frames.
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Picking driver index 0, randomising a team name and confirming must save that name, driver 1
    /// as both roleid and selectroleid, and driver 1 unlocked, gained and at level 1, while driver
    /// 2 stays ungained. The name is read back from the label, so any random result passes.
    /// </summary>
    [Fact]
    public void J1_NewTeamSavesNameAndLeadDriver()
    {
        TestGame.NewSave();
        TestGame.Start();
        GameObject select = TestGame.Find("SelectRoleUIPanel");
        Send(select, "SelectRoleMan", "0");
        Send(select, "RandomTeamName");
        string team = Label(select, "teamname");
        Send(select, "ConfirmRoleMan");

        PlayerInfo p = LocalDataService.GetPlayerInfo();
        Assert.Equal(team, p.teamname);
        Assert.Equal(1, p.roleid);
        Assert.Equal(1, p.selectroleid);
        DyRoleInfo lead = LocalDataService.GetDyRoleById(1);
        Assert.Equal((1, 1, 1), (lead.unlock, lead.gain, lead.level));
        Assert.Equal(0, LocalDataService.GetDyRoleById(2).gain);
    }

    /// <summary>
    /// Confirming without picking a driver still enters the intro race on map 1 with car 15 and
    /// role 2. Clicking through the intro and finishing must then set storyboard2 and return to the
    /// main menu in the UIGame scene.
    /// </summary>
    [Fact]
    public void J2_ConfirmingTheTeamStartsTheIntroRace()
    {
        TestGame.NewSave();
        TestGame.Start();
        GameObject select = TestGame.Find("SelectRoleUIPanel");
        Send(select, "RandomTeamName");
        Send(select, "ConfirmRoleMan");
        // A few frames let the scene change complete before the loaded level is checked.
        Engine.RunFrames(3);

        Assert.Equal("MainGame", Application.loadedLevelName);
        Assert.Equal(1, GameManager.stMapInfo.id);
        Assert.Equal(15, GameManager.stCarInfo.id);
        Assert.Equal(2, GameManager.stRoleInfo.id);

        // the intro's dialogue, the VIP gift and the two steering steps, then the finish line
        Send(TestGame.Find("ConversationUIPanel"), "Next");
        Send(TestGame.Find("ConversationUIPanel"), "Next");
        // The frames arguments give animations and scripted steps time to run between clicks; they
        // count frames, not seconds.
        Send(TestGame.Find("MainGameUIPanel"), "CloseVIPGift", frames: 300);
        Send(TestGame.Find("step1Btn"), "OnClick", frames: 50);
        Send(TestGame.Find("step2Btn"), "OnClick", frames: 50);
        // RaceFinished is sent directly with the player's car instead of driving to the line; the
        // trailing 50 is the frame count.
        Send(TestGame.Find("MainGame"), "RaceFinished", GameManager.currentCar, 50);
        Send(TestGame.Find("ConversationUIPanel"), "Next");
        Send(TestGame.Find("ConversationUIPanel"), "Next", frames: 400);

        Assert.Equal(1, LocalDataService.GetPlayerInfo().storyboard2);
        Assert.Equal("UIGame", Application.loadedLevelName);
        Assert.NotNull(TestGame.Find("MainMenuUIPanel"));
    }

    /// <summary>
    /// Claiming the starter pack from uiguide 0 pays the listed coins, items and licences, makes
    /// car 1 match its static record and gives one of component 5. The two guide buttons then buy
    /// car 2.
    /// </summary>
    [Fact]
    public void J3_StarterPackThenGuideBuysTheSecondCar()
    {
        StartAtMenu(0);
        Send(TestGame.Find("TeachLead"), "ConfirmReceive");

        PlayerInfo p = LocalDataService.GetPlayerInfo();
        Assert.Equal((6000, 5, 5, 5, 10, 1), (p.money, p.nos, p.magnet, p.fix, p.licnum, p.uiguide));
        StCarInfo st = LocalDataService.GetStCarInfoById(1);
        DyCarInfo car = LocalDataService.GetDyCarInfoById(1);
        Assert.Equal((1, st.power, st.smart, st.speed), (car.st_id, car.power, car.smart, car.speed));
        Assert.Equal(1, LocalDataService.GetComponentInfoById(5).num);

        Send(TestGame.Find("btn_step1"), "OnClick");   // guide step 1: next car
        Send(TestGame.Find("btn_step2"), "OnClick");   // guide step 2: buy it
        p = LocalDataService.GetPlayerInfo();
        // Money falls from 6000 to 3000 across the guide purchase, and uiguide moves on to 3.
        Assert.Equal((3, 2, 3000), (p.uiguide, p.carid, p.money));
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(2));
    }

    /// <summary>
    /// Confirmguide is the other path out of uiguide 0. It sets uiguide 1, 15 licences, 11000 coins
    /// and 220 diamonds, and rewrites car 1's checked stats from its catalogue row.
    /// </summary>
    [Fact]
    public void J3_ConfirmguideResetsCarOneToItsCatalogueStats()
    {
        StartAtMenu(0);
        Send(Menu, "Confirmguide");

        PlayerInfo p = LocalDataService.GetPlayerInfo();
        Assert.Equal((1, 15, 11000, 220), (p.uiguide, p.licnum, p.money, p.diamond));
        StCarInfo st = LocalDataService.GetStCarInfoById(1);
        DyCarInfo car = LocalDataService.GetDyCarInfoById(1);
        Assert.Equal((st.id, st.speed, st.turto, st.power, st.smart, st.hp, st.mana),
            (car.st_id, car.speed, car.turto, car.power, car.smart, car.hp, car.mana));
    }

    [Fact]
    public void J4_ArrowsWrapThroughTheGarageAndThePickerJumpsToAQuality()
    {
        // uiguide 10 keeps guide steps out of the way of the arrow and picker checks.
        StartAtMenu(10);
        Send(Menu, "LeftArrow");   // car 1 -> last player car, 15
        StCarInfo st = LocalDataService.GetStCarInfoById(15);
        DyRoleInfo r = LocalDataService.GetDyRoleById(1);
        // Recomputes the expected combat value from car 15's static stats and driver 1's ap, at
        // and ash percentages, then rounds up. With all three at 0 it is 3*power + 4*turto +
        // 10.2*speed + 3*hp + 3*mana + 4*smart, and the label must show exactly that integer.
        int combat = Mathf.CeilToInt((float)((1 + r.ap / 100f) * 3 * st.power + (1 + r.at / 100f) * 4 * st.turto
            + 10.2 * st.speed + 3 * st.hp + 3 * st.mana + (1 + r.ash / 100f) * 4 * st.smart));
        Assert.Equal(st.name, Label(Menu, "carname"));
        Assert.Equal("20000金币", Label(Menu, "costInfo"));
        Assert.Equal(combat.ToString(), Label(Menu, "combatnum"));
        Assert.Equal(1, LocalDataService.GetPlayerInfo().carid);   // an unowned car is not kept

        Send(Menu, "RightArrow");  // 15 -> 1
        Assert.Equal(LocalDataService.GetStCarInfoById(1).name, Label(Menu, "carname"));

        // A drag from btn_C onto btn_A picks quality A. The 20 frames afterwards let the garage
        // move to that quality's car and relabel the picker.
        Touch(TouchPhase.Began, "btn_C");
        Touch(TouchPhase.Moved, "btn_C", "btn_A");
        Touch(TouchPhase.Ended, "btn_C");
        Engine.RunFrames(20);
        Assert.Equal(LocalDataService.GetStCarInfoByQuality("A").name, Label(Menu, "carname"));
        Assert.Equal("A", Label(Menu, "btn_C"));
    }

    /// <summary>
    /// Car 7 is paid for in diamonds directly (400 to 100). Cars 8 and 14 go through a confirm box
    /// to billing, which adds no car and leaves diamonds at 100.
    /// </summary>
    [Fact]
    public void J5_BuysWithDiamondsAndSendsCarsEightAndFourteenToBilling()
    {
        StartAtMenu(10, p => { p.carid = 7; p.diamond = 400; });
        Send(Menu, "BuyCar");      // car 7 costs 300 diamonds
        Assert.Equal(100, LocalDataService.GetPlayerInfo().diamond);
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(7));

        foreach (int id in new[] { 8, 14 })
        {
            while (MainMenuUICtrl.instance.carId != id) Send(Menu, "RightArrow");
            Send(Menu, "BuyCar");
            Send(TestGame.Find("MessageBox(Clone)"), "OkButton");
        }
        // AndroidJavaObject.calls keeps requests in order, so the two purchases must produce
        // exactly these two strings.
        Assert.Equal(new[] { "Pay 036", "Pay 033" }, AndroidJavaObject.calls);
        Assert.Null(LocalDataService.GetDyCarInfoByStId(8));
        Assert.Null(LocalDataService.GetDyCarInfoByStId(14));
        Assert.Equal(100, LocalDataService.GetPlayerInfo().diamond);
    }

    /// <summary>
    /// With 3000 coins the 20000-coin car 15 (see J4) is unaffordable. A message opens with shop
    /// tab 7 selected, and neither the car nor the coins change.
    /// </summary>
    [Fact]
    public void J5_TooFewCoinsOpensTheCoinOfferAndBuysNothing()
    {
        StartAtMenu(10, p => { p.carid = 15; p.money = 3000; });
        Send(Menu, "BuyCar");
        Assert.StartsWith("您的金币不足", Label(TestGame.Find("MessageBox(Clone)"), "messagelb"));
        Assert.Equal(7, ShopUI.shopId);
        Assert.Null(LocalDataService.GetDyCarInfoByStId(15));
        Assert.Equal(3000, LocalDataService.GetPlayerInfo().money);
    }

    /// <summary>
    /// The first compose builds car 5 at star 0 from two each of parts 4, 5, 6 and 17, using one of
    /// each. The second compose uses the rest to reach star 1 with 12 more speed. That also counts
    /// toward achievement 32, which sits at index 31.
    /// </summary>
    [Fact]
    public void J6_ComposesACarFromPartsThenRaisesItsStar()
    {
        // SetParts runs inside the edit callback, so the parts are saved before the game starts.
        StartAtMenu(10, p => { p.carid = 5; SetParts(2, 4, 5, 6, 17); });
        Send(Menu, "ComposeCarComponent");
        DyCarInfo car = LocalDataService.GetDyCarInfoByStId(5);
        Assert.Equal(0, car.star);
        Assert.Equal(1, LocalDataService.GetComponentInfoById(17).num);

        Send(Menu, "ComposeCarComponent");
        car = LocalDataService.GetDyCarInfoByStId(5);
        Assert.Equal((1, LocalDataService.GetStCarInfoById(5).speed + 12f), (car.star, car.speed));   // B growth, band 0
        Assert.All(new[] { 4, 5, 6, 17 }, id => Assert.Equal(0, LocalDataService.GetComponentInfoById(id).num));
        Assert.Equal(1, LocalDataService.GetAllAchievements()[31].num);   // ach 32: car at star 1
    }

    /// <summary>
    /// Without parts, a confirmed upgrade costs 100 diamonds: 150 falls to 50 and the star goes to
    /// 1. The second attempt hits the diamond shortage message, and star and diamonds stay
    /// unchanged.
    /// </summary>
    [Fact]
    public void J6_UpgradeWithoutPartsSpendsDiamondsThenOffersMore()
    {
        // Car 5 is inserted already owned with speed 260, so compose goes straight to the upgrade
        // path.
        StartAtMenu(10, p => { p.carid = 5; p.diamond = 150; LocalDataService.InsertDyCarInfo(new DyCarInfo { st_id = 5, speed = 260 }); });
        Send(Menu, "ComposeCarComponent");
        Send(TestGame.Find("MessageBox(Clone)"), "OkButton");   // "100钻石 升级"
        Assert.Equal(1, LocalDataService.GetDyCarInfoByStId(5).star);
        Assert.Equal(50, LocalDataService.GetPlayerInfo().diamond);

        Send(Menu, "ComposeCarComponent");
        Send(TestGame.Find("MessageBox(Clone)"), "OkButton");
        Assert.StartsWith("您的钻石不足", Label(TestGame.Find("MessageBox(Clone)"), "messagelb"));
        Assert.Equal(1, LocalDataService.GetDyCarInfoByStId(5).star);
        Assert.Equal(50, LocalDataService.GetPlayerInfo().diamond);
    }

    /// <summary>
    /// The node names item01, item11 and item21 stand for slots 0 to 2. Each prompt must name the
    /// C-type part at parts[slot].
    /// </summary>
    [Fact]
    public void J6_LackPromptNamesThePartOfThatSlot()
    {
        StartAtMenu(10);
        ComponentInfo[] parts = LocalDataService.GetComponentInfosByType("C");
        for (int slot = 0; slot < 3; slot++)
        {
            Send(Menu, "PromptLackComponent", "item" + slot + "1");
            Assert.Contains(parts[slot].name, Label(TestGame.Find("MessageBox(Clone)"), "messagelb"));
        }
    }

    /// <summary>
    /// Tapping the car collider (Began then Ended on it) enters the 3D view and shows the colour
    /// buttons. Recolouring saves on owned car 1. On unowned car 2 it creates no record and leaves
    /// car 1's colour at 3.
    /// </summary>
    [Fact]
    public void J7_TapCarThenRecolourSavesOnlyAnOwnedCar()
    {
        StartAtMenu(10);
        Touch(TouchPhase.Began, "carBoxCollider");
        Touch(TouchPhase.Ended, "carBoxCollider");
        Assert.True(MainMenuUICtrl.instance.isEnter3D);
        Assert.True(Menu.transform.Find("4").gameObject.activeSelf);   // colour buttons shown

        Send(Menu, "ChangeCarColour", "3");
        Assert.Equal(3, LocalDataService.GetDyCarInfoById(1).color);

        // Set on the controller directly to show an unowned car without stepping the arrows.
        MainMenuUICtrl.instance.carId = 2;     // Golf, not owned
        Send(Menu, "ChangeCarColour", "2");
        Assert.Null(LocalDataService.GetDyCarInfoByStId(2));
        Assert.Equal(3, LocalDataService.GetDyCarInfoById(1).color);
    }
}
