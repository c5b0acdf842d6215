/// <summary>
/// Skill kinds numbered from NONE at 0 to BaluStomp at 15.
/// </summary>
public enum SkillType
{
    NONE,
    Grenade,
    Cure,
    RPG,
    CallUAV,
    Poison,
    Focus,
    MachineCrazy,
    UAV_RPG,
    Plane,
    Jet,
    Ball,
    Needling,
    Lightning,
    BaluThrow,
    BaluStomp
}
