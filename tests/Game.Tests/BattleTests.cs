using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityStandIn;
using Ixvovik;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class BattleTests
{
    // Stage 100101 entered as the mission page enters it, its scene as the host gives it (GameRoutine makes the player),
    // the prefabs holding what the host's asset table says.
    static ActionController EnterBattle()
    {
        TestGame.Boot();
        SectionManager.Instance.SetSubLevelId(100101);
        GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
        Engine.LoadScene(SectionManager.Instance.stageLevel.scene_name);
        Assert.True(TestGame.RunUntil(() => ActorManager.Instance.LocalPlayer != null && PVELevelManager.Instance.IsBattleProcessing, 5));
        return ActorManager.Instance.LocalPlayer;
    }

    static ActionController SpawnBot(int dbId, Vector3 at)
    {
        var point = new GameObject("SpawnPoint");
        point.transform.position = at;
        return TaskLevel.Instance.Spawn(new SpawnItem { _spawnPoint = point, _dbId = dbId }).GetComponent<ActionController>();
    }

    [Fact]
    public void ShotsLowerABotsHpByBodyPartAndKillItAtZero()
    {
        var player = EnterBattle();
        var bot = SpawnBot(1, new Vector3(0, 0, 20));
        float damage = player.AIAgent._weaponManager.MasterWeapon.WeaponManagerDamage;   // the primary weapon's data: 100
        Assert.Equal(100, damage);
        Assert.Equal(500, bot._hitPoint.Value);                                         // BotProp 100 hp x BotBase fHealthFactor 5
        Assert.Contains(bot, Pawn.AlivedPawns);
        foreach (var (part, hp) in new[] { (BodyType.Limb, 450f), (BodyType.Chest, 350f), (BodyType.Head, 50f) })
        {
            bot.OnHit(player, damage, bot.transform.position, Vector3.forward, part);  // limbBeHit 0.5, chestBeHit 1, heatBeHit 3
            Assert.Equal(hp, bot._hitPoint.Value);
        }
        Assert.True((bot.AIAgent as AIBehaviorAgent).IsHeadshot);
        bot.OnHit(player, damage, bot.transform.position, Vector3.forward, BodyType.Head);
        Assert.Equal(0, bot._hitPoint.Value);
        Assert.False(bot.IsAlived);
        Assert.DoesNotContain(bot, Pawn.AlivedPawns);
        Assert.Contains(player, Pawn.AlivedPawns);
    }

    [Fact]
    public void ABotsAttackShootsThePlayerAndFailsOnceThePlayerIsDead()
    {
        var player = EnterBattle();
        // A bot's focus fire, started while it has no target, fails at once and leaves its aim as it was: its gun still hits.
        var idle = (AIBehaviorAgent)SpawnBot(1, new Vector3(5, 0, 20)).AIAgent;
        idle.CurBt.AddTask(new FocusAttack());
        Engine.Frame();
        Assert.Equal(TaskStatus.Failure, idle.CurBt.ExecutionStatus);
        HWeapon idleGun = idle._weaponManager.MasterWeapon;
        idleGun.SetTarget(player.gameObject);
        idleGun.StartFire();
        float full = player._hitPoint.Value;
        for (int i = 0; i < 90 && player._hitPoint.Value == full; i++) Engine.Frame();
        idleGun.StopFire(false);
        Assert.Equal(full - idleGun.WeaponManagerDamage, player._hitPoint.Value);

        var agent = (AIBehaviorAgent)SpawnBot(1, new Vector3(0, 0, 20)).AIAgent;
        HWeapon gun = agent._weaponManager.MasterWeapon;                               // BotBase iMainWeaponResId 101001
        Assert.NotNull(gun);
        agent.SetTarget(player);
        agent.CurBt.AddTask(new Attack());
        float hp = player._hitPoint.Value;
        for (int i = 0; i < 90 && player._hitPoint.Value == hp; i++) Engine.Frame();
        Assert.Equal(hp - gun.WeaponManagerDamage, player._hitPoint.Value);            // one shot through the head collider
        Assert.Equal(AI_STATE.Firing, agent.StateMech.CurrentState);
        Assert.True(gun.IsFiring);
        Assert.Equal(TaskStatus.Running, agent.CurBt.ExecutionStatus);

        player.killSelf();
        Engine.Frame();
        Assert.Equal(TaskStatus.Failure, agent.CurBt.ExecutionStatus);
        Assert.False(gun.IsFiring);
        Assert.False(player.IsAlived);

        // A bot's turn to a player drawn from the players takes the player's facing.
        player.transform.rotation = Quaternion.Euler(0, 90, 0);
        var turner = SpawnBot(1, new Vector3(-5, 0, 20));
        BehaviorDesigner.Runtime.Behavior tree = ((AIBehaviorAgent)turner.AIAgent).CurBt;
        tree.AddTask(new RandomRotateToPlayer());
        for (int i = 0; i < 30 && tree.ExecutionStatus == TaskStatus.Running; i++) Engine.Frame();
        Assert.Equal(TaskStatus.Success, tree.ExecutionStatus);
        Assert.True(Quaternion.Angle(turner.transform.rotation, player.transform.rotation) < 0.5f);
    }
}
