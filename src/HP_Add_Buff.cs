/*
 * Raises a pawn's config HP by a fraction or a fixed amount, rounded to an integer.
 */
using UnityEngine;

public class HP_Add_Buff : Buff
{
    public override void Apply(Pawn p)
    {
        base.Apply(p);
        switch(this.valueType){
            case BuffValueType.Percent:
                // Adding 0.5 before the cast rounds the result, so hp 100 with value 0.125 gives
                // 113.
                p.ConfigData.hp = (int)(p.ConfigData.hp  + p.ConfigData.hp * this.value + 0.5f);
                break;
            case BuffValueType.FixNumber:
                p.ConfigData.hp = (int)(p.ConfigData.hp + this.value + 0.5f);
                break;
        }
    }
}
