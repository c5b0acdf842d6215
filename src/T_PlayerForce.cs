/*
 * Stores a player's loadout as twelve integers: two weapon slots, five gear levels, a third slot
 * and three skill values. InitWithAttributes copies them from a dictionary keyed by column name.
 * ToString prints them in the same order, separated by pipes.
 */
using System;
using System.Collections.Generic;
using Ixvovik;

public class T_PlayerForce : SqlDataBase
{
    int playerId;
    int primaryWeapon;
    int secondaryWeapon;
    int lvHelmet;
    int lvVest;
    int lvUniform;
    int lvBoot;
    int lvGlove;
    int tertiary;
    int primaryskill;
    int secondaryskill;
    int tertiaryskill;

    public T_PlayerForce()
    {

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
    public int Tertiary
    {
        get { return tertiary; }
        set { tertiary = value; }
    }
    public int Primaryskill
    {
        get { return primaryskill; }
        set { primaryskill = value; }
    }
    public int Secondaryskill
    {
        get { return secondaryskill; }
        set { secondaryskill = value; }
    }
    public int TertiarySkill
    {
        get { return tertiaryskill; }
        set { tertiaryskill = value; }
    }
    /// <summary>
    /// Column keys do not always match the property names. PrimaryWeapon reads "primary",
    /// SecondaryWeapon reads "secondary" and Tertiary reads "tertiary". Any absent key throws
    /// KeyNotFoundException and stops loading at that point, so the properties before it are
    /// already overwritten. A null column value loads as 0.
    /// </summary>
    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        PlayerId = Convert.ToInt32(data["player_id"]);
        PrimaryWeapon = Convert.ToInt32(data["primary"]);
        SecondaryWeapon = Convert.ToInt32(data["secondary"]);
        LvHelmet = Convert.ToInt32(data["lv_helmet"]);
        LvVest = Convert.ToInt32(data["lv_vest"]);
        LvUniform = Convert.ToInt32(data["lv_uniform"]);
        LvBoot = Convert.ToInt32(data["lv_boot"]);
        LvGlove = Convert.ToInt32(data["lv_glove"]);
        Tertiary = Convert.ToInt32(data["tertiary"]);
        Primaryskill = Convert.ToInt32(data["primaryskill"]);
        Secondaryskill = Convert.ToInt32(data["secondaryskill"]);
        TertiarySkill = Convert.ToInt32(data["tertiaryskill"]);
        return this;
    }

    public override string ToString()
    {
        // Twelve values are joined by eleven pipes. Every value is an int, so splitting on the
        // pipe always gives exactly twelve parts. With all defaults the output is twelve zeros.
        string s = PlayerId + "|" + PrimaryWeapon + "|" + SecondaryWeapon + "|" +
             LvHelmet + "|" + LvVest + "|" + LvUniform + "|" + LvBoot + "|" + LvGlove + "|" + Tertiary + "|" +
             Primaryskill + "|" + Secondaryskill + "|" + TertiarySkill;
        return s;
    }
}
