/// <summary>
/// 消耗品子类型
/// </summary>
public enum ConsumableSubType
{
    /// <summary>
    /// 医疗箱
    /// </summary>
    MedicalKit = 1,
    /// <summary>
    /// RPG
    /// </summary>
    RPG,
    /// <summary>
    /// 手雷
    /// </summary>
    Grenade,
    /// <summary>
    /// 急速射击
    /// </summary>
    FocusFire,
    /// <summary>
    /// 武器经验
    /// </summary>
    WeaponExp,
    /// <summary>
    /// 伙伴经验
    /// </summary>
    AideExp,
    /// <summary>
    /// 载具经验
    /// </summary>
    VehicleExp,
    /// <summary>
    /// 空中支援
    /// </summary>
    AirSupport,
    /// <summary>
    /// 装甲修复
    /// </summary>
    ArmorRepair,
    /// <summary>
    /// 疯狂射击
    /// </summary>
    WeaponCrazy,
    /// <summary>
    /// 无敌状态
    /// </summary>
    InvincibleArmor,
    /// <summary>
    /// 无冷却
    /// </summary>
    NoCD,
    /// <summary>
    /// 无人机
    /// </summary>
    UAV,
    /// <summary>
    /// 掠夺门票
    /// </summary>
    RaidTicket,
    /// <summary>
    /// 礼包门票
    /// </summary>
    GiftTicket,
    /// <summary>
    /// 货物补给
    /// </summary>
    Goods,
    /// <summary>
    /// 卡牌
    /// </summary>
    Card,
    /// <summary>
    /// 戏曲艺，合体用
    /// </summary>
    XiQuYi,
    /// <summary>
    /// 复活币
    /// </summary>
    RebornCoin = 20,
    /// <summary>
    /// 喇叭
    /// </summary>
    LoudSpeaker,
    /// <summary>
    /// 礼盒
    /// </summary>
    Box,
    /// <summary>
    /// 星星宝箱
    /// </summary>
    StarBox,
}
