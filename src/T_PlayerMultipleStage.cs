using System;
using System.Collections.Generic;
using Ixvovik;

/// <summary>One row of player_multiple_stage: plays, wins and losses of a multiple-hit stage.</summary>
public class T_PlayerMultipleStage : SqlDataBase
{
    public int Player_id;
    public int Stage_Level_ID;
    public int Count;
    public int Win;
    public int Lose;

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        Player_id = Convert.ToInt32(data["player_id"]);
        Stage_Level_ID = Convert.ToInt32(data["stage_level_id"]);
        Count = Convert.ToInt32(data["count"]);
        Win = Convert.ToInt32(data["win"]);
        Lose = Convert.ToInt32(data["lose"]);
        return this;
    }

    /// <summary>The row as the sync sends it: the columns in table order, joined by '|'.</summary>
    public override string ToString()
    {
        return string.Join("|", new object[] { Player_id, Stage_Level_ID, Count, Win, Lose });
    }
}
