    /// <summary>
    /// 准心类型
    /// </summary>
    public enum CrosshairType
    {
        //右下角方向准心或摄像机方向准心,
        Default,
        //右下角方向准心受摄像机移进移出影响
        OtherAim,
        //瞄准镜显示
        SnipeAim,
        //红圈效果
        LightAim,
        //火箭筒瞄准
        RocketAim
    }
