using Ixvovik;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

// The battle jobs, from the mode's page as the player's buttons reach it, through the stage scene, to the end
// service's record and back to the UI scene.
public class BattleJobTests
{
    internal static T_Player Player => DAO<T_Player>.GetInfoWithCondition("player", "id", 39);
    static T_PlayerMoney Money => DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", 39);
    static T_PlayerMouduleStatus Module(int type) => DAO<T_PlayerMouduleStatus>.GetInfoWithCondition("player_module_status", new object[] { "player_id", 39, "type", type });
    static T_PlayerGveStage Gve(int id) => DAO<T_PlayerGveStage>.GetInfoWithCondition("player_gve_stage", new object[] { "player_id", 39, "stage_id", id });
    static T_PlayerStageLevel Stage(int id) => DAO<T_PlayerStageLevel>.GetInfoWithCondition("player_stage_level", new object[] { "player_id", 39, "stage_level_id", id });

    // The newest chapter (1) left in the static data only under 100 + its id (row 101), where ATMManager.IsEffect also looks.
    internal static void ChapterRowUnderHundredsId() => DBListManager.GameDataObjct["Chapter"].RemoveAll(r => System.Convert.ToInt32(r["id"]) == 1);

    // Story stage 100102 (the stage after the won 100101; won by its time task): the attack button spends an EP, Loading leads to its scene, the
    // first skill slot's medkit (3001, 5 brought) is used, the win is written by StageEndService (the used medkit taken from the stock, the
    // piggy bank filled to its chapter's caps, that chapter's row under 101) and shown on the win page, whose OK returns to the hub page.
    [Fact]
    public void StoryStageWinIsRecordedAndReturnsToTheHub()
    {
        SurvivalModePage select = MissionSelect();
        ChapterRowUnderHundredsId();
        select.EnterBattlePushGift();
        TestGame.Run(0.3f);
        Assert.Equal(29, Player.ep);
        Assert.True(TestGame.RunUntil(() => PVELevelManager.Instance != null && PVELevelManager.Instance.IsBattleProcessing, 15));
        Assert.Equal("Stage_1_2", Engine.ActiveScene);
        Assert.NotNull(ActorManager.Instance.LocalPlayer);
        Assert.Contains(TaskManager.CurrentStageTaskList, t => t is TaskTimeReached);
        TestGame.Run(1.5f);   // the medkit's first cooldown
        PVEUIManager.Instance.control.P1.GetComponentInChildren<SkillUIItem>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

        Assert.True(TestGame.RunUntil(() => !PVELevelManager.Instance.IsBattleProcessing, 10));
        TestGame.Run(0.5f);
        Assert.True(PVEUIManager.Instance.winPage.gameObject.activeInHierarchy);
        Assert.Equal(1, Stage(100102).Status);
        Assert.Equal(4, DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "player_id", 39, "prop_id", 3001 }).Count);
        Assert.Equal(5200, Money.Gold);
        Assert.Equal(100, Player.Exp);
        Assert.Equal(22, ATMManager.Instance.GetAtmValue());

        PVEUIManager.Instance.winPage.OnClickOK();
        Assert.True(TestGame.RunUntil(() => Engine.ActiveScene == "UIScene" && PageManager.Instance.GetCurPageName() == "WeaponDisplayPage", 15));
    }

    // The same stage lost: the player uses a medkit and dies before the time task ends it (LevelResult row 6, PlayerDead, loses the
    // level), StageEndService records the loss (EP spent, the medkit taken from the stock, the stage unwon, no exp, kill gold only),
    // LosePage tells the failed task, and Home returns to the hub page.
    [Fact]
    public void StoryStageLossShowsLosePageAndReturnsToTheHub()
    {
        MissionSelect().EnterBattlePushGift();
        Assert.True(TestGame.RunUntil(() => PVELevelManager.Instance != null && PVELevelManager.Instance.IsBattleProcessing, 15));
        TestGame.Run(1.5f);   // the medkit's first cooldown
        PVEUIManager.Instance.control.P1.GetComponentInChildren<SkillUIItem>().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        TestGame.Run(0.5f);

        ActorManager.Instance.LocalPlayer.killSelf();
        Assert.True(TestGame.RunUntil(() => !PVELevelManager.Instance.IsBattleProcessing, 3));
        TestGame.Run(0.5f);
        Assert.True(PVEUIManager.Instance.losePage.gameObject.activeInHierarchy);
        Assert.Equal("task003", PVEUIManager.Instance.losePage.WhyLose.text);
        Assert.Equal(0, Stage(100102).Status);
        Assert.Equal(29, Player.ep);
        Assert.Equal(4, DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "player_id", 39, "prop_id", 3001 }).Count);
        Assert.Equal(50, Player.Exp);
        Assert.Equal(5000, Money.Gold);

        PVEUIManager.Instance.losePage.OnClickHome();
        Assert.True(TestGame.RunUntil(() => Engine.ActiveScene == "UIScene" && PageManager.Instance.GetCurPageName() == "WeaponDisplayPage", 15));
    }

    // Story stage 100107 is lost by playing: nothing spawns, so its win task (three kills) can't complete and its 10 s time limit
    // (LevelResult 18, TimLimit, loses the level) ends it on LosePage, telling the failed task. Again starts the stage anew for an EP;
    // Shop (open once 11080 and 11020 are won, as the shipped player has) leads to the UI scene's store page.
    [Fact]
    public void TimeLimitedStageIsLostAndLosePageButtonsLeadOn()
    {
        BattleCommandTests.EnterStage(7);
        Assert.Equal(29, Player.ep);
        Assert.True(TestGame.RunUntil(() => !PVELevelManager.Instance.IsBattleProcessing, 15));
        TestGame.Run(0.5f);
        LosePage lose = PVEUIManager.Instance.losePage;
        Assert.True(lose.gameObject.activeInHierarchy);
        Assert.Equal("task006", lose.WhyLose.text);
        Assert.Equal(0, Stage(100107).Status);

        lose.OnClickAgain();
        Assert.True(TestGame.RunUntil(() => lose == null && PVELevelManager.Instance != null && PVELevelManager.Instance.IsBattleProcessing, 15));
        Assert.Equal("Stage_1_7", Engine.ActiveScene);
        Assert.Equal(28, Player.ep);
        Assert.True(TestGame.RunUntil(() => !PVELevelManager.Instance.IsBattleProcessing, 15));
        TestGame.Run(0.5f);
        PVEUIManager.Instance.losePage.OnShop();
        Assert.True(TestGame.RunUntil(() => Engine.ActiveScene == "UIScene" && PageManager.Instance.GetCurPageName() == "StorePage", 15));
        Assert.Equal("shop001", Object.FindObjectOfType<StorePage>().menuName.Key);   // its first tab shown
    }

    // A new player (no tutorial row, module status 300): the start sends him by StageStartService to the tutorial battle, whose manager
    // runs the shooting phase; the phase's mask button moves it on a step.
    [Fact]
    public void NewPlayerStartsInTheTutorialBattle()
    {
        TestGame.Start();
        Assert.True(TestGame.RunUntil(() => Object.FindObjectOfType<EnterPage>() != null, 10));
        DBManager.Instance.executeUpdate("DELETE FROM player.player_module_status WHERE player_id = ? AND type = ?", 39, 300);

        Assert.True(TestGame.RunUntil(() => Engine.ActiveScene == GameRoot.TUTORIAL_02 && TutorialManager.UIInstance != null && TutorialManager.UIInstance.Phases != null, 20));
        Assert.Equal(TutorialPhase.TutorialShoot, GlobalMiscData.TutorialPhase);
        var phase = Assert.IsType<TutorialShoot>(TutorialManager.UIInstance.Phases);
        Assert.True(phase.IsProcessingTutorial);
        Assert.Same(phase, PageManager.Instance.tutorial);
        Assert.Equal(102022, ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon.WeaponInfo.id);   // the tutorial's weapon
        Assert.Equal(0, phase.TutorialStep);

        TestGame.Run(0.5f);
        Object.FindObjectOfType<TutorialExcute>().NextStep();
        Assert.Equal(1, phase.TutorialStep);
    }

    // The main menu's attack button, then the hub page's way to mission select.
    internal static SurvivalModePage MissionSelect()
    {
        TestGame.Boot();
        PageManager.Instance.GoPage("WeaponDisplayPage");
        TestGame.Run(0.5f);
        Object.FindObjectOfType<WeaponDisplayPage>().GoSurvivalModePage();
        TestGame.Run(0.5f);
        return Object.FindObjectOfType<SurvivalModePage>();
    }

    static void WinBattle(string scene, float seconds)
    {
        Assert.True(TestGame.RunUntil(() => PVELevelManager.Instance != null && PVELevelManager.Instance.IsBattleProcessing, 15));
        Assert.Equal(scene, Engine.ActiveScene);
        Assert.True(TestGame.RunUntil(() => !PVELevelManager.Instance.IsBattleProcessing, seconds));
        TestGame.Run(0.5f);
        Assert.True(PVEUIManager.Instance.winPage.gameObject.activeInHierarchy);
    }

    // Bounty (open once stage 100101, StaticValue 23, is won), the day's fourth of StaticValue 8's five (three played, module status
    // 2): the reward tab draws an open story stage (100101, won by its 30 s task); its start button spends an EP and counts the play by
    // RewardStartService; RewardEndService pays the newest open stage's gold_base (100102: 100) times the play's RewardLevel 4
    // clearing (3.0), plus the stage award (100); the piggy bank's caps are read from chapter row 101.
    [Fact]
    public void BountyWinIsPaidByThePlaysRewardLevel()
    {
        SurvivalModePage page = MissionSelect();
        ChapterRowUnderHundredsId();
        TestGame.Sync("player_module_status", "39|2|3|0|0|0|0|0");
        page.ClickRewardModel();
        page.Rm.EnterGameIng();
        TestGame.Run(0.3f);
        Assert.Equal(29, Player.ep);
        Assert.Equal(4, Module(2).Int1);
        WinBattle("Stage_1_1", 40);
        Assert.Equal(100101, SectionManager.Instance.CurLevelId);
        Assert.Equal(5400, Money.Gold);
    }

    // Blacklist (open once stage 100101, StaticValue 24, is won): the tab's enter button opens the EnterBlackList page on the chapter's
    // first blacklist stage, whose start spends two EP and opens its player_gve_stage row (SpecialActionStartService); the win counts it
    // there, pays the stage's gold_base (200) plus its award (100), and unlocks nothing else (SpecialActionEndService), the piggy bank's caps
    // read from chapter row 101.
    [Fact]
    public void BlacklistWinIsCountedInTheGveStage()
    {
        SurvivalModePage page = MissionSelect();
        ChapterRowUnderHundredsId();
        page.ClickBlackListModel();
        page.blacklistmodel.EnterBlacklist();
        TestGame.Run(0.5f);
        Assert.Equal("EnterBlackList", PageManager.Instance.GetCurPageName());
        Object.FindObjectOfType<EnterBlackList>().EnterGame();
        TestGame.Run(0.3f);
        Assert.Equal(28, Player.ep);
        Assert.Equal(0, Gve(200101).Count);
        WinBattle("Black_1_1", 10);
        Assert.Equal(1, Gve(200101).Count);
        Assert.True(StageManager.Instance.IsBlackStageWin(200101));
        Assert.Equal(5300, Money.Gold);
    }

    // Daily target range (open once stage 100101, StaticValue 28, is won): the tab draws the chapter's range stage; its enter button spends
    // an EP by TargetRangeStartService and starts the day's wait (time 601); the player shoots his primary lent at its top level; the
    // win pays the newest open stage's gold_base (100) plus its award (100) by TargetRangeEndService.
    [Fact]
    public void TargetRangeRunsOncePerDayWithATrialWeapon()
    {
        SurvivalModePage page = MissionSelect();
        page.ClickDaliyTaskModel();
        page.taskLevelInfo.Enterbattle();
        TestGame.Run(0.3f);
        Assert.Equal(29, Player.ep);
        Assert.NotEqual(TimeState.Complete, StageManager.Instance.GetTargetRangeTime().timeState);
        WinBattle("Range_1_1", 10);
        WeaponData trial = ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon.Detail;
        Assert.Equal(101001, trial.props.weapon_id);
        Assert.Equal(50, trial.Level);   // WeaponStar 5's top level
        Assert.Equal(5200, Money.Gold);
    }
}

