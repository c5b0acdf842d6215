/// <summary>
/// Events numbered from AimingStart at 0. Max is 18, and TrigerWarning follows at 19, outside any
/// range bounded by Max.
/// </summary>
public enum PlayerEvent
{
    AimingStart,
    AimingEnd,
    StartShootting,
    ShootingSound,
    ThrowGrenade,
    LaunchRocket,
    Stand,
    Crouch,
    StartChangeWeapon,
    FinishChangeWeapon,
    OrderLansquenetAttack,
    EndLansquenetAttack,
    InHealth0,
    InHealth1,
    InHealth2,
    InHealth3,
    LaunchLightning,
    LansquenetSwitchSkillWeapon,
    Max,
    TrigerWarning
}
