/// <summary>
/// Gold 0, Dimond 1 and Gift 2, with Gold as the default.
/// </summary>
public enum StoreItemTypeNew
{
    Gold,
    Dimond,
    Gift
}
