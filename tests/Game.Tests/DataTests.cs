/*
 * Tests the local data store on a fresh save. xUnit builds a new instance per test, so each test
 * gets its own empty temporary folder, handed over through the GAME_DATA environment variable and
 * removed in Dispose. The tests check the defaults of a new game, that updated or inserted rows
 * read back the same, and lookups of parts by grade.
 */
using System;
using System.IO;
using Xunit;

public class DataTests : IDisposable
{
    /// <summary>
    /// A new Guid per instance keeps two tests from ever sharing saved data.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));

    public DataTests()
    {
        // Set in the constructor, before any LocalDataService call in the test.
        Environment.SetEnvironmentVariable("GAME_DATA", dir);
    }

    public void Dispose()
    {
        // Directory.Delete throws when the folder is absent, so the check covers a test that wrote
        // nothing there.
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    [Fact]
    public void NewGameStartsWithoutRoleAndWithStaticRows()
    {
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        Assert.Equal(-1, player.roleid);
        Assert.Equal("", player.sptime);
        Assert.Equal(15, LocalDataService.GetAllStRoleInfo().Length);
        Assert.Equal(30, LocalDataService.GetAllStMapInfo().Length);
        // Row index 1 holds id 2, so static rows come back in id order from 1.
        Assert.Equal(2, LocalDataService.GetAllStMapInfo()[1].id);
        Assert.Equal(1, LocalDataService.GetDyMapInfoById(2).state);
        Assert.Equal(5, LocalDataService.GetStCarInfoByQuality("B").id);
    }

    [Fact]
    public void PlayerUpdateSurvivesReopen()
    {
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        player.roleid = 2;
        player.teamname = "team";
        player.money += 5000;
        player.music = false;
        LocalDataService.UpdatePlayerInfo(player);

        PlayerInfo again = LocalDataService.GetPlayerInfo();
        Assert.Equal(2, again.roleid);
        Assert.Equal("team", again.teamname);
        Assert.Equal(player.money, again.money);
        Assert.False(again.music);
        Assert.True(again.sound);
    }

    [Fact]
    public void CarIsNotOwnedUntilInserted()
    {
        Assert.Null(LocalDataService.GetDyCarInfoByStId(2));
        int count = LocalDataService.GetAllDyCarInfo().Length;
        StCarInfo st = LocalDataService.GetStCarInfoById(2);
        DyCarInfo car = new DyCarInfo { st_id = st.id, speed = st.speed, hp = st.hp };
        LocalDataService.InsertDyCarInfo(car);

        DyCarInfo owned = LocalDataService.GetDyCarInfoByStId(2);
        Assert.NotNull(owned);
        // Ids are counted on from the rows already present: with count rows, the new car gets
        // count + 1.
        Assert.Equal(count + 1, owned.id);
        Assert.Equal(st.speed, owned.speed);
        Assert.Equal(count + 1, LocalDataService.GetAllDyCarInfo().Length);
    }

    [Fact]
    public void ComponentCountUpdate()
    {
        LocalDataService.UpdateComponentInfoById(5, LocalDataService.GetComponentInfoById(5).num + 3);
        // A new save holds 0 of part 5, so adding 3 reads back as 3.
        Assert.Equal(3, LocalDataService.GetComponentInfoById(5).num);
    }

    [Fact]
    public void PartsByGradeAreTheThreePartsOfThatGrade()
    {
        ComponentInfo[] parts = LocalDataService.GetComponentInfosByType("A");
        Assert.Equal(new[] { 7, 8, 9 }, Array.ConvertAll(parts, p => p.id));
        Assert.Equal(new[] { "底盘", "引擎", "悬挂" }, Array.ConvertAll(parts, p => p.name));
        Assert.All(parts, p => Assert.Equal(0, p.car_stid));
    }
}
