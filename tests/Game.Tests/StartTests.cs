/*
 * Tests game start-up: each case makes a fresh save, may edit the stored player record, starts the
 * UI scene, then checks which panels exist and what they show.
 */
using System;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameOpensDriverSelect()
    {
        // A fresh data folder and reset statics keep earlier tests' saves out.
        TestGame.NewSave();
        TestGame.Start();
        Assert.NotNull(TestGame.Find("SelectRoleUIPanel"));
        Assert.Null(TestGame.Find("MainMenuUIPanel"));
    }

    [Fact]
    public void SavedDriverOpensMainMenuWithTeamAndMoney()
    {
        TestGame.NewSave();
        PlayerInfo p = LocalDataService.GetPlayerInfo();
        p.roleid = 2; p.teamname = "Alpha"; p.money = 4321; p.uiguide = 10;
        LocalDataService.UpdatePlayerInfo(p);
        TestGame.Start();
        Assert.Null(TestGame.Find("SelectRoleUIPanel"));
        Assert.NotNull(TestGame.Find("MainMenu3DUIPanel"));
        Assert.Equal("Alpha", TestGame.Label(TestGame.Find("MainMenuUIPanel"), "teamname"));
        Assert.Equal("4321", TestGame.Label(TestGame.Find("MainMenuUIPanel"), "tmoney"));
    }

    [Fact]
    public void OfflineMinutesBecomeStamina()
    {
        TestGame.NewSave();
        PlayerInfo p = LocalDataService.GetPlayerInfo();
        // The expected 70 traces as 40 plus 30 whole offline minutes; the extra five seconds keep
        // the gap past thirty minutes.
        p.sp = 40; p.sptime = DateTime.Now.AddMinutes(-30).AddSeconds(-5).ToString();
        LocalDataService.UpdatePlayerInfo(p);
        TestGame.Start();
        Assert.Equal(70, UIManager.instance.playerInfo.sp);
    }
}
