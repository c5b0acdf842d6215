using UnityEngine;

    /// <summary>
    /// 装饰类型
    /// </summary>
    public enum DecorationType
    {
        /// <summary>
        /// No member has value 0, so default(DecorationType) matches no named type.
        /// </summary>
        HAT = 2,
        MASK = 3
    }
