using System.Collections.Generic;
using System.Linq;
using Ixvovik;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

// The jobs of the menus, each from the page's handler as the player's button reaches it.
public class MenuJobTests
{
    static T_Player Player => DAO<T_Player>.GetInfoWithCondition("player", "id", 39);
    static T_PlayerMoney Money => DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", 39);

    static T Pop<T>(string name, params object[] options) where T : PopPageBase
    {
        PopPageBase page = PageManager.Instance.PopPage(name, options);
        TestGame.Run(0.2f);
        return (T)page;
    }

    static void SpendEp(int ep)
    {
        AddAndSubEpService.Instance.AddAndSubEp(new Dictionary<string, string> { { "pid", "39" }, { "num", (-ep).ToString() } }, _ => { });
    }

    // After a battle's cost, the energy popup's buy fills the bar for 5 diamonds (first buy); its video adds Advertising row 8's power.
    [Fact]
    public void EnergyRefillsWithDiamondsAndByVideo()
    {
        TestGame.Boot();
        SpendEp(20);
        var page = Pop<PopTiliPage>("PopTiliPage");
        Assert.Equal("10/30", page.EpText.text);
        page.BuyTiLi();
        TestGame.Run(0.5f);
        Assert.Equal(40, Player.ep);
        Assert.Equal(95, Money.Diamond);

        SpendEp(35);
        page = Pop<PopTiliPage>("PopTiliPage");
        page.LookVideo();
        TestGame.Run(1f);
        Assert.Equal(15, Player.ep);
    }

    static T Go<T>(string name, params object[] options) where T : PageBase
    {
        PageManager.Instance.GoPage(name, options);
        TestGame.Run(0.3f);
        return Object.FindObjectOfType<T>();
    }

    // The diamond tab lists the diamond packs after its free video cell; the video pays Advertising row 11.
    [Fact]
    public void StoreDiamondTabListsPacksAndItsFreeVideoPaysDiamonds()
    {
        TestGame.Boot();
        var store = Go<StorePageLS>("StorePageLS", 1);
        Assert.True(store.Domin.activeSelf);
        var cells = store.Domin.GetComponentsInChildren<StoreItemCell>();
        Assert.Equal(new[] { "100", "550", "1200" }, cells.Skip(1).Select(c => c._Reward.text));
        cells[0].PlayDimVideo();
        TestGame.Run(1f);
        Assert.Equal(100 + DAO<Advertising>.GetById(11).gem, Money.Diamond);
        Assert.False(cells[0].gameObject.activeSelf);
    }

    // The VIP offer's buy button asks billing for the week subscription; billing answers unpaid, so no card.
    [Fact]
    public void VipOfferIsAnsweredUnpaid()
    {
        TestGame.Boot();
        var page = Pop<FreeVipPopPage_Two>("FreeVipPopPage_Two");
        page.SelectVip(0);
        page.BuyVip();
        TestGame.Run(0.5f);
        Assert.False(FrameWork.Commercialization.VipController.Instance.isVip);
        Assert.Contains("cancelled", SdkStandIn.Billing.Calls.Last());
    }

    // The settings' music switch turns the music off in the local settings.
    [Fact]
    public void SettingsMusicSwitchTurnsMusicOff()
    {
        TestGame.Boot();
        Assert.Equal(1, LocalDataManager.Instance.GetSettingMusicState());
        Pop<SettingPage>("SettingPage").OnClickMusic();
        Assert.Equal(0, LocalDataManager.Instance.GetSettingMusicState());
    }

    // Cloud save from the main menu writes the player's tables to the snapshot; loading it back restores them.
    [Fact]
    public void CloudSaveAndLoad()
    {
        TestGame.Boot();
        CloudSaveService.Instance.ManualSaveDate();
        TestGame.Run(0.5f);
        Assert.Contains("player_money", SdkStandIn.PlayGames.LoadSnapshot(Application.persistentDataPath));
        SpendEp(10);
        CloudSaveService.Instance.LoadDate();
        TestGame.Run(1f);
        Assert.Equal(30, Player.ep);
    }

    // Rating the game opens the store page.
    [Fact]
    public void RateTheGameOpensTheStorePage()
    {
        TestGame.Boot();
        Pop<EvaluatePopPage>("EvaluatePopPage").EvaluateGame();
        Assert.Equal("open app page", SdkStandIn.PlayStore.Calls.Last());
    }
}
