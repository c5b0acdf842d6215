using System.Collections.Generic;
using Ixvovik;

// The figures of a stage battle that PVELevelManager.EndGame reports to the stage's end service: the player's kills (by
// head, chest, limb), held breaths, the kill chains ("mk1"), the kill awards ("killAward": KillAwardType id = count) and
// the score: what the hits and kills earned, the completed tasks' LevelResult.score and the stage's score_base, score_hs
// per headshot kill and score_mk per kill of the longest chain.
public static class LevelScoreManager
{
    public static int killNum;
    public static int HeadShootCount;
    public static int ChestkillCount;
    public static int LimbaKillCount;
    public static int HoldBreath;

    static int _gemKills, _doubleHeadshots, _tripleHeadshots;
    static StageLevel _stage;

    public static void Init(int levelId)
    {
        killNum = HeadShootCount = ChestkillCount = LimbaKillCount = HoldBreath = 0;
        _gemKills = _doubleHeadshots = _tripleHeadshots = 0;
        _stage = DAO<StageLevel>.GetById(levelId);
        Listen();
    }

    // Hooks the counters to TaskManager's events, which TaskManager.Clear drops (so again after a new task phase).
    public static void Listen()
    {
        TaskManager tm = TaskManager.Instance;
        tm.onKill -= OnKill; tm.onKill += OnKill;
        tm.onHeadshoot -= OnHeadshot; tm.onHeadshoot += OnHeadshot;
        tm.onChestShoot -= OnChest; tm.onChestShoot += OnChest;
        tm.onLimbaShoot -= OnLimb; tm.onLimbaShoot += OnLimb;
        tm.onHoldBreath -= OnHoldBreath; tm.onHoldBreath += OnHoldBreath;
        tm.onGemkill -= OnGemKill; tm.onGemkill += OnGemKill;
        tm.onDounbleHeadShoot -= OnDouble; tm.onDounbleHeadShoot += OnDouble;
        tm.onTribleHeadShoot -= OnTriple; tm.onTribleHeadShoot += OnTriple;
    }

    static void OnKill(TaskEventData e)
    {
        TaskEventComboData c = e as TaskEventComboData;
        if (c == null || Task.ByPlayer(c)) killNum++;
    }
    static void OnHeadshot(TaskEventData e) { HeadShootCount++; }
    static void OnChest(TaskEventData e) { ChestkillCount++; }
    static void OnLimb(TaskEventData e) { LimbaKillCount++; }
    static void OnHoldBreath(TaskEventData e) { HoldBreath++; }
    static void OnGemKill(TaskEventData e) { _gemKills++; }
    static void OnDouble(TaskEventData e) { _doubleHeadshots++; }
    static void OnTriple(TaskEventData e) { _tripleHeadshots++; }

    static BattleDataManager Battle
    {
        get { return PVEGameManager.Instance != null ? PVEGameManager.Instance.DataManager : null; }
    }

    public static int TotalScore
    {
        get
        {
            BattleDataManager b = Battle;
            int score = b != null && b.ClientData != null ? b.ClientData.score : 0;
            foreach (Task t in TaskManager.CurrentStageTaskList) if (t.IsComplete) score += t.Score;
            if (_stage != null)
            {
                int chain = b != null ? b.MaxCombo : 0;
                score += _stage.score_base + _stage.score_hs * HeadShootCount + (chain > 1 ? _stage.score_mk * chain : 0);
            }
            return score;
        }
    }

    // The length of every kill chain, the running one last ("0" without kills).
    public static string CombosCountStringForSrv
    {
        get
        {
            BattleDataManager b = Battle;
            List<int> chains = b != null && b.ClientData != null ? new List<int>(b.ClientData.combos) : new List<int>();
            if (b != null && b.CurrentCombo > 0) chains.Add(b.CurrentCombo);
            return chains.Count > 0 ? string.Join(",", chains) : "0";
        }
    }

    public static string GemKillStringForSrv { get { return _gemKills.ToString(); } }

    public static string GoldAwardData
    {
        get
        {
            BattleDataManager b = Battle;
            int chain = b != null ? b.MaxCombo : 0;
            int headChain = b != null && b.ClientData != null ? b.ClientData.maxHeadshotCombo : 0;
            return string.Format("{0}={1},{2}={3},{4}={5},{6}={7},{8}={9},{10}={11},{12}={13}",
                (int)KillAwardType.HeadKillAward, HeadShootCount, (int)KillAwardType.BodyKillAward, ChestkillCount,
                (int)KillAwardType.LimbKillAward, LimbaKillCount, (int)KillAwardType.ComboKillAward, chain,
                (int)KillAwardType.ComboHeadKillAward, headChain, (int)KillAwardType.DoubleHeatShootAward, _doubleHeadshots,
                (int)KillAwardType.ReDoubleHeatShootAward, _tripleHeadshots);
        }
    }
}
