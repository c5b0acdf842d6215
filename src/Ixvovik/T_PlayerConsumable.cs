using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One row of player_consumable: a stack of props and how many of it are equipped.</summary>
    public class T_PlayerConsumable : SqlDataBase
    {
        public int Player_id;
        public int Prop_id;
        public int Count;
        public int Equiped;
        public int EquipedCount;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            Player_id = Convert.ToInt32(data["player_id"]);
            Prop_id = Convert.ToInt32(data["prop_id"]);
            Count = Convert.ToInt32(data["count"]);
            Equiped = Convert.ToInt32(data["equiped"]);
            EquipedCount = Convert.ToInt32(data["equiped_count"]);
            return this;
        }

        /// <summary>The row as the sync sends it: the columns in table order, joined by '|'.</summary>
        public override string ToString()
        {
            return string.Join("|", new object[] { Player_id, Prop_id, Count, Equiped, EquipedCount });
        }
    }
}
