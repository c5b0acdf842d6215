using System.Linq;
using Ixvovik;
using UnityEngine;
using UnityStandIn;
using Xunit;
using Xunit.Abstractions;

namespace GameTests;

using Assert = Xunit.Assert;

public class BattleJobTests
{
    readonly ITestOutputHelper o;
    public BattleJobTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        TestGame.Boot();
        Application.logMessageReceived += (c, s, t) => { if (t != LogType.Log) o.WriteLine(t + ": " + c + " " + string.Join(" | ", s.Split((char)10).Take(4))); };
        PageManager.Instance.GoPage("WeaponDisplayPage");
        TestGame.Run(0.5f);
        Object.FindObjectOfType<WeaponDisplayPage>().GoSurvivalModePage();
        TestGame.Run(0.5f);
        o.WriteLine("page " + PageManager.Instance.GetCurPageName() + " mode " + GlobalMiscData.Instance._gameMode + " won " + StageManager.Instance.IsStageLevelWin(100001) + " last " + StageManager.Instance.GetLastUnLockedStageLevelOfChapter(1)?.id + " info " + Object.FindObjectOfType<SurvivalModePage>().infowidget._stageLevel?.id);
        Object.FindObjectOfType<SurvivalModePage>().EnterBattlePushGift();
        TestGame.RunUntil(() => PVELevelManager.Instance != null && PVELevelManager.Instance.IsBattleProcessing, 10);
        o.WriteLine("scene " + Engine.ActiveScene + " lvl " + SectionManager.Instance.CurLevelId);
        o.WriteLine("tasks " + string.Join(",", TaskManager.CurrentStageTaskList.Select(t => t.GetType().Name + ":" + t.IsComplete)));
        TestGame.Run(4f);
        o.WriteLine("tasks " + string.Join(",", TaskManager.CurrentStageTaskList.Select(t => t.GetType().Name + ":" + t.IsComplete)));
        o.WriteLine("processing " + PVELevelManager.Instance?.IsBattleProcessing);
        foreach (var r in Engine.Roots) o.WriteLine(r.name + " " + string.Join(",", r.GetComponents<Component>().Select(c => c.GetType().Name)));
    }
}
