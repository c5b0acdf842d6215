/// <summary>
/// 碎片子类型
/// </summary>
public enum FragmentSubType
{
    /// <summary>
    /// 突击手
    /// </summary>
    Assault = 1,
    /// <summary>
    /// 狙击手
    /// </summary>
    Sniper = 2,
    /// <summary>
    /// 霰弹兵
    /// </summary>
    Shotgun = 3,
    /// <summary>
    /// 火箭兵
    /// </summary>
    Marine = 4,
    /// <summary>
    /// 突击手组件
    /// </summary>
    AssaultComponent = 5,
    /// <summary>
    /// 狙击手组件
    /// </summary>
    SniperComponent = 6,
    /// <summary>
    /// 霰弹兵组件
    /// </summary>
    ShotgunComponent = 7,
    /// <summary>
    /// 火箭兵组件
    /// </summary>
    MarineComponent = 8,
}
