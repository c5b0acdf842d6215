/*
 * Holds one player's daily-task row as nine integers. InitWithAttributes fills them from a
 * dictionary keyed by column name, and ToString writes them back as one pipe-separated line.
 * InitWithAttributes returns the same instance, so a caller can construct and load in a single
 * expression.
 */
using System;
using System.Collections.Generic;
using Ixvovik;

public class T_PlayerDailyTask : SqlDataBase {
    int player_id;
    int task_id;
    int series;
    int degree;
    int day;
    int param1;
    int param2;
    int param3;
    int status;
    public T_PlayerDailyTask()
    {

    }

    public int PlayerId
    {
        get { return player_id; }
        set { player_id = value; }
    }

    public int TaskId
    {
        get { return task_id; }
        set { task_id = value; }
    }

    public int Series
    {
        get { return series; }
        set { series = value; }
    }

    public int Degree
    {
        get { return degree; }
        set { degree = value; }
    }

    public int Day
    {
        get { return day; }
        set { day = value; }
    }

    public int Param1
    {
        get { return param1; }
        set { param1 = value; }
    }

    public int Param2
    {
        get { return param2; }
        set { param2 = value; }
    }

    public int Param3
    {
        get { return param3; }
        set { param3 = value; }
    }

    public int Status
    {
        get { return status; }
        set { status = value; }
    }

    /// <summary>
    /// Each value is looked up by column name. If any of the nine keys is missing, the dictionary
    /// indexer throws and the fields assigned before it keep their new values. A null value becomes
    /// 0 through Convert.ToInt32.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        player_id = Convert.ToInt32(data["player_id"]);
        task_id = Convert.ToInt32(data["task_id"]);
        series = Convert.ToInt32(data["series"]);
        degree = Convert.ToInt32(data["degree"]);
        day = Convert.ToInt32(data["day"]);
        param1 = Convert.ToInt32(data["param1"]);
        param2 = Convert.ToInt32(data["param2"]);
        param3 = Convert.ToInt32(data["param3"]);
        status = Convert.ToInt32(data["status"]);
        return this;
    }

    public override string ToString()
    {
        // Fields come out in load order. For example, player 7 on task 3 with every other field
        // zero gives 7|3|0|0|0|0|0|0|0.
        return PlayerId + "|" + TaskId + "|" + Series + "|" + Degree + "|" + Day + "|" + Param1 + "|" + Param2 + "|" + Param3 + "|" + Status;
    }
}
