/// <summary>
/// None 0, Fire 1, Cold 2 and Elec 3, with None as the default.
/// </summary>
public enum StrikeType
{
    None,
    Fire,
    Cold,
    Elec
}
