// Skill-type numbers (SkillType values, as PVEWeaponManager.UseSkillByType compares them) and enums of the AI tasks: attack poses, skill types a task asks for, action-config choices.

public enum AttackPoseType { Stand, Left, Right }

// Bot skill types (BotBase iSkillType); the shared values follow SkillType (Grenade 1, Cure 2, RPG 3, Poison 5).
public enum ESkillType
{
    None,
    GrenadeSkill,
    MedicalSkill,
    RocketSkill,
    HealthWaterSkill,
    PoisonGasBottleSkill,
    EngineerKitSkill,
    DoubleRocketSkill
}

public static class SKILL
{
    public static class SKILL_TYPE
    {
        public const int HEAL = (int)SkillType.Cure;
        public const int ROCKET = (int)SkillType.RPG;
    }
}

public static class SARMAMENT_TYPE
{
    public const int GRENADE = (int)SkillType.Grenade;
    public const int COUNTERSNIPE = (int)SkillType.BaluThrow;
}

public enum ACTION_TODO { None }

public enum ACTION_CONDITION { None }

namespace Ixvovik
{
    public enum CheckWeaponHandType { StartShooting }
}
