/// ChangePrimaryToSecondary服务

using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Ixvovik;

/// 服务器报文格外逻辑统一定义在此处：
/// requestParam为服务器请求参数，调用方;success为成功回调,fail为失败回调（需要的话编写） 
public class ChangePrimaryToSecondary
{
    /// <summary>
    /// Backing field for the shared instance, created on first access through Instance.
    /// </summary>
    private static ChangePrimaryToSecondary _instance = null;
    public static ChangePrimaryToSecondary Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new ChangePrimaryToSecondary();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Swaps primary and secondary for the player: ChangeType 0 swaps weapons, and any other number
    /// swaps skills. The current ids come from UserRoleManager's srvData, not from the loaded force
    /// row, and the force row is rewritten and appended after the item rows in both branches.
    /// </summary>
    public void ChangePrimaryAndSecondary(Dictionary<string, string> requestParam , Action<JsonData> succ)
    {
        string ChangeType = string.Empty;
        requestParam.TryGetValue("ChangeType",out ChangeType);

        string id = string.Empty;
        requestParam.TryGetValue("pid",out id);

        JsonData result = new JsonData();
        JsonData uArray = new JsonData();

         
        // Both ChangeType and pid must be present; otherwise ec 10000 is returned with no sync
        // block.
        if(string.IsNullOrEmpty(ChangeType) || string.IsNullOrEmpty(id))
        {
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }

        // pid and ChangeType are parsed with int.Parse, so non-numeric text throws
        // FormatException.
        int Current_Player_id = int.Parse(id);
        int ChangeTypess = int.Parse(ChangeType); //切换类型 0为武器 其他为技能
        T_PlayerForce tpf = DAO<T_PlayerForce>.GetInfoWithCondition("player_force", new object[] { "player_id", Current_Player_id });
        if(ChangeTypess == 0)
        {
            //切换武器
            int primary = 0;
            int secondary = 0; 
 
            // Weapon ids are read from srvData, and the player_weapon records are then looked up
            // by these ids.
            primary = UserRoleManager.Instance.userRoleInfo.srvData.primary;
            secondary = UserRoleManager.Instance.userRoleInfo.srvData.secondary;

            T_PlayerWeapon  Primary_tpw = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", primary });
            T_PlayerWeapon Secondary_tpw = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id" , secondary });
            // Each record that exists gets the equiped value of its new slot: the old primary
            // becomes 2 and the old secondary becomes 1. A record that is not found is neither
            // updated nor reported.
            if (Primary_tpw != null && Secondary_tpw != null)
            {
                Primary_tpw.equiped = 2;
                Secondary_tpw.equiped = 1;

                JsonData u3 = new JsonData();
                u3["tbl"] = Constant.tbl_player_weapon;
                u3["data"] = Primary_tpw.ToString();
                uArray.Add(u3);

                JsonData u4 = new JsonData();
                u4["tbl"] = Constant.tbl_player_weapon;
                u4["data"] = Secondary_tpw.ToString();
                uArray.Add(u4);
            }
            else if(Primary_tpw == null && Secondary_tpw != null)
            {
                Secondary_tpw.equiped = 1;

                JsonData u3 = new JsonData();
                u3["tbl"] = Constant.tbl_player_weapon;
                u3["data"] = Secondary_tpw.ToString();
                uArray.Add(u3);
            }
            else if( Primary_tpw != null && Secondary_tpw == null)
            {
                Primary_tpw.equiped = 2;

                JsonData u3 = new JsonData();
                u3["tbl"] = Constant.tbl_player_weapon;
                u3["data"] = Primary_tpw.ToString();
                uArray.Add(u3);
            }

            // The force row is swapped whether or not the weapon records were found. Example:
            // primary 11 and secondary 12 give PrimaryWeapon 12 and SecondaryWeapon 11, with
            // weapon 11 at equiped 2 and weapon 12 at equiped 1.
            tpf.PrimaryWeapon = secondary;
            tpf.SecondaryWeapon = primary;

            JsonData u2 = new JsonData();
            u2["tbl"] = Constant.tbl_player_force;
            u2["data"] = tpf.ToString();
            uArray.Add(u2);
        }
        else
        {
            int prim_prop = 0 ;
            int secon_prop = 0; 

            // Skill prop ids also come from srvData. The consumables are found by prop_id, and the
            // swap does not change EquipedCount.
            prim_prop = UserRoleManager.Instance.userRoleInfo.srvData.primarySkill;
            secon_prop = UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill;

 
            T_PlayerConsumable Primary_PropID = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "prop_id", prim_prop });
            T_PlayerConsumable Secondary_PropID = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "prop_id", secon_prop });
            
            // When both are present the slots are exchanged. Example: primary skill 40 and
            // secondary 41 give Primaryskill 41 and Secondaryskill 40, with prop 40 at Equiped 2
            // and prop 41 at Equiped 1.
            if(Primary_PropID != null && Secondary_PropID != null)
            {
                Primary_PropID.Equiped = 2;
                Secondary_PropID.Equiped = 1;
                tpf.Primaryskill = Secondary_PropID.Prop_id;
                tpf.Secondaryskill = Primary_PropID.Prop_id;

                JsonData u3 = new JsonData();
                u3["tbl"] = Constant.tbl_player_consumable;
                u3["data"] = Primary_PropID.ToString();
                uArray.Add(u3);
                JsonData u4 = new JsonData();
                u4["tbl"] = Constant.tbl_player_consumable;
                u4["data"] = Secondary_PropID.ToString();
                uArray.Add(u4);
            }
            else if(Secondary_PropID != null && Primary_PropID == null)
            {
                // If only the secondary exists, it moves to primary and the secondary slot is
                // emptied, and the next branch mirrors this for a lone primary. If neither is
                // found, both slot fields keep their values and only the force row is sent.
                tpf.Primaryskill =  Secondary_PropID.Prop_id;
                tpf.Secondaryskill = 0;
                Secondary_PropID.Equiped = 1;

                JsonData u3 = new JsonData();
                u3["tbl"] = Constant.tbl_player_consumable;
                u3["data"] = Secondary_PropID.ToString();
                uArray.Add(u3);
            }
            else if(Primary_PropID != null && Secondary_PropID == null)
            {
                tpf.Secondaryskill = Primary_PropID.Prop_id;
                tpf.Primaryskill = 0;
                Primary_PropID.Equiped = 2;

                JsonData u3 = new JsonData();
                u3["tbl"] = Constant.tbl_player_consumable;
                u3["data"] = Primary_PropID.ToString();
                uArray.Add(u3);
            }


            // In every skill case the force row is appended after the consumable rows.
            JsonData u2 = new JsonData();
            u2["tbl"] = Constant.tbl_player_force;
            u2["data"] = tpf.ToString();
            uArray.Add(u2);

        }


        JsonData sync = new JsonData();
        // ec is 0 whenever the parameters pass, including when no weapon or skill record was
        // found.
        result["ec"] = 0;
        sync["update"] = uArray;
        result["sync"] = sync;
        DataManager.Instance.handleData(result, true, false, succ, null);
    }
}
