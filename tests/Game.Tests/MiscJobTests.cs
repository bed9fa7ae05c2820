/*
 * Covers achievements, settings and quit, stamina regeneration and purchase, the licence shop and
 * the PVP button, all through the same harness. StartAtMenu edits and saves a new save, then
 * starts at the main menu, and messages plus frame runs drive the UI. Player re-reads the saved
 * record on each access, so checks see the last write rather than a held copy. Text reads a label
 * or falls back to a sprite name, which is how on/off toggles are checked.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Jobs J19-J23: achievements, settings and quit, stamina upkeep, VIP licence, PVP.</summary>
public class MiscJobTests
{
    static PlayerInfo Player => LocalDataService.GetPlayerInfo();

    static GameObject Menu => TestGame.Find("MainMenuUIPanel");

    /// <summary>A label's text, or the sprite name where the node carries no label.</summary>
    static string Text(GameObject panel, string node)
    {
        Transform t = panel.transform.Find(node);
        // FirstOrDefault yields null when the node has no UILabel, which selects the sprite
        // fallback.
        UILabel label = t.GetComponents<UILabel>().FirstOrDefault();
        return label != null ? label.text : t.GetComponent<UISprite>().spriteName;
    }

    static string Message => Text(TestGame.Find("MessageBox(Clone)"), "messagelb");

    /// <summary>A saved game past driver select (lead 2), with the given changes, opened at the main menu.</summary>
    static void StartAtMenu(Action<PlayerInfo> edit = null)
    {
        TestGame.NewSave();
        PlayerInfo p = LocalDataService.GetPlayerInfo();
        // Only roleid is set to lead 2; selectroleid and the driver records keep their new-save
        // values.
        p.roleid = 2; p.teamname = "Alpha"; p.uiguide = 10;
        edit?.Invoke(p);
        LocalDataService.UpdatePlayerInfo(p);
        TestGame.Start();
    }

    /// <summary>
    /// Marking achievement 30 complete makes its box pop up when the main menu opens. Claiming it
    /// raises diamonds from 5 to 25. Achievement id n sits at index n-1 of GetAllAchievements, so
    /// id 30 is checked at [29].
    /// </summary>
    [Fact]
    public void J19_CompletedAchievementPopsUpAndItsRewardIsClaimed()
    {
        StartAtMenu(p => p.diamond = 5);
        AchievementManager.UpdateAchievementState(30, 1);   // as a three-star race result does
        Send(Menu, "OpenMainMenuUI");
        GameObject box = TestGame.Find("AchievementBox");
        Engine.RunFrames(30);
        Assert.Equal("任意关卡三星", Text(box, "content"));
        Send(box, "OpenAchievementUI");
        GameObject row = TestGame.Find("AchievementPanel").transform.Find("normalachievements/030AchievementChild").gameObject;
        Assert.Equal("领取", Text(row, "gainlabel"));
        Send(row.transform.Find("gainbtn").gameObject, "OnClick");
        Assert.Equal("已领取", Text(row, "gainlabel"));
        Assert.Equal(25, Player.diamond);
        Assert.True(LocalDataService.GetAllAchievements()[29].isgain);
    }

    /// <summary>
    /// Achievement 66 is completed by hand and claimed, which must set gain on the driver named by
    /// its rewardid.
    /// </summary>
    [Fact]
    public void J19_ClaimedDriverRewardIsSaved()
    {
        StartAtMenu();
        Achievement a = LocalDataService.GetAllAchievements()[65];   // id 66: rewards driver 5
        a.num = a.totalnum; a.iscomplete = true;
        LocalDataService.UpdateAchievement(a);
        Send(Menu, "OpenAchievementUI");
        GameObject row = TestGame.Find("AchievementPanel").transform.Find("normalachievements/066AchievementChild").gameObject;
        Send(row.transform.Find("gainbtn").gameObject, "OnClick");
        Assert.Equal(1, LocalDataService.GetDyRoleById(a.rewardid).gain);
    }

    /// <summary>
    /// Sound and music both end false in the save. MoreGames and the confirmed quit reach the
    /// platform as the two recorded calls, and the btn_0 choice closes the panel.
    /// </summary>
    [Fact]
    public void J20_SettingsSaveSoundAndMusicAndQuitGoesToThePhone()
    {
        StartAtMenu();
        // Cleared so only calls made in this test are compared.
        AndroidJavaObject.calls.Clear();
        Send(Menu, "ApplicationQuit");
        GameObject set = TestGame.Find("SetChild");
        Send(set, "ChooseItem", "btn_1");
        Assert.Equal("on", Text(set, "btns0"));
        Send(set, "MusciCtr", "btn_0");
        Send(set, "MusciCtr", "btnm1");
        Assert.False(Player.sound);
        Assert.False(Player.music);
        Assert.Equal("off", Text(set, "btnm1"));
        Send(set, "MoreGames");
        Send(set, "ApplicationQuit", "btn_1");
        Assert.Equal(new[] { "MoreGames", "exitGame" }, AndroidJavaObject.calls);
        Send(set, "ApplicationQuit", "btn_0");
        Assert.Null(TestGame.Find("SetChild"));
    }

    /// <summary>
    /// From 97 stamina, nothing is added through 2990 frames, one point arrives by 3010, one more
    /// after 6000 further frames, and none beyond the cap of 99.
    /// </summary>
    [Fact]
    public void J21_StaminaTimerAddsAPointAfterAMinuteThenEveryTwoUpToTheCap()
    {
        StartAtMenu(p => p.sp = 97);
        Engine.RunFrames(2990);
        Assert.Equal(97, Player.sp);
        Engine.RunFrames(20);
        Assert.Equal(98, Player.sp);
        Assert.Equal("98", Text(Menu, "vit"));
        Engine.RunFrames(6000);
        Assert.Equal(99, Player.sp);
        Engine.RunFrames(6000);
        Assert.Equal(99, Player.sp);
    }

    [Fact]
    public void J21_OfflineStaminaCappedAt99IsSaved()
    {
        // A stamp a little over 30 minutes old must bring 80 up to exactly 99 by the time the game
        // has started, not beyond.
        StartAtMenu(p => { p.sp = 80; p.sptime = DateTime.Now.AddMinutes(-30).AddSeconds(-5).ToString(); });
        Assert.Equal(99, Player.sp);
    }

    /// <summary>
    /// At 99 the stamina purchase shows the cap message and makes no billing call.
    /// </summary>
    [Fact]
    public void J21_StaminaPurchaseIsRefusedAtTheCap()
    {
        StartAtMenu(p => p.sp = 99);
        AndroidJavaObject.calls.Clear();
        Send(Menu, "CostRMB", "x_0");
        Assert.Equal("体力已达上限", Message);
        Send(TestGame.Find("MessageBox(Clone)"), "OkButton");
        Assert.Empty(AndroidJavaObject.calls);
    }

    [Fact]
    public void J22_LicenceBoxLeadsToTheShopWhereCoinsAndDiamondsBuyUses()
    {
        // lead 2 holds a B licence; car 15 (the owned intro car) is an A car
        StartAtMenu(p => { p.carid = 15; p.money = 5000; p.diamond = 100; });
        // The licence instruction box comes first. StartGame with car 15 and a B-licence driver
        // then raises LicenceBox.
        Send(Menu, "VipLicInstruction");
        Assert.StartsWith("VIP驾照", Message);
        Send(Menu, "StartGame");
        Send(TestGame.Find("LicenceBox"), "OpenShopUI", null, 3);
        GameObject shop = TestGame.Find("ShopUI");
        Assert.True(shop.transform.Find("item2").gameObject.activeSelf);
        // The two purchases together take all 5000 coins and 100 diamonds and leave 20 licences.
        Send(shop, "BuyMoney", "x_1");
        Send(shop, "BuyMoney", "x_2");
        Assert.Equal(new[] { 20, 0, 0 }, new[] { Player.licnum, Player.money, Player.diamond });
        Send(shop, "ShopUIToMainMenu", null, 5);
        Send(Menu, "StartGame", null, 3);
        Assert.NotNull(TestGame.Find("MainMapUIPanel"));
        // useLic is static on the menu controller and marks that the started race uses a licence.
        // It must be false again once a car that needs none is chosen.
        Assert.True(MainMenuUICtrl.useLic);

        OwnStarterCar();   // the Mini, a C car, needs no licence
        Send(TestGame.Find("MainMapUIPanel"), "BackMainMenu", null, 5);
        Send(Menu, "RightArrow");
        Send(Menu, "StartGame", null, 3);
        Assert.False(MainMenuUICtrl.useLic);
    }

    [Fact]
    public void J22_TooFewDiamondsBuyNoLicence()
    {
        // With 99 diamonds, buying via x_2 is refused without changing licences or diamonds.
        StartAtMenu(p => p.diamond = 99);
        Send(Menu, "OpenShopUI", null, 3);
        Send(TestGame.Find("ShopUI"), "BuyMoney", "x_2");
        Assert.StartsWith("您的钻石不足", Message);
        Assert.Equal(new[] { 0, 99 }, new[] { Player.licnum, Player.diamond });
    }

    /// <summary>
    /// With a licence and car 15 the map screen opens, and its PVP button only shows a message.
    /// </summary>
    [Fact]
    public void J23_PvpIsComingSoon()
    {
        StartAtMenu(p => { p.carid = 15; p.licnum = 1; });
        Send(Menu, "StartGame", null, 3);
        Send(TestGame.Find("MainMapUIPanel"), "PVPGame");
        Assert.Equal("敬请期待!!!", Message);
    }
}
