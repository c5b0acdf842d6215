// The player's role as the server sends it, built here from the local player tables (player, user, player_money, player_force, player_team, player_daily_stats, player_pvp_rank).
using System;
using System.Collections.Generic;
using Ixvovik;

public class UserRoleSrvData
{
    public int id;
    public string name;
    public string icon;
    public int lv;
    public int exp;
    public int ep;
    public int vip;
    public int tz;
    public int create_time;
    public int hat;
    public int mask;
    public int gold;
    public int diamond;
    public int pvpgold;
    public int clggold;
    public int primary;
    public int secondary;
    public int tertiary;
    public int primarySkill;
    public int secondarySkill;
    public int tertiaryskill;
    /// <summary>Equipment levels by EquipmentType - 1: helmet, vest, uniform, boot, glove.</summary>
    public int[] equips = new int[5];
    /// <summary>Lansquenet id by team slot.</summary>
    public int[] slots = new int[0];
    /// <summary>
    /// Both start as zeroed objects, so callers can read them even when the player has no row in
    /// those tables.
    /// </summary>
    public UserDailyStats dailyStats = new UserDailyStats();
    public UserRankData rankData = new UserRankData();

    /// <summary>
    /// Only the first row of player is used. A null result or an empty result gives null.
    /// </summary>
    public static T_Player SelectPlayerTableData()
    {
        List<T_Player> players = DAO<T_Player>.GetInfosWithSql("select * from player");
        return players != null && players.Count > 0 ? players[0] : null;
    }

    /// <summary>
    /// The player row gives the id and base stats, and each other table is then looked up by that
    /// id. A table with no row leaves its fields at their defaults (0, null, five zero equips,
    /// empty slots), so a partly filled local store still gives a whole object.
    /// </summary>
    public static UserRoleSrvData CreateWithPlayerDB()
    {
        UserRoleSrvData data = new UserRoleSrvData();
        T_Player player = SelectPlayerTableData();
        if (player == null)
        {
            // With no player row, every field keeps its default and id stays 0.
            return data;
        }
        data.id = player.id;
        data.lv = player.Level;
        data.exp = player.Exp;
        data.ep = player.ep;
        data.create_time = player.Create_time;
        data.hat = player.hat;
        data.mask = player.mask;
        // The user table is matched on id, while the other tables are matched on player_id.
        var row = First("select * from user where id=" + data.id);
        if (row != null) data.name = Convert.ToString(row["name"]);
        row = First("select * from player_money where player_id=" + data.id);
        if (row != null)
        {
            data.gold = Int(row, "gold"); data.diamond = Int(row, "diamond");
            data.pvpgold = Int(row, "pvp_gold"); data.clggold = Int(row, "clg_gold");
        }
        row = First("select * from player_force where player_id=" + data.id);
        if (row != null)
        {
            data.primary = Int(row, "primary"); data.secondary = Int(row, "secondary"); data.tertiary = Int(row, "tertiary");
            data.primarySkill = Int(row, "primaryskill"); data.secondarySkill = Int(row, "secondaryskill");
            data.tertiaryskill = Int(row, "tertiaryskill");
            // The column order sets equips: index 0 is the helmet and index 4 the glove, matching
            // EquipmentType - 1.
            data.equips = new int[] { Int(row, "lv_helmet"), Int(row, "lv_vest"), Int(row, "lv_uniform"), Int(row, "lv_boot"), Int(row, "lv_glove") };
        }
        row = First("select * from player_daily_stats where player_id=" + data.id);
        if (row != null) { data.dailyStats.day = Int(row, "day"); data.dailyStats.ep_bought = Int(row, "ep_bought"); }
        row = First("select * from player_pvp_rank where player_id=" + data.id);
        if (row != null) data.rankData.pvpRank = Int(row, "rank");
        // Rows come ordered by slot and are stored by row position, so gaps close up. For example,
        // slots 1 and 3 give a two-element array: [lansq of 1, lansq of 3].
        List<Dictionary<string, object>> team = DataStore.Instance.Query("select * from player_team where player_id=" + data.id + " order by slot");
        if (team != null)
        {
            // A null query keeps the empty initial array, and no rows gives a new empty array.
            data.slots = new int[team.Count];
            for (int i = 0; i < team.Count; i++) data.slots[i] = Int(team[i], "lansq_id");
        }
        return data;
    }

    /// <summary>
    /// The same first-row-or-null rule as SelectPlayerTableData, applied to DataStore's raw
    /// dictionary rows.
    /// </summary>
    private static Dictionary<string, object> First(string sql)
    {
        List<Dictionary<string, object>> rows = DataStore.Instance.Query(sql);
        return rows != null && rows.Count > 0 ? rows[0] : null;
    }

    private static int Int(Dictionary<string, object> row, string column)
    {
        // A column missing from the row throws KeyNotFoundException. A null value gives 0, and
        // other convertible values such as a long or the string "12" are converted.
        return Convert.ToInt32(row[column]);
    }
}

/// <summary>One row of player_daily_stats: the day of the year and the energy bought that day.</summary>
public class UserDailyStats
{
    public int day;
    public int ep_bought;
}

/// <summary>The player's PvP rank (player_pvp_rank.rank) and its texts.</summary>
public class UserRankData
{
    public int pvpRank;
    /// <summary>
    /// All four texts only wrap the raw rank number. For example, pvpRank 7 gives "Rank 7", "PvP
    /// 7", and "Lv.7" from both Desc methods.
    /// </summary>
    public string RankName { get { return "Rank " + pvpRank; } }
    public string PvpRankName { get { return "PvP " + pvpRank; } }
    public string DescRankLv() { return "Lv." + pvpRank; }
    public string DescPvpRankLv() { return "Lv." + pvpRank; }
}
