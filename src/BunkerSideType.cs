using UnityEngine;

    /// <summary>
    /// 怪物出生空间类型
    /// </summary>
    public enum BunkerSideType
    {
        /// <summary>
        /// 左侧
        /// </summary>
        Left,
        /// <summary>
        /// 右侧
        /// </summary>
        Right
    }
