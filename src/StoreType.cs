/// <summary>
/// Mall starts at 1 and PrepareStore ends at 5, so 0 names no member.
/// </summary>
public enum StoreType
{
    Mall = 1,
    PKStore,
    ChlgStore,
    Package,
    PrepareStore
}
