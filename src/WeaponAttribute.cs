/// <summary>
/// hurt_growth starts at 1 and fire_speed_growth ends at 9, so 0 names no member.
/// </summary>
public enum WeaponAttribute
{
    hurt_growth = 1,
    muzzle_velocity,
    accurate_growth,
    recoil_growth,
    clip_growth,
    reload_growth,
    effective_range,
    sights,
    fire_speed_growth
}
