/// <summary>
/// None 0, Scoper 1 through Barrel 5, matching wpPartShow name for name and value for value.
/// </summary>
public enum WeaponPart
{
    None,
    Scoper,
    Stock,
    Clip,
    Muzzle,
    Barrel
}
