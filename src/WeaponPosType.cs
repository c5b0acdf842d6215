/// <summary>
/// None 0, Primary 1 and Secondary 2, with None as the default.
/// </summary>
public enum WeaponPosType
{
    None,
    Primary,
    Secondary
}
