using UnityEngine;

    /// <summary>
    /// 卡片类型
    /// </summary>
    public enum CardType
    {
        /// <summary>
        /// None is 0, the value of an unset CardType.
        /// </summary>
        None = 0,
        Small = 1,
        Middle = 2
    }
