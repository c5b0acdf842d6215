/// <summary>
/// Stage kinds numbered from Tutorial at 0 to Zombie at 7.
/// </summary>
public enum StageType
{
    Tutorial,
    Pass,
    Vehicle,
    Challenge,
    Award,
    WetNurse,
    Props,
    Zombie
}
