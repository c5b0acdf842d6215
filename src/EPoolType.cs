using UnityEngine;

/// <summary>
/// 对象类型
/// </summary>
public enum EPoolType
{
    /// <summary>
    /// 默认
    /// </summary>
    Default = 0,
    /// <summary>
    /// 特效
    /// </summary>
    Effect = 1,
    /// <summary>
    /// 单位
    /// </summary>
    Unit = 2
}
