using System;
using System.Collections.Generic;
using Ixvovik;

/// <summary>One row of player_achivement: an achievement's progress and status.</summary>
public class T_PlayerAchivement : SqlDataBase
{
    public int Player_id;
    public int Achive_id;
    public int Param1;
    public int Param2;
    public int Param3;
    public int Status;

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        Player_id = Convert.ToInt32(data["player_id"]);
        Achive_id = Convert.ToInt32(data["achive_id"]);
        Param1 = Convert.ToInt32(data["param1"]);
        Param2 = Convert.ToInt32(data["param2"]);
        Param3 = Convert.ToInt32(data["param3"]);
        Status = Convert.ToInt32(data["status"]);
        return this;
    }

    /// <summary>The row as the sync sends it: the columns in table order, joined by '|'.</summary>
    public override string ToString()
    {
        return string.Join("|", new object[] { Player_id, Achive_id, Param1, Param2, Param3, Status });
    }
}
