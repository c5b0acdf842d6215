/*
 * Holds one scope-breathing row: four phase values, T1 to T4, read as floats and an integer waggle
 * speed, filled by InitWithAttributes from the row's columns.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>Breathing phases of a sniper scope.</summary>
    public class PulseEffect : SqlDataBase
    {
        public int id;
        public float T1;
        public float T2;
        public float T3;
        public float T4;
        public int waggle_speed;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            // A value stored as a double is narrowed to float here, which loses precision past
            // about seven significant digits.
            T1 = Convert.ToSingle(data["T1"]);
            T2 = Convert.ToSingle(data["T2"]);
            T3 = Convert.ToSingle(data["T3"]);
            T4 = Convert.ToSingle(data["T4"]);
            waggle_speed = Convert.ToInt32(data["waggle_speed"]);
            return this;
        }
    }
}
