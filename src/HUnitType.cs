/// <summary>
/// Unit kinds from None at 0 to Max at 15, and Max comes after every other member.
/// </summary>
public enum HUnitType
{
    None,
    Infantry,
    Grenade,
    Assult,
    Cure,
    Sniper,
    RPG_Sniper,
    Shotgun,
    Grenade_Shotgun,
    Explosion_Dog,
    Enginner,
    Heilicopter,
    Truck,
    Tank,
    Armored_Car,
    Max
}
