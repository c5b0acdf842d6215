/*
 * A lazily created singleton that writes a player's module status rows locally and reports the
 * result through DataManager. Every public writer builds a string form with pid, type and Int_1 to
 * Int_6 and passes it to UpdateModule_State, which validates it, loads or creates the row,
 * overwrites the given ints and hands DataManager a response carrying an error code and a sync
 * block. The readers check int1 of the status cached by UserRoleManager; recharge SKUs map to type
 * 10000 plus the recharge id.
 */
using UnityEngine;
using LitJson;
using System;
using Ixvovik;
using System.Collections.Generic;

public class module_state {
  private static module_state _instance = null;
  public static module_state Instance
  {
    get { if (_instance == null)
      {
        _instance = new module_state();
      }         
      return _instance; }
  }

  /// <summary>Writes one module status row of player pid as the request form below does.</summary>
  public void UpdateModule_State(int pid, PlayerModuleStatus pms, Action<JsonData> succ, Action<int> fail, Action<int> sysFail)
  {
    // The six values go out as Int_1 to Int_6 in order; since all are set, every int column of the
    // row is overwritten.
    int[] v = { pms.int1, pms.int2, pms.int3, pms.int4, pms.int5, pms.int6 };
    Dictionary<string,string> p = new Dictionary<string,string> { { "pid", pid.ToString() }, { "type", pms.type.ToString() } };
    for (int i = 0; i < v.Length; i++) p["Int_" + (i + 1)] = v[i].ToString();
    UpdateModule_State(p, succ, fail, sysFail);
  }

  public void UpdateModule_State(Dictionary<string,string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null){

    JsonData responseData = new JsonData();

    string pid;
    requestParam.TryGetValue("pid", out pid);
    string type;
    requestParam.TryGetValue("type", out type);
    string Int_1;
    requestParam.TryGetValue("Int_1", out Int_1);
    string Int_2;
    requestParam.TryGetValue("Int_2", out Int_2);
    string Int_3;
    requestParam.TryGetValue("Int_3", out Int_3);
    string Int_4;
    requestParam.TryGetValue("Int_4", out Int_4);
    string Int_5;
    requestParam.TryGetValue("Int_5", out Int_5);
    string Int_6;
    requestParam.TryGetValue("Int_6", out Int_6);

    // A missing pid or type yields error code 10000, and an unknown player yields 2; both still go
    // through handleData with the success callback.
    if (string.IsNullOrEmpty (pid) || string.IsNullOrEmpty (type)) {
      responseData["ec"] = 10000;
      DataManager.Instance.handleData(responseData,true,false,succ);
      return;
    }
    
    int Pid = System.Convert.ToInt32 (pid);
    int Type = System.Convert.ToInt32 (type);
    T_Player playerInfo = DAO<T_Player>.GetInfoWithCondition("player", "id", Pid);
    if (playerInfo == null)
    {
      responseData["ec"] = 2;
      DataManager.Instance.handleData(responseData,true,false,succ);
      return;
    }

    T_PlayerMouduleStatus tp = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition
      (Constant.tbl_player_module_status, "player_id", Pid, "type", Type);
    // With no row for this player and type a new one is made; only non-empty Int_n entries are
    // written, so omitted keys keep the stored values on an existing row.
    if (tp == null) {
      tp = new T_PlayerMouduleStatus();
    }
    tp.Type = Type;
    tp.Player_id = Pid;
    if (!string.IsNullOrEmpty (Int_1)) {
      int Int1 = System.Convert.ToInt32 (Int_1);
      tp.Int1 = Int1;
    }
    if (!string.IsNullOrEmpty (Int_2)) {
      int Int2 = System.Convert.ToInt32 (Int_2);
      tp.Int2 = Int2;
    }
    if (!string.IsNullOrEmpty (Int_3)) {
      int Int3 = System.Convert.ToInt32 (Int_3);
      tp.Int3 = Int3;
    }
    if (!string.IsNullOrEmpty (Int_4)) {
      int Int4 = System.Convert.ToInt32 (Int_4);
      tp.Int4 = Int4;
    }
    if (!string.IsNullOrEmpty (Int_5)) {
      int Int5 = System.Convert.ToInt32 (Int_5);
      tp.Int5 = Int5;
    }
    if (!string.IsNullOrEmpty (Int_6)) {
      int Int6 = System.Convert.ToInt32 (Int_6);
      tp.Int6 = Int6;
    }

    JsonData sync = new JsonData ();

    sync = UpdateMoudle (tp);

    // Code 0 marks success, and sync tells handleData which table row changed.
    responseData ["ec"] = 0;
    responseData ["sync"] = sync;

    DataManager.Instance.handleData (responseData, true, false, succ);

  }

