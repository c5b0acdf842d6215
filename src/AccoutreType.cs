/// <summary>
/// 帐号类型
/// </summary>
public enum AccoutreType
{
    /// <summary>
    /// 装备
    /// </summary>
    Equip = 0,
    /// <summary>
    /// 武器
    /// </summary>
    weapon = 1,
}
/// <summary>
/// Callback takes only the int id of the clicked entry.
/// </summary>
public delegate void AccoutreWidgetClick(int id); // 圆环界面的所有回调函数基础格式
