/*
 * Drives the running game through its menus and checks what lands in the save. StartAtMenu writes
 * a new save with fixed player and lead-driver values, sets the menu popup, and only then starts
 * the game. Each test then sends UI messages to panels it finds by name and reads the results back
 * through LocalDataService, the on-screen labels and the message box. Chest tests seed
 * UnityEngine.Random first so the roll is known. Paid items only record a payment request in
 * AndroidJavaObject.calls until the grant method is called directly.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Jobs J13-J17: drivers, summon, explore, shop, offers and gift packs.</summary>
public class DriverShopJobTests
{
    /// <summary>
    /// An expression body, so the panel is looked up again on every use and follows the scene after
    /// panels open or close.
    /// </summary>
    static GameObject Menu => TestGame.Find("MainMenuUIPanel");


    /// <summary>
    /// Calls GetPlayerInfo on each access, so an assertion reads what was saved rather than an
    /// earlier copy.
    /// </summary>
    static PlayerInfo Player => LocalDataService.GetPlayerInfo();

    static DyRoleInfo Role(int id) => LocalDataService.GetDyRoleById(id);

    /// <summary>
    /// Achievement ids start at 1 and sit at index id - 1, so Ach(54) reads element 53.
    /// </summary>
    static int Ach(int id) => LocalDataService.GetAllAchievements()[id - 1].num;

    /// <summary>
    /// A read, change, write: the edit only counts once UpdateDyRole stores the role.
    /// </summary>
    static void EditRole(int id, Action<DyRoleInfo> edit)
    {
        DyRoleInfo r = Role(id);
        edit(r);
        LocalDataService.UpdateDyRole(r);
    }

    /// <summary>A saved game past the guide with lead 2 owned, 50000 coins and 2000 diamonds, opened at the main menu.</summary>
    static void StartAtMenu(Action<PlayerInfo> edit = null, MainMenuUICtrl.MainMenuPopUp popup = MainMenuUICtrl.MainMenuPopUp.none)
    {
        TestGame.NewSave();
        MainMenuUICtrl.popup = popup;
        PlayerInfo p = Player;
        p.roleid = p.selectroleid = 2; p.teamname = "Alpha"; p.uiguide = 10; p.money = 50000; p.diamond = 2000;
        edit?.Invoke(p);
        LocalDataService.UpdatePlayerInfo(p);
        // A seed of 30 feeds the training check in J13: after training, ap + at + ash must equal
        // 45 + 30 minus the new seed.
        EditRole(2, r => { r.gain = 1; r.seed = 30; });
        TestGame.Start();
    }

    static GameObject OpenRoles()
    {
        Send(Menu, "OpenRoleUI");
        return TestGame.Find("MainRoleUIPanel");
    }

    static GameObject OpenSummon()
    {
        Send(OpenRoles(), "OpenSummonUI", null, 3);
        return TestGame.Find("SummonUIPanel");
    }

    /// <summary>
    /// Ids are padded to two digits, so 4 becomes "grid/role04".
    /// </summary>
    static GameObject Head(GameObject roles, int id) => roles.transform.Find("grid/role" + id.ToString("00")).gameObject;

    [Fact]
    public void J13_TrainComposeAndUseDrivers()
    {
        StartAtMenu();
        EditRole(13, r => r.pic = 40);
        GameObject roles = OpenRoles();
        Send(roles, "OpenCulturemenu", "0");
        // Opening training takes 500 coins: 50000 - 500 = 49500.
        Assert.Equal(49500, Player.money);
        Send(roles, "CloseCulturemenu", "0");
        DyRoleInfo lead = Role(2);
        // For example, a new seed of 22 leaves 45 + 30 - 22 = 53 points across the three stats.
        Assert.Equal(45 + 30 - lead.seed, lead.ap + lead.at + lead.ash);
        Assert.InRange(lead.seed, 20, 25);

        Send(Head(roles, 13), "SelectHead");
        Send(roles, "ComposePatch");
        // The 40 pieces set above are used up: the driver becomes owned (gain 1) with 0 pieces
        // left.
        Assert.Equal((1, 0), (Role(13).gain, Role(13).pic));
        Assert.Equal(1, Ach(54));
        Assert.Equal(1, Ach(44));   // an S driver: the check reads the driver just composed
        EditRole(13, r => r.pic = 40);
        Send(roles, "ComposePatch");   // owned now: 200 exp, level 1 -> 3, each level of type "1" adds ap+1 at+1 ash+2
        Assert.Equal((3, 27, 27, 29), (Role(13).level, Role(13).ap, Role(13).at, Role(13).ash));
        Send(roles, "SelectedRole", null, 3);
        Assert.Equal(13, Player.roleid);
        // Choosing a driver closes the role panel and the main menu shows the new driver's name.
        Assert.Null(TestGame.Find("MainRoleUIPanel"));
        Assert.Equal("凯文", Label(Menu, "rolename"));
    }

    [Fact]
    public void J13_PromotionNeedsLevelTenAndKeepsTheBadgeUntilThen()
    {
        StartAtMenu();
        EditRole(2, r => r.level = 9);
        // Gives one badge (part 996) for promotion to use.
        LocalDataService.UpdateComponentInfoById(996, 1);
        GameObject roles = OpenRoles();
        Send(roles, "PromoteCharacter");
        // At level 9 promotion is refused: the rank stays B and the badge is kept.
        Assert.Equal(("B", 1), (Role(2).color, LocalDataService.GetComponentInfoById(996).num));

        EditRole(2, r => r.level = 10);
        Send(roles, "OpenShopUI", null, 3);
        Send(TestGame.Find("ShopUI"), "Close", null, 5);   // back on the lead
        Send(roles, "PromoteCharacter");
        // At level 10 the rank goes to A, ap becomes 18 and the one badge is spent.
        Assert.Equal(("A", 18, 0), (Role(2).color, Role(2).ap, LocalDataService.GetComponentInfoById(996).num));
        Assert.Equal("Square_badge_A", Label(roles, "charbadge"));
    }

    [Fact]
    public void J13_CarouselOpensTheDriverScreen()
    {
        StartAtMenu();
        Send(Menu, "OpenOptRoleUI", null, 3);
        GameObject carousel = TestGame.Find("MainOptRoleUIPanel");
        Send(carousel, "OptRoleInfo", "1", 20);
        Send(carousel, "OptRoleInfo", "1", 20);
        Assert.Equal("C", Label(carousel, "rolecolor"));
        Assert.True(carousel.transform.Find("role08").localScale.x > carousel.transform.Find("role09").localScale.x);   // nearer the centre, larger
        Send(carousel, "OpenRoleUI", "6", 3);
        GameObject roles = TestGame.Find("MainRoleUIPanel");
        Assert.NotNull(roles);
        Assert.Equal("艾利", Label(roles, "charname"));
    }

    [Fact]
    public void J13_SteppingRightRaisesTheNewNameAndReachesTheLastDriver()
    {
        StartAtMenu();
        GameObject roles = OpenRoles();
        Send(roles, "ChangeRoleInfo", "1");
        Assert.Equal("老王", Label(roles, "charname"));
        // The head now shown gets depth 10, one above the head just left.
        Assert.Equal(10, Head(roles, 4).GetComponent<UIPanel>().depth);
        Assert.Equal(9, Head(roles, 2).GetComponent<UIPanel>().depth);
        // From head 14, one step right reaches the last driver.
        Send(Head(roles, 14), "SelectHead");
        Send(roles, "ChangeRoleInfo", "1");
        Assert.Equal("安娜", Label(roles, "charname"));
    }

    [Fact]
    public void J14_CoinDrawAndEliteTenDraw()
    {
        StartAtMenu();
        GameObject summon = OpenSummon();
        // Pieces plus ownership summed over all drivers, so one draw raises the total by one
        // whichever driver it hits.
        int before = LocalDataService.GetAllDyRoleInfo().Sum(r => r.pic + r.gain);
        Send(summon, "CostMoney", "btn_costm0", 30);
        // A coin draw costs 2000: 50000 - 2000 = 48000.
        Assert.Equal(48000, Player.money);
        Assert.Equal(before + 1, LocalDataService.GetAllDyRoleInfo().Sum(r => r.pic + r.gain));
        Assert.Equal(1, Ach(65));
        Assert.True(summon.transform.Find("btn_confirm").gameObject.activeSelf);
        Send(summon, "ConfirmBtn");
        // Confirming clears the drawn cards from the list.
        Assert.Equal(0, summon.transform.Find("itemlist").childCount);

        Send(summon, "CostDiamond", "btn_costd1", 400);
        // The elite ten draw costs 200 diamonds: 2000 - 200 = 1800.
        Assert.Equal(1800, Player.diamond);
        Assert.Equal(10, summon.transform.Find("itemlist").GetComponentsInChildren<RandomCard>().Length);
        // Rows past the first three must include a newly owned driver of rank A or B.
        Assert.Contains(LocalDataService.GetAllDyRoleInfo().Skip(3), r => r.gain == 1 && (r.color == "A" || r.color == "B"));
    }

    [Fact]
    public void J14_SuperTenDrawSavesTheDiamondsSpent()
    {
        StartAtMenu();
        Send(OpenSummon(), "CostRmb", "btn_costr1", 400);
        // The super ten draw costs 900 diamonds: 2000 - 900 = 1100.
        Assert.Equal(1100, Player.diamond);
        Assert.Contains(LocalDataService.GetAllDyRoleInfo().Skip(3), r => r.gain == 1 && (r.color == "A" || r.color == "S"));
    }

    [Fact]
    public void J14_EliteDrawWithTooFewDiamondsOnlyOffersThePack()
    {
        StartAtMenu(p => p.diamond = 10);
        int before = LocalDataService.GetAllDyRoleInfo().Sum(r => r.pic + r.gain);
        // With 10 diamonds the draw stops at a shortage message, and accepting it only requests a
        // payment.
        Send(OpenSummon(), "CostDiamond", "btn_costd0");
        Assert.StartsWith("您的钻石不足", Message);
        Send(TestGame.Find("MessageBox(Clone)"), "OkButton");
        Assert.Equal(new[] { "Pay 024" }, AndroidJavaObject.calls);
        Assert.Equal(10, Player.diamond);
        Assert.Equal(before, LocalDataService.GetAllDyRoleInfo().Sum(r => r.pic + r.gain));
    }

    [Fact]
    public void J15_CoinExploreGrantsTheLandedPrize()
    {
        StartAtMenu();
        Send(Menu, "OpenSearchUI", null, 3);
        GameObject search = TestGame.Find("SearchUIPanel");
        Send(search, "BtnConfirm", null, 400);
        Assert.Equal(49000, Player.money);
        Assert.Equal(1, LocalDataService.GetSearchInfoId().searchtotal0);
        // Exactly one part is granted, counted across ids below 996, which leaves out the badge
        // row.
        Assert.Equal(1, LocalDataService.GetAllComponentInfo().Where(c => c.id < 996).Sum(c => c.num));
        Assert.StartsWith("获得", Message);
        // The label counts the paid searches left before a free one: 3 - 1 = 2.
        Assert.Equal("2", Label(search, "lastnum"));
    }

    [Fact]
    public void J15_SearchAfterThreePaidOnesIsFreeAndRestartsTheCount()
    {
        StartAtMenu(p => p.money = 0);
        Search s = LocalDataService.GetSearchInfoId();
        // Three paid searches are already on record, so the next search is the free one.
        s.searchtotal0 = 3;
        LocalDataService.UpdateSearchInfo(s);
        Send(Menu, "OpenSearchUI", null, 3);
        Send(TestGame.Find("SearchUIPanel"), "BtnConfirm", null, 400);
        // With 0 coins the free search still runs, takes nothing, and resets the count to 0.
        Assert.Equal(0, Player.money);
        Assert.Equal(0, LocalDataService.GetSearchInfoId().searchtotal0);
        Assert.Equal(1, LocalDataService.GetAllComponentInfo().Where(c => c.id < 996).Sum(c => c.num));
    }

    static GameObject OpenShop()
    {
        Send(Menu, "OpenShopUI");
        return TestGame.Find("ShopUI");
    }

    [Fact]
    public void J16_ShopSellsForCoinsAndDiamonds()
    {
        StartAtMenu();
        GameObject shop = OpenShop();
        Send(shop, "ChooseItem", "itemlb2");
        Assert.True(shop.transform.Find("item2").gameObject.activeSelf);
        Send(shop, "BuyMoney", "x_1");
        Send(shop, "BuyMoney", "x_6");
        // Both purchases together take 10000 coins (50000 - 10000 = 40000) and leave 5 licences.
        Assert.Equal((45000 - 5000, 5), (Player.money, Player.licnum));
        Assert.Equal(1, LocalDataService.GetDyPropAllInfos()[0].num);

        Send(shop, "OpenCheats");
        // Pack 2 costs 400 diamonds and grants driver 9 and car 13.
        Send(shop, "BuyPackage", "2");
        Assert.Equal(1600, Player.diamond);
        Assert.Equal(1, Role(9).gain);
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(13));
        // A second purchase is refused because parts of the pack are already owned, and no
        // diamonds are taken.
        Send(shop, "BuyPackage", "2");
        Assert.StartsWith("您已经拥有了套餐中的一部分元素", Message);
        Assert.Equal(1600, Player.diamond);
        Assert.Equal("1600", Label(shop, "diamond"));
    }

    [Fact]
    public void J16_RmbItemIsGrantedOnlyByThePaymentCallback()
    {
        StartAtMenu();
        GameObject shop = OpenShop();
        Send(shop, "CostRMB", "x_5");
        Send(TestGame.Find("MessageBox(Clone)"), "OkButton");
        Assert.Equal(new[] { "Pay 024" }, AndroidJavaObject.calls);
        // Accepting the message only requests payment; diamonds stay at 2000.
        Assert.Equal(2000, Player.diamond);

        // Called directly as the payment callback; it adds 300 diamonds and updates the shop
        // label.
        ShopUI.instance.CostRMBItem();
        Assert.Equal(2300, Player.diamond);
        Assert.Equal("2300", Label(shop, "diamond"));
        Assert.Equal(1, Ach(43));
    }

    [Fact]
    public void J16_GoldChestDiamondPrizeShowsTheAmountGranted()
    {
        StartAtMenu();
        OpenShop();
        UnityEngine.Random.InitState(6);   // first roll 86: the diamond prize
        ShopUI.instance.RandomRepeatJin();
        Engine.RunFrames(150);
        Assert.Equal(2030, Player.diamond);
        Assert.Equal("钻石50", Label(TestGame.Find("OpenBox"), "iteminfo"));
    }

    [Fact]
    public void J16_CopperChestDiamondPrizeCountsAsGainedNotSpent()
    {
        StartAtMenu();
        OpenShop();
        UnityEngine.Random.InitState(10);  // first roll 96: the diamond prize
        ShopUI.instance.RandomRepeatTong();
        // The copper chest takes 5000 coins and the prize adds 20 diamonds. Achievement 62 rises
        // by 20 while 64 stays at 0.
        Assert.Equal((45000, 2020), (Player.money, Player.diamond));
        Assert.Equal(0, Ach(64));
        Assert.Equal(20, Ach(62));
    }

    [Fact]
    public void J16_ChestPartPrizesKeepThePriceAndCopperCanDropCoins()
    {
        StartAtMenu();
        OpenShop();
        UnityEngine.Random.InitState(0);   // roll 73: a part from the gold chest
        ShopUI.instance.RandomRepeatJin();
        UnityEngine.Random.InitState(0);   // and from the silver one
        ShopUI.instance.RandomRepeatYin();
        // Two part prizes leave diamonds 35 below the 2000 start, so each chest keeps its price.
        Assert.Equal(1965, Player.diamond);
        UnityEngine.Random.InitState(8);   // roll 91: the coin prize
        ShopUI.instance.RandomRepeatTong();
        // After roll 91 from the copper chest, money ends 1000 above the 50000 start.
        Assert.Equal(51000, Player.money);
    }

    [Fact]
    public void J17_OffersAfterARaceAndGiftPacks()
    {
        // The AMG popup is set before Start, so the purchase box is already open on the menu.
        StartAtMenu(p => p.diamond = 700, MainMenuUICtrl.MainMenuPopUp.AMG);
        GameObject box = TestGame.Find("PurchaseBox");
        Assert.True(box.transform.Find("amgbox").gameObject.activeSelf);
        Send(box, "BuyAMG");
        Assert.NotNull(LocalDataService.GetDyCarInfoByStId(13));
        // The AMG offer costs 200 diamonds: 700 - 200 = 500.
        Assert.Equal(500, Player.diamond);

        Send(Menu, "OpenMaleBox");
        Send(TestGame.Find("PurchaseBox"), "BuyMaleCharacterGift");
        // The male gift takes 300 more diamonds and grants 40 pieces of driver 14 plus drivers 9
        // and 12.
        Assert.Equal(200, Player.diamond);
        Assert.Equal((40, 1, 1), (Role(14).pic, Role(9).gain, Role(12).gain));
        Assert.True(Player.isBuyMale);
        // Once bought, the gift's menu button is hidden.
        Assert.False(Menu.transform.Find("malebtn").gameObject.activeSelf);

        Send(Menu, "OpenCompsBox");
        Send(TestGame.Find("PurchaseBox"), "BuyComponents");
        Send(TestGame.Find("MessageBox(Clone)"), "OkButton");
        // The parts pack goes through payment, so part 4 stays at 0 until a callback grants it.
        Assert.Equal(new[] { "Pay 038" }, AndroidJavaObject.calls);
        Assert.Equal(0, LocalDataService.GetComponentInfoById(4).num);
    }

    [Fact]
    public void J17_RecruitCardOffersAMissingDriverAndOpensSummon()
    {
        // The player edit runs after NewSave and before Start, so it serves here as a hook for
        // marking drivers owned before the menu builds the recruit card.
        StartAtMenu(p => { foreach (int id in new[] { 6, 9, 12, 13, 14 }) EditRole(id, r => r.gain = 1); },
            MainMenuUICtrl.MainMenuPopUp.RecommendationRole);
        GameObject box = TestGame.Find("PurchaseBox");
        // The card offers a driver not yet owned, with its rank title and a power range.
        Assert.Equal(("安娜", "S级车手招募", "752~768"), (Label(box, "name"), Label(box, "title"), Label(box, "fightpoint")));
        Send(box, "OpenSummonUI", null, 3);
        Assert.NotNull(TestGame.Find("SummonUIPanel"));
        // Opening summon from the card also closes the purchase box.
        Assert.Null(TestGame.Find("PurchaseBox"));
    }
}
