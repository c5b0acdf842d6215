/// <summary>
/// None 0 through Elevator 6, with None as the default value.
/// </summary>
public enum VehicleType
{
    None,
    Truck,
    Hummar,
    Helicopter,
    Panzer,
    Tank,
    Elevator
}
