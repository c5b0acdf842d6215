/// <summary>
/// Weapon identifiers numbered implicitly from weapon_AK47 at 0 to weapon_VIP at 13, so reordering
/// members changes their numbers.
/// </summary>
public enum Guns
{
    weapon_AK47,
    weapon_AWP,
    weapon_Knife,
    weapon_M4,
    weapon_M16,
    weapon_M24,
    weapon_M25,
    weapon_M107,
    weapon_Pistol,
    weapon_Slap,
    weapon_Sniper,
    weapon_SVD,
    weapon_SVU,
    weapon_VIP
}
