    /// <summary>
    /// AI入口行为
    /// </summary>
    public enum AIEntryBehavior
    {
        /// <summary>
        /// 站立
        /// </summary>
        STAND,
        /// <summary>
        /// 巡逻
        /// </summary>
        PATROL,
        /// <summary>
        /// 走路线
        /// </summary>
        SPECIFIED_ROUTE,
    }
    /// <summary>
    /// AI状态
    /// </summary>
    public enum AI_STATE
    {
        /// <summary>
        /// Values come from member order. Inserting or reordering members shifts every later value
        /// and changes anything stored or compared as an int.
        /// </summary>
        None,           // 空闲状态
        Idle,           // 空闲状态
        Eat,            // 进食
        Std,            // 残留
        Hiding,         // 隐藏
        Move,           // 站立
        GoEnd,          // 去终点
        Moveing,        // 移动
        AttackMove,     // 攻击时移动
        Dead,
        /// <summary>
        /// HeadDead through ChestDead form one consecutive block of per-part deaths after Dead.
        /// Keep new states out of the middle of it.
        /// </summary>
        HeadDead,       // 头部死亡
        RArmDead,       // 右臂死亡
        LArmDead,       // 左臂死亡
        LLegDead,       // 左腿死亡
        RLegDead,       // 右腿死亡
        ChestDead,      // 胸部死亡
        Firing,         // 开枪状态
        Reload,
        Born,
        RiotAttck,      // 盾牌防御
        RiotAttckHead,  // 盾牌保护的头
        RunPath,        // 按路径运动
        Detecting,      // 试探状态
        Aim,            // 瞄准状态
        Sleep,          // 休眠
        Bazooka,        // 发射火箭弹
        Grenade,        // 投掷手雷状态
        ReBorn,         // 复活
        FixBomb,        // 拆弹
        Gesture,        // 手势
        Roger,         // roger
        SteathyMove,   // 潜行移动
        RollMove,      // 旋转移动
        LaunchRocket,  // 投射火箭
        UseSkill,      // 使用技能
        Rotate,        // 转圈
        Provocation,   // 挑衅
        Roar,          // 怒吼
        Jump,          // 跳
        Riding,        // 骑着摩托车
        BrokenLimb,    // 断肢
        /// <summary>
        /// BrokenRight and BrokenLeft follow BrokenLimb as its side-specific variants.
        /// </summary>
        BrokenRight,   // 右断肢
        BrokenLeft,    // 左断肢
        EnterBreaking, // 进入漂浮状态
        ExitBreaking,  // 退出漂浮状态
        Dive,          // 俯冲
        CameOut,       // 潜出来
        BeHit,         // 挨打
        BegGrab,       // 可抓取的时间
        FloatDeath,    // 漂浮状态下死亡
        StartGrab,     // 开始抓取
        StartFloat,    // 开始漂浮
        Melt,          // 融化
        RotatAniamtion, // 保持旋转
        Walk,           // 静止时运动
        SquatWarning,   // 蹲的预警状态
        StandWarning,    //  站立的预警状态
        /// <summary>
        /// Hit through Stand_R_BeHit are consecutive hit reactions, with the pose- and
        /// side-specific ones last.
        /// </summary>
        Hit,            // 挨打
        HeadBeHit,      // 头部挨打
        BodyBeHit,      // 身体挨打
        Crouch_BeHit,   // 蹲着挨打
        Stand_L_BeHit,  //  站着的左侧挨打
        Stand_R_BeHit,  // 站着的右侧挨打
        /// <summary>
        /// The four hostage states pair an idle and a death state for each pose, squat first.
        /// </summary>
        Hosetage_squat_idle,    //  蹲姿人质状态
        Hosetage_squat_death,   //  蹲姿人质死亡
        Hosetage_stand_idle,    //  站立人质状态
        Hosetage_stand_death,   //  站立人质死亡
        Kill_Hostage,           //  击杀人质
        Flee,                   //  逃跑
        RandomWalk,             //  随机行走
        RandomRun,              //  随机跑步
        RandomIdle,             //  随机Idle
        OpenUmbrella,           //  打开雨伞
        OpenUmbrellaIdle,       //  在雨伞下Idle
        OpenUmbrellaWalk,       //  在雨伞下行走
        Invisible,
        Defense,

    };
