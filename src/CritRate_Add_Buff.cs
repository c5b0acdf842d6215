/*
 * Raises a pawn's config critical percent by a fraction of itself or by a fixed amount.
 */
using UnityEngine;

public class CritRate_Add_Buff : Buff
{
    public override void Apply(Pawn p)
    {
        base.Apply(p);
        switch(this.valueType){
            case BuffValueType.Percent:
                // For example, criticalPercent 10 with value 0.5 gives 15.
                p.ConfigData.criticalPercent += p.ConfigData.criticalPercent * this.value;
                break;
            case BuffValueType.FixNumber:
                p.ConfigData.criticalPercent += this.value;
                break;
        }
    }
}
