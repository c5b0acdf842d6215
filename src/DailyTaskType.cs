using UnityEngine;

    /// <summary>
    /// 游戏任务类型
    /// </summary>
    public enum DailyTaskType
    {
        /// <summary>
        /// 购买钻石几次
        /// </summary>
        BuyDiamondTime = 1,
        /// <summary>
        /// 装备升级几次
        /// </summary>
        EquipUpgrade = 13,
        /// <summary>
        /// 配备兰斯登升级
        /// </summary>
        LansquennetUpgrade = 15,
        /// <summary>
        /// 武器升级几次
        /// </summary>
        WeaponUpgrade = 17,
        /// <summary>
        /// 武器装配升级
        /// </summary>
        WeaponEquipUpgrade = 18,
        /// <summary>
        /// 连击几次
        /// </summary>
        Combo = 33,
        /// <summary>
        /// 单关拿几次爆头
        /// </summary>
        SingleLevelShootKill = 34,
        /// <summary>
        /// 杀死几个目标
        /// </summary>
        KillTarget = 35,
        /// <summary>
        /// 救出几个人质
        /// </summary>
        HostageRescue = 36,
        /// <summary>
        /// 单次拿几个多连
        /// </summary>
        MultipleKill = 37,
        /// <summary>
        /// 击杀几次躯干
        /// </summary>
        ChestKill = 38,
        /// <summary>
        /// 击杀肢体几次
        /// </summary>
        LimbaKill = 39,
        /// <summary>
        /// 观看几次低质量广告
        /// </summary>
        Advertisement = 40,
        /// <summary>
        /// 完成几次单机模式
        /// </summary>
        CompleteSingleMode = 41,
        /// <summary>
        /// 杀死几次敌人
        /// </summary>
        KillEnemy = 42,
        /// <summary>
        /// 爆头几次敌人
        /// </summary>
        HeadShootEnemy = 43,
        /// <summary>
        /// 完成几次奖励模式
        /// </summary>
        CompleteRewardMode = 44,
        /// <summary>
        /// 几次屏住呼吸
        /// </summary>
        HoldBreath = 45,
        /// <summary>
        /// 几次使用技能
        /// </summary>
        UseSkill = 46
    }
