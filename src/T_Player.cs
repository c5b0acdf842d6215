using System;
using System.Collections.Generic;
using Ixvovik;

/// <summary>One row of the player table (player_id 39 in the shipped data).</summary>
public class T_Player : SqlDataBase
{
    public int id;
    public int Level;
    public int Exp;
    public int ep;
    public int ep_update;
    public int skin;
    public int hat;
    public int mask;
    public int Last_login;
    public int Create_time;

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        id = Convert.ToInt32(data["id"]);
        Level = Convert.ToInt32(data["level"]);
        Exp = Convert.ToInt32(data["exp"]);
        ep = Convert.ToInt32(data["ep"]);
        ep_update = Convert.ToInt32(data["ep_update"]);
        skin = Convert.ToInt32(data["skin"]);
        hat = Convert.ToInt32(data["hat"]);
        mask = Convert.ToInt32(data["mask"]);
        Last_login = Convert.ToInt32(data["last_login"]);
        Create_time = Convert.ToInt32(data["create_time"]);
        return this;
    }

    /// <summary>The row as the sync sends it: the columns in table order, joined by '|'.</summary>
    public override string ToString()
    {
        return string.Join("|", new object[] { id, Level, Exp, ep, ep_update, skin, hat, mask, Last_login, Create_time });
    }

    public int level { get { return Level; } set { Level = value; } }
    public int last_login { get { return Last_login; } set { Last_login = value; } }
    public int create_time { get { return Create_time; } set { Create_time = value; } }

    /// <summary>Adds a full bar of energy (ep_update is the bar's size), as bought with diamonds or given on a level-up.</summary>
    public void addEPByDaimond()
    {
        ep += ep_update;
    }

    /// <summary>
    /// Adds exp and raises Level while the exp reaches the next level's ActorUpgrade.exp (the exp carries over).
    /// Returns the number of levels gained, -1 for a negative amount. The achievement list is left as it is.
    /// </summary>
    public int addExp(int addExp, List<T_PlayerAchivement> achivements)
    {
        if (addExp < 0)
        {
            return -1;
        }
        Exp += addExp;
        int gained = 0;
        ActorUpgrade next = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", Level + 1);
        while (next != null && Exp >= next.exp)
        {
            Exp -= next.exp;
            Level++;
            gained++;
            next = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", Level + 1);
        }
        return gained;
    }
}
