/// <summary>
/// Three hit kinds numbered 0 to 2, with NONE as the default.
/// </summary>
public enum HIT_TYPE
{
    NONE,
    NORMAL,
    BACK
}
