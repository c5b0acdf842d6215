/*
 * Stores the loadout of one numbered entry belonging to a player. It holds its own id, the owning
 * player, two weapon slots and five gear levels. InitWithAttributes reads them from a dictionary
 * keyed by column name. ToString writes them back as nine pipe-separated values in the same order.
 */
using System;
using System.Collections.Generic;
using Ixvovik;

public class T_PlayerLansqForce : SqlDataBase
{
    /// <summary>
    /// Read from the "player_lansq_id" column and written first by ToString, ahead of PlayerId.
    /// </summary>
    int playerLansqId;
    int playerId;
    int primaryWeapon;
    int secondaryWeapon;
    int lvHelmet;
    int lvVest;
    int lvUniform;
    int lvBoot;
    int lvGlove;

    public T_PlayerLansqForce()
    {

    }

    public int PlayerLansqId
    {
        get { return playerLansqId; }
        set { playerLansqId = value; }
    }

    public int PlayerId
    {
        get { return playerId; }
        set { playerId = value; }
    }

    public int PrimaryWeapon
    {
        get { return primaryWeapon; }
        set { primaryWeapon = value; }
    }

    public int SecondaryWeapon
    {
        get { return secondaryWeapon; }
        set { secondaryWeapon = value; }
    }

    public int LvHelmet
    {
        get { return lvHelmet; }
        set { lvHelmet = value; }
    }

    public int LvVest
    {
        get { return lvVest; }
        set { lvVest = value; }
    }

    public int LvUniform
    {
        get { return lvUniform; }
        set { lvUniform = value; }
    }

    public int LvBoot
    {
        get { return lvBoot; }
        set { lvBoot = value; }
    }

    public int LvGlove
    {
        get { return lvGlove; }
        set { lvGlove = value; }
    }

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        // PrimaryWeapon and SecondaryWeapon come from the keys "primary" and "secondary". A
        // missing key throws KeyNotFoundException after the earlier properties are set, and a null
        // value loads as 0.
        PlayerLansqId = Convert.ToInt32(data["player_lansq_id"]);
        PlayerId = Convert.ToInt32(data["player_id"]);
        PrimaryWeapon = Convert.ToInt32(data["primary"]);
        SecondaryWeapon = Convert.ToInt32(data["secondary"]);
        LvHelmet = Convert.ToInt32(data["lv_helmet"]);
        LvVest = Convert.ToInt32(data["lv_vest"]);
        LvUniform = Convert.ToInt32(data["lv_uniform"]);
        LvBoot = Convert.ToInt32(data["lv_boot"]);
        LvGlove = Convert.ToInt32(data["lv_glove"]);

        return this;
    }

    public override string ToString()
    {
        // Reads the backing field for the first value, which holds the same number as
        // PlayerLansqId. The result always splits into nine parts.
        string s = playerLansqId + "|" + PlayerId + "|" + PrimaryWeapon + "|" + SecondaryWeapon + "|" +
                    LvHelmet + "|" + LvVest + "|" + LvUniform + "|" + LvBoot + "|" + LvGlove;
        return s;
    }
}
