/// ChangeItmeSkillService  服务

using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

/// 服务器报文格外逻辑统一定义在此处：
/// requestParam为服务器请求参数，调用方;success为成功回调,fail为失败回调（需要的话编写） 
public class ChangeItmeSkillService
{
    /// <summary>
    /// Backing field for the shared instance, created on first access through Instance.
    /// </summary>
    private static ChangeItmeSkillService _instance = null;
    public static ChangeItmeSkillService Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new ChangeItmeSkillService();
            }
            return _instance;
        }
    }
    //更换技能服务器接口
    public void ChangeSkill( Dictionary<string, string> requestParam , Action<JsonData> succ)
    {
        // Puts a consumable into skill slot equiped (1 primary, 2 secondary, 3 tertiary) with
        // equipedCount uses, or clears that slot when equipedCount is 0. The response lists the
        // force row, the chosen consumable and, if one was replaced, the previous occupant of the
        // slot.
        string equiped = string.Empty;  
        requestParam.TryGetValue("equiped",out equiped);
        string id = string.Empty;
        requestParam.TryGetValue("id",out id);
        string pid = string.Empty;
        requestParam.TryGetValue("pid",out pid);
        string equipedCount = string.Empty;
        requestParam.TryGetValue("equipedCount",out equipedCount);

        JsonData result = new JsonData();


        // All four parameters are required, and any one missing gives ec 10000 before anything is
        // parsed or loaded.
        if(string.IsNullOrEmpty(equiped) || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(equipedCount))
        {
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }

        // int.Parse throws FormatException for non-numeric input. Only Equiped is range-checked
        // right after parsing; the count is compared with the amount owned further down.
        int Current_force_id = int.Parse(pid);
        int Current_Player_id = int.Parse(pid);
        int CurrentChange_Prop_id = int.Parse(id);
        int Equiped = int.Parse(equiped);
        //  装备的数量
        int CurrentChange_Quiped_Count = int.Parse(equipedCount);

        if(Equiped != 1 && Equiped != 2 && Equiped != 3)
        {
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }
        JsonData uArray = new JsonData();

        T_PlayerForce tpf = DAO<T_PlayerForce>.GetInfoWithCondition("player_force", new object[] { "player_id", Current_Player_id });
        int ReBackPropID = 0;

        T_PlayerConsumable currentTpc = null;
        T_PlayerConsumable TempTpc = null;

        // currentTpc is the consumable being equipped, found by its prop id. TempTpc is whichever
        // consumable already sits in the target slot, found by its equiped value.
        currentTpc = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "prop_id", CurrentChange_Prop_id });

        TempTpc = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "equiped", Equiped });


        if (currentTpc == null)
        {
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }

        // An item already equipped in a different slot is refused with ec 201, so one consumable
        // cannot hold two slots; re-equipping it into its own slot is allowed.
        if(currentTpc.Equiped > 0 && currentTpc.Equiped != Equiped)
        {
            result["ec"] = 201;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }





        //判断装备数量是否合法
        if(CurrentChange_Quiped_Count > currentTpc.Count)
        {
            // ec 702 is returned when more uses are asked for than the player holds. Example: with
            // Count 5, equipedCount may be at most 5, and 6 is refused.
            result["ec"] = 702;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }

        // A non-zero count equips. Example: slot 2 holds prop 7, and the request is id 9, equiped
        // 2, count 3 with Count 5; prop 9 gets Equiped 2 and EquipedCount 3, Secondaryskill
        // becomes 9, and prop 7 is kept in ReBackPropID to be cleared.
        if(CurrentChange_Quiped_Count != 0)
        {
            currentTpc.Equiped = Equiped;
            currentTpc.EquipedCount = CurrentChange_Quiped_Count;
            if (TempTpc == null)
            {
                ReBackPropID = 0;
            }
            else
            {
                ReBackPropID = TempTpc.Prop_id;
            }

            if (Equiped == 1)
            {
                tpf.Primaryskill = currentTpc.Prop_id;
            }
            else if (Equiped == 2)
            {
                tpf.Secondaryskill = currentTpc.Prop_id;
            }
            else
            {
                tpf.TertiarySkill = currentTpc.Prop_id;
            }
        }
        else
        {
            // A count of 0 unequips the named item and empties the slot. ReBackPropID stays 0, so
            // no other consumable is touched.
            currentTpc.EquipedCount = 0;
            currentTpc.Equiped = 0;

            if(Equiped == 1)
            {
                tpf.Primaryskill = 0;
            }
            else if(Equiped == 2)
            {
                tpf.Secondaryskill = 0;
            }
            else
            {
                tpf.TertiarySkill = 0;
            }            
        }



        // Rows are appended in a fixed order: the force row first, then the chosen consumable,
        // then the displaced one if there is one.
        result["ec"] = 0;
        JsonData u1 = new JsonData();
        u1["tbl"] = Constant.tbl_player_force;
        u1["data"] = tpf.ToString();
        uArray.Add(u1);

        JsonData u2 = new JsonData();
        u2["tbl"] = Constant.tbl_player_consumable;
        // ToString serializes the row into u2 now, which lets currentTpc be reused below for the
        // displaced item without changing this entry.
        u2["data"] = currentTpc.ToString();
        uArray.Add(u2);

        //设置原始装备为未装备状态
        if(ReBackPropID != 0 && ReBackPropID != currentTpc.Prop_id)
        {
            currentTpc = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", new object[] { "prop_id", ReBackPropID });
            if (currentTpc != null)
            {
                currentTpc.Equiped = 0;
                currentTpc.EquipedCount = 0;

                JsonData u3 = new JsonData();
                u3["tbl"] = Constant.tbl_player_consumable;
                u3["data"] = currentTpc.ToString();
                uArray.Add(u3);
            }
        }

        JsonData sync = new JsonData();
        sync["update"] = uArray;
        result["sync"] = sync;
        DataManager.Instance.handleData(result, true, false, succ, null);
    }
}
