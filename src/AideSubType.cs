using Ixvovik;

/// <summary>
/// 伙伴子类型
/// </summary>
public enum AideSubType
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
    /// 角色机器人
    /// </summary>
    PlayerAvatar = 5,
}
