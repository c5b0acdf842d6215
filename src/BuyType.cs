/// <summary>
/// 购买类型
/// </summary>
public enum BuyType
{
    None = 0,
    One = 1,
    /// <summary>
    /// Ten has value 2, not 10; convert it to a quantity explicitly.
    /// </summary>
    Ten = 2
}
