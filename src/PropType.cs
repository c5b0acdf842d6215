/// <summary>
/// Unknow 0 through Avatar 8, and then HWeapon jumps to 12.
/// </summary>
public enum PropType
{
    Unknow,
    Weapon,
    Aide,
    Consumable,
    Fragment,
    Material,
    Vehicle,
    VehicleWeapon,
    Avatar,
    HWeapon = 12
}
