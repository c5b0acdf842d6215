using System;
using System.Collections.Generic;
using Ixvovik;

/// <summary>One row of player_lansq: a mercenary the player owns.</summary>
public class T_PlayerLansq : SqlDataBase
{
    public int id;
    public int Player_id;
    public int Lansq_id;

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        id = Convert.ToInt32(data["id"]);
        Player_id = Convert.ToInt32(data["player_id"]);
        Lansq_id = Convert.ToInt32(data["lansq_id"]);
        return this;
    }

    /// <summary>The row as the sync sends it: the columns in table order, joined by '|'.</summary>
    public override string ToString()
    {
        return string.Join("|", new object[] { id, Player_id, Lansq_id });
    }
}
