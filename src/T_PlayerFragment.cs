/*
 * Holds how many of one fragment prop a player owns. The row is read from a column-name dictionary
 * and printed as player|prop|count.
 */
using System;
using System.Collections.Generic;
using Ixvovik;


public class T_PlayerFragment : SqlDataBase
{
    int player_id;
    int prop_id;
    int count;

    public T_PlayerFragment()
    {

    }

    public int Player_id
    {
        get { return player_id; }
        set { player_id = value; }
    }

    public int Prop_id
    {
        get { return prop_id; }
        set { prop_id = value; }
    }

    public int Count
    {
        get { return count; }
        set { count = value; }
    }
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        // A missing key throws and stops loading, leaving the earlier properties already assigned.
        // A null value becomes 0.
        Player_id = Convert.ToInt32(data["player_id"]);
        Prop_id = Convert.ToInt32(data["prop_id"]);
        Count = Convert.ToInt32(data["count"]);
        return this;
    }

    public override string ToString()
    {
        string s = Player_id + "|" + Prop_id + "|" + Count;
        return s;
    }
}
