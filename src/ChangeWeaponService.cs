/// ChangeWeaponService  服务

using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

/// 服务器报文格外逻辑统一定义在此处：
/// requestParam为服务器请求参数，调用方;success为成功回调,fail为失败回调（需要的话编写） 
public class ChangeWeaponService
{

    /// <summary>
    /// Backing field for the shared instance, created on first access through Instance.
    /// </summary>
    private static ChangeWeaponService _instance = null;
    public static ChangeWeaponService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChangeWeaponService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Equips weapon id into the primary (type 1) or secondary (type 2) slot of the player's force
    /// row and marks it equiped 1. The weapon it replaced is then marked equiped 0.
    /// </summary>
    public void changeWeapon(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        string type = string.Empty;  //修改武器类型
        requestParam.TryGetValue("type",out type);

        string who = string.Empty;   //更换对象类型
        requestParam.TryGetValue("who", out who);

        string id = string.Empty;   //本次修改武器ID
        requestParam.TryGetValue("id", out id);

        string pid = string.Empty;  //玩家ID
        requestParam.TryGetValue("pid", out pid);



        JsonData result = new JsonData();
        //  判断本次传入的参数内容是否有效*********************
        if( string.IsNullOrEmpty(type) || string.IsNullOrEmpty(who) || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid) )
        {
            // If any of the four parameters is missing, the result is ec 10000 with no sync block.
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }

         
        // who, pid, id and type are parsed with int.Parse, so non-numeric input throws
        // FormatException instead of returning an error code.
        int changeWho = int.Parse(who);
        int currentPID = int.Parse(pid); //玩家pid
        int reqplayerID = int.Parse(pid); //玩家pid

        int currentID = int.Parse(id);     //武器ID
        int WEAPON_TYPE = int.Parse(type); //武器类型

        // Only type 1 or type 2 gets past this check.
        if(WEAPON_TYPE != 1 && WEAPON_TYPE != 2)
        {
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }

        // These hold the id that sat in the primary or secondary slot before the change, so the
        // replaced weapon can still be found and unequipped after the slot is overwritten.
        int bakWepID = 0;
        int bakWepIDOther = 0;

        T_PlayerWeapon model1 = null;
        T_PlayerWeapon model2 = null;
        JsonData uArray = new JsonData();

        //change = 0 为自身武器更换 >=1为共鸣武器更换
        if (changeWho == 0)
        {
            T_PlayerForce weaponModel = DAO<T_PlayerForce>.GetInfoWithCondition("player_force", new object[] { "player_id", reqplayerID });
            // A player with no player_force row gets ec 2, and nothing is changed.
            if (weaponModel == null)
            {
                result["ec"] = 2;
                DataManager.Instance.handleData(result, true, false, succ, null);
                return;
            }                   

            if (WEAPON_TYPE == 1)
            {
                model1 = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", currentID });

                // The weapon must exist and be unequipped. Choosing one whose equiped is above 0,
                // including the weapon already in the slot, gives ec 10000.
                if (model1 == null || model1.equiped > 0)
                {
                    result["ec"] = 10000;
                    DataManager.Instance.handleData(result, true, false, succ, null);
                    return;
                }  
                
                // The old id is read before PrimaryWeapon is overwritten; reversing these two
                // steps would lose it.
                bakWepID = weaponModel.PrimaryWeapon;  
                model1.equiped = 1;
                weaponModel.PrimaryWeapon = currentID;
            }
            else if (WEAPON_TYPE == 2)
            {
                model2 = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", currentID });
                if (model2 == null || model2.equiped > 0)
                {
                    result["ec"] = 10000;
                    DataManager.Instance.handleData(result, true, false, succ, null);
                    return;
                }

                // Example: with SecondaryWeapon 25, a request of type 2 and id 30 stores 25 in
                // bakWepIDOther, marks weapon 30 equiped 1 and sets SecondaryWeapon to 30.
                bakWepIDOther = weaponModel.SecondaryWeapon;  
                model2.equiped = 1;
                weaponModel.SecondaryWeapon = currentID;
            }

            // The force row is the first entry in uArray, ahead of the weapon rows added below.
            JsonData u3 = new JsonData();
            u3["tbl"] = Constant.tbl_player_force;
            u3["data"] = weaponModel.ToString();
            uArray.Add(u3);

        }


        result["ec"] = 0;

        JsonData sync = new JsonData();

        // For type 1 or 2, sync.update gets the force row, then the new weapon, then the previous
        // weapon with equiped 0. If no previous record is found, the placeholder is not reported.
        if(WEAPON_TYPE == 1)
        {
            JsonData u1 = new JsonData();
            u1["tbl"] = Constant.tbl_player_weapon;
            u1["data"] = model1.ToString();
            uArray.Add(u1);
            // model1 is reused for the previous weapon. Its new-weapon row was already serialized
            // into u1, so this lookup does not alter that entry.
            model1 = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", bakWepID });

            if(model1 == null)
            {
                model1 = new T_PlayerWeapon();
            }
            else
            {
                model1.equiped = 0;
                JsonData u2 = new JsonData();
                u2["tbl"] = Constant.tbl_player_weapon;
                u2["data"] = model1.ToString();
                uArray.Add(u2);
            }
        }
        else if(WEAPON_TYPE == 2)
        {
            JsonData u1 = new JsonData();
            u1["tbl"] = Constant.tbl_player_weapon;
            u1["data"] = model2.ToString();
            uArray.Add(u1);

            // Continuing the example, weapon 25 is loaded here, set to equiped 0 and appended, so
            // the updates come in the order force row, weapon 30, weapon 25.
            model1 = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", bakWepIDOther });
            if(model1 == null)
            {
                model1 = new T_PlayerWeapon(); 
            }
            else
            {
                model1.equiped = 0;
                JsonData u2 = new JsonData();
                u2["tbl"] = Constant.tbl_player_weapon;
                u2["data"] = model1.ToString();
                uArray.Add(u2);
            }
        }


        // The result carries no data field; the caller gets the rows only under sync.update.
        sync["update"] = uArray;
        result["sync"] = sync;
        DataManager.Instance.handleData(result, true, false, succ, null);

    }

}
