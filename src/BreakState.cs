    /// <summary>
    /// 断肢状态
    /// </summary>
    public enum BreakState
    {
        /// <summary>
        /// 进入断肢状态
        /// </summary>
        Enter,
        /// <summary>
        /// 退出断肢状态
        /// </summary>
        Exit
    }
