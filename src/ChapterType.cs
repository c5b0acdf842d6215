    /// <summary>
    /// 关卡类型
    /// </summary>
    public enum ChapterType
    {
        /// <summary>
        /// 无类型
        /// </summary>
        None = 0,
        /// <summary>
        /// 普通
        /// </summary>
        Normal,
        /// <summary>
        /// 困难
        /// </summary>
        Difficult,
        /// <summary>
        /// 噩梦
        /// </summary>
        NightMare
    }
