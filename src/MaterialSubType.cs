/// <summary>
/// Numbering starts at 1, with Helmet through Boots as 1 to 5. Six-member part groups follow:
/// AssaultGun takes 6 to 11, SniperGun 12 to 17, ShotgunGun 18 to 23 and MarineGun 24 to 29, so 0
/// names no member.
/// </summary>
public enum MaterialSubType
{
    Helmet = 1,
    Armor,
    Uniform,
    Gloves,
    Boots,
    AssaultGunStock = 6,
    AssaultGunBody,
    AssaultGunAim,
    AssaultGunPoint,
    AssaultGunClip,
    AssaultGunBullet,
    SniperGunStock = 12,
    SniperGunBody,
    SniperGunAim,
    SniperGunPoint,
    SniperGunClip,
    SniperGunBullet = 17,
    ShotgunGunStock = 18,
    ShotgunGunBody,
    ShotgunGunAim,
    ShotgunGunPoint,
    ShotgunGunClip,
    ShotgunGunBullet,
    MarineGunStock,
    MarineGunBody,
    MarineGunAim,
    MarineGunPoint,
    MarineGunClip,
    MarineGunBullet = 29
}
