// The player's weapon as the server sends it: one player_weapon row (SkillSrvData derives from it).
using System.Collections.Generic;

public class WeaponSrvData
{
    public int id;
    public int weapon_id;
    public int lv;
    public int star;
    public int exp;
    public int star_exp;
    public int appraise;
    public int expire;
    public int locked;
    public int rev_id;
    public int create_time;
    public int equiped;
    /// <summary>Part levels: crit, rate of fire, ammo, precision, penetration, recoil.</summary>
    public int[] widgets;

    public void InitWithDB(Dictionary<string, object> data)
    {
        id = (int)data["id"];
        weapon_id = (int)data["weapon_id"];
        lv = (int)data["level"];
        star = (int)data["star"];
        exp = (int)data["exp"];
        star_exp = (int)data["star_exp"];
        appraise = (int)data["appraise"];
        expire = (int)data["expire"];
        locked = (int)data["locked"];
        rev_id = (int)data["rev_id"];
        create_time = (int)data["create_time"];
        equiped = (int)data["equiped"];
        widgets = new int[] { (int)data["lv_crit"], (int)data["lv_rof"], (int)data["lv_ammo"],
            (int)data["lv_precise"], (int)data["lv_penetrate"], (int)data["lv_recoil"] };
    }
}
