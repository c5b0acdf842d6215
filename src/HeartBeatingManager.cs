// The player's heartbeat in battle: hits, kills and misses move it, holding breath calms it; its state picks the scope's sway (PulseEffect row).
using UnityEngine;
using Ixvovik;

public class HeartBeatingManager
{
    static HeartBeatingManager _instance;
    public static HeartBeatingManager Instance { get { return _instance ?? (_instance = new HeartBeatingManager()); } }

    public const int CalmValue = 60, NervousValue = 90, PanicValue = 120, MaxValue = 200;
    public float RealHeartBeatValue = CalmValue;
    HeartSta _forced = HeartSta.Clam;
    bool _holdingBreath;

    public int HeatBeatValue { get { return Mathf.RoundToInt(RealHeartBeatValue); } }

    /// <summary>Moves the heartbeat by value plus or minus range, less the victim's pulse offset.</summary>
    public void RadomValueWithRange(int value, float range, int offset = 0)
    {
        float delta = value + Random.Range(-range, range) - offset;
        RealHeartBeatValue = Mathf.Clamp(RealHeartBeatValue + delta, CalmValue, MaxValue);
    }

    public void SetHeartSta(HeartSta sta)
    {
        _forced = sta;
        _holdingBreath = sta == HeartSta.HoldBreath;
    }

    public HeartSta WhichHeartSta()
    {
        if (_holdingBreath || _forced == HeartSta.HoldBreath) return HeartSta.HoldBreath;
        if (RealHeartBeatValue >= PanicValue) return HeartSta.Panic;
        if (RealHeartBeatValue >= NervousValue) return HeartSta.Nervous;
        return HeartSta.Clam;
    }

    public void PlayerHoldBreath() { _holdingBreath = true; }

    public void PlayerHoldBreathEnd()
    {
        _holdingBreath = false;
        RealHeartBeatValue = CalmValue;
    }

    /// <summary>The sway row of the current state (ids 1..4 follow HeartSta).</summary>
    public PulseEffect CurPulseEffect { get { return DAO<PulseEffect>.GetById((int)WhichHeartSta() + 1); } }
}
