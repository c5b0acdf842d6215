/*
 * Raises a pawn's config armor by a fraction of itself or by a fixed amount.
 */
using UnityEngine;
public class Amor_Add_Buff : Buff
{
    public override void Apply(Pawn p)
    {
        base.Apply(p);
        switch (this.valueType)
        {
            case BuffValueType.Percent:
                // For example, armor 50 with value 0.2 gives 60.
                p.ConfigData.armor += p.ConfigData.armor * this.value;
                break;
            case BuffValueType.FixNumber:
                p.ConfigData.armor += this.value;
                break;
        }
    }
}
