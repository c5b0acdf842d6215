/*
 * Handles the login request. It checks pid and the player, makes sure daily-task rows exist, and
 * on a login with a newer UTC day number rebuilds daily tasks, resets module states 201, 202 and 2
 * and calls AddModule_State for the advertisement module. It then asks the network for today's day
 * number and stores it as Last_login, falling back to the UTC day if that fails. Either way it
 * replies through DataManager.handleData with ec 0 and a player update sync.
 */
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using System;
using UnityEngine;

public class LastloginServer
{

    /// <summary>
    /// Created on first access to Instance and shared by every caller.
    /// </summary>
    private static LastloginServer _instance = null;

    public static LastloginServer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LastloginServer();
            }
               
            return _instance;
        }
    }



    /// <summary>
    /// Error replies also go through succ: ec 10000 for a missing pid and 2 for an unknown player.
    /// Convert.ToInt32 throws on a pid that is not numeric.
    /// </summary>
    public void LastLogin(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData response = new JsonData();

        string strPid;

        requestParam.TryGetValue("pid", out strPid);

        if (string.IsNullOrEmpty(strPid))
        {
            response["ec"] = 10000;

            DataManager.Instance.handleData(
                response
                , true
                , false
                , succ
                , null);
            return;
        }

        int pid = System.Convert.ToInt32(strPid);

        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", pid });

        if (player == null)
        {
            response["ec"] = 2;
            DataManager.Instance.handleData(
                response
                , true
                , false
                , succ
                , null);
            return;
        }

        List<T_PlayerDailyTask> p = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        // A null query result starts InitDailyTaskService with an empty callback. If the day has
        // also changed, init runs a second time below.
        if (p == null)
        {
            DailyTaskService.Instance.InitDailyTaskService((JsonData json) =>
            {

            }
                );
        }

        int now =ToolUtil.getUTCDayNumOfYear();
        int last = player.Last_login;

        //每日登陆质变会导致广告每日刷新
        if (last < now)
        {

            DailyTaskService.Instance.InitDailyTaskService((JsonData json) =>
            {

            });

            // Types 201 and 202 get all six integer fields set to 0.
            Dictionary<string, string> param11 = new Dictionary<string, string>();
            param11.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            param11.Add("type", "201");
            param11.Add("Int_1", "" + 0);
            param11.Add("Int_2", "" + 0);
            param11.Add("Int_3", "" + 0);
            param11.Add("Int_4", "" + 0);
            param11.Add("Int_5", "" + 0);
            param11.Add("Int_6", "" + 0);
            module_state.Instance.UpdateModule_State(param11, (JsonData date) =>
            {

            }, null, null);

            Dictionary<string, string> param13 = new Dictionary<string, string>();
            param13.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            param13.Add("type", "202");
            param13.Add("Int_1", "" + 0);
            param13.Add("Int_2", "" + 0);
            param13.Add("Int_3", "" + 0);
            param13.Add("Int_4", "" + 0);
            param13.Add("Int_5", "" + 0);
            param13.Add("Int_6", "" + 0);
            module_state.Instance.UpdateModule_State(param13, (JsonData date) =>
            {

            }, null, null);

            Dictionary<string, string> param22 = new Dictionary<string, string>();
            // Type 2 keeps its current Int_2 (0 if the player has no such module status) and sets
            // the other fields to 0.
            PlayerModuleStatus PlayerModulestatus = UserRoleManager.Instance.GetPlayerModuleStatus(2);
            param22.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            param22.Add("type", "2" );
            param22.Add("Int_1", "0");
            if (PlayerModulestatus == null)
            {
                param22.Add("Int_2", "" + 0);
            }
            else
            {
                param22.Add("Int_2", "" + PlayerModulestatus.int2);
            }
            param22.Add("Int_3", "" + 0);
            param22.Add("Int_4", "" + 0);
            param22.Add("Int_5", "" + 0);
            param22.Add("Int_6", "" + 0);
            module_state.Instance.UpdateModule_State(param22, (JsonData date) =>
            {

            }, null, null);

            module_state.Instance.AddModule_State(Constant.Advertisement);
        }
        var IScomplete = false;
        var netLogin=player.Last_login;
        // The success callback stores the network day; the failure callback falls back to the UTC
        // day. Both write Last_login, build the sync with Updatelast and send the same ec 0 reply.
        ToolUtil.getTodayNumOfYearAtNet((int succedday)=>{
            now = succedday;
            netLogin=now;
            player.Last_login = now;
            JsonData sync = new JsonData();
            sync=Updatelast(player);
            response["ec"]=0;
            response["sync"]=sync;
            Debug.Log("data:"+response.ToJson());
            IScomplete=true;
            DataManager.Instance.handleData(
                        response
                        , true
                        , false
                        , succ
                        , null);
        },(int failday)=>{
            now=ToolUtil.getUTCDayNumOfYear();
            player.Last_login = now;
            JsonData sync = new JsonData();
            sync=Updatelast(player);
            response["ec"]=0;
            response["sync"]=sync;
            Debug.Log("data:"+response.ToJson());
            IScomplete=true;
            DataManager.Instance.handleData(
                        response
                        , true
                        , false
                        , succ
                        , null);
        });
    }

    /// <summary>
    /// Wraps the player row as a single update entry. deletes is never filled, so the delete key is
    /// left out.
    /// </summary>
    JsonData Updatelast(T_Player player)
    {
       

        JsonData sync = new JsonData();
        JsonData updates = new JsonData();
        JsonData deletes = new JsonData();

        JsonData update = new JsonData();
        update["tbl"] = Constant.tbl_player;
        update["data"] = player.ToString();
        updates.Add(update);

        sync["update"] = updates;

        if (deletes.IsArray && deletes.Count > 0)
        {
            sync["delete"] = deletes;
        }

        return sync;
    }

}
