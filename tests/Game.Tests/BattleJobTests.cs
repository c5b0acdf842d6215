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
    static T_Player Player => DAO<T_Player>.GetInfoWithCondition("player", "id", 39);
    static T_PlayerMoney Money => DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", 39);
    static T_PlayerStageLevel Stage(int id) => DAO<T_PlayerStageLevel>.GetInfoWithCondition("player_stage_level", new object[] { "player_id", 39, "stage_level_id", id });

    // Story stage 10102 (the stage after the won 10101; won by its time task): the attack button spends an EP, Loading leads to its scene, the
    // win is written by StageEndService and shown on the win page, whose OK returns to the hub page.
    [Fact]
    public void StoryStageWinIsRecordedAndReturnsToTheHub()
    {
        TestGame.Boot();
        PageManager.Instance.GoPage("WeaponDisplayPage");
        TestGame.Run(0.5f);
        Object.FindObjectOfType<WeaponDisplayPage>().GoSurvivalModePage();
        TestGame.Run(0.5f);
        Object.FindObjectOfType<SurvivalModePage>().EnterBattlePushGift();
        TestGame.Run(0.3f);
        Assert.Equal(29, Player.ep);
        Assert.True(TestGame.RunUntil(() => PVELevelManager.Instance != null && PVELevelManager.Instance.IsBattleProcessing, 15));
        Assert.Equal("Stage_1_2", Engine.ActiveScene);
        Assert.NotNull(ActorManager.Instance.LocalPlayer);
        Assert.Contains(TaskManager.CurrentStageTaskList, t => t is TaskTimeReached);

        Assert.True(TestGame.RunUntil(() => !PVELevelManager.Instance.IsBattleProcessing, 10));
        TestGame.Run(0.5f);
        Assert.True(PVEUIManager.Instance.winPage.gameObject.activeInHierarchy);
        Assert.Equal(1, Stage(10102).Status);
        Assert.Equal(5200, Money.Gold);
        Assert.Equal(100, Player.Exp);

        PVEUIManager.Instance.winPage.OnClickOK();
        Assert.True(TestGame.RunUntil(() => Engine.ActiveScene == "UIScene" && PageManager.Instance.GetCurPageName() == "WeaponDisplayPage", 15));
    }
}
