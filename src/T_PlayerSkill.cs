using System;
using System.Collections.Generic;
using Ixvovik;

/// <summary>One row of player_skill: a weapon skill the player owns.</summary>
public class T_PlayerSkill : SqlDataBase
{
    public int id;
    public int playerId;
    public int skillId;
    public int star;
    public int starExp;
    public int appraise;
    public int locked;
    public int equiped;

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        id = Convert.ToInt32(data["id"]);
        playerId = Convert.ToInt32(data["player_id"]);
        skillId = Convert.ToInt32(data["skill_id"]);
        star = Convert.ToInt32(data["star"]);
        starExp = Convert.ToInt32(data["star_exp"]);
        appraise = Convert.ToInt32(data["appraise"]);
        locked = Convert.ToInt32(data["locked"]);
        equiped = Convert.ToInt32(data["equiped"]);
        return this;
    }

    /// <summary>The row as the sync sends it: the columns in table order, joined by '|'.</summary>
    public override string ToString()
    {
        return string.Join("|", new object[] { id, playerId, skillId, star, starExp, appraise, locked, equiped });
    }
}
