/// <summary>
/// Assault to Marine take 1 to 4, and their Enemy counterparts take 5 to 8.
/// </summary>
public enum WeaponSubType
{
    Assault = 1,
    Sniper,
    Shotgun,
    Marine,
    AssaultEnemy,
    SniperEnemy,
    ShotgunEnemy,
    MarineEnemy
}
