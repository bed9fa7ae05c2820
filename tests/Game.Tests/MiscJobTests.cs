using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Jobs J18-J24: depot, achievements, settings and quit, stamina upkeep, VIP licence, PVP, countdowns.</summary>
public class MiscJobTests
{
    static PlayerInfo Player => LocalDataService.GetPlayerInfo();

    static GameObject Menu => TestGame.Find("MainMenuUIPanel");

    /// <summary>A label's text, or the sprite name where the node carries no label.</summary>
    static string Text(GameObject panel, string node)
    {
        Transform t = panel.transform.Find(node);
        UILabel label = t.GetComponents<UILabel>().FirstOrDefault();
        return label != null ? label.text : t.GetComponent<UISprite>().spriteName;
    }

    static string Message => Text(TestGame.Find("MessageBox(Clone)"), "messagelb");


    /// <summary>A saved game past driver select (lead 2), with the given changes, opened at the main menu.</summary>
    static void StartAtMenu(Action<PlayerInfo> edit = null)
    {
        TestGame.NewSave();
        PlayerInfo p = LocalDataService.GetPlayerInfo();
        p.roleid = 2; p.teamname = "Alpha"; p.uiguide = 10;
        edit?.Invoke(p);
        LocalDataService.UpdatePlayerInfo(p);
        TestGame.Start();
    }

    static void SetProps(int copperChests, int copperKeys)
    {
        DyProp[] props = LocalDataService.GetDyPropAllInfos();
        props[0].num = copperChests; props[3].num = copperKeys;
        LocalDataService.UpdatePropInfo(props[0]);
        LocalDataService.UpdatePropInfo(props[3]);
    }

    /// <summary>The depot has no opener in the game; it is opened as its factory expects.</summary>
    static GameObject OpenDepot()
    {
        GameObject depot = MainDepotUICtrl.OpenMainDepotUICtrl(UIManager.instance["2DUI"].target.gameObject, null);
        Engine.RunFrames(1);
        return depot;
    }

    static GameObject CopperChestEntry(GameObject depot) =>
        Enumerable.Range(0, depot.transform.Find("grid").childCount).Select(i => depot.transform.Find("grid").GetChild(i).gameObject)
            .First(c => c.name.StartsWith("3_depot_1_"));

    static int Wealth()
    {
        PlayerInfo p = Player;
        return p.money + p.diamond + LocalDataService.GetAllComponentInfo().Sum(c => c.num);
    }

