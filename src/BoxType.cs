/// <summary>
/// 物品类型
/// </summary>
public enum BoxType
{
    /// <summary>
    /// 采购商品
    /// </summary>
    PurchaseItem = 0,
    /// <summary>
    /// 道具
    /// </summary>
    Props = 1,
}
