/// <summary>
/// Weapon starts at 1 and Discount ends at 9, so 0 names no member.
/// </summary>
public enum SubStoreType
{
    Weapon = 1,
    Aide,
    Consumable,
    Skin,
    Gift,
    DailySale,
    Box,
    SubWeapon,
    Discount
}
