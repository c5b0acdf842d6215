/// <summary>
/// None 0 through Antitank 4, with None as the default value.
/// </summary>
public enum WeaponBulletType
{
    None,
    NotReduceAmmo,
    ArmorPiercing,
    ArmorBursting,
    Antitank
}
