    /// <summary>
    /// 角色行为类型枚举
    /// </summary>
    public enum EHiddenPoseType
    {
        /// <summary>
        /// 无,用于状态
        /// </summary>
        None = 0,

        /// <summary>
        /// Values 1 to 3 and 4 to 6 form two groups of three poses, with 0 as None.
        /// </summary>
        Crouch_L = 1,
        Crouch_R = 2,
        Stand_Shoot = 3,

        Crouch = 4,
        Stand_L = 5,
        Stand_R = 6,
    }
