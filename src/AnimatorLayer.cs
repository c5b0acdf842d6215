using UnityEngine;

    /// <summary>
    ///有几个动画层
    /// </summary>
    public enum AnimatorLayer
    {
        /// <summary>
        /// 基础动画
        /// </summary>
        Base = 0,
        /// <summary>
        /// 第1动作组
        /// </summary>
        Layer1 = 1,
    }
