/// <summary>
/// Rifle starts at 1 and LightingGun ends at 6, so 0 names no member.
/// </summary>
public enum WeaponType
{
    Rifle = 1,
    Snipe,
    Shotgun,
    MachineGun,
    Rocket,
    LightingGun
}
