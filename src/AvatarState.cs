using UnityEngine;
using Ixvovik;


    /// <summary>
    /// 状态
    /// </summary>
    public enum AvatarState
    {
        /// <summary>
        /// 默认
        /// </summary>
        None = 0,
        /// <summary>
        /// 你不拥有的
        /// </summary>
        NotOwn = 1,
        /// <summary>
        /// 你已经拥有的
        /// </summary>
        Own = 2,
        /// <summary>
        /// 你使用中的
        /// </summary>
        InUse = 3,
    }
