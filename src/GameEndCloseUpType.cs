using System;
using UnityEngine;
using Object = System.Object;


    /// <summary>
    /// 结束镜头类型
    /// </summary>
    public enum GameEndCloseUpType
    {
        /// <summary>
        /// 通用
        /// </summary>
        Default,
        /// <summary>
        /// 失败 - 因玩家死亡
        /// </summary>
        FailOnPlayerDead,
        /// <summary>
        /// 失败 - 因NPC死亡
        /// </summary>
        FailOnNpc,
        /// <summary>
        /// 成功 - 因玩家离场
        /// </summary>
        SuccessPlayerExit,
        /// <summary>
        /// 成功 - 因玩家摆pose
        /// </summary>
        SuccessPlayerPose,
        /// <summary>
        /// 成功 - 因玩家的子弹时间
        /// </summary>
        SuccessBulletTime,
        /// <summary>
        /// Boss结束专用镜头
        /// </summary>
        BoosMotion
    }
