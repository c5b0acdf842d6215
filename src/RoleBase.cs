// The base of a role (UserRoleInfo): its kind, its attributes and the per-level bonuses of its equipment.

public class RoleBase
{
    public RoleType roleType;
    public RoleAttribute roleAttr = new RoleAttribute();

    /// <summary>The bonuses equipment of kind t gives at level lv. No table holds them, so every
    /// bonus is 0 and only battle power (50 a level, UserRoleInfo) grows with equipment.</summary>
    public EquipmentLevelInfo GetEquipmentLevelInfo(EquipmentType t, int lv)
    {
        return new EquipmentLevelInfo { type = t, level = lv };
    }

    public virtual void UpgradeEquipment(EquipmentType t, int toLv)
    {
    }

    protected virtual float CalcBattlePower()
    {
        return roleAttr.battlePower;
    }
}

/// <summary>A role's fighting attributes; factors are fractions added to 1.</summary>
public class RoleAttribute
{
    public int maxHp;
    public float defense;
    public float critRate;
    public float reloadSpeedFactor;
    public float propCdFactor;
    public int propStrength;
    public float moveSpeedFactor;
    public float hitRate;
    public float hurtAvoid;
    public float atkInterval;
    public float battlePower;

    public void ResetData()
    {
        maxHp = 0; defense = 0; critRate = 0; reloadSpeedFactor = 0; propCdFactor = 0; propStrength = 0;
        moveSpeedFactor = 0; hitRate = 0; hurtAvoid = 0; atkInterval = 0; battlePower = 0;
    }
}

/// <summary>What one equipment level adds to a role's attributes.</summary>
public class EquipmentLevelInfo
{
    public EquipmentType type;
    public int level;
    public int hp;
    public float def;
    public float crit;
    public float reload_speed;
    public float prop_cold;
    public int prop_strength;
    public float move_speed;
    public float hit_ratio;
    public float hurt_avoid;
    public float atk_interval;
}
