using System;
using UnityEngine;
using Xunit;

public class StartTests
{
    static string Label(string panel, string node) =>
        TestGame.Find(panel).transform.Find(node).GetComponent<UILabel>().text;

    [Fact]
    public void NewGameOpensDriverSelect()
    {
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
        Assert.Equal("Alpha", Label("MainMenuUIPanel", "teamname"));
        Assert.Equal("4321", Label("MainMenuUIPanel", "tmoney"));
    }

    [Theory]
    [InlineData(40, 70)]
    [InlineData(80, 99)]
    public void OfflineMinutesBecomeStaminaUpToTheCap(int sp, int expected)
    {
        TestGame.NewSave();
        PlayerInfo p = LocalDataService.GetPlayerInfo();
        p.sp = sp; p.sptime = DateTime.Now.AddMinutes(-30).AddSeconds(-5).ToString();
        LocalDataService.UpdatePlayerInfo(p);
        TestGame.Start();
        Assert.Equal(expected, UIManager.instance.playerInfo.sp);
    }
}
