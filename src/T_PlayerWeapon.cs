/*
 * Holds one weapon instance owned by a player as 25 integers. These cover its row id, weapon type,
 * star and level progress, six part levels, lock, equip and expiry values, and the six times noted
 * below. InitWithAttributes reads every value from a column-name dictionary. ToString writes them
 * in the same order as a pipe-separated line.
 */
using System;
using System.Collections.Generic;
using Ixvovik;
public class T_PlayerWeapon : SqlDataBase
{
    public T_PlayerWeapon()
    {

    }

    /// <summary>
    /// Loaded from the "id" column and kept separate from weaponId, which comes from "weapon_id".
    /// </summary>
    public int  id {
        get;
        set;
    }

    public int playerId {
        get;
        set;
    }

    public int  weaponId {
        get;
        set;
    }

    public int  star {
        get;
        set;
    }

    public int  level {
        get;
        set;
    }

    public int  exp {
        get;
        set;
    }

    public int  starExp {
        get;
        set;
    }

    public int  appraise {
        get;
        set;
    }

    public int  lvCrit {
        get;
        set;
    }

    public int  lvRof {
        get;
        set;
    }

    public int  lvAmmo {
        get;
        set;
    }

    public int lvPrecise {
        get;
        set;
    }

    public int  lvPenetrate {
        get;
        set;
    }

    public int  lvRecoil {
        get;
        set;
    }

    public int  revId {
        get;
        set;
    }

    public int  createTime {
        get;
        set;
    }

    public int  locked {
        get;
        set;
    }

    public int  equiped {
        get;
        set;
    }

    public int  expire {
        get;
        set;
    }

    //第一次暴击配件不为0的时间
    public int Crit_time{
        get;
        set;
    }
    //第一次射速配件不为0的时间
    public int Rof_time{
        get;
        set;
    }
    //第一次弹药配件不为0的时间
    public int Ammo_time{
        get;
        set;
    }
    //第一次精准配件不为0的时间
    public int Precise_time{
        get;
        set;
    }
    //第一次穿透配件不为0的时间
    public int Penetrate_time{
        get;
        set;
    }
    //第一次后座力配件不为0的时间
    public int Recoil_time{
        get;
        set;
    }
    public override string ToString()
    {
        // The 25 values appear in load order, so splitting on the pipe gives 25 parts, and the six
        // time values are always the last six.
        string s = id + "|" + playerId + "|" + weaponId + "|" + star + "|" + level + "|" + exp + "|" + starExp + "|" + appraise +
        "|" + lvCrit + "|" + lvRof + "|" + lvAmmo + "|" + lvPrecise + "|" + lvPenetrate + "|" + lvRecoil +
        "|" + revId + "|" + createTime + "|" + locked + "|" + equiped + "|" + expire +
        "|" + Crit_time + "|" + Rof_time + "|" + Ammo_time + "|" + Precise_time + "|" + Penetrate_time + "|" +
        Recoil_time;
        return s;
    }


    public override SqlDataBase InitWithAttributes(Dictionary<string, object>data)
    {
        // Keys use underscores where the properties use camelCase, for example "star_exp" for
        // starExp and "lv_crit" for lvCrit. A missing key throws, leaving earlier properties set,
        // and a null value becomes 0.
        id = Convert.ToInt32(data["id"]);
        playerId = Convert.ToInt32(data["player_id"]);
        weaponId = Convert.ToInt32(data["weapon_id"]);
        star = Convert.ToInt32(data["star"]);
        level = Convert.ToInt32(data["level"]);
        exp = Convert.ToInt32(data["exp"]);
        starExp = Convert.ToInt32(data["star_exp"]);
        appraise = Convert.ToInt32(data["appraise"]);
        lvCrit = Convert.ToInt32(data["lv_crit"]);
        lvRof = Convert.ToInt32(data["lv_rof"]);
        lvAmmo = Convert.ToInt32(data["lv_ammo"]);
        lvPrecise = Convert.ToInt32(data["lv_precise"]);
        lvPenetrate = Convert.ToInt32(data["lv_penetrate"]);
        lvRecoil = Convert.ToInt32(data["lv_recoil"]);
        revId = Convert.ToInt32(data["rev_id"]);
        createTime = Convert.ToInt32(data["create_time"]);
        locked = Convert.ToInt32(data["locked"]);
        equiped = Convert.ToInt32(data["equiped"]);
        expire = Convert.ToInt32(data["expire"]);

        Crit_time = Convert.ToInt32(data["crit_time"]);
        Rof_time = Convert.ToInt32(data["rof_time"]);
        Ammo_time = Convert.ToInt32(data["ammo_time"]);
        Precise_time = Convert.ToInt32(data["precise_time"]);
        Penetrate_time = Convert.ToInt32(data["penetrate_time"]);
        Recoil_time = Convert.ToInt32(data["recoil_time"]);
        return this;
    }
}
