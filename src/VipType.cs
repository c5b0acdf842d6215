/// <summary>
/// None 0, Test 1, Week 2, Month 3 and Year 4.
/// </summary>
public enum VipType
{
    None,
    Test,
    Week,
    Month,
    Year
}
