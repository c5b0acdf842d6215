using UnityEngine;

    /// <summary>
    /// AI事件
    /// </summary>
    public enum BotEvent
    {
        UseSkill,           // 使用技能
        /// <summary>
        /// Max equals the count of events before it (1) only while it stays last.
        /// </summary>
        Max,
    }
