/*
 * Records a player's result on one stage: day, count and score. The row is read from a column-name
 * dictionary and written back as pipe-separated text.
 */
using System;
using System.Collections.Generic;
using Ixvovik;

public class T_PlayerGveStage: SqlDataBase
{
    int player_id;
    int stage_id;
    int day;
    int count;
    int score;


    public T_PlayerGveStage()
    {

    }

    public int Player_id
    {
        get { return player_id; }
        set { player_id = value; }
    }

    public int Stage_id
    {
        get { return stage_id; }
        set { stage_id = value; }
    }

    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    public int Day
    {
        get { return day; }
        set { day = value; }
    }

    public int Count
    {
        set { count = value; }
        get { return count; }
    }

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        // Count, Score and Day are loaded in a different order from the one ToString writes. The
        // order here only affects which properties are already set when a missing key throws.
        Player_id = Convert.ToInt32(data["player_id"]);
        Stage_id = Convert.ToInt32(data["stage_id"]);
        Count = Convert.ToInt32(data["count"]);
        Score = Convert.ToInt32(data["score"]);
        Day = Convert.ToInt32(data["day"]);
        return this;
    }

    public override string ToString()
    {
        // Output order is player|stage|day|count|score. For example, player 5, stage 12, day 3,
        // count 2 and score 900 gives 5|12|3|2|900.
        string s = Player_id + "|" + Stage_id + "|" + day + "|" + Count + "|" + Score;
        return s;
    }
}
