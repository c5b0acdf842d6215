/// <summary>
/// Event codes numbered implicitly from None at 0. Max is 29, yet PlayerTrigerWarning follows it at
/// 30, so any loop or array bounded by Max does not reach PlayerTrigerWarning.
/// </summary>
public enum HAIEventFlag
{
    None,
    AvoidShooting,
    AvoidGrenade,
    AvoidAim,
    AvoidRocket,
    ActiveShooting,
    ActiveThrowGrenade,
    ActiveLaunchRocket,
    ActiveAssault,
    ActiveThrowMedicKit,
    OrderLansquenetAttack,
    EndLansquenetAttack,
    PlayerCrouching,
    CycleUseSkill,
    CycleAssault,
    Gesture,
    ActiveThrowPoison,
    ActiveUseSkill,
    SkillInterrupt,
    ActiveCallAircraft,
    ActiveLaunchDoubleRocket,
    Idle,
    Reload,
    InHealth1,
    InHealth2,
    InHealth3,
    LansquenetAvoidSkill,
    OrderLansquenetSwitchSkillWeapon,
    PlayerAttack,
    Max,
    PlayerTrigerWarning
}
