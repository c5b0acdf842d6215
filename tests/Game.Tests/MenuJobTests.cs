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
        TestGame.Run(0.5f);   // the page before ends its exit animation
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

    // The gift tab lists the Recharge gift packs (type 3: promotions 7 and 8); a pack's buy is billed: unpaid, nothing changes; paid,
    // it gives promotion 7's 3000 gold, 100 diamonds and its weapon (101003, the chapter's diamond weapon).
    [Fact]
    public void StoreGiftPackGivesItsGoodsOnlyWhenPaid()
    {
        TestGame.Boot();
        var store = Go<StorePageLS>("StorePageLS", 2);
        Assert.True(store.Libao.activeSelf);
        var cells = store.Libao.GetComponentsInChildren<StoreItemCell>();
        Assert.Equal(new[] { "promotion7", "promotion8" }, cells.Select(c => c._Name.text));
        cells[0].BuyLibao();
        TestGame.Run(0.3f);
        Assert.Equal("buy promotion_7 cancelled", SdkStandIn.Billing.Calls.Last());
        Assert.Equal(5000, Money.Gold);
        SdkStandIn.Billing.PayNextPurchaseForTest();
        cells[0].BuyLibao();
        TestGame.Run(0.3f);
        Assert.Equal(8000, Money.Gold);
        Assert.Equal(200, Money.Diamond);
        Assert.NotNull(Weapon(101003));
    }

    // The VIP offer's month plan shows the price of the plan its buy button asks billing for (Recharge 402, the month subscription);
    // billing answers unpaid, so no card.
    [Fact]
    public void VipOfferIsAnsweredUnpaid()
    {
        TestGame.Boot();
        var page = Pop<FreeVipPopPage_Two>("FreeVipPopPage_Two");
        page.SelectVip(1);
        Assert.Equal("9.99$", page.Info.text);
        page.BuyVip();
        TestGame.Run(0.5f);
        Assert.False(FrameWork.Commercialization.VipController.Instance.isVip);
        Assert.Equal("subscribe vip_month cancelled", SdkStandIn.Billing.Calls.Last());
    }

    // The weapon shop's VIP button opens the VIP club (the prefab VIPGameClubPage); its buy asks billing for the trial plan, answered
    // unpaid, and closes it.
    [Fact]
    public void VipClubOpensFromTheWeaponShopAndIsAnsweredUnpaid()
    {
        TestGame.Boot();
        Go<WeaponSystemPage>("WeaponSystemPage").GoVip();
        var club = Object.FindObjectOfType<BuyFreeVip>();
        Assert.Equal("VIPGameClubPage", club.name);
        club.Buy();
        TestGame.Run(0.5f);
        Assert.Equal("subscribe vip_trial cancelled", SdkStandIn.Billing.Calls.Last());
        Assert.False(FrameWork.Commercialization.VipController.Instance.isVip);
        Assert.Null(Object.FindObjectOfType<BuyFreeVip>());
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

    // Cloud save from the main menu writes the player's tables to the snapshot; loading it back restores them, and a
    // snapshot that does not parse changes nothing.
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
        // A snapshot that does not parse leaves the player's tables as they are.
        System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "cloud_snapshot.json"), "not json");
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

    static T_PlayerMouduleStatus Status(int type) => DAO<T_PlayerMouduleStatus>.GetInfoWithCondition("player_module_status", "player_id", 39, "type", type);
    static T_PlayerWeapon Weapon(int id) => DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", "player_id", 39, "weapon_id", id);

    // The seven-day sign-in's eighth claim (seven recorded in module status 100, the last yesterday) pays the second week's first
    // day (NewbieSignAward 8: 200 gold) and records today; a second claim the same day only says so.
    [Fact]
    public void DailySignInPaysTheDayOnce()
    {
        TestGame.Boot();
        Assert.True(TestGame.RunUntil(() => PushgitManager.Instance._dateTime.Year > 1970, 5));   // the server's day, as the sign-in button waits for
        System.DateTime y = PushgitManager.Instance._dateTime.AddDays(-1);
        TestGame.Sync("player_module_status", "39|100|" + y.Year + "|" + y.Month + "|" + y.Day + "|7|0|0");
        var page = Pop<Sign7PopPage>("Sign7PopPage");
        page.OnClickOk();
        TestGame.Run(0.3f);
        Assert.Equal(5200, Money.Gold);
        Assert.Equal(8, Status(100).Int4);
        Assert.True(page.TimeText.enabled);
        var award = Object.FindObjectOfType<AwardGetInfo>();   // the award pop-up (the prefab ActivityAwardShowPage) shows the day's award
        Assert.Equal("200", award.alaiw.Single().Num.Text);
        page.OnClickOk();
        TestGame.Run(0.2f);
        Assert.Equal(5200, Money.Gold);
        Assert.Equal("You have already signed in today. Come back tomorrow!", Object.FindObjectOfType<SimplePopPage>().contentLabel.Text);
        award.OnClickCancel();   // closes the pop-up and the sign-in page
        TestGame.Run(0.5f);
        Assert.Null(Object.FindObjectOfType<AwardGetInfo>());
        Assert.Null(Object.FindObjectOfType<Sign7PopPage>());
    }

    // Three single-mode wins complete daily task 1 (two leave it running); its cell on the mission page claims the gold and leaves the list.
    [Fact]
    public void DailyTaskCellClaimsItsAward()
    {
        TestGame.Boot();
        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.CompleteSingleMode, 2, null);
        Assert.False(SystemTaskManager.Instance.CheckHasCompleteTask(TaskMode.Daily));
        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.CompleteSingleMode, 1, null);
        var page = Pop<MissionPage>("MissionPage");
        var cell = page.dailyRect.GetComponentsInChildren<TaskCell>().Single(c => c.name == "1");
        Assert.True(cell.IsCompleted);
        Assert.True(cell.OkBtn.gameObject.activeInHierarchy);
        int award = SystemTaskManager.Instance.GetDailyTask().Single(t => t.serverData.id == 1).GetAwards().Single(a => a[0] == 1000)[2];
        cell.OnClickFinish();
        TestGame.Run(0.2f);
        Assert.Equal(5000 + award, Money.Gold);
        Assert.Equal(3, DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task", "player_id", 39, "task_id", 1).Status);
        Assert.DoesNotContain(page.dailyRect.GetComponentsInChildren<TaskCell>(true), c => c.name == "1");
    }

    // Ten kills complete achievement 1 (recorded as a battle's end records them); its cell claims 10 diamonds, once.
    [Fact]
    public void AchievementCellClaimsItsAward()
    {
        TestGame.Boot();
        var rows = new List<T_PlayerAchivement>();
        ServiceUtil.Instance.updateAchivement(Constant.achieve_kill_enemy, 10, 0, 39, rows);
        var reply = new LitJson.JsonData { ["ec"] = 0, ["sync"] = new LitJson.JsonData() };
        ServiceUtil.Instance.addPlayerAchiveToSync(rows.Single(), reply["sync"]);
        DataManager.Instance.handleData(reply, true, false, _ => { });
        var cell = ((GameObject)Object.Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "AchievementsItem"))).GetComponent<AchievementsItem>();
        cell.Refresh(1, 2, 10);
        cell.OnClickItem();
        TestGame.Run(0.2f);
        Assert.Equal(110, Money.Diamond);
        Assert.Equal(3, DAO<T_PlayerAchivement>.GetInfoWithCondition("player_achivement", "player_id", 39, "achive_id", 1).Status);
    }

    // The main menu's achievements button opens the page listing the shipped running achievement 1 with its progress.
    [Fact]
    public void AchievementsPageListsTheRunningAchievement()
    {
        TestGame.Boot();
        Object.FindObjectOfType<GameMainPage>().TempAchieveBtnClick();
        TestGame.Run(0.2f);
        var cell = Object.FindObjectsOfType<AchievementsItem>().Single();
        Assert.Equal("achive1", cell._lbName.Key);
        Assert.Contains("0</color> / 10", cell._lbProgress.Text);
    }

    // The holiday pack is sold for money: unpaid, nothing changes; paid, it gives promotion 9's gold and diamonds and weapon 103024.
    [Fact]
    public void HolidayPackGivesItsGoodsOnlyWhenPaid()
    {
        TestGame.Boot();
        var main = Object.FindObjectOfType<GameMainPage>();
        main.BuyShengDan();
        TestGame.Run(0.3f);
        Assert.Equal(5000, Money.Gold);
        Assert.Null(Weapon(103024));
        SdkStandIn.Billing.PayNextPurchaseForTest();
        main.BuyShengDan();
        TestGame.Run(0.3f);
        Assert.Equal(8000, Money.Gold);
        Assert.Equal(200, Money.Diamond);
        Assert.NotNull(Weapon(103024));
        Assert.False(main.jierilibao.activeSelf);
    }

    // A gift pack's pop-up (promotion 4, the shared layout) shows the pack's name.
    [Fact]
    public void GiftPackShowsItsName()
    {
        TestGame.Boot();
        Object.FindObjectOfType<GameMainPage>().poplibao(4);
        TestGame.Run(0.2f);
        Assert.Equal(Localization.Instance.GetText(DAO<promotion>.GetById(4).name), Object.FindObjectOfType<Packagelweight>().packName.text);
    }

    // The discount offer sells weapon 101003 for 1500 gold (item 70002) and shows the weapon got.
    [Fact]
    public void DiscountWeaponIsBoughtWithGold()
    {
        TestGame.Boot();
        Go<DisCountWeaponPopPage>("DisCountWeaponPopPage").ClickBuy();
        TestGame.Run(0.3f);
        Assert.Equal(3500, Money.Gold);
        Assert.NotNull(Weapon(101003));
        Assert.NotNull(GameObject.Find("StoreGetWeaponPopPage"));
    }

    // Choosing French in the settings keeps the choice, and the next notice the page shows is in French.
    [Fact]
    public void SettingsLanguageSwitchesTheTexts()
    {
        TestGame.Boot();
        var page = Pop<SettingPage>("SettingPage");
        page.ChangeLanguge(3);
        Assert.Equal(3, PlayerPrefs.GetInt("ChangeLanguage"));
        page.SyncData();
        TestGame.Run(0.2f);
        Assert.Equal("Avis", Object.FindObjectOfType<SimplePopPage>().titleLabel.Text);
    }

    static T_PlayerForce Force => DAO<T_PlayerForce>.GetInfoWithCondition("player_force", "player_id", 39);

    // The weapon shop lists the three weapons; weapon 2 is bought for 2000 gold, weapon 3 for 50 diamonds and equipped.
    [Fact]
    public void WeaponShopBuysWithGoldOrDiamondsAndEquips()
    {
        TestGame.Boot();
        var page = Go<WeaponSystemPage>("WeaponSystemPage");
        var cells = page.weaponConten.GetComponentsInChildren<WeaponCell>();
        Assert.Equal(new[] { 101001, 101002, 101003 }, cells.Select(c => c.WeaponId));
        cells[1].OnthisBtnClick();
        page.OnBuyBtnClick();
        Assert.Equal(3000, Money.Gold);
        Assert.NotNull(Weapon(101002));
        cells[2].OnthisBtnClick();
        page.OnBuyBtnClick();
        page.ReplaceBtnClicked();
        Assert.Equal(50, Money.Diamond);
        Assert.Equal(Weapon(101003).id, Force.PrimaryWeapon);
    }

    static WeaponPartInfoPage PartPage()
    {
        Go<WeaponSystemPage>("WeaponSystemPage").partbtn(3);
        TestGame.Run(0.5f);
        return Object.FindObjectOfType<WeaponPartInfoPage>();
    }

    // A part upgrade for 100 gold runs on its 60 s timer, still running when the game starts again on the same player
    // folder; once it has ended, finishing it (NowLevelUp) gives the part its level.
    [Fact]
    public void WeaponPartUpgradeTimerOutlivesARestartAndEndsInTheLevel()
    {
        TestGame.Boot();
        PartPage().OnUpgradeBtn(0);
        Assert.Equal(4900, Money.Gold);
        TestGame.Boot(Application.persistentDataPath);
        var page = PartPage();
        Assert.True(page._TimeLevelUp.gameObject.activeSelf);
        Assert.Equal(1, Weapon(101001).lvPrecise);
        UnityStandIn.Engine.Run(60);
        Assert.Equal("00:00:00", page._TimeLevelUp.timeText.text);
        page.NowLevelUp();
        Assert.Equal(2, Weapon(101001).lvPrecise);
        Assert.False(page._TimeLevelUp.gameObject.activeSelf);
    }

    // The consumables page's default item 200001 is bought for 10 diamonds and equipped through the equip popup's second
    // slot, which then shows it; item 3002 leaves that slot.
    [Fact]
    public void EquipPopupPutsABoughtConsumableInTheSecondSlot()
    {
        TestGame.Boot();
        var page = Go<PropPage>("PropPage");
        page.OnBuyBtnClick();
        Assert.Equal(90, Money.Diamond);
        page.PopEquipPage();
        TestGame.Run(0.2f);
        var pop = Object.FindObjectOfType<EquipPopPage>();
        pop.ClickItem2();
        TestGame.Run(0.3f);
        Assert.Equal(200001, Force.Secondaryskill);
        Assert.Equal(0, DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", "player_id", 39, "prop_id", 3002).Equiped);
        var equipped = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", "player_id", 39, "prop_id", 200001);
        Assert.Equal(equipped.Count, equipped.EquipedCount);
        Assert.Equal(Localization.Instance.GetText(DAO<PurchaseItem>.GetById(200001).name), pop.item2Name.text);

        // With both slots filled, the item popup's Change on slot one puts the unequipped item 3002 there; slot two keeps
        // its own.
        var propPop = Pop<EquipPropPopPage>("EquipPropPopPage", DAO<PurchaseItem>.GetById(3002));
        propPop.ClickItem(0);
        propPop.ChangeBtnClicked();
        TestGame.Run(0.3f);
        Assert.Equal(3002, Force.Primaryskill);
        Assert.Equal(200001, Force.Secondaryskill);
    }

    // Tapping the consumables strip's second cell (item 3001, by the items' order) selects it: the page shows its name and price.
    [Fact]
    public void ConsumablesStripCellSelectsItsItem()
    {
        TestGame.Boot();
        var page = Go<PropPage>("PropPage");
        page._sbox.slidBoxContent.transform.GetChild(1).GetComponent<ItemWeight>().OnClick();
        PurchaseItem item = DAO<PurchaseItem>.GetById(3001);
        Assert.Contains(Localization.Instance.GetText(item.name), page.Itemname.text);
        Assert.Equal(item.price.ToString(), page.price2.text);
        Assert.True(page._sbox.slidBoxContent.transform.GetChild(1).GetComponent<ItemWeight>().isSelect);
    }

    // The piggy bank's 20 saved diamonds are paid out only when billing pays, and the bank is emptied; a cancelled
    // purchase takes its wait view down. The bank's cap comes from its chapter's row, here under 101.
    [Fact]
    public void PiggyBankPaysOutOnlyWhenPaid()
    {
        TestGame.Boot();
        BattleJobTests.ChapterRowUnderHundredsId();
        Object.FindObjectOfType<GameMainPage>().PopAtm();
        var page = Object.FindObjectOfType<AtmPageNew>();
        page.Buy();
        TestGame.Run(0.2f);
        Assert.Equal(100, Money.Diamond);
        Assert.False(HudManager.Instance.WaitViewIsShow());
        SdkStandIn.Billing.PayNextPurchaseForTest();
        page.Buy();
        TestGame.Run(0.3f);
        Assert.Equal(120, Money.Diamond);
        Assert.Equal(0, ATMManager.Instance.GetAtmValue());
    }
}
