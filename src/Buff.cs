/*
 * Base for stat buffs. Init stores the buff type, value kind, target kind, duration and amount.
 * Subclasses override Apply to change a pawn's stats, and those that call base.Apply record the
 * start time and the owning pawn.
 */
using UnityEngine;

public class Buff
{
    public GameObject effect;
    protected BuffType type;
    protected BuffTargetType targetType;
    protected BuffValueType valueType;
    protected float startTime;
    protected float duration;
    protected float value;
    protected bool isStarted;
    protected Pawn pawn;
    public bool IsInfinite { get; set; }
    public bool IsFinish { get; set; }


    public virtual void Init(BuffType t, BuffValueType bvt, BuffTargetType btt, float d, float v)
    { 
        this.IsFinish = false;
        // A duration of zero or less marks the buff as never expiring.
        this.IsInfinite = d <= 0;
        this.type = t;
        this.targetType = btt;
        this.valueType = bvt;
        this.duration = d;
        this.value = v;
    }

    public virtual void Apply(Pawn p)
    {
        this.startTime = Time.time;
        this.pawn = p;
    }

    public BuffTargetType GetTargetType()
    {
        return this.targetType;
    }


}
