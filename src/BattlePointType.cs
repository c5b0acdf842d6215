/*
 * Declares five battle point kinds, numbered 0 to 4 starting from Hit.
 */
using UnityEngine;

    /// <summary>
    /// 战斗点类型
    /// </summary>
    public enum BattlePointType
    {
        Hit,
        HeadShot,
        Break,
        Execute,
        Kill
    }
