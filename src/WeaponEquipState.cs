/// <summary>
/// None 0, PlayerPrimary 1, PlayerSecondary 2, and Lans1 to Lans3 as 3 to 5.
/// </summary>
public enum WeaponEquipState
{
    None,
    PlayerPrimary,
    PlayerSecondary,
    Lans1,
    Lans2,
    Lans3
}
