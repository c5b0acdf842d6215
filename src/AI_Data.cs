/*
 * Shared enums for gameplay, the ATM page, shop, purchases and UI modes. Most members take their
 * position as their value. E_PlayerModuleStatusType, WeaponStoreType and CurrentBuyType set
 * explicit numbers instead, so reordering their members changes nothing.
 */
using UnityEngine;
using Ixvovik;

public enum E_PartType
{
    /// <summary>
    /// 暴击
    /// </summary>
    Crit,
    /// <summary>
    /// 射速
    /// </summary>
    Rof,
    /// <summary>
    /// 子弹数量
    /// </summary>
    Ammo,
    /// <summary>
    /// 精准度
    /// </summary>
    PreCise,
    /// <summary>
    /// 穿透率
    /// </summary>
    Penetrate,
    /// <summary>
    /// 后坐力
    /// </summary>
    Recoil,

}

/// <summary>
/// AtmPageNew casts ATMManager's integer state straight to this enum, so members must keep their
/// order: None 0, Unlock 1, Half 2, Full 3, CountDown 4, Count 5.
/// </summary>
public enum E_AtmState
{
    None,
    Unlock,
    Half,
    Full,
    CountDown,
    Count,
}

public enum E_PlayerModuleStatusType
{
    /// <summary>
    /// Each member carries its own number rather than a position, so entries can be added or
    /// reordered without shifting the others.
    /// </summary>
    UnKnow_100 = 100,
    Unknow_302 = 302,//新手开关
    Tutorial = 300,
    EP = 301,
    Atm = 305,
    Ad = 310,
    AdRemove = 401,
    DailyMission = 601,
    PackageOnlineCd = 602,        // 倒计时
    RewardTime = 603,
    IntervalInter = 604,
    PackageLimit = 605,
    PackageSave = 606,
    IsPay = 607,
    WeaponOffMost = 650,
    VipFree = 701,
    PackageOnline = 801, // 促销礼包
    PackageCurrency = 8003,
    PayFirst = 10000,
    GamemainPageAD = 906,
    Chanllenge = 6,
    FirstEnter = 101,
    levelMoudle = 2,
    PackageTimeLimit = 1001,
    PackageReLogin = 1002,
    PackagePushWeapon = 1003
}

public enum BulletType
{
    None,
    Warhead,
    Bomb,
}

public enum AnimMonk
{
    Idle,
    Walk,
    Run,
    Defense,
    Attack,
}

/// <summary>
/// 下一个状态  因为人从走转到跑 需要先有一个准备动作
/// </summary>
public enum NextMove
{
    Walk,
    Run,
}

/// <summary>
/// 下一个将要播放的动画.  与NextMove配合使用
/// </summary>
public enum NextAnimMonk
{
    Walk,
    Run,
}

/// <summary>
/// 商店武器类型
/// </summary>
public enum WeaponStoreType
{
    /// <summary>
    /// Numbering starts at 1, so default(WeaponStoreType), which is 0, matches no member.
    /// </summary>
    GoldWeapon = 1,
    DiamondWeapon = 2,
    VipWeapon = 3,
    ActivityWeapon = 4,


}
public enum CurrentBuyType
{
    free = 0,
    week = 1,
    mouth = 2,
    year = 3
}

public enum ClickMode
{
    Master,
    DaliyTask,
    BlackList,
    Reward,
}

public enum OnlineState
{
    Update,
    Comeplete,
    Fin,
}
