/*
 * Turns the current stage's LevelResult rows into Task objects, relays gameplay events to them
 * through C# events, and judges each frame whether the level is won, lost or moved to its next
 * task phase. Loading runs Clear, which drops the tasks and nulls the listed events, then
 * InitTaskWithStageId, which creates one task per recognised row, calls InitWithData and Register
 * on it, and raises onTaskStart. Once _gameStart is set, Update raises onUpdate and calls
 * CheckGameEnd. A win or loss stores a closure in _notifyGameEnd and schedules TaskWin or TaskLose
 * with Invoke, which reports the result through PVEGameEvents.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class TaskManager : MonoBehaviour, PVEGameEvents.GameEventSender
{
    /// <summary>
    /// When false, CheckGameEnd returns true at once, so no win, loss or phase change is detected;
    /// being static, it applies to every instance.
    /// </summary>
    public static bool enableCheckLevelEnd = true;

    /// <summary>
    /// Phase whose rows were loaded last; set only by the phased InitTaskWithStageId, which may
    /// move it one past the requested phase.
    /// </summary>
    private int curTaskPhase;
    /// <summary>
    /// Reset to 0 when phase 0 is requested, then recomputed as the highest task_phase of the
    /// stage's rows whenever the phase query returns null; otherwise kept from the previous load.
    /// </summary>
    private int totalTaskPhase;
    public int CurTaskPhase
    {
        get
        {
            return curTaskPhase;
        }
    }
    public int TotalTaskPhase
    {
        get
        {
            return totalTaskPhase;
        }
    }
    int _stageId;

    /// <summary>
    /// Tasks of the loaded stage or phase; CheckGameEnd walks them in order and the first one that
    /// qualifies decides the outcome.
    /// </summary>
    List<Task> _taskList = new List<Task>();
    /// <summary>
    /// Pawns alive when a phase finished, added on each such pass and read by KillAll; destroyed
    /// entries are skipped there by the null check.
    /// </summary>
    List<Pawn> bots = new List<Pawn>();

    /// <summary>
    /// Set to the failing task just before the loss is scheduled.
    /// </summary>
    public Task CurFailtask;
    /// <summary>
    /// Only cleared in this class; once set true, the next CheckGameEnd pass advances to the next
    /// task phase.
    /// </summary>
    public bool IsPush = false;
    public bool IsNeedClose_Up = false;
    /// <summary>
    /// Latched when the move button is shown, so the phase-complete branch runs once per phase;
    /// cleared with IsPush when the phase advances.
    /// </summary>
    private bool IsShowPushButtton = false;
    /// <summary>
    /// Once true, CheckGameEnd returns at once, so a result is scheduled only once; Clear and
    /// OnRevival reset it.
    /// </summary>
    bool _gameOverChecked;
    public bool GameOverChecked
    {
        get { return _gameOverChecked; }
        set { _gameOverChecked = value; }
    }
    bool _gameStart;

    public float _taskWinCallbackDelay = 0.5f;
    /// <summary>
    /// Overwritten with 0 in CheckGameEnd before the loss is scheduled, so any value set beforehand
    /// is not used for it.
    /// </summary>
    public float _taskFailCallbackDelay;
    private float delaytimer;

    private delegate void GameEventNofifier();
    /// <summary>
    /// Built by DoTaskWin or DoTaskLose and run by TaskWin or TaskLose after the Invoke delay;
    /// Clear and NotifyGameEnd null it, so if they run first the pending result is never sent.
    /// </summary>
    GameEventNofifier _notifyGameEnd;

    public static TaskManager Instance
    {
        get
        {
            // Looked up through GameRoot on each access, not cached.
            return GameRoot.Instance.taskManager;
        }
    }

    /// <summary>
    /// A new list on each call, holding the valid tasks that are not loss conditions, i.e.
    /// FailedWhenComplete is false.
    /// </summary>
    public static List<Task> CurrentStageTaskList
    {
        get
        {
            List<Task> list = new List<Task>();
            TaskManager instance = Instance;
            for (int i = 0; i < instance._taskList.Count; ++i)
            {
                if (instance._taskList[i].IsValid && !instance._taskList[i].FailedWhenComplete)
                {
                    list.Add(instance._taskList[i]);
                }
            }
            return list;
        }
    }

    /// <summary>
    /// Resets the stage so the previous stage's tasks stop receiving the listed events; _gameStart
    /// becomes false, so Update idles until something starts the game again.
    /// </summary>
    public void Clear()
    {
        _taskList.Clear();
        _stageId = 0;

        onGameStart = null;
        onKill = null;
        onGameEnd = null;
        onMissKill = null;
        onBossEscape = null;
        onUpdate = null;
        onHeadshoot = null;
        onLimbaShoot = null;
        onChestShoot = null;
        onDounbleHeadShoot = null;
        onTribleHeadShoot = null;
        onGemkill = null;
        onBombBoom = null;
        onUseSkill = null;
        onComboKill = null;
        onComboHeadShoot = null;
        onFire = null;
        onExecute = null;
        onRanklevel = null;
        onTargetEscape = null;
        onUpdateTaskPhase = null;
        onTaskStart = null;
        _gameStart = false;
        _gameOverChecked = false;

        _notifyGameEnd = null;
    }

    public void Init()
    {
    }

    /// <summary>
    /// After a revival the level can end again: checks are reopened, Update runs again, and each
    /// TaskPlayerDead in the list gets OnRevival.
    /// </summary>
    public void OnRevival()
    {
        _gameOverChecked = false;
        _gameStart = true;

        for (int i = 0; i < _taskList.Count; ++i)
        {
            if (_taskList[i] is TaskPlayerDead)
            {
                TaskPlayerDead playerDeadTask = (TaskPlayerDead)_taskList[i];
                playerDeadTask?.OnRevival();
            }
        }
    }

    void Start()
    {
    }

    void OnDestroy()
    {
    }

    void Update()
    {
        // Idle until OnGameStart or the phased ResetTaskWithStageId sets _gameStart; Clear and
        // NotifyGameEnd turn it off.
        if (!_gameStart)
        {
            return;
        }

        if (onUpdate != null)
        {
            // Ticked before CheckGameEnd, so a task completed by this tick is judged on the same
            // frame.
            onUpdate(null);
        }

        CheckGameEnd();
    }

#region Event
    /// <summary>
    /// Each On* method in this region raises its matching event only when it has subscribers and
    /// passes the caller's TaskEventData through unchanged.
    /// </summary>
    public event Task.EventHandler onGameStart;
    public event Task.EventHandler onTaskStart;
    public event Task.EventHandler onKill;
    public event Task.EventHandler onGameEnd;
    public event Task.EventHandler onBossEscape;
    public event Task.EventHandler onUpdate;
    public event Task.EventHandler onHeadshoot;
    public event Task.EventHandler onMultipleKill;
    public event Task.EventHandler onLimbaShoot;
    public event Task.EventHandler onChestShoot;
    public event Task.EventHandler onDounbleHeadShoot;
    public event Task.EventHandler onTribleHeadShoot;
    public event Task.EventHandler onComboHeadShoot;
    public event Task.EventHandler onHoldBreath;
    public event Task.EventHandler onGemkill;
    public event Task.EventHandler onBombBoom;
    public event Task.EventHandler onUseSkill;
    public event Task.EventHandler onComboKill;
    public event Task.EventHandler onMissKill;
    public event Task.EventHandler onFire;
    public event Task.EventHandler onExecute;
    public event Task.EventHandler onRanklevel;
    public event Task.EventHandler onTargetEscape;
    public event Task.EventHandler onUpdateTaskPhase;

    public void OnTaskStart(TaskEventData eventData)
    {
        if (onTaskStart != null)
        {
            onTaskStart(eventData);
        }
    }

    /// <summary>
    /// _gameStart is set before onGameStart is raised, so handlers already see the game running;
    /// daily task info is requested afterwards.
    /// </summary>
    public void OnGameStart(TaskEventData eventData = null)
    {
        _gameStart = true;

        if (onGameStart != null)
        {
            onGameStart(eventData);
        }

        DailyTaskService.Instance.GetTaskInfo();
    }

    /// <summary>
    /// After stage tasks handle the kill, it is also checked against the daily KillTarget task.
    /// </summary>
    public void OnKill(TaskEventData eventData)
    {
        if (onKill != null)
        {
            onKill(eventData);
        }

        DailyTaskService.Instance.CheckDailyTask(eventData, DailyTaskType.KillTarget);
    }

    public void OnMissKill(TaskEventData eventData)
    {
        if (onMissKill != null)
        {
            onMissKill(eventData);
        }
    }

    public void OnComboKill(TaskEventData eventData)
    {
        if (onComboKill != null)
        {
            onComboKill(eventData);
        }
    }

    public void OnComboHeadShoot(TaskEventData eventData)
    {
        if (onComboHeadShoot != null)
        {
            onComboHeadShoot(eventData);
        }
    }

    public void OnBossEscape(TaskEventData eventData)
    {
        if (onBossEscape != null)
        {
            onBossEscape(eventData);
        }
    }

    public void OnHeadShoot(TaskEventData eventData)
    {
        if (onHeadshoot != null)
        {
            onHeadshoot(eventData);
        }
    }

    public void OnMultipleKill(TaskEventData eventData)
    {
        if (onMultipleKill != null)
        {
            onMultipleKill(eventData);
        }
    }

    public void OnLimbaShoot(TaskEventData eventData)
    {
        if (onLimbaShoot != null)
        {
            onLimbaShoot(eventData);
        }
    }

    public void OnHoldBreath(TaskEventData eventData)
    {
        if (onHoldBreath != null)
        {
            onHoldBreath(eventData);
        }
    }

    public void OnDoubleHeadShoot(TaskEventData eventData)
    {
        if (onDounbleHeadShoot != null)
        {
            onDounbleHeadShoot(eventData);
        }
    }

    public void OnTribleHeadShoot(TaskEventData eventData)
    {
        if (onTribleHeadShoot != null)
        {
            onTribleHeadShoot(eventData);
        }
    }

    public void OnChestShoot(TaskEventData eventData)
    {
        if (onChestShoot != null)
        {
            onChestShoot(eventData);
        }
    }

    public void OnGemSkill(TaskEventData eventData)
    {
        if (onGemkill != null)
        {
            onGemkill(eventData);
        }
    }

    public void OnBombBoom(TaskEventData eventData)
    {
        if (onBombBoom != null)
        {
            onBombBoom(eventData);
        }
    }

    public void OnUseSkill(TaskEventData eventData)
    {
        if (onUseSkill != null)
        {
            onUseSkill(eventData);
        }
    }

    public void OnFire(TaskEventData eventData)
    {
        if (onFire != null)
        {
            onFire(eventData);
        }
    }

    public void OnExecute(TaskEventData eventData)
    {
        if (onExecute != null)
        {
            onExecute(eventData);
        }
    }

    public void OnRanklevel(TaskEventData eventData)
    {
        if (onRanklevel != null)
        {
            onRanklevel(eventData);
        }
    }

    public void OnTargetEscape(TaskEventData eventData)
    {
        if (onTargetEscape != null)
        {
            onTargetEscape(eventData);
        }
    }

    public void OnUpdateTaskPhase(TaskEventData eventData)
    {
        if (onUpdateTaskPhase != null)
        {
            onUpdateTaskPhase(eventData);
        }
    }
#endregion

    /// <summary>
    /// The new() constraint lets each row type choose its Task subclass; the task is set up from
    /// its row and Register is called before it joins _taskList.
    /// </summary>
    void AddTask<T>(Ixvovik.LevelResult data) where T : Task, new()
    {
        Task task = new T();
        task.InitWithData(data);
        task.Register();
        _taskList.Add(task);
    }

    /// <summary>
    /// _gameStart stays false after Clear, so Update does nothing until OnGameStart.
    /// </summary>
    public void ResetTaskWithStageId(int stageId)
    {
        Clear();
        InitTaskWithStageId(stageId);
    }

    /// <summary>
    /// Used when advancing a phase: _gameStart is set again right after Clear so the level keeps
    /// running, and LevelScoreManager.Listen is called once the tasks exist.
    /// </summary>
    public void ResetTaskWithStageId(int stageId, int taskPhase)
    {
        Clear();
        _gameStart = true;
        InitTaskWithStageId(stageId, taskPhase);
        LevelScoreManager.Listen();
    }

    public void InitTaskWithStageId(int stageId)
    {
        _stageId = stageId;
        // One LevelResult row per task of this stage; rows whose type matches no case below add no
        // task.
        var list = Ixvovik.DAO<Ixvovik.LevelResult>.GetInfosWithCondition("LevelResult", "level_id", stageId);

        if (null == list)
        {
            Debug.Log(string.Format("invalid stage id : {0}", stageId));
            return;
        }

        for (int i = 0; i < list.Count; ++i)
        {
            switch (list[i].type)
            {
                case (int)TaskType.KillAll:
                    AddTask<TaskKillAll>(list[i]);
                    break;
                case (int)TaskType.TimLimit:
                    AddTask<TaskTimeLimit>(list[i]);
                    break;
                case (int)TaskType.Combo:
                    AddTask<TaskCombo>(list[i]);
                    break;
                case (int)TaskType.HeadShot:
                    AddTask<TaskHeadshot>(list[i]);
                    break;
                case (int)TaskType.UseGranade:
                    AddTask<TaskUseGrenade>(list[i]);
                    break;
                case (int)TaskType.UseMedkit:
                    AddTask<TaskUseMedkit>(list[i]);
                    break;
                case (int)TaskType.KillCertainWeapon:
                    AddTask<TaskUseRPG>(list[i]);
                    break;
                case (int)TaskType.UseSkill:
                    AddTask<TaskUseFocus>(list[i]);
                    break;
                case (int)TaskType.KillTarget:
                    AddTask<TaskKillTarget>(list[i]);
                    break;
                case (int)TaskType.BarreExplosion:
                    AddTask<TaskBarrelExplosion>(list[i]);
                    break;
                case (int)TaskType.DestroyVehicle:
                    AddTask<TaskDestroyVehicle>(list[i]);
                    break;
                case (int)TaskType.BombBoom:
                    AddTask<TaskBombboom>(list[i]);
                    break;
                case (int)TaskType.PlayerDead:
                    AddTask<TaskPlayerDead>(list[i]);
                    break;
                case (int)TaskType.TimeReached:
                    AddTask<TaskTimeReached>(list[i]);
                    break;
                case (int)TaskType.BossEscape:
                    AddTask<TaskBossEscape>(list[i]);
                    break;
                case (int)TaskType.HpLimit:
                    AddTask<TaskHpLimit>(list[i]);
                    break;
                case (int)TaskType.NoGetAnyHurt:
                    AddTask<TaskOnlyUseWeapon>(list[i]);
                    break;
                case (int)TaskType.NoMiss:
                    AddTask<TaskTimeReached>(list[i]);
                    break;
                case (int)TaskType.ProtectHostage:
                    AddTask<TaskSaveHostage>(list[i]);
                    break;
                case (int)TaskType.ProtectTarget:
                    AddTask<TaskProtect>(list[i]);
                    break;
                case (int)TaskType.Execution:
                    AddTask<TaskExecute>(list[i]);
                    break;
                case (int)TaskType.Ranklevel:
                    AddTask<TaskBattleRank>(list[i]);
                    break;
                case (int)TaskType.TargetEscape:
                    AddTask<TaskTargetEscape>(list[i]);
                    break;
                case (int)TaskType.WaveReach:
                    AddTask<TaskWaveReached>(list[i]);
                    break;
                case (int)TaskType.ShootLimb:
                    AddTask<TaskShootLimb>(list[i]);
                    break;
            }
        }
        // Raised once with null data after all of the stage's tasks are added.
        OnTaskStart(null);
    }

    public void InitTaskWithStageId(int stageId, int taskphase)
    {
        _stageId = stageId;
        curTaskPhase = taskphase;
        IsNeedClose_Up = false;
        var list = Ixvovik.DAO<Ixvovik.LevelResult>.GetInfosWithCondition("LevelResult", "level_id", stageId, "task_phase", curTaskPhase);
        if (curTaskPhase == 0)
        {
            totalTaskPhase = 0;
        }
        // When the phase query returns null, the next phase is loaded from the stage's full row
        // set and totalTaskPhase becomes its highest phase. E.g. rows in phases 1, 2 and 3 with
        // phase 0 requested: curTaskPhase becomes 1, list holds the phase-1 rows and
        // totalTaskPhase is 3.
        if (null == list)
        {
            curTaskPhase = taskphase + 1;
            list = new List<Ixvovik.LevelResult>();
            totalTaskPhase = 0;
            var tempList = Ixvovik.DAO<Ixvovik.LevelResult>.GetInfosWithCondition("LevelResult", "level_id", stageId);
            for (int i = 0; i < tempList.Count; ++i)
            {
                if (tempList[i].task_phase == curTaskPhase)
                {
                    list.Add(tempList[i]);
                }
                if (totalTaskPhase < tempList[i].task_phase)
                {
                    totalTaskPhase = tempList[i].task_phase;
                }
            }
        }

        if (null == list)
        {
            Debug.Log(string.Format("invalid stage id : {0}", stageId));
            return;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            switch (list[i].type)
            {
                case (int)TaskType.KillAll:
                    AddTask<TaskKillAll>(list[i]);
                    break;
                case (int)TaskType.TimLimit:
                    AddTask<TaskTimeLimit>(list[i]);
                    break;
                case (int)TaskType.Combo:
                    AddTask<TaskCombo>(list[i]);
                    break;
                case (int)TaskType.HeadShot:
                    AddTask<TaskHeadshot>(list[i]);
                    break;
                case (int)TaskType.UseGranade:
                    AddTask<TaskUseGrenade>(list[i]);
                    break;
                case (int)TaskType.UseMedkit:
                    AddTask<TaskUseMedkit>(list[i]);
                    break;
                case (int)TaskType.KillCertainWeapon:
                    AddTask<TaskUseRPG>(list[i]);
                    break;
                case (int)TaskType.UseSkill:
                    AddTask<TaskUseFocus>(list[i]);
                    break;
                case (int)TaskType.KillTarget:
                    AddTask<TaskKillTarget>(list[i]);
                    break;
                case (int)TaskType.BarreExplosion:
                    AddTask<TaskBarrelExplosion>(list[i]);
                    break;
                case (int)TaskType.DestroyVehicle:
                    AddTask<TaskDestroyVehicle>(list[i]);
                    break;
                case (int)TaskType.BombBoom:
                    AddTask<TaskBombboom>(list[i]);
                    break;
                case (int)TaskType.PlayerDead:
                    AddTask<TaskPlayerDead>(list[i]);
                    break;
                case (int)TaskType.TimeReached:
                    AddTask<TaskTimeReached>(list[i]);
                    break;
                case (int)TaskType.BossEscape:
                    AddTask<TaskBossEscape>(list[i]);
                    break;
                case (int)TaskType.HpLimit:
                    AddTask<TaskHpLimit>(list[i]);
                    break;
                case (int)TaskType.NoGetAnyHurt:
                    AddTask<TaskOnlyUseWeapon>(list[i]);
                    break;
                case (int)TaskType.NoMiss:
                    AddTask<TaskTimeReached>(list[i]);
                    break;
                case (int)TaskType.ProtectHostage:
                    AddTask<TaskSaveHostage>(list[i]);
                    break;
                case (int)TaskType.ProtectTarget:
                    AddTask<TaskProtect>(list[i]);
                    break;
                case (int)TaskType.Execution:
                    AddTask<TaskExecute>(list[i]);
                    break;
                case (int)TaskType.Ranklevel:
                    AddTask<TaskBattleRank>(list[i]);
                    break;
                case (int)TaskType.TargetEscape:
                    AddTask<TaskTargetEscape>(list[i]);
                    break;
                case (int)TaskType.WaveReach:
                    AddTask<TaskWaveReached>(list[i]);
                    break;
                case (int)TaskType.ShootLimb:
                    AddTask<TaskShootLimb>(list[i]);
                    break;

            }
        }
        OnTaskStart(null);
    }

    /// <summary>
    /// Runs every frame while the game is started. Tasks are checked in list order: a completed
    /// loss task ends the level, a completed phase task offers the move button, a set IsPush
    /// advances the phase, and a completed win task ends the level. Returns true when already
    /// decided, disabled, or a result was just scheduled.
    /// </summary>
    bool CheckGameEnd(bool callback = true)
    {
        if (_gameOverChecked || !enableCheckLevelEnd)
        {
            return true;
        }

        for (int i = 0; i < _taskList.Count; i++)
        {
            Task task = _taskList[i];
            // Phase of the task being inspected; the IsPush branch loads the phase after it.
            int taskPhase = task.TaskPhase;
            if (task.FailedWhenComplete && task.IsComplete)
            {
                if (task.TaskPhase == taskPhase ||
                    task.TaskPhase == 0)
                {
                    // A completed FailedWhenComplete task loses the level: the Bt state is quit,
                    // checks are frozen, and TaskLose runs after a zero delay.
                    BtManager.Instance.QuitBtState();
                    _taskFailCallbackDelay = 0f;
                    _gameOverChecked = true;
                    CurFailtask = task;

                    DoTaskLose(i);
                
                    // Invoke finds the method by its name string, so renaming TaskLose, TaskWin or
                    // KillAll breaks these calls without a compile error.
                    Invoke("TaskLose", _taskFailCallbackDelay);
                    return true;
                }
            }

            // A completed task of a non-zero phase that is neither a win nor a loss condition ends
            // the phase while the player is alive, unless the move button is already up or IsPush
            // is set.
            if (task.IsComplete && Ixvovik.ActorManager.Instance.LocalPlayer.IsAlived
                && task.TaskPhase != 0
                && !task.SuccessWhenComplete
                && !task.FailedWhenComplete
                && !IsPush
                && !IsShowPushButtton)
            {
                // Live pawns are recorded so KillAll can hide the enemies once the player moves
                // on.
                foreach (var pawn in Pawn.AlivedPawns)
                {
                    bots.Add(pawn);
                }

                // god is set on the player's agent except in the TutorialSkillSecond tutorial
                // phase, and the master weapon's move state is switched on.
                if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillSecond)
                {
                    (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase).god = true; 
                }
                (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.ChangeshowMoveState(true); 
                // With ammo left only the move button appears, plus the attack control and
                // crosshair on level 100103; with CurrAmmo at 0 or below, CurrAmmo is set to
                // CurrAmmoTotal and FastReload is called.
                if ((Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CurrAmmo > 0)
                {
                    IsShowPushButtton = true;
                    if (SectionManager.Instance.CurLevelId == 100103)
                    {
                        PVEUIManager.Instance.HideAttackControl(false);
                        PVEUIManager.Instance.crosshairMng.gameObject.SetActive(true);
                    }
                    PVEUIManager.Instance.control.ShowMoveBtn();
                }
                else
                {
                    IsShowPushButtton = true;
                    PVEUIManager.Instance.control.ShowMoveBtn();
                    (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CurrAmmo = (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CurrAmmoTotal;
                    (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.FastReload();
                }
  
            }
            else if (IsPush)
            {
                
                // Reached when IsPush is set: enemies in bots are hidden a second later and the
                // tasks are reloaded for the next phase, e.g. a phase-2 task leads to phase 3. The
                // reload swaps _taskList while this loop runs, so later iterations read the new
                // tasks.
                Invoke("KillAll", 1f);
                taskPhase++;
                Instance.ResetTaskWithStageId(SectionManager.Instance.CurLevelId, taskPhase);
                TaskLevel.Instance.OnTaskPhaseEventFire();
                IsPush = false;
                IsShowPushButtton = false;
            }
            else if (task.SuccessWhenComplete && task.IsComplete && Ixvovik.ActorManager.Instance.LocalPlayer.IsAlived)
            {
                if (task.TaskPhase == taskPhase ||
                    task.TaskPhase == 0)
                {
                    // A completed SuccessWhenComplete task wins while the player lives; the delay
                    // comes from the stage settings and freezing checks keeps the win from being
                    // scheduled twice.
                    _taskWinCallbackDelay = SectionManager.Instance.stageLevel.delay;
                    _gameOverChecked = true;
                    // If the player's target or kill target is a BombActionController, the win is
                    // scheduled at once.
                    if (Ixvovik.ActorManager.Instance.LocalPlayer.AIAgent.Target is BombActionController || Ixvovik.ActorManager.Instance.LocalPlayer.AIAgent.DieTarget is BombActionController)
                    {
                        DoTaskWin(i);
                        Invoke("TaskWin", _taskWinCallbackDelay);
                        return true;
                    }
                    else if (Instance.CurTaskPhase == Instance.TotalTaskPhase && TaskLevel.Instance.IsFinishSpawn && Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent is AIPlayerBase && IsNeedClose_Up && (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.Antitank && Ixvovik.ActorManager.Instance.LocalPlayer.AIAgent.DieTarget != null)
                    {
                        // On the last phase with spawning finished, IsNeedClose_Up set, an
                        // Antitank master weapon and a kill target, the win waits for the
                        // bullet-fly effect to finish; the lambda captures i, which stays fixed
                        // because the method returns right after.
                        BtManager.Instance.QuitBtState();
                        Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent._weaponManager.MasterWeapon.GenerateBulletFlyAnimationEffect(Ixvovik.ActorManager.Instance.LocalPlayer.AIAgent._weaponManager.MasterWeapon.HitPoint, () => {
                            DoTaskWin(i);
                            Invoke("TaskWin", _taskWinCallbackDelay);
                            return;
                        });
     
                        return true;
                    }
                    else
                    {
                        // Any other win is scheduled directly with the stage delay.
                        DoTaskWin(i);
                        Invoke("TaskWin", _taskWinCallbackDelay);
                        return true;
                    }                 
                }
            }      
        }
        return false;
    }

    /// <summary>
    /// Called by name after the win delay; sends the stored result, if one is still pending, and
    /// resets the delay.
    /// </summary>
    void TaskWin()
    {
        if (_notifyGameEnd != null)
        {
            _notifyGameEnd();
        }
        _taskWinCallbackDelay = 0f;
        Ixvovik.Log.D(Ixvovik.Log.Color.red, "!!!!!!!!!!!!!!!!!TaskWin");
    }

    /// <summary>
    /// Called by name a second after a phase advance; only Enemy-group pawns from bots are
    /// deactivated and taken out of Pawn.AlivedPawns.
    /// </summary>
    void KillAll()
    {
        for (int i = 0; i < bots.Count; i++)
        {
            if (bots[i] != null &&
              bots[i]._aiAgent._groupId == Ixvovik.GROUP_ID.Enemy)
            {
                bots[i].gameObject.SetActive(false);

                if (Pawn.AlivedPawns.Contains(bots[i]))
                {
                    Pawn.AlivedPawns.Remove(bots[i]);
                }
            }
        }
    }

    void TaskLose()
    {
        if (_notifyGameEnd != null)
        {
            _notifyGameEnd();
        }
        _taskFailCallbackDelay = 0f;
    }

    /// <summary>
    /// The event is built now around the winning task, but sending it waits until TaskWin runs the
    /// closure.
    /// </summary>
    void DoTaskWin(int i)
    {
        GameEventTaskWin e = new GameEventTaskWin();
        e.list.Add(_taskList[i]);
        Ixvovik.Log.D(Ixvovik.Log.Color.red, "!!!!!!!!!!!!!!!!!DoTaskWin!!!!!!!!" + e.list.ToString());
        _notifyGameEnd = () => {
            PVEGameEvents.NotifyGameEndWithResult(true, this, e);
        };
        Ixvovik.Log.D(Ixvovik.Log.Color.red, "!!!!!!!!!!!!!!!!!DoTaskWin");
    }

    /// <summary>
    /// Same deferral as DoTaskWin, with a failure result holding the failing task.
    /// </summary>
    void DoTaskLose(int i)
    {
        GameEventTaskFail e = new GameEventTaskFail();
        e.list.Add(_taskList[i]);
        _notifyGameEnd = () => {
            PVEGameEvents.NotifyGameEndWithResult(false, this, e);
        };
    }

    /// <summary>
    /// Stops Update, raises onGameEnd and drops any pending win or loss closure, so a later TaskWin
    /// or TaskLose sends nothing; PVEGameEvents.NotifyGameEnd is called even when no instance is
    /// found.
    /// </summary>
    public static void NotifyGameEnd(TaskEventData eventData = null)
    {
        TaskManager instance = Instance;
        if (null != instance)
        {
            instance._gameStart = false;
            if (instance.onGameEnd != null)
            {
                instance.onGameEnd(eventData);
            }
            instance._notifyGameEnd = null;
        }
        PVEGameEvents.NotifyGameEnd(instance, null);
    }

    /// <summary>
    /// Quits the Bt state, then refills CurrAmmo to _ammoPerCharge, stops firing and calls
    /// GoRightBunker on the local player.
    /// </summary>
    public void PlayerRealyMove()
    {
        BtManager.Instance.QuitBtState();
        ProccedGameDelay();
    }

    void ProccedGameDelay()
    {
        var player = (Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase);
        player._weaponManager.MasterWeapon.CurrAmmo = player._weaponManager.MasterWeapon._ammoPerCharge;
        player.StopFire();
        player.GoRightBunker();
    }
}
