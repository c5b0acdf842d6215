/*
 * Enums for package kinds, package states and push places. None is 0 in each, so a default value
 * means none. E_Package.Count takes the next number after PushWeapon, which is 4.
 */
using UnityEngine;
using Ixvovik;

namespace Package
{
    /// <summary>
    /// 礼包类型定义
    /// </summary>
    public enum E_Package
    {
        None = 0,
        TimeLimit = 1,
        ReLogin = 2,
        PushWeapon = 3,
        Count,
    }

    /// <summary>
    /// 礼包状态
    /// </summary>
    public enum E_PackageState
    {
        None = 0,
        Lock,
        Show,
        Buy,
        TimeOut,
        Cd,
    }

    public enum E_PushPlace
    {
        None = 0,
        Page,            // 在page页面触发(进入page,购买武器...)
        GameStart,       // 游戏开始
        GameEnd,         // 游戏结束
        GameWin,         // 胜利
        GameFail,        // 失败
        PlayerUpgragd,   // 人升级
    }

}