// In battle, through the handlers the battle screen's buttons call (BattleControl, PVEUIManager, PausePage).
public class BattleCommandTests
{
    // The mission select's attack on a story stage (the level tile's selection), into the running battle.
    internal static AIPlayer EnterStage(int stageNo)
    {
        SurvivalModePage page = BattleJobTests.MissionSelect();
        EventDispatcher.SendEvent("SurvivalModePage_StageSelectChange", new StageSelect(1, ChapterType.Normal, stageNo, LevelType.Normal));
        page.EnterBattlePushGift();
        Assert.True(TestGame.RunUntil(() => PVELevelManager.Instance != null && PVELevelManager.Instance.IsBattleProcessing, 15));
        TestGame.Run(0.5f);
        return (AIPlayer)ActorManager.Instance.LocalPlayer._aiAgent;
    }

    // Stage 100101 (a 30 s time task): the scope opens with the zoom slider; the first shot stands the player up, a held
    // press holds the breath (slow time) until released, which shoots: one round less; reload refills the magazine.
    [Fact]
    public void FireHoldBreathAndReload()
    {
        AIPlayer player = EnterStage(1);
        BattleControl control = PVEUIManager.Instance.control;
        HWeapon gun = player._weaponManager.MasterWeapon;
        Assert.Equal(5, gun.CurrAmmo);
        control.SniperSlider.value = 0.5f;
        control.OnSliderValueChanged();
        Assert.True(gun.IsAiming);
        control.OnFireBtnPress(null);
        control.OnFireBtnRelease(null);
        TestGame.Run(0.5f);
        Assert.Equal(AI_STATE.Std, player.Whatstate());
        Assert.Equal(5, gun.CurrAmmo);

        control.OnFireBtnPress(null);
        TestGame.Run(0.4f);
        Assert.True(HeartCD.Instance.Isbx);
        Assert.Equal(0.1f, Time.timeScale);
        control.OnFireBtnRelease(null);
        TestGame.Run(0.5f);
        Assert.False(HeartCD.Instance.Isbx);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(4, gun.CurrAmmo);

        TestGame.Run(1f);
        control.OnReloadBtnClick();
        Assert.True(gun.IsReloading);
        Assert.True(TestGame.RunUntil(() => !gun.IsReloading, 10));
        Assert.Equal(5, gun.CurrAmmo);
    }

