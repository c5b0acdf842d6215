/// <summary>
/// 祝福类型
/// </summary>
public enum BlessType
{
    /// <summary>
    /// 无类型
    /// </summary>
    None = 0,
    /// <summary>
    /// 提升玩家伤害
    /// </summary>
    UpPlayerDamage = 1,
    /// <summary>
    /// 提升玩家生命值
    /// </summary>
    UpPlayerHP,
    /// <summary>
    /// 提升关卡得分
    /// </summary>
    UpScore,
    /// <summary>
    /// 提升战斗点得分
    /// </summary>
    UpExp,
    /// <summary>
    /// 提升玩家暴击
    /// </summary>
    UpPlayerCrit,
    /// <summary>
    /// 提升玩家护甲
    /// </summary>
    UpPlayerArmor,
    /// <summary>
    /// 提升助手伤害
    /// </summary>
    UpAideDamage,
    /// <summary>
    /// 提升助手生命值
    /// </summary>
    UpAideHP,
    /// <summary>
    /// 提升助手护甲
    /// </summary>
    UpAideArmor = 10,
    /// <summary>
    /// 提升助手暴击
    /// </summary>
    UpAideCrit,
    /// <summary>
    /// 提升载具伤害
    /// </summary>
    UpVehicleDamage,
    /// <summary>
    /// 提升载具生命值
    /// </summary>
    UpVehicleHP,
    /// <summary>
    /// 提升载具弹匣量
    /// </summary>
    UpVehicleClip,
    /// <summary>
    /// 提升载具暴击
    /// </summary>
    UpVehicleCrit,
}
