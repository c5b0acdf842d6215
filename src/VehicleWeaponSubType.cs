/// <summary>
/// HighSpeedMarine starts at 1 and LaserCannon ends at 4, so 0 names no member.
/// </summary>
public enum VehicleWeaponSubType
{
    HighSpeedMarine = 1,
    Cannon,
    RocketCannon,
    LaserCannon
}