    // Pause (the pause button) stops time, the level's clock with it, and continue resumes it; restart starts the stage
    // again for an EP; abort leaves for the UI scene's hub page.
    [Fact]
    public void PauseContinueRestartAndAbort()
    {
        EnterStage(1);
        int ep = BattleJobTests.Player.ep;
        PVEUIManager.Instance.control.OnPauseBtnClick();
        PausePage pause = PVEUIManager.Instance.pausePage;
        Assert.True(pause.gameObject.activeInHierarchy);
        string clock = PVEUIManager.Instance.indicator.timmer.text;
        TestGame.Run(3f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(clock, PVEUIManager.Instance.indicator.timmer.text);
        pause.OnClickContinue();
        Assert.False(pause.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        PVEUIManager.Instance.control.OnPauseBtnClick();
        pause.PauseBtn();
        Assert.True(TestGame.RunUntil(() => PVELevelManager.Instance != null && PVELevelManager.Instance.IsBattleProcessing && PVEUIManager.Instance.pausePage != pause, 15));
        Assert.Equal("Stage_1_1", Engine.ActiveScene);
        Assert.Equal(ep - 1, BattleJobTests.Player.ep);

        PVEUIManager.Instance.control.OnPauseBtnClick();
        PVEUIManager.Instance.pausePage.OnClickAbort();
        Assert.True(TestGame.RunUntil(() => Engine.ActiveScene == "UIScene" && PageManager.Instance.GetCurPageName() == "WeaponDisplayPage", 15));
        Assert.Equal(1f, Time.timeScale);
    }

    // The pause page's settings button opens the settings page over the battle, whose music switch turns the music off.
    [Fact]
    public void PausePageSettingsSwitchTheMusic()
    {
        EnterStage(1);
        PVEUIManager.Instance.control.OnPauseBtnClick();
        PVEUIManager.Instance.pausePage.SetingClick();
        SettingPage settings = PVEUIManager.Instance.pausePage.Settingpage.GetComponent<SettingPage>();
        Assert.True(settings.gameObject.activeInHierarchy);
        TestGame.Run(0.1f);
        Assert.Equal(1, LocalDataManager.Instance.GetSettingMusicState());
        settings.OnClickMusic();
        Assert.Equal(0, LocalDataManager.Instance.GetSettingMusicState());
    }

    // Stage 100101: the second skill slot's Stoic (3002, 3 brought) fills the bullet-time gauge and starts the slot's cooldown;
    // the bullet-time button then opens bullet time on the sniper rifle, whose scope comes back after the animation.
    [Fact]
    public void StoicSkillFillsBulletTimeWhichOpens()
    {
        EnterStage(1);
        TestGame.Run(5f);   // its first cooldown
        SkillUIItem stoic = PVEUIManager.Instance.control.P2.GetComponentInChildren<SkillUIItem>();
        stoic.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(TestGame.RunUntil(() => BtManager.Instance.CanOpenbt, 3));
        Assert.True(PVEUIManager.Instance.indicator.btvlueshow[2].activeSelf);
        Assert.False(stoic.cooldownController.IsCoolDown);   // true while ready

        BtManager.Instance.OpenBtState();
        Assert.True(BtManager.Instance.isInBt);
        Assert.False(PVEUIManager.Instance.control.SniperSlider.gameObject.activeSelf);
        Assert.True(TestGame.RunUntil(() => PVEUIManager.Instance.control.SniperSlider.gameObject.activeSelf, 4));   // the scope back after its animation
    }
}
