/// <summary>
/// None 0, Blue 1 and Purple 2, with None as the default.
/// </summary>
public enum WeaponPreviewType
{
    None,
    Blue,
    Purple
}
