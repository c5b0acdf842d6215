/// <summary>
/// White 1, Green 2, Blue 3, Purple 6 and Orange 10, so 0 names no member.
/// </summary>
public enum PropColor
{
    White = 1,
    Green,
    Blue,
    Purple = 6,
    Orange = 10
}
