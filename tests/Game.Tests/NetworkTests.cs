/*
 * Tests how the game depends on its server: login reads the day and the energy clock from the
 * server's time, the launcher downloads only the hot-update files whose hashes differ, and without
 * a server login falls back to the phone's day and asks before going on. Each test undoes its
 * setting of the server or the environment in a finally block, so the next test starts from the
 * default.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using GameServerStandIn;
using Ixvovik;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class NetworkTests
{
    [Fact]
    public void LoginTakesTheDayAndEnergyClockFromTheServersTime()
    {
        // A 40-day offset is 3,456,000 s, so a value taken from the phone's clock would fall far
        // outside the one-hour window checked below.
        GameServer.ClockOffset = TimeSpan.FromDays(40);
        try
        {
            TestGame.Boot();
            Assert.True(TestGame.RunUntil(() => UserRoleManager.Instance.IsGetNetTime, 10));
            DateTime server = GameServer.Now;
            // Last_login holds a day of the year, not a date.
            Assert.Equal(server.DayOfYear, DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", 39 }).Last_login);
            var ep = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition("player_module_status", new object[] { "player_id", 39, "type", 301 });
            double seconds = (server - new DateTime(1970, 1, 1)).TotalSeconds;
            // Int1 of module status 301 is the energy clock's stamp in Unix seconds and must lie
            // within the hour before the server's time.
            Assert.InRange(ep.Int1, seconds - 3600, seconds);
        }
        finally
        {
            GameServer.ClockOffset = TimeSpan.Zero;
        }
    }

    [Fact]
    public void HotUpdateDownloadsTheChangedFileOnlyAndRecordsTheVersion()
    {
        string server = Path.Combine(TestGame.Fresh(), "server");
        byte[] changed = Encoding.UTF8.GetBytes("bundle of version 2"), same = Encoding.UTF8.GetBytes("unchanged bundle");
        Directory.CreateDirectory(Path.Combine(server, "version"));
        Directory.CreateDirectory(Path.Combine(server, "hotdata/2/Ui"));
        File.WriteAllText(Path.Combine(server, "version/main"), "{\"version\":\"2\"}");
        File.WriteAllBytes(Path.Combine(server, "hotdata/2/Ui/a.ab"), changed);
        // Each line of files.txt reads path|lowercase MD5 hex|version|length. b.ab's hash equals
        // the installed copy's, so only a.ab differs.
        File.WriteAllText(Path.Combine(server, "hotdata/2/files.txt"),
            "Ui/a.ab|" + Convert.ToHexStringLower(MD5.HashData(changed)) + "|2|" + changed.Length + "\n" +
            "Ui/b.ab|" + Convert.ToHexStringLower(MD5.HashData(same)) + "|2|" + same.Length + "\n");
        // the game installed at version 1
        Directory.CreateDirectory(Util.DataPath + "Ui");
        // The installed a.ab holds other bytes, so its hash does not match the list.
        File.WriteAllText(Util.DataPath + "Ui/a.ab", "bundle of version 1");
        File.WriteAllBytes(Util.DataPath + "Ui/b.ab", same);
        PlayerPrefs.SetString("GameVersion", "1");
        try
        {
            Program.Start(server, "Launcher");
            Assert.True(TestGame.RunUntil(() => PlayerPrefs.GetString("GameVersion") == "2", 10));
            Assert.Equal(changed, File.ReadAllBytes(Util.DataPath + "Ui/a.ab"));
            string[] requests;
            // The list is copied under its own lock, so the asserts read one fixed snapshot.
            lock (GameServer.Requests) requests = GameServer.Requests.ToArray();
            Assert.Contains("GET /hotdata/2/Ui/a.ab", requests);
            Assert.DoesNotContain("GET /hotdata/2/Ui/b.ab", requests);
            // After the update the launcher goes on to the main menu.
            Assert.True(TestGame.RunUntil(() => PageManager.Instance.GetCurPageName() == "GameMainPage", 30));
        }
        finally
        {
            GameServer.Start(null);
        }
    }

    [Fact]
    public void WithoutTheServerLoginTakesThePhonesDayAndOffersToGoOnWithoutTheEnergySync()
    {
        TestGame.Fresh();
        string setting = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        // Port 1 on the local machine has no listener, so every request fails and login takes its
        // offline path.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:1");   // nothing listens there
        try
        {
            Engine.SceneRoots = Program.SceneRoots;
            Engine.Assets = Program.Assets;
            Engine.LoadScene(Program.BootScene);
            SimplePopPage pop = null;
            Assert.True(TestGame.RunUntil(() => (pop = UnityEngine.Object.FindObjectOfType<SimplePopPage>()) != null, 30));
            Assert.Equal("Energy could not be synced with the server. Try again?", pop.contentLabel.Text);
            // The day comes from the phone's UTC clock.
            Assert.Equal(ToolUtil.getUTCDayNumOfYear(), DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", 39 }).Last_login);
            pop.BtnClicked(0);   // the left button, Cancel: go on
            Assert.True(TestGame.RunUntil(() => PageManager.Instance.GetCurPageName() == "GameMainPage", 30));
            // Going on this way leaves the server's time unfetched.
            Assert.False(UserRoleManager.Instance.IsGetNetTime);
        }
        finally
        {
            // Restoring the saved value, null included, puts the variable back as it was.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", setting);
        }
    }
}
