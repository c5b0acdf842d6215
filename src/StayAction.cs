/// <summary>
/// Default starts at 1, so chadou is 7 and 0 names no member.
/// </summary>
public enum StayAction
{
    Default = 1,
    Briefcase,
    Phone,
    Smoke,
    Talk1,
    Talk2,
    chadou
}
