/// <summary>
/// None is 0, Lans1 to Lans3 take 1 to 3, and Vehicle is 4.
/// </summary>
public enum SlotType
{
    None,
    Lans1,
    Lans2,
    Lans3,
    Vehicle
}
