using UnityEngine;

    /// <summary>
    /// 动画类别
    /// </summary>
    public enum AnimationType
    {
        /// <summary>
        /// Implicit value 0, so default(AnimationType) is None.
        /// </summary>
        None,
        /// <summary>
        /// 攻击之前动作
        /// </summary>
        Before_Attack,

        /// <summary>
        /// 攻击之后动作
        /// </summary>
        After_Attack,
    }
