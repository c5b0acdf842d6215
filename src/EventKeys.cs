/// <summary>
/// Every member has an explicit value, so a new key needs the next free number, here 11.
/// </summary>
public enum EventKeys
{
    /// <summary>
    /// 开始攻击
    /// </summary>
    OnAttackStart = 0,
    /// <summary>
    /// 停止攻击
    /// </summary>
    OnAttackStop = 1,
    /// <summary>
    /// 单位被消灭
    /// </summary>
    OnUnitDead = 2,
    /// <summary>
    /// 附加Buff
    /// </summary>
    Buff_Attach = 3,
    /// <summary>
    /// 移除Buff
    /// </summary>
    Buff_Dttach = 4,
    TcpConnectClose = 5,
    //角色死亡，摄像机动画事件
    CameraEvent = 6,
    //BOSS投沙包
    BossThrowCar = 7,
    //BOSS特定距离追击
    BossChase = 8,

    //召唤载具
    SpawnVehicle = 9,
    //触发处决
    StartExecut = 10,
    Weapon_Unlock = 11,
    Weapon_EquipChange = 12,
    Weapon_Update = 13,
}
