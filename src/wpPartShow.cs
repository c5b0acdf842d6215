/// <summary>
/// Same names and values as WeaponPart: None 0, Scoper 1 through Barrel 5.
/// </summary>
public enum wpPartShow
{
    None,
    Scoper,
    Stock,
    Clip,
    Muzzle,
    Barrel
}
