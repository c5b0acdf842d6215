/*
 * Drives the game from its start through the test harness and checks where each start ends: the
 * main menu for player 39, the boot scene's permission pop-up when storage is refused, and an
 * update offer when the store reports a newer version. Environment variables are process-wide, so
 * each test that sets one clears it in finally.
 */
using System;
using System.IO;
using GameServerStandIn;
using Ixvovik;
using UnityStandIn;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class StartTests
{
    [Fact]
    public void ReturningPlayerReachesTheMainMenu()
    {
        TestGame.Boot();
        Assert.Equal("GameMainPage", PageManager.Instance.GetCurPageName());
        Assert.Equal(39, UserRoleManager.Instance.userRoleInfo.srvData.id);
    }

    [Fact]
    public void ARefusedStoragePermissionShowsThePopUpAndStaysOnTheBootScene()
    {
        // Cleared in finally so that later tests start without it.
        Environment.SetEnvironmentVariable("ANDROID_STORAGE_PERMISSION", "refused");
        try
        {
            TestGame.Start();
            TestGame.Run(2);
            Assert.Equal(Program.BootScene, Engine.ActiveScene);
            Assert.True(UnityEngine.Object.FindObjectOfType<Booter>()._permissionPopView.activeInHierarchy);
        }
        finally
        {
            Environment.SetEnvironmentVariable("ANDROID_STORAGE_PERMISSION", null);
        }
    }

    [Fact]
    public void AStoreVersionAboveThePhonesOffersTheUpdateWhoseButtonOpensTheStore()
    {
        string server = Path.Combine(TestGame.Fresh(), "server");
        Directory.CreateDirectory(Path.Combine(server, "store/apps"));
        // The version sits inside the softwareVersion element with spaces around it, and the test
        // expects 2.2.0 to rank above the installed version.
        File.WriteAllText(Path.Combine(server, "store/apps/details"), "<div itemprop=\"softwareVersion\"> 2.2.0 </div>");
        // Sends requests for the store's host to the game server's URL, so the details file
        // written above answers them.
        Environment.SetEnvironmentVariable("UNITY_REDIRECT", "https://play.google.com/=" + CommonConstants.GameServerUrl);
        try
        {
            Program.Start(server);
            SimplePopPage pop = null;
            Assert.True(TestGame.RunUntil(() => (pop = UnityEngine.Object.FindObjectOfType<SimplePopPage>()) != null, 10));
            Assert.Equal("A new version is available. Please update the game.", pop.contentLabel.Text);
            TestGame.Run(1);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<SimplePopPage>());   // one offer for the version, not one per digit
            pop.BtnClicked(2);   // the right button, OK
            Assert.Contains("https://play.google.com/store/apps/details?id=com.bravelio.omg", Engine.OpenedUrls);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_REDIRECT", null);
            GameServer.Start(null);
        }
    }
}
