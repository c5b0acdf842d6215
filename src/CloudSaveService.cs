/*
 * Moves the player's local database rows to and from a cloud save through the SDK's billing
 * object. Saving reads twelve player tables filtered by the value 39, turns every row into a {tbl,
 * data} entry in the shared updateArray, and sends SaveJson as text. Login, AutoLogin and LoadDate
 * set loadtype before asking the SDK to log in or download. GetData then receives the downloaded
 * text and uses loadtype to choose between keeping local data and replacing the twelve tables.
 * Replacement wraps the download as a sync envelope with ec 0 for DataManager, and a callback
 * stored by AutoLogin runs once, when LoginCallBack is read.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using UnityEngine;

public class CloudSaveService
{
    /// <summary>
    /// Set by Login and AutoLogin and only read back through GetLoginType; ResetLogin leaves it as
    /// it was.
    /// </summary>
    private LoginType loginType;
    /// <summary>
    /// Set to LoginLoad by Login and AutoLogin and to ManualLoad by LoadDate, then read by GetData
    /// to decide whether a download replaces local data.
    /// </summary>
    private LoadType loadtype;
    private T_PlayerMoney tplayerMoney;
    private T_PlayerForce tplayerForce;
    private T_PlayerStageLevel tplayerStageLevel;
    private T_PlayerGveStage tplayerGveStage;
    private T_PlayerMouduleStatus tplayerMouduleStatus;
    private T_PlayerPuchaseLimitRecord tplayerPurchaseLimitRecord;
    private T_PlayerConsumable tplayerConsumable;
    private T_Player tplayer;
    private T_PlayerWeapon tplayerWeapon;
    private T_PlayerSkill tplayerSkill;
    /// <summary>
    /// Cache of the PlayerPrefs flag; _IsAutoSave re-reads PlayerPrefs on every get, so the stored
    /// preference, not this field, decides.
    /// </summary>
    private bool IsAutoSave;
    /// <summary>
    /// Set only by AutoLogin and consumed by the LoginCallBack getter.
    /// </summary>
    private Action loginCallBack;
    /// <summary>
    /// Rebuilt at the start of each save; SaveJsonObject appends one entry per row to it.
    /// </summary>
    private JsonData updateArray = new JsonData();
    /// <summary>
    /// Reused across saves; each save overwrites its update key, so the sent text holds only the
    /// latest rows.
    /// </summary>
    private JsonData SaveJson = new JsonData();

    private static CloudSaveService _instance = null;

    public static CloudSaveService Instance
    {
        get
        {
            // Created on the first read of Instance and reused after that.
            if (_instance == null)
            {
                _instance = new CloudSaveService();
            }
            return _instance;
        }
    }
    public CloudSaveService()
    {

    }

    /// <summary>
    /// 读取时执行登录回调，执行后清空
    /// </summary>
    public Action LoginCallBack
    {
        get
        {
            // Reading this property is what runs the callback: a stored callback is invoked once
            // and cleared, and the getter returns null in both branches, so a caller's null check
            // performs the call and its body is skipped.
            if (loginCallBack != null)
            {
                loginCallBack();
                loginCallBack = null;
            }
            return loginCallBack;
        }
    }

    public bool _IsAutoSave
    {
        get
        {
            // A missing key defaults to 0, meaning off; GetData switches it on in every branch
            // except the one that keeps existing local stage data.
            IsAutoSave = PlayerPrefs.GetInt("IsAutoSave", 0) != 0;
            return IsAutoSave;
        }
        set
        {
            IsAutoSave = value;
            // Stored as 1 or 0 because PlayerPrefs holds ints, not bools.
            PlayerPrefs.SetInt("IsAutoSave", IsAutoSave ? 1 : 0);
        }
    }

    /// <summary>
    /// 自动存档
    /// </summary>
    public void GetSaveDate()
    {
        // Does nothing unless the flag in PlayerPrefs is on; ManualSaveDate and RestManualSaveDate
        // run the same steps without this check.
        if (!_IsAutoSave)
        {
            return;
        }
        // Must be reset before the SaveJsonObject calls, otherwise rows from the previous save
        // would be sent again.
        updateArray = new JsonData();
        // The player table is filtered on its id column while the other eleven are filtered on
        // player_id, all with the same value 39.
        List<T_Player> players = DAO<T_Player>.GetInfosWithCondition(Constant.tbl_player, "id", "39");
        List<T_PlayerWeapon> weapons = DAO<T_PlayerWeapon>.GetInfosWithCondition(Constant.tbl_player_weapon, "player_id", "39");
        List<T_PlayerSkill> skills = DAO<T_PlayerSkill>.GetInfosWithCondition(Constant.tbl_player_skill, "player_id", "39");
        List<T_PlayerStageLevel> stageLevels = DAO<T_PlayerStageLevel>.GetInfosWithCondition(Constant.tbl_stage_level, "player_id", "39");
        List<T_PlayerMoney> moneys = DAO<T_PlayerMoney>.GetInfosWithCondition(Constant.tbl_player_money, "player_id", "39");
        List<T_PlayerForce> forces = DAO<T_PlayerForce>.GetInfosWithCondition(Constant.tbl_player_force, "player_id", "39");
        List<T_PlayerGveStage> gveStages = DAO<T_PlayerGveStage>.GetInfosWithCondition(Constant.tbl_gve_level, "player_id", "39");
        List<T_PlayerMouduleStatus> moduleStatus = DAO<T_PlayerMouduleStatus>.GetInfosWithCondition(Constant.tbl_player_module_status, "player_id", "39");
        List<T_PlayerPuchaseLimitRecord> purchaseRecords = DAO<T_PlayerPuchaseLimitRecord>.GetInfosWithCondition(Constant.tbl_player_purchaseLimit_record, "player_id", "39");
        List<T_PlayerConsumable> consumables = DAO<T_PlayerConsumable>.GetInfosWithCondition(Constant.tbl_player_consumable, "player_id", "39");
        List<T_PlayerAchivement> achivements = DAO<T_PlayerAchivement>.GetInfosWithCondition(Constant.tbl_player_achivement, "player_id", "39");
        List<T_PlayerDailyTask> dailyTasks = DAO<T_PlayerDailyTask>.GetInfosWithCondition(Constant.tbl_player_daily_task, "player_id", "39");
        // The order of these calls fixes the order of entries in the update array, and an empty or
        // null table adds nothing; for example, one player row and three weapon rows give four
        // entries, the player row first.
        SaveJsonObject(players, Constant.tbl_player);
        SaveJsonObject(weapons, Constant.tbl_player_weapon);
        SaveJsonObject(skills, Constant.tbl_player_skill);
        SaveJsonObject(stageLevels, Constant.tbl_stage_level);
        SaveJsonObject(moneys, Constant.tbl_player_money);
        SaveJsonObject(forces, Constant.tbl_player_force);
        SaveJsonObject(gveStages, Constant.tbl_gve_level);
        SaveJsonObject(moduleStatus, Constant.tbl_player_module_status);
        SaveJsonObject(purchaseRecords, Constant.tbl_player_purchaseLimit_record);
        SaveJsonObject(consumables, Constant.tbl_player_consumable);
        SaveJsonObject(achivements, Constant.tbl_player_achivement);
        SaveJsonObject(dailyTasks, Constant.tbl_player_daily_task);
        // The resulting text {"update":[...]} has the same shape as the sync maps CustomAddG and
        // DBuyService build, so WriteData can place a downloaded save under sync as it is.
        SaveJson["update"] = updateArray;
        Debug.Log("Start Save!!!" + SaveJson.ToJson());
        // The SDK receives a string, not JsonData, and nothing here waits for or checks a result.
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Save(SaveJson.ToJson());
    }

    /// <summary>
    /// 手动存档
    /// </summary>
    public void ManualSaveDate()
    {
        // Runs even when auto-save is off, unlike GetSaveDate.
        updateArray = new JsonData();
        List<T_Player> players = DAO<T_Player>.GetInfosWithCondition(Constant.tbl_player, "id", "39");
        List<T_PlayerWeapon> weapons = DAO<T_PlayerWeapon>.GetInfosWithCondition(Constant.tbl_player_weapon, "player_id", "39");
        List<T_PlayerSkill> skills = DAO<T_PlayerSkill>.GetInfosWithCondition(Constant.tbl_player_skill, "player_id", "39");
        List<T_PlayerStageLevel> stageLevels = DAO<T_PlayerStageLevel>.GetInfosWithCondition(Constant.tbl_stage_level, "player_id", "39");
        List<T_PlayerMoney> moneys = DAO<T_PlayerMoney>.GetInfosWithCondition(Constant.tbl_player_money, "player_id", "39");
        List<T_PlayerForce> forces = DAO<T_PlayerForce>.GetInfosWithCondition(Constant.tbl_player_force, "player_id", "39");
        List<T_PlayerGveStage> gveStages = DAO<T_PlayerGveStage>.GetInfosWithCondition(Constant.tbl_gve_level, "player_id", "39");
        List<T_PlayerMouduleStatus> moduleStatus = DAO<T_PlayerMouduleStatus>.GetInfosWithCondition(Constant.tbl_player_module_status, "player_id", "39");
        List<T_PlayerPuchaseLimitRecord> purchaseRecords = DAO<T_PlayerPuchaseLimitRecord>.GetInfosWithCondition(Constant.tbl_player_purchaseLimit_record, "player_id", "39");
        List<T_PlayerConsumable> consumables = DAO<T_PlayerConsumable>.GetInfosWithCondition(Constant.tbl_player_consumable, "player_id", "39");
        List<T_PlayerAchivement> achivements = DAO<T_PlayerAchivement>.GetInfosWithCondition(Constant.tbl_player_achivement, "player_id", "39");
        List<T_PlayerDailyTask> dailyTasks = DAO<T_PlayerDailyTask>.GetInfosWithCondition(Constant.tbl_player_daily_task, "player_id", "39");
        SaveJsonObject(players, Constant.tbl_player);
        SaveJsonObject(weapons, Constant.tbl_player_weapon);
        SaveJsonObject(skills, Constant.tbl_player_skill);
        SaveJsonObject(stageLevels, Constant.tbl_stage_level);
        SaveJsonObject(moneys, Constant.tbl_player_money);
        SaveJsonObject(forces, Constant.tbl_player_force);
        SaveJsonObject(gveStages, Constant.tbl_gve_level);
        SaveJsonObject(moduleStatus, Constant.tbl_player_module_status);
        SaveJsonObject(purchaseRecords, Constant.tbl_player_purchaseLimit_record);
        SaveJsonObject(consumables, Constant.tbl_player_consumable);
        SaveJsonObject(achivements, Constant.tbl_player_achivement);
        SaveJsonObject(dailyTasks, Constant.tbl_player_daily_task);
        SaveJson["update"] = updateArray;
        Debug.Log("Start Save!!!" + SaveJson.ToJson());
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Save(SaveJson.ToJson());
    }

    /// <summary>
    /// 重新手动存档
    /// </summary>
    public void RestManualSaveDate()
    {
        // Same steps as ManualSaveDate, and it also ignores the auto-save flag.
        updateArray = new JsonData();
        List<T_Player> players = DAO<T_Player>.GetInfosWithCondition(Constant.tbl_player, "id", "39");
        List<T_PlayerWeapon> weapons = DAO<T_PlayerWeapon>.GetInfosWithCondition(Constant.tbl_player_weapon, "player_id", "39");
        List<T_PlayerSkill> skills = DAO<T_PlayerSkill>.GetInfosWithCondition(Constant.tbl_player_skill, "player_id", "39");
        List<T_PlayerStageLevel> stageLevels = DAO<T_PlayerStageLevel>.GetInfosWithCondition(Constant.tbl_stage_level, "player_id", "39");
        List<T_PlayerMoney> moneys = DAO<T_PlayerMoney>.GetInfosWithCondition(Constant.tbl_player_money, "player_id", "39");
        List<T_PlayerForce> forces = DAO<T_PlayerForce>.GetInfosWithCondition(Constant.tbl_player_force, "player_id", "39");
        List<T_PlayerGveStage> gveStages = DAO<T_PlayerGveStage>.GetInfosWithCondition(Constant.tbl_gve_level, "player_id", "39");
        List<T_PlayerMouduleStatus> moduleStatus = DAO<T_PlayerMouduleStatus>.GetInfosWithCondition(Constant.tbl_player_module_status, "player_id", "39");
        List<T_PlayerPuchaseLimitRecord> purchaseRecords = DAO<T_PlayerPuchaseLimitRecord>.GetInfosWithCondition(Constant.tbl_player_purchaseLimit_record, "player_id", "39");
        List<T_PlayerConsumable> consumables = DAO<T_PlayerConsumable>.GetInfosWithCondition(Constant.tbl_player_consumable, "player_id", "39");
        List<T_PlayerAchivement> achivements = DAO<T_PlayerAchivement>.GetInfosWithCondition(Constant.tbl_player_achivement, "player_id", "39");
        List<T_PlayerDailyTask> dailyTasks = DAO<T_PlayerDailyTask>.GetInfosWithCondition(Constant.tbl_player_daily_task, "player_id", "39");
        SaveJsonObject(players, Constant.tbl_player);
        SaveJsonObject(weapons, Constant.tbl_player_weapon);
        SaveJsonObject(skills, Constant.tbl_player_skill);
        SaveJsonObject(stageLevels, Constant.tbl_stage_level);
        SaveJsonObject(moneys, Constant.tbl_player_money);
        SaveJsonObject(forces, Constant.tbl_player_force);
        SaveJsonObject(gveStages, Constant.tbl_gve_level);
        SaveJsonObject(moduleStatus, Constant.tbl_player_module_status);
        SaveJsonObject(purchaseRecords, Constant.tbl_player_purchaseLimit_record);
        SaveJsonObject(consumables, Constant.tbl_player_consumable);
        SaveJsonObject(achivements, Constant.tbl_player_achivement);
        SaveJsonObject(dailyTasks, Constant.tbl_player_daily_task);
        SaveJson["update"] = updateArray;
        Debug.Log("Start Save!!!" + SaveJson.ToJson());
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Save(SaveJson.ToJson());
    }

    /// <summary>
    /// Returns null on an empty or null list and otherwise the shared updateArray; the callers in
    /// this class rely on the append, not on the return value.
    /// </summary>
    private JsonData SaveJsonObject<T>(List<T> sqllist, string tableName)
    {
        if (sqllist == null || sqllist.Count == 0)
        {
            return null;
        }
        for (int index = 0; index < sqllist.Count; index++)
        {
            JsonData updateInfo = new JsonData();
            // data holds the row's ToString text rather than nested JSON, so the row type's
            // ToString defines the saved format.
            updateInfo["tbl"] = tableName;
            updateInfo["data"] = sqllist[index].ToString();
            // Adding to a fresh JsonData makes it a JSON array on the first call.
            updateArray.Add(updateInfo);
        }
        return updateArray;
    }

    /// <summary>
    /// 云端存档下载回调
    /// </summary>
    public void GetData(string SaveData)
    {
        // No cloud save exists, so auto-save is switched on, which lets later GetSaveDate calls
        // upload, and the stored login callback runs.
        if (string.IsNullOrEmpty(SaveData))
        {
            _IsAutoSave = true;
            // Reading LoginCallBack here is what invokes the callback; see the getter.
            if (Instance.LoginCallBack != null)
            {
                Instance.LoginCallBack();
            }
        }
        else if (loadtype == LoadType.ManualLoad)
        {
            // A manual load from LoadDate always overwrites the local tables, whatever is stored
            // locally.
            _IsAutoSave = true;
            DeletePlayerData(SaveData);
            Debug.Log("Write data!!!!!!!!!!!!!!!!!!!!" + loadtype);
        }
        else
        {
            // On a login load, local progress is kept if any stage_level row exists for 39.
            List<T_PlayerStageLevel> stageLevels = DAO<T_PlayerStageLevel>.GetInfosWithCondition(Constant.tbl_stage_level, "player_id", 39);
            if (stageLevels == null || stageLevels.Count <= 0)
            {
                // With no local stage rows the cloud data replaces the local tables, and auto-save
                // is switched on afterwards.
                AutoDeletePlayerData(SaveData);
                _IsAutoSave = true;
                Debug.Log("0stage wirte data!!!!!!!!!!!!!!!!!!!!" + loadtype);
            }
            else
            {
                // Local stage rows exist, so the download is left unused and login continues with
                // local data.
                if (Instance.LoginCallBack != null)
                {
                    Instance.LoginCallBack();
                }
                Debug.Log("Note data!!!!!!!!!!!!!!!!!!!!" + loadtype);
            }
        }
        // Runs on every branch; the write paths also hide the wait view in their success
        // callbacks.
        HudManager.Instance.HideWaitViewFull();
    }

    public void LoadDate()
    {
        // Must be set before Download so that GetData, on receiving the result, takes the
        // overwrite branch.
        loadtype = LoadType.ManualLoad;
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Download();
    }

    private void DeletePlayerData(string SaveData)
    {
        // Parsing first means malformed text throws before any table is emptied, since LitJson's
        // ToObject raises an exception on invalid JSON.
        JsonMapper.ToObject(SaveData);
        // Clears the same twelve tables the save methods read, so local rows absent from the
        // download do not survive.
        DBManager.Instance.execute("delete from " + Constant.tbl_player);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_weapon);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_skill);
        DBManager.Instance.execute("delete from " + Constant.tbl_stage_level);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_money);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_force);
        DBManager.Instance.execute("delete from " + Constant.tbl_gve_level);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_module_status);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_purchaseLimit_record);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_consumable);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_achivement);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_daily_task);
        // After the write succeeds, the player sees a one-button dialog whose only action quits
        // the application; the three text keys are passed through to HudManager.
        WriteData(SaveData, json =>
        {
            HudManager.Instance.HideWaitViewFull();
            HudManager.Instance.PopOneBtnCuStom(() =>
            {
                Application.Quit();
            }, "warn001", "set034", "Equip014");
        });
    }

    /// <summary>
    /// Same clearing as DeletePlayerData, but it writes through handleDataOnlyForDB and finishes by
    /// running the login callback instead of quitting.
    /// </summary>
    private void AutoDeletePlayerData(string SaveData)
    {
        JsonMapper.ToObject(SaveData);
        DBManager.Instance.execute("delete from " + Constant.tbl_player);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_weapon);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_skill);
        DBManager.Instance.execute("delete from " + Constant.tbl_stage_level);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_money);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_force);
        DBManager.Instance.execute("delete from " + Constant.tbl_gve_level);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_module_status);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_purchaseLimit_record);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_consumable);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_achivement);
        DBManager.Instance.execute("delete from " + Constant.tbl_player_daily_task);
        AutoWriteData(SaveData, json =>
        {
            if (Instance.LoginCallBack != null)
            {
                Instance.LoginCallBack();
            }
            HudManager.Instance.HideWaitViewFull();
        });
    }

    private void WriteData(string SaveData, Action<JsonData> Succeed)
    {
        // Wraps the download as a sync response with ec 0, the same envelope shape CustomAddG and
        // DBuyService pass to handleData.
        JsonData jd = new JsonData();
        JsonData syncData = JsonMapper.ToObject(SaveData);
        jd["sync"] = syncData;
        jd["ec"] = 0;
        // Succeed is handed on to DataManager, which decides when it runs.
        DataManager.Instance.handleData(jd, true, false, Succeed, null);
    }

    private void AutoWriteData(string SaveData, Action<JsonData> Succeed)
    {
        JsonData jd = new JsonData();
        JsonData syncData = JsonMapper.ToObject(SaveData);
        jd["sync"] = syncData;
        jd["ec"] = 0;
        // Differs from WriteData only in calling handleDataOnlyForDB.
        DataManager.Instance.handleDataOnlyForDB(jd, true, false, Succeed, null);
    }

    public void Login()
    {
        HudManager.Instance.PopSimpleAlertView(Localization.Instance.GetText("set031"), false);
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Login();
        // LoginLoad makes GetData keep local data when stage rows exist.
        loadtype = LoadType.LoginLoad;
        loginType = LoginType.ManualLogin;
    }

    public void AutoLogin(Action CallBack)
    {
        HudManager.Instance.PopSimpleAlertView(Localization.Instance.GetText("set027"), false);
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Login();
        loadtype = LoadType.LoginLoad;
        loginType = LoginType.AutoLogin;
        // Stored for later; it runs once, the first time LoginCallBack is read afterwards.
        loginCallBack = CallBack;
    }

    /// <summary>
    /// Repeats the SDK login without touching loadtype, loginType or the stored callback, so
    /// GetData acts as it did for the previous request.
    /// </summary>
    public void ResetLogin()
    {
        HudManager.Instance.PopSimpleAlertView(Localization.Instance.GetText("set031"), false);
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Login();
    }

    /// <summary>
    /// Only reports the last Login or AutoLogin choice.
    /// </summary>
    public LoginType GetLoginType()
    {
        return loginType;
    }
}