    [Fact]
    public void J18_DepotOpensACopperChestWithItsKey()
    {
        StartAtMenu();
        SetProps(2, 1);
        GameObject depot = OpenDepot();
        int before = Wealth();
        Send(depot, "DisplayProps", "3");   // the props tab replaces the all-items list
        Transform grid = depot.transform.Find("grid");
        Assert.Equal(new[] { "3_depot_1_0", "3_depot_4_3" }, Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name));
        Send(CopperChestEntry(depot), "SelectItem");
        Assert.Equal("宝箱 ： 铜宝箱", Text(depot, "title"));
        Assert.True(depot.transform.Find("btn_0").gameObject.activeSelf);
        Send(depot, "OpenBox");
        DyProp[] props = LocalDataService.GetDyPropAllInfos();
        Assert.Equal(new[] { 1, 1, 0 }, new[] { props[0].num, props[0].total, props[3].num });
        Assert.True(Wealth() > before);
        Assert.StartsWith("恭喜你获得", Message);
    }

    [Fact]
    public void J18_ChestWithoutAKeyStaysShut()
    {
        StartAtMenu();
        SetProps(1, 0);
        GameObject depot = OpenDepot();
        int before = Wealth();
        Send(CopperChestEntry(depot), "SelectItem");
        Assert.False(depot.transform.Find("btn_0").gameObject.activeSelf);
        Send(depot, "OpenBox");
        Assert.Equal(1, LocalDataService.GetDyPropAllInfos()[0].num);
        Assert.Equal(before, Wealth());
    }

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

    [Fact]
    public void J20_SettingsSaveSoundAndMusicAndQuitGoesToThePhone()
    {
        StartAtMenu();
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
        StartAtMenu(p => { p.sp = 80; p.sptime = DateTime.Now.AddMinutes(-30).AddSeconds(-5).ToString(); });
        Assert.Equal(99, Player.sp);
    }

    [Fact]
    public void J21_StaminaPurchaseIsRefusedAtTheCap()
    {
        StartAtMenu(p => p.sp = 99);
        AndroidJavaObject.calls.Clear();
        Send(OpenDepot(), "CostRMB", "x_0");
        Assert.Equal("体力已达上限", Message);
        Send(TestGame.Find("MessageBox(Clone)"), "OkButton");
        Assert.Empty(AndroidJavaObject.calls);
    }

    [Fact]
    public void J22_LicenceBoxLeadsToTheShopWhereCoinsAndDiamondsBuyUses()
    {
        // lead 2 holds a B licence; car 15 (the owned intro car) is an A car
        StartAtMenu(p => { p.carid = 15; p.money = 5000; p.diamond = 100; });
        Send(Menu, "VipLicInstruction");
        Assert.StartsWith("VIP驾照", Message);
        Send(Menu, "StartGame");
        Send(TestGame.Find("LicenceBox"), "OpenShopUI", null, 3);
        GameObject shop = TestGame.Find("ShopUI");
        Assert.True(shop.transform.Find("item2").gameObject.activeSelf);
        Send(shop, "BuyMoney", "x_1");
        Send(shop, "BuyMoney", "x_2");
        Assert.Equal(new[] { 20, 0, 0 }, new[] { Player.licnum, Player.money, Player.diamond });
        Send(shop, "ShopUIToMainMenu", null, 5);
        Send(Menu, "StartGame", null, 3);
        Assert.NotNull(TestGame.Find("MainMapUIPanel"));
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
        StartAtMenu(p => p.diamond = 99);
        Send(Menu, "OpenShopUI", null, 3);
        Send(TestGame.Find("ShopUI"), "BuyMoney", "x_2");
        Assert.StartsWith("您的钻石不足", Message);
        Assert.Equal(new[] { 0, 99 }, new[] { Player.licnum, Player.diamond });
    }

    [Fact]
    public void J23_PvpIsComingSoon()
    {
        StartAtMenu(p => { p.carid = 15; p.licnum = 1; });
        Send(Menu, "StartGame", null, 3);
        Send(TestGame.Find("MainMapUIPanel"), "PVPGame");
        Assert.Equal("敬请期待!!!", Message);
    }

    static GameObject Widget<T>() where T : Component
    {
        GameObject go = NGUITools.AddChild(UIManager.instance.ui, Resources.Load<GameObject>("MainMenuUI/" + typeof(T).Name));
        go.GetComponent<T>();
        return go;
    }

    [Fact]
    public void J24_VitMeterStartsEmptyFillsEveryCountdownAndSpends()
    {
        StartAtMenu();
        GameObject vit = Widget<CountdownVit>();
        Assert.Equal("14", Text(vit, "second"));
        Assert.DoesNotContain("vit0", Enumerable.Range(0, vit.transform.childCount).Select(i => vit.transform.GetChild(i).name));
        Engine.RunFrames(800);
        Assert.Equal("vitb", Text(vit, "vit0"));
        Assert.Equal("vitd", Text(vit, "vit1"));
        Send(vit, "CostVit");
        Assert.Equal("vitd", Text(vit, "vit0"));
        Send(vit, "CostVit");
        Assert.Equal("vitd", Text(vit, "vit0"));
    }

    [Fact]
    public void J24_RewardCountdownEnablesTheButtonAndRestarts()
    {
        StartAtMenu();
        GameObject reward = Widget<CountdownReward>();
        BoxCollider button = reward.transform.Find("btn_reward").GetComponent<BoxCollider>();
        button.enabled = false;
        Engine.RunFrames(2600);
        Assert.True(button.enabled);
        Send(reward, "GetReward", null, 51);
        Assert.False(button.enabled);
        Assert.Equal("49", Text(reward, "second"));
    }
}
