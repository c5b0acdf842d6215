/*
 * Represents one id/value pair from the global parameter table, filled from a column-keyed
 * dictionary and duplicable with Copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Ixvovik
{
    /// <summary>
    /// 全局参数表
    /// </summary>
    public class StaticValue : SqlDataBase
    {
        public int id;
        public float value;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            this.id = Convert.ToInt32(data["id"]);
            // Every value is read as a float, so whole-number settings also come back as float.
            this.value = Convert.ToSingle(data["value"]);
            return this;
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns></returns>
        public static StaticValue Copy(StaticValue other)
        {
            // Copies both fields; other must not be null.
            return new StaticValue() { id = other.id, value = other.value };
        }
    }
}
