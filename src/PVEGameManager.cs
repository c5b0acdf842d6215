/*
 * Tracks a PVE level's battle state and turns kill and hit reports into combo counters, score,
 * sounds, UI indicator updates and task events. Init must run before the kill handlers, because
 * OnKilled, OnGetPoint, FireEvent and ClearBattleData all use the shared BattleDataManager it
 * creates. OnKilled and OnKilledCivilianAgent read hit-location flags from the victim's behavior
 * agent and pass them to FireEvent, which notifies TaskManager, the UI and EventDispatcher.
 * OnGVEKilled keeps a separate BattleDataManager for each killer controller. Combo state depends
 * on the local player's LastKillTime and lastisheadshoot, which IsCombo and isComboHeadShoot read
 * before OnKilled overwrites them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Ixvovik;

public class PVEGameManager : MonoBehaviour
{
    /// <summary>
    /// Equipped skills for the current battle, reported by GetPropsParamString; null until
    /// InitSkills assigns a list.
    /// </summary>
    public List<EquipSkill> skills;
    public TaskLevel gameLevel;
    /// <summary>
    /// Shared battle data created once by Init; every kill and score handler except OnGVEKilled
    /// writes its combo and score counters here.
    /// </summary>
    BattleDataManager _dataManager;

    /// <summary>
    /// Passed to BtManager once for each headshot kill by a player-owned agent in FireEvent.
    /// </summary>
    public int BtHeartShootValue = 1;       // 爆头增加积分

    public BattleDataManager DataManager
    {
        get { return _dataManager; }
    }

    /// <summary>
    /// Buffs are appended as given, so the same buff can appear more than once until
    /// ClearGlobalBuff empties the list.
    /// </summary>
    public List<Buff> globalBuffDatas = new List<Buff>();

    public void ClearGlobalBuff()
    {
        globalBuffDatas.Clear();
    }

    public static PVEGameManager Instance
    {
        // Returns null when GameRoot has no instance, so callers must check before use.
        get { return (GameRoot.Instance != null) ? GameRoot.Instance.pveGameManager : null; }
    }

    public void InitSkills(List<EquipSkill> s)
    {
        skills = s;
    }

    /// <summary>
    /// Replaces every entry whose skillId matches; an unknown skill is not added, and nothing
    /// happens before InitSkills.
    /// </summary>
    public void UpdateSkill(EquipSkill s)
    {
        if (skills == null)
            return;

        for (int i = 0; i < skills.Count; ++i)
        {
            if (skills[i].skillId == s.skillId)
                skills[i] = s;
        }
    }

    public void AddGlobalBuffData(Buff buffData)
    {
        globalBuffDatas.Add(buffData);
    }

    /// <summary>
    /// Seconds allowed between kills, compared against Time.time by IsCombo.
    /// </summary>
    public float comboInterval = 8f;
    public static int friendId = -1;

    //技能的战斗结算使用的数据，每关卡调用Init初始化。
    public bool Init()
    {
        // Only the first call creates the manager; later calls keep its data, and ClearBattleData
        // is what resets it.
        if (_dataManager == null)
        {
            _dataManager = new BattleDataManager();
            _dataManager.ClientData = new BattleData();
        }

        return true;
    }


    /// <summary>
    /// Builds a comma-separated list of "resId=realUsed|used" entries. For example, a skill whose
    /// SkillBase has iItemResId 5001, with RealUsedCount 2 and UsedCount 3, gives "5001=2|3". The
    /// result is empty when skills is null or no skill qualifies.
    /// </summary>
    public string GetPropsParamString()
    {
        string s = string.Empty;

        List<string> skillResult = new List<string>();
        if (skills != null)
        {
            for (int i = 0; i < skills.Count; ++i)
            {
                var sBase = DAO<SkillBase>.GetById(skills[i].skillId);
                int skillId = 0;

                if (sBase != null)
                    skillId = sBase.iItemResId;

                // Skills with no SkillBase row or a zero resource id are left out of the string.
                if (skillId == 0)
                    continue;

                skillResult.Add(string.Format("{0}={1}|{2}",
                    skillId, skills[i].RealUsedCount, skills[i].UsedCount));
            }

            s = string.Join(",", skillResult.ToArray());
        }

        return s;
    }

    /// <summary>
    /// Needs Init to have run first, because it writes through _dataManager.
    /// </summary>
    public void ClearBattleData()
    {
        _dataManager.ClientData = null;
        _dataManager.ClientData = new BattleData();
    }


    /// <summary>
    /// Called after the combo counters have been updated, so comboLevel and the headshot combo
    /// level describe the current kill.
    /// </summary>
    private void FireEvent(bool isHeadshot, bool isLimbashot, bool isChestshot, Pawn victim, AIAgent killer)
    {
        TaskEventComboData evt = new TaskEventComboData();
        evt.victim = victim;
        evt.isHeadShot = isHeadshot;
        evt.comboLevel = _dataManager.CurrentCombo;
        evt.killer = killer.AcOwner;
        // The headshot, limb and chest flags are checked independently, and each branch runs only
        // when the killer's owner is driven by an AIPlayerBase, so bot and melee kills skip these
        // indicators.
        if (isHeadshot && killer.AcOwner.AIAgent is AIPlayerBase)
        {
            PVEUIManager.Instance.indicator.KillEnemy();
            TaskManager.Instance.OnHeadShoot(evt);
            PVEUIManager.Instance.indicator.ShowHeadShootNum(1);
            BtManager.Instance.OnbtValueChange(BtHeartShootValue);
            EventDispatcher.SendEvent("refreshTask", new SystemTaskEvent(TaskMode.Daily,(int)TaskConditionType.TaskKillMonsterHeadNum,null,null,null));
            victim.SelfUIAgent.ShowShootUi(0);
        }
        if (isLimbashot && killer.AcOwner.AIAgent is AIPlayerBase)
        {
            PVEUIManager.Instance.indicator.KillEnemy();
            Debug.Log("LimbaKill data===> TaskManager");
            PVEUIManager.Instance.indicator.ShowLimbaKill ();
            TaskManager.Instance.OnLimbaShoot (evt);
            victim.SelfUIAgent.ShowShootUi(1);
        }
        if (isChestshot && killer.AcOwner.AIAgent is AIPlayerBase)
        {
            PVEUIManager.Instance.indicator.KillEnemy();
            Debug.Log("chestKill data===>TaskManager");
            PVEUIManager.Instance.indicator.ShowChestKill ();
            TaskManager.Instance.OnChestShoot (evt);
            victim.SelfUIAgent.ShowShootUi(2);
        }
        // Only an AIPlayer killer records the victim as the local player's death target; any other
        // killer clears it.
        if(killer.AcOwner.AIAgent is AIPlayer)
        {
            ActorManager.Instance.LocalPlayer.AIAgent._dietarget = victim;
        }
        else
        {
            ActorManager.Instance.LocalPlayer.AIAgent._dietarget = null;
        }
        // These task notifications and refresh events fire for every kill, whoever the killer is
        // and wherever the hit landed.
        TaskManager.Instance.OnKill(evt);
        TaskManager.Instance.OnComboKill(evt);
        TaskEventCombeHeadShoot evt2 = new TaskEventCombeHeadShoot();
        evt2.victim = victim;
        evt2.killer = killer.AcOwner;

        evt2.headshootcomboLevel = _dataManager.CurHeadshootCombo;
        TaskManager.Instance.OnComboHeadShoot(evt2);
        EventDispatcher.SendEvent("refreshTask", new SystemTaskEvent(TaskMode.Daily,(int)TaskConditionType.TaskComboHeadshot,_dataManager.MaxCombo,null,null));
        EventDispatcher.SendEvent("refreshTask", new SystemTaskEvent(TaskMode.Daily, (int)TaskConditionType.Gve,null,null,null));
    }
    /// <summary>
    /// Per-killer battle data for GVE kills, created the first time each controller kills
    /// something.
    /// </summary>
    Dictionary<ActionController, BattleDataManager> teamDataManager = new Dictionary<ActionController, BattleDataManager>();
    public void OnGVEKilled(AIAgent killer, Pawn victim, DAMAGE_TYPE damageType, Vector3 hitPoint)
    {
        // The first kill by a controller creates a fresh BattleDataManager with empty BattleData
        // for it.
        if (!teamDataManager.ContainsKey(killer.AcOwner))
        {
            BattleDataManager temp = new BattleDataManager();
            temp.ClientData = new BattleData();
            teamDataManager.Add(killer.AcOwner, temp);
        }
        BattleDataManager dm = teamDataManager[killer.AcOwner];
        bool isHeadshot = false;
        ActionController controller = victim as ActionController;
        if (controller != null)
        {
            isHeadshot = (controller.AIAgent as AIBehaviorAgent).IsHeadshot;
        }

        // The combo window is measured against the local player's last kill time, even when
        // another agent made the kill.
        if (IsCombo(ActorManager.Instance.LocalPlayer))
        {
            dm.OnPlayerCombo(isHeadshot);
        }
        else
        {
            dm.ResetCombo(isHeadshot);
        }

        // Score rows are cached by victim level in cache, a dictionary shared with OnKilled.
        LeveLScore sore;
        cache.TryGetValue(victim.ConfigData.level, out sore);

        if (sore == null)
        {
            sore = DAO<LeveLScore>.GetById(victim.ConfigData.level);
            cache.Add(victim.ConfigData.level, sore);
        }

        int second;
        int currentComobo = Math.Min(11, dm.CurrentCombo);
        if (isHeadshot)
        {
            second = sore.fKilledScore + sore.fShootHeadScore;
        }
        else
        {
            second = sore.fKilledScore + (currentComobo - 1) * sore.fMultiKilledScore;
        }
        second = (int)(second * victim.ConfigData.rewardScoreFactor);

        // Only the local player's kills update LastKillTime and play a sound here; a killer
        // without a sound component ends the method early.
        if (killer.IsLocalPlayer)
        {
            ActorManager.Instance.LocalPlayer.LastKillTime = Time.time;

            if (killer._sndEffect == null)
            {
                return;
            }

            if (isHeadshot)
            {
                killer._sndEffect.PlayHeadShot();
            }
            else
            {
                killer._sndEffect.PlayCombo(_dataManager.CurrentCombo);
            }

        }
    }

    public void OnKilled(AIAgent killer, Pawn victim, BodyType bodyType, Vector3 hitPoint)
    {
        // Kills by any other agent type are ignored.
        if (killer is AIPlayerBase || killer is BotAgent || killer is MeleeAgent)
        {
            bool isHeadshot = false;
            bool isLimbashot =false;
            bool isChestshot =false;
            ActionController controller = victim as ActionController;
            if (controller != null)
            {
                isHeadshot = (controller._aiAgent as AIBehaviorAgent).IsHeadshot;
                isLimbashot = (controller._aiAgent as AIBehaviorAgent).IsLimbashot;
                isChestshot = (controller._aiAgent as AIBehaviorAgent).IsChestshot;
            }

            // IsCombo must run before LastKillTime is updated below. For example, with an 8 s
            // interval, kills at 10 s and 15 s chain into a combo, but a next kill at 25 s resets
            // it. Updating the time first would make every kill count as a combo.
            if (IsCombo(ActorManager.Instance.LocalPlayer))
            {
                _dataManager.OnPlayerCombo(isHeadshot);
            }
            else
            {
                _dataManager.ResetCombo(isHeadshot);
            }

            // The headshot chain continues only if the previous kill was also a headshot; a body
            // kill leaves the counter alone but clears lastisheadshoot, so the next headshot
            // restarts the chain.
            if (isHeadshot)
            {
                if (isComboHeadShoot(ActorManager.Instance.LocalPlayer))
                {
                    _dataManager.OnPlayerComboHeadShoot();
                }
                else
                {
                    _dataManager.ResertPlayerComboHeadShoot();
                }
            }


            FireEvent(isHeadshot,isLimbashot,isChestshot, victim, killer);
            // These fields are set after the combo checks and FireEvent, so the next kill compares
            // against this one.
            if (isHeadshot)
            {
                ActorManager.Instance.LocalPlayer.lastisheadshoot = true;
            }
            else
            {
                ActorManager.Instance.LocalPlayer.lastisheadshoot = false;
            }
            ActorManager.Instance.LocalPlayer.LastKillTime = Time.time;

            LeveLScore sore;
            cache.TryGetValue(victim.ConfigData.level, out sore);

            if (sore == null)
            {
                sore = DAO<LeveLScore>.GetById(victim.ConfigData.level);
                cache.Add(victim.ConfigData.level, sore);
            }

            int currentComobo = Math.Min(11, _dataManager.CurrentCombo);

            // Kills by teammates or bots are shown on the indicator, keyed by the killer's
            // instance id.
            if (!(killer is AIPlayer))
            {
                PVEUIManager.Instance.indicator.OnTeamKill(killer.GetInstanceID(), victim.gameObject.tag);
            }

            // Without a sound component the target and task-label UI below are also skipped.
            if (killer._sndEffect == null)
            {
                return;
            }

            // Killing a target-tagged unit shows the target indicator instead of the kill sound
            // and task label.
            if (victim.gameObject.CompareTag(Tags.unit_target))
            {
                PVEUIManager.Instance.indicator.OnKillTarget(victim);
                return;
            }

            if (isHeadshot)
            {
                killer._sndEffect.PlayHeadShot();

            }
            else
            {
                killer._sndEffect.PlayCombo(_dataManager.CurrentCombo);
            }
            PVEUIManager.Instance.indicator.ShowTaskLabel();
        }
    }

    /// <summary>
    /// Fires the same task and UI events as OnKilled, but leaves the combo counters, LastKillTime
    /// and the kill sounds untouched.
    /// </summary>
    public void OnKilledCivilianAgent(AIAgent killer, Pawn victim, BodyType bodyType, Vector3 hitPoint)
    {
        if (killer is AIPlayerBase || killer is BotAgent || killer is MeleeAgent)
        {
            bool isHeadshot = false;
            bool isLimbashot = false;
            bool isChestshot = false;
            ActionController controller = victim as ActionController;
            if (controller != null)
            {
                isHeadshot = (controller._aiAgent as AIBehaviorAgent).IsHeadshot;
                isLimbashot = (controller._aiAgent as AIBehaviorAgent).IsLimbashot;
                isChestshot = (controller._aiAgent as AIBehaviorAgent).IsChestshot;
            }
            FireEvent(isHeadshot, isLimbashot, isChestshot, victim, killer);
        }
    }

    /// <summary>
    /// Awards the per-bot score for one battle point type to the assessment score. If no BotBase
    /// row matches the victim's dbid, or the type is not one of the listed cases, nothing happens.
    /// </summary>
    public void OnGetPoint(AIAgent killer, Pawn victim, BattlePointType BPT, Vector3 hitPoint)
    {
        bool isHeadshot = false;
        ActionController controller = victim as ActionController;
        if (controller != null)
        {
            isHeadshot = (controller._aiAgent as AIBehaviorAgent).IsHeadshot;
        }

        BotBase bot = DAO<BotBase>.GetById(victim.ConfigData.dbid);

        int firstscore = 0;
        int second = 0;
        int currentComobo = Math.Min(11, _dataManager.CurrentCombo);
        if (bot !=null)
        {

            switch (BPT)
            {
                case BattlePointType.Hit:
                    second = bot.hit_score;
                    // Only hits by player-owned agents flash the hit indicator; the score is added
                    // for every killer.
                    if (killer.AcOwner.AIAgent is AIPlayerBase)
                    {
                        PVEUIManager.Instance.indicator.HitEnemy();
                    }
                    _dataManager.RefreshAssessScore(second);
                    break;

                case BattlePointType.HeadShot:
                    second = bot.headshot_score;
                    _dataManager.RefreshAssessScore(second);
		        break;

                case BattlePointType.Break:
                        second= bot.break_score;
                    _dataManager.RefreshAssessScore(second);
    		        break;

                case BattlePointType.Execute:
                        second =bot.execute_score;
                    _dataManager.RefreshAssessScore(second);
		        break;

                case BattlePointType.Kill:
                        second = bot.kill_score;
                    _dataManager.RefreshAssessScore(second);
                        break;
            }
        }
    }

    public float scoreFactorOfBuff = 1;
    public float expFactorOfBuff = 1;

    /// <summary>
    /// Keyed by the victim config level, and filled lazily on the first kill of each level.
    /// </summary>
    public Dictionary<int, LeveLScore> cache = new Dictionary<int, LeveLScore>();
    public bool IsCombo(ActionController killer)
    {
        // Strictly less than: a kill exactly comboInterval seconds after the previous one does not
        // continue the combo.
        return Time.time - killer.LastKillTime < comboInterval;
    }

    public bool isComboHeadShoot(ActionController killer)
    {
        // Reports whether the previous kill was a headshot; OnKilled reads it before storing the
        // current kill's result.
        return killer.lastisheadshoot;
    }
}
