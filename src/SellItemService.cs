/*
 * Handles a sell request for one player's item and reports the outcome through DataManager with an
 * error code in "ec": 10000 for bad input, 2 for an unknown player, 701 for an unknown prop, 702
 * for too few items, 409 for a locked or equipped item, and 0 for success. The request is checked
 * step by step, and each failure stops at its own code. checkHasEoughNumOrWeaponLocked decides
 * whether the sale may go ahead. On success, sellItem builds a "sync" payload of rows to update
 * and rows to delete, and credits the player's gold.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public class SellItemService
{
	/// <summary>
	/// Created on first access to Instance, not before.
	/// </summary>
	private static SellItemService _instance = null;
	
	/// <summary>
	/// Lazily creates one shared instance. The constructor is public as well, so other instances
	/// can still be made directly.
	/// </summary>
	public static SellItemService Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SellItemService();
			}	
			return _instance;
		}
	}
	
	public SellItemService()
	{
	}

    /// <summary>
    /// Each exit path calls DataManager.Instance.handleData with the same arguments, passing ret
    /// and succ, so the caller always gets a JSON result carrying "ec".
    /// </summary>
    public void sellItem(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        string pid = string.Empty;
        string id = string.Empty;
        string cnt = string.Empty;


        string dbid = string.Empty;

        // TryGetValue sets the out value to null when a key is missing, so the string.Empty
        // initial values are replaced; the IsNullOrEmpty checks below treat missing and empty the
        // same way.
        requestParam.TryGetValue("id", out id);
        requestParam.TryGetValue("pid", out pid);
        requestParam.TryGetValue("cnt", out cnt);
        // dbid is not required here because only the weapon and skill paths use it, as a row id.
        requestParam.TryGetValue("dbid", out dbid);

        JsonData ret = new JsonData();
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(cnt))
        {
            ret["ec"] = 10000;
            DataManager.Instance.handleData(ret, true, false, succ, null);
            return;
        }

        int playerid = int.Parse(pid);

        int propId = int.Parse(id);

        int num = int.Parse(cnt);
        // A zero or negative count is rejected with the same code as missing parameters.
        if (num <= 0)
        {
            ret["ec"] = 10000;
            DataManager.Instance.handleData(ret, true, false, succ, null);
            return;
        }


        //检查角色是否存在
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", playerid });
        // The player row is looked up by its own id; no row gives ec 2.
        if (player == null)
        {
            ret["ec"] = 2;
            DataManager.Instance.handleData(ret, true, false, succ, null);
            return;
        }

        //检查道具是否存在
        Props pinfo = DAO<Props>.GetInfoWithCondition("Props", new object[] { "id", propId });
        // pinfo is the prop definition and supplies both the type used for branching and the unit
        // price.
        if (pinfo == null)
        {
            ret["ec"] = 701;
            DataManager.Instance.handleData(ret, true, false, succ, null);
            return;
        }

        //检查是否有足够的道具出售
        int flag = checkHasEoughNumOrWeaponLocked(playerid, num, pinfo, dbid);
        // Flag values are 0 for not owned or not enough, 1 for locked, 2 for sellable and 3 for
        // equipped. Only 2 gets past these checks.
        if (flag == 0)
        {
            ret["ec"] = 702;
            DataManager.Instance.handleData(ret, true, false, succ, null);
            return;
        }
        else if (flag == 1 || flag == 3)
        {
            // Locked and equipped items both map to 409, so the client cannot tell the two cases
            // apart.
            ret["ec"] = 409;
            DataManager.Instance.handleData(ret, true, false, succ, null);
            return;
        }

        ret["ec"] = 0;

        // tableData collects rows to update and deleteTableData collects rows to delete; both end
        // up under ret["sync"].
        JsonData tdata = new JsonData();
        JsonData tableData = new JsonData();
        JsonData deleteTableData = new JsonData();
        // These cases match the types that the check method accepts. Any other type makes the
        // check return 0 and exits with 702, so no type that reaches this switch falls through to
        // default.
        switch(pinfo.type)
        {
            case 3:
            {//道具
                // The inventory change is done in ServiceUtil. A returned row, if there is one, is
                // serialized into the update list.
                T_PlayerConsumable hass = ServiceUtil.Instance.minusConsume(playerid, num,propId );

                if (hass != null)
                {
                    JsonData data_cms = new JsonData();
                    data_cms["tbl"] = Constant.tbl_player_consumable;
                    data_cms["data"] = hass.ToString();
                    if( data_cms.Count > 0 )
                    {
                        tableData.Add(data_cms);
                    }
                    else
                    {
                        deleteTableData.Add(data_cms);
                    }
                }

            }
                break;
            case 5:
            {
            // Same pattern as consumables, using the material table and helper.
            T_PlayerMaterial hass = ServiceUtil.Instance.minusMaterial(playerid, num, propId);
            
                if (hass != null)
                {
                    JsonData data_cms = new JsonData();
                    data_cms["tbl"] = Constant.tbl_player_material;
                    data_cms["data"] = hass.ToString();
                    if( data_cms.Count > 0 )
                    {
                        tableData.Add(data_cms);
                    }
                    else
                    {
                        deleteTableData.Add(data_cms);
                    }
                }
            
            }
                break;
            case 1:
            {
            // Weapons are found by their row id from dbid rather than by player and prop, and the
            // whole row is queued for deletion. The check has already required num to be 1.
            int weaponid = int.Parse(dbid);
            T_PlayerWeapon hass = DAO<T_PlayerWeapon>.GetInfoWithCondition(Constant.tbl_player_weapon,
                new object[] { "id", weaponid });

            JsonData data_cms = new JsonData();
            data_cms["tbl"] = Constant.tbl_player_weapon;
            data_cms["data"] = hass.ToString();
            deleteTableData.Add(data_cms);


            }
                break;
            case (int)Constant.PropTypes.Skill:
            {
                // Skills follow the weapon path: they are found by the dbid row id and the whole
                // row is deleted.
                int skillid = int.Parse(dbid);
                T_PlayerSkill pskill = DAO<T_PlayerSkill>.GetInfoWithCondition(Constant.tbl_player_skill,new object[] { "id", skillid });

                JsonData data_cms = new JsonData();
                data_cms["tbl"] = Constant.tbl_player_skill;
                data_cms["data"] = pskill.ToString();
                deleteTableData.Add(data_cms);

            }
                break;
            case 4:
            {//碎片
                T_PlayerFragment fragment = DAO<T_PlayerFragment>.GetInfoWithCondition(Constant.tbl_player_fragment,
                    new object[] { "player_id", playerid, "prop_id", propId });
                // The fragment count is lowered only on the copy sent back. For example, 10 owned
                // and 4 sold gives 6 in the update row.
                fragment.Count -= num;

                JsonData data_cms = new JsonData();
                data_cms["tbl"] = Constant.tbl_player_fragment;
                data_cms["data"] = fragment.ToString();
                tableData.Add(data_cms);
            }
                break;
            case 8:
            {//套装
                // A decoration is removed outright, because the check allows selling one only when
                // num is 1.
                T_PlayerDecoration decoration = DAO<T_PlayerDecoration>.GetInfoWithCondition(Constant.tbl_player_decoration,
                    new object[] { "player_id", playerid, "prop_id", propId });

                JsonData data_cms = new JsonData();
                data_cms["tbl"] = Constant.tbl_player_decoration;
                data_cms["data"] = decoration.ToString();
                deleteTableData.Add(data_cms);
            }
                break;
            default:
                break;
        }

        // 加钱
        int price = pinfo.price * num;
        T_PlayerMoney moneyInfo = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money,
            new object[] { "player_id", playerid });

        moneyInfo.addGold(price, false);

        JsonData moneyTableData = new JsonData();

        moneyTableData["tbl"] = Constant.tbl_player_money;
        moneyTableData["data"] = moneyInfo.ToString();
        // The money row is always appended, so "update" is present in every successful response.
        tableData.Add(moneyTableData);

        tdata["update"] = tableData;
 
        var deletejson = deleteTableData.ToJson();
        // The "delete" key is added only when the serialized delete list is non-empty text.
        if (deletejson.Length > 0)
        {
            tdata["delete"] = deleteTableData;
        }

        ret["sync"] = tdata;

        DataManager.Instance.handleData(ret, true, false, succ, null);
    }

    /// <summary>
    /// Returns a sellability flag for the player's holding of prop; dbId is used only for types 1
    /// and Skill.
    /// </summary>
    private int checkHasEoughNumOrWeaponLocked(int playerid, int num, Props prop, string dbId)
    {
        int propId = prop.id;
        int propType = prop.type;
        if (propType == 3)
        { // consumable

            T_PlayerConsumable hasConsume = DAO<T_PlayerConsumable>.GetInfoWithCondition(Constant.tbl_player_consumable, 
                new object[] { "player_id", playerid, "prop_id", propId });
            if (hasConsume != null)
            {
                // Stackable types pass when the owned count covers the request; for example,
                // owning 5 and selling 5 passes, but selling 6 returns 0.
                if (hasConsume.Count >= num)
                {
                    return 2;    // 说明道具数量够卖
                }
                else
                {
                    return 0;   // 说明道具数量不够
                }
            }
            else
            {
                return 0; //说明玩家根本就没有这个道具
            }
        }
        else if (propType == 4)
        { // fragment

            T_PlayerFragment hasFragment = DAO<T_PlayerFragment>.GetInfoWithCondition(Constant.tbl_player_fragment,
                new object[] { "player_id", playerid, "prop_id", propId });
            if (hasFragment != null)
            {
                if (hasFragment.Count >= num)
                {
                    return 2;   // 说明道具数量够卖
                }
                else
                {
                    return 0;   // 说明道具数量不够
                }
            }
            else
            {
                return 0; //说明玩家根本就没有这个道具
            }
        }
        else if (propType == 5)
        { // material

            T_PlayerMaterial hasMaterial = DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material,
                new object[] { "player_id", playerid, "prop_id", propId });
            if (hasMaterial != null)
            {
                if (hasMaterial.Count >= num)
                {
                    return 2;   // 说明道具数量够卖
                }
                else
                {
                    return 0;   // 说明道具数量不够
                }
            }
            else
            {
                return 0; //说明玩家根本就没有这个道具
            }
        }
        else if (1 == propType)
        {//weapon
            int weaponid = int.Parse(dbId);
            // 检查是否加锁（加锁武器不可出售）
            T_PlayerWeapon hasWeapon = DAO<T_PlayerWeapon>.GetInfoWithCondition(Constant.tbl_player_weapon,
                new object[] { "id", weaponid });
            if (hasWeapon != null)
            {
                // A weapon is sellable only as a single unit that is unlocked and unequipped.
                // Otherwise the order of checks below makes locked take priority over equipped,
                // and anything else, such as num 2, returns 0.
                if (num == 1 && hasWeapon.locked == 0 && hasWeapon.equiped == 0)
                {
                    return 2; // 可以出售
                }

                if (hasWeapon.locked == 1)
                {
                    return 1;    // 有道具被加锁（说明该武器为被加锁武器）
                }
                else if (hasWeapon.equiped != 0)
                {
                    return 3;    // 说明该武器被人装备了
                }
                else
                {
                    return 0;    // 说明武器数量不够
                }
            }
            else
            {
                return 0; //说明玩家根本就没有这个武器
            }
        }
        else if (propType == (int)Constant.PropTypes.Skill)
        {//skill
            int skillid = int.Parse(dbId);
            // 检查是否加锁（加锁技能不可出售）
            T_PlayerSkill hasSkill = DAO<T_PlayerSkill>.GetInfoWithCondition(Constant.tbl_player_skill,
                new object[] { "id", skillid });
            if (hasSkill != null)
            {
                // Same decision order as for weapons, applied to the skill row.
                if (num == 1 && hasSkill.locked == 0 && hasSkill.equiped == 0)
                {
                    return 2; // 可以出售
                }

                if (hasSkill.locked == 1)
                {
                    return 1;    // 有道具被加锁（说明该技能为被加锁技能）
                }
                else if (hasSkill.equiped != 0)
                {
                    return 3;    // 说明该技能被人装备了
                }
                else
                {
                    return 0;    // 说明技能数量不够
                }
            }
            else
            {
                return 0; //说明玩家根本就没有这个技能
            }
        }
        else if (propType == 8)
        {
            T_PlayerDecoration hasDeco = DAO<T_PlayerDecoration>.GetInfoWithCondition(Constant.tbl_player_decoration,
                new object[] { "player_id", playerid, "prop_id", propId });
            if (hasDeco != null)
            {
                // Any owned decoration can be sold, but only one at a time.
                if (num == 1)
                {
                    return 2;    // 说明道具数量够卖
                }
                else
                {
                    return 0;    // 说明道具数量不够
                }
            }
            else
            {
                return 0; //说明玩家根本就没有这个道具
            }
        }
        // Prop types not handled above are treated as not owned.
        return 0;
    }

}
