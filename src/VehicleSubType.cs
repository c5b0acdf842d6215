/// <summary>
/// The single member Hummer is set to 1, so the default 0 names no member.
/// </summary>
public enum VehicleSubType
{
    Hummer = 1
}
