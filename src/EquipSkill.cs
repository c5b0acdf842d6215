// A battle skill item a pawn carries: the count it brought, the count picked up in battle and how many were used.
public class EquipSkill
{
    public int skillType;
    public int skillId;
    public int OriginCount;
    public int PickedCount;
    /// <summary>All uses in this battle.</summary>
    public int UsedCount;
    /// <summary>Uses of the items brought into battle (the ones the player's stock loses).</summary>
    public int RealUsedCount;
    public int SkillWeight;

    public int Count { get { return OriginCount + PickedCount; } }

    public EquipSkill(int skillType, int skillId, int originCount, int pickedCount)
    {
        this.skillType = skillType;
        this.skillId = skillId;
        OriginCount = originCount;
        PickedCount = pickedCount;
    }

    public void Pick()
    {
        PickedCount++;
    }

    /// <summary>Picked-up items go first; nothing happens when none is left.</summary>
    public void Consume()
    {
        if (PickedCount > 0)
        {
            PickedCount--;
        }
        else if (OriginCount > 0)
        {
            OriginCount--;
            RealUsedCount++;
        }
        else
        {
            return;
        }
        UsedCount++;
    }
}
