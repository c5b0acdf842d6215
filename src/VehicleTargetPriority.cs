/// <summary>
/// Player is 0 and the default value, and Lansquenet is 1.
/// </summary>
public enum VehicleTargetPriority
{
    Player,
    Lansquenet
}