  private JsonData UpdateMoudle(T_PlayerMouduleStatus tp){
    
    JsonData responseData = new JsonData();
    
    JsonData updateDatas = new JsonData();
    JsonData delete = new JsonData();
    
    JsonData updateDataCell = new JsonData();
    // The sync block lists one update for the module status table, with the row serialised through
    // its ToString.
    updateDataCell["tbl"] = Constant.tbl_player_module_status;
    
    updateDataCell["data"] = tp.ToString ();
    
    updateDatas.Add(updateDataCell);
    responseData["update"] = updateDatas;
    
    if (delete.IsArray && delete.Count > 0)
      responseData["delete"] = delete;
    
    return responseData;
  }

  public void AddModule_State(int type){
    Dictionary<string, string> requestParam = new Dictionary<string, string>();
    requestParam.Add ("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
    requestParam.Add ("type",type.ToString());
    // Adding a module writes all six values as 0, which also resets an existing row of that type.
    requestParam.Add ("Int_1", "0");
    requestParam.Add ("Int_2", "0");
    requestParam.Add ("Int_3", "0");
    requestParam.Add ("Int_4", "0");
    requestParam.Add ("Int_5", "0");
    requestParam.Add ("Int_6", "0");
    this.UpdateModule_State (requestParam, (data) => {}
    );
  }

  public void RecordSku(string SkuID){
    List<Recharge> rechargeList = DAO<Recharge>.GetAllInfos ("Recharge");
    Recharge recharge = rechargeList.Find (p => p.google_play == SkuID);
    // A purchase is recorded under type 10000 plus the id of the recharge whose google_play field
    // matches the SKU, so recharge 3 becomes 10003, with Int_1 set to 1.
    int type = 10000 + recharge.id;
    Dictionary<string, string> requestParam = new Dictionary<string, string>();
    requestParam.Add ("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
    requestParam.Add ("type",type.ToString());
    requestParam.Add ("Int_1", "1");
    requestParam.Add ("Int_2", "0");
    requestParam.Add ("Int_3", "0");
    requestParam.Add ("Int_4", "0");
    requestParam.Add ("Int_5", "0");
    requestParam.Add ("Int_6", "0");
    Instance.UpdateModule_State (requestParam, (data) => {}
    );
  }

  /// <summary>
  /// 通过skuid查询首次购买情况
  /// </summary>
  /// <param name="SkuID">Sku</param>
  public bool GetFirstSku(string SkuID){
    List<Recharge> rechargeList = DAO<Recharge>.GetAllInfos ("Recharge");
    Recharge recharge = rechargeList.Find (p => p.google_play == SkuID);
    int type = 10000 + recharge.id;
    PlayerModuleStatus statu = UserRoleManager.Instance.GetPlayerModuleStatus (type);
    // A SKU counts as a first purchase when no cached status row exists or its int1 is still 0;
    // RecordSku writes 1 there.
    if (statu == null) {
      return true;
    } else {
      if (statu.int1 == 0) {
        return true;
      } else {
        return false;
      }
    }
  }

  public void Record(int type,int value){
    Dictionary<string, string> requestParam = new Dictionary<string, string>();
    requestParam.Add ("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
    requestParam.Add ("type",type.ToString());
    // Only Int_1 carries the value; the other five are written as 0.
    requestParam.Add ("Int_1", value.ToString());
    requestParam.Add ("Int_2", "0");
    requestParam.Add ("Int_3", "0");
    requestParam.Add ("Int_4", "0");
    requestParam.Add ("Int_5", "0");
    requestParam.Add ("Int_6", "0");
    Instance.UpdateModule_State (requestParam, (data) => {}
    );
  }

  public bool GetPlayerModule(int id){
    PlayerModuleStatus data = UserRoleManager.Instance.GetPlayerModuleStatus (id);
    // Reports a module as on only when its cached row exists and its int1 is non-zero.
    if (data == null) {
      return false;
    } else {
      if (data.int1 == 0) {
        return false;
      } else {
        return true;
      }
    }
  }
}
