/// <summary>
/// Right_Hand is 0 and the default value, and Left_Hand is 1.
/// </summary>
public enum WeaponHoldType
{
    Right_Hand,
    Left_Hand
}
