/// <summary>
/// 数据在仓库中的变化类型
/// </summary>
public enum DataStoreEventType
{
    /// <summary>
    /// Update is 0, so an unset event type reads as Update.
    /// </summary>
    Update = 0,  //更新
    Delete = 1   //删除
}
