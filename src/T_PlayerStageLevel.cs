/*
 * Stores a player's progress on one stage level: status, a text stars value, times, score, day,
 * reset and sc. The row is loaded from a column-name dictionary and written back as nine
 * pipe-separated values.
 */
using System;
using System.Collections.Generic;
using Ixvovik;

public class T_PlayerStageLevel : SqlDataBase
{
    int player_id;
    int stage_level_id;
    int status;
    /// <summary>
    /// The only text field in this row. It is kept exactly as read, without parsing.
    /// </summary>
    string stars;
    int times;
    int score;
    int day;
    int reset;
    int sc;

    public T_PlayerStageLevel()
    {

    }


    public int Player_id
    {
        get { return player_id; }
        set { player_id = value; }
    }

    public int Stage_level_id
    {
        get { return stage_level_id; }
        set { stage_level_id = value; }
    }

    public int Status
    {
        get { return status; }
        set { status = value; }
    }

    public string Stars
    {
        get { return stars; }
        set { stars = value; }
    }

    public int Times
    {
        get { return times; }
        set { times = value; }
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

    public int Reset
    {
        get { return reset; }
        set { reset = value; }
    }

    public int Sc
    {
        get { return sc; }
        set { sc = value; }
    }

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        Player_id = Convert.ToInt32(data["player_id"]);
        Stage_level_id = Convert.ToInt32(data["stage_level_id"]);
        Status = Convert.ToInt32(data["status"]);
        // Convert.ToString turns a null column into an empty string. Every other column goes
        // through Convert.ToInt32, which turns null into 0.
        Stars = Convert.ToString(data["stars"]);
        Times = Convert.ToInt32(data["times"]);
        Score = Convert.ToInt32(data["score"]);
        Day = Convert.ToInt32(data["day"]);
        Reset = Convert.ToInt32(data["reset"]);
        Sc = Convert.ToInt32(data["sc"]);
        return this;
    }

    public override string ToString()
    {
        // Stars is inserted verbatim. If it contains a pipe, splitting the line gives more than
        // nine parts and the later values shift.
        string s = Player_id + "|" + Stage_level_id + "|" + Status + "|" + Stars + "|" + Times + "|" + Score + "|" + Day + "|" + Reset + "|" + Sc;
        return s;
    }
}
