using System;
using System.Collections.Generic;
using Ixvovik;

/// <summary>One row of player_puchase_limit_record: how many of a limited shop item were bought, and when last.</summary>
public class T_PlayerPuchaseLimitRecord : SqlDataBase
{
    public int Player_id;
    public int Prop_id;
    public int totalNum;
    public int buyTime;

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        Player_id = Convert.ToInt32(data["player_id"]);
        Prop_id = Convert.ToInt32(data["prop_id"]);
        totalNum = Convert.ToInt32(data["total_num"]);
        buyTime = Convert.ToInt32(data["buy_time"]);
        return this;
    }

    /// <summary>The row as the sync sends it: the columns in table order, joined by '|'.</summary>
    public override string ToString()
    {
        return string.Join("|", new object[] { Player_id, Prop_id, totalNum, buyTime });
    }
}
