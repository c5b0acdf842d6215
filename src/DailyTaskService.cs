/*
 * Keeps the player's daily-task rows in step with the DailyTask table and passes every change to
 * DataManager.handleData as a JSON envelope with an ec code and a sync object holding update or
 * delete lists; the caller's callback goes along with it. Progress comes in two ways.
 * UpdateDailyTaskService reads and rewrites all player rows on each event. Kill tasks are cached
 * in KillTargetPlayer_DailyTask by GetTaskInfo, counted in memory by CheckDailyTask and written
 * out only by UpdateTargetDailyTaskService, so those three must run in that order.
 * InitDailyTaskService rebuilds every row and flags up to two tasks a day for doubled rewards,
 * which getAwardList and GetDailyAward then pay out.
 */
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using System;
using UnityEngine;

public class DailyTaskService {

    /// <summary>
    /// Created on first access to Instance; every caller shares this one object and its kill-task
    /// cache.
    /// </summary>
    private static DailyTaskService _instance = null;

    public static DailyTaskService Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new DailyTaskService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Applies one progress event of the given type to each matching player row, then syncs all
    /// player rows, changed or not. If either query returns null, nothing is sent and succ is not
    /// called.
    /// </summary>
    public void UpdateDailyTaskService(DailyTaskType TaskType,int TaskParam, Action<JsonData> succ)
    {
        JsonData json = new JsonData();
        List<T_PlayerDailyTask> PlayerDailyTasks =  DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        int type = (int)TaskType;
        // Keeps only config tasks whose type equals the event type, so rows of other types are
        // re-sent unchanged.
        List<DailyTask> dailyTasks = DAO<DailyTask>.GetAllInfos("DailyTask").FindAll(delegate(DailyTask p)
        {
            return  p.type == type;
        });  
        if(PlayerDailyTasks != null&&dailyTasks != null)
        {
            for (int j = 0; j < PlayerDailyTasks.Count; j++)
            {
                for (int i = 0; i < dailyTasks.Count; i++)
                {
                    if(dailyTasks[i].id == PlayerDailyTasks[j].TaskId)
                    {
                        // With progress type 0 the larger value wins: with Param2 5 and TaskParam
                        // 3, Param2 stays 5. With type 1 the two are added, giving 8. Any other
                        // type leaves Param2 alone but still re-checks the status below.
                        if(dailyTasks[i].progress_type == 0)
                        {
                            //最高
                            if(TaskParam > PlayerDailyTasks[j].Param2)
                            {
                                PlayerDailyTasks[j].Param2 = TaskParam;
                            }
                        }
                        else if(dailyTasks[i].progress_type == 1)
                        {
                            //累加                        
                            PlayerDailyTasks[j].Param2 = PlayerDailyTasks[j].Param2 + TaskParam;
                        }
                        // Progress at or above the target param2 sets status 2, unless the row is
                        // at 3, the status GetDailyAward sets after paying, so a claimed task is
                        // not reopened. Below the target the status is set to 1 whatever it was.
                        if(dailyTasks[i].param2 <= PlayerDailyTasks[j].Param2)
                            {
                                if (PlayerDailyTasks[j].Status != 3)
                                {
                                    PlayerDailyTasks[j].Status = 2;
                                }
                            }
                        else{
                            PlayerDailyTasks[j].Status = 1;
                        }
                    }
                }
            }
            // Every player row goes into the update list, not just the rows of the matched type.
            JsonData sync = new JsonData();
            JsonData updates = new JsonData();
            for(int j = 0 ; j < PlayerDailyTasks.Count ; j++)
            {
                JsonData update = new JsonData();
                update["tbl"] = Constant.tbl_player_daily_task;
                update["data"] = PlayerDailyTasks[j].ToString();
                updates.Add(update);
            }
    
            sync["update"] = updates;
            json["ec"]=0;
            json["sync"]=sync;
            DataManager.Instance.handleData(
				json
				, true
				, false
				, succ
				, null);
        }
      
    }



    /// <summary>
    /// When player rows exist, sends them all as a delete list and returns without recreating them.
    /// Only when there are none, or the query returns null, does it call InitDailyTaskService. In
    /// that case succ receives this method's own json, which has no ec or sync, not the init
    /// result.
    /// </summary>
    public void DeleteDailyTaskService(Action<JsonData> succ)
    {
        List<DailyTask> dailyTasks = DAO<DailyTask>.GetAllInfos("DailyTask");
        JsonData json = new JsonData();
        JsonData sync = new JsonData();
        List<T_PlayerDailyTask> playerdaily = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        JsonData deletes = new JsonData();
        if(playerdaily != null && playerdaily.Count > 0)
        {
            Debug.Log("RefreshTask!!!!!!!!ING");

            for(int j = 0 ; j < playerdaily.Count ; j++)
            {
                JsonData update = new JsonData();
                update["tbl"] = Constant.tbl_player_daily_task;
                update["data"] = playerdaily[j].ToString();
                deletes.Add(update);
            }
            sync["delete"]=deletes;
            json["ec"]=0;
            json["sync"]=sync;
            DataManager.Instance.handleData(
                json 
                , true
                , false
                , succ
                , null
            );
            return;
        }
        else
        {
            InitDailyTaskService((JsonData u)=>
            {
                if(succ!=null)
                {
                    succ(json);
                }
            });
            return;
        }

      
    }

    /// <summary>
    /// Builds a fresh row for every task in the DailyTask table, with progress Param2 0 and status
    /// 1, and sends them all as updates. Param3 marks a doubled reward.
    /// </summary>
    public void InitDailyTaskService(Action<JsonData> succ)
    {
        List<DailyTask> dailyTasks = DAO<DailyTask>.GetAllInfos("DailyTask");
        JsonData json = new JsonData();
        JsonData sync = new JsonData();
        JsonData updates = new JsonData();
        // Random.Range with int bounds excludes the upper one, so both picks fall in 0..9. The
        // loop draws ran2 again until it differs from ran1: with ran1 4 and draws of 4 then 7,
        // ran2 ends at 7.
        int ran1 = UnityEngine.Random.Range(0,10);

        int ran2=0;

        while(true)
        {
            ran2 = UnityEngine.Random.Range(0,10);
            if(ran1 != ran2)
            {
                break;
            }
        }
        bool isChange = false;
        int data = 0;
        // Compares the device's local day of the year with the one stored under TaskcellDay. Only
        // the first call on a new day stores the new day and uses the fresh picks; later calls
        // that day keep the flags already saved.
        int now = PlayerPrefs.GetInt("TaskcellDay", 0);
        int current = System.DateTime.Now.DayOfYear;
        if(current != now)
        {
            PlayerPrefs.SetInt("TaskcellDay", current);
            isChange = true;

        }

        // data is the task's zero-based position in table order and is matched against ran1 and
        // ran2. So only the first ten tasks can be doubled, at most two are, and with fewer tasks
        // fewer may be.
        foreach (DailyTask task in dailyTasks)
        {
            JsonData update = new JsonData();
            update["tbl"] = Constant.tbl_player_daily_task;
            T_PlayerDailyTask PlayerTask=new T_PlayerDailyTask();
            PlayerTask.PlayerId =UserRoleManager.Instance.userRoleInfo.srvData.id ;
            PlayerTask.TaskId   =task.id ;
            PlayerTask.Series   =1 ;
            PlayerTask.Degree = 1;
            PlayerTask.Day = 1;
            PlayerTask.Param1   =task.param1 ;
            PlayerTask.Param2   =0 ;
            if(isChange)
            {
                if(data == ran1 || data == ran2)
                {
                    PlayerTask.Param3 = 1;
                }
                else
                {
                    PlayerTask.Param3 = 0;
                }
            }
            else
            {
                // Copies the flag from the existing row whose task_id is data+1; if there is no
                // such row, the flag is 0.
                T_PlayerDailyTask thisplayerTask = DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task",new object[]{"task_id",data+1});
                if(thisplayerTask!=null){
                    PlayerTask.Param3 = thisplayerTask.Param3;
                }
                else{
                    PlayerTask.Param3 = 0;
                }
            }
            PlayerTask.Status = 1;
            update["data"] = PlayerTask.ToString();
            updates.Add(update);
            data++;
        }
        json["ec"]=0;
        sync["update"]=updates;
        json["sync"]=sync;
        Debug.Log("DailyTaskServiceDATA!!!!!!!!"+json.ToJson());
        DataManager.Instance.handleData(
            json
            , true
            , false
            , succ
            , null);
        return;
    }


    /// <summary>
    /// Checks the request and pays out one task's reward. Each failure replies early through
    /// handleData with its own ec: 10000 for a missing TaskId or pid, 2 for an unknown player,
    /// 0x3E9 for a missing row or an empty reward list, and separate codes for statuses 0, 1 and 3.
    /// Only status 2 pays.
    /// </summary>
    public void GetDailyAward(Dictionary<string, string> requestParam,Action<JsonData> succ)
    {
        JsonData response = new JsonData();

        string TaskId;

        requestParam.TryGetValue("TaskId",out TaskId);

        string strPid;

        requestParam.TryGetValue("pid",out strPid);

        if (string.IsNullOrEmpty(TaskId)|| string.IsNullOrEmpty(strPid))
        {
            response["ec"]=10000;

            DataManager.Instance.handleData(
                response
                ,true
                ,false
                ,succ
                ,null);
            return;
        }

        // Only emptiness is checked above, so non-numeric text makes int.Parse throw a
        // FormatException.
        int id = int.Parse(TaskId);
        int pid = int.Parse(strPid);

        T_Player player=DAO<T_Player>.GetInfoWithCondition("player",new object[]{"id",pid});

        if(player==null)
        {
            response["ec"]=2;
            DataManager.Instance.handleData(response, true, false, succ, null);
            return;
        } 

        // Looks up the row by both player and task, so another player's row for the same task is
        // not matched.
        T_PlayerDailyTask playerTask = DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task",new object[]{"player_id",pid,"task_id",id});

        if(playerTask==null)
        {
            response["ec"]=0x3E9;
            DataManager.Instance.handleData(response, true, false, succ, null);
            return;
        } 

        if(playerTask.Status==0)
        {
            response["ec"]=0x3EA;
            DataManager.Instance.handleData(response, true, false, succ, null);
            return;
        } 
        if (playerTask.Status == 1) 
        {
            response["ec"]=0x3EC;
            DataManager.Instance.handleData(response, true, false, succ, null);
            return;
        }

        if (playerTask.Status == 3) 
        {
            response["ec"]=0x3EB;
            DataManager.Instance.handleData(response, true, false, succ, null);
            return;
        }

        
        // A status outside 0 to 3 gets past the checks above, skips the block below and replies ec
        // 0 with an empty sync.
        JsonData sync = new  JsonData();
        
        if(playerTask.Status==2)   //领取奖励
        {
            // The amounts come back already doubled when the task row's Param3 is set.
            List<int[]> awards = getAwardList(TaskId);
            if(awards.Count==0)
            {
                response["ec"]=0x3E9;
                DataManager.Instance.handleData(response, true, false, succ, null);
                return;
            }
            T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money",new object[]{"player_id",pid});

            //查询所有奖励所需的物品、装备、废弃角色
            Dictionary<string, T_PlayerConsumable> dicConsumables = new Dictionary<string, T_PlayerConsumable>();
            Dictionary<string, T_PlayerMaterial> dicMaterials = new Dictionary<string, T_PlayerMaterial>();
            Dictionary<string, T_PlayerFragment> dicFragments = new Dictionary<string, T_PlayerFragment>();
            Dictionary<string, T_PlayerWeapon> dicWeapons = new Dictionary<string, T_PlayerWeapon>();
            Dictionary<string, bool> dicWeaponSkins = new Dictionary<string, bool>();
            Dictionary<string, T_PlayerSkill> dicSkills = new Dictionary<string, T_PlayerSkill>();

            Dictionary<string, T_PlayerDecoration> dicDecos = new Dictionary<string, T_PlayerDecoration>();

            Dictionary<string, T_PlayerLansq> dicLansqs = new Dictionary<string, T_PlayerLansq>();
            Dictionary<string, T_PlayerLansqForce> dicLansqForces = new Dictionary<string, T_PlayerLansqForce>();

            //根据num的增减，决定是否可用发生改变的物品数量，将所有计算过程缓存
            foreach (int[] award in awards)
            {
                ServiceUtil.Instance.addItem(player, money, 
                    dicConsumables, dicMaterials, dicFragments, dicWeapons, 
                    award, pid, dicWeaponSkins, dicSkills, dicDecos, 
                    dicLansqs, dicLansqForces);
            }
            // 批量更新计算的结果
            sync = ServiceUtil.Instance.getItemInfoSyncMap(
                player, money, 
                dicConsumables, dicMaterials, dicFragments, dicWeapons, 
                dicSkills, dicDecos, dicLansqs, dicLansqForces, dicWeaponSkins);

            // Status 3 is set before the row joins the sync, so the saved row shows the reward as
            // taken and later claims get 0x3EB.
            playerTask.Status=3;

            ServiceUtil.Instance.addPlayerDailyTaskToSync(playerTask, sync);

        }
        response["ec"]=0;
        response["sync"]=sync;
        DataManager.Instance.handleData(response, true, false, succ, null);
    }

    /// <summary>
    /// Returns up to three [item id, count, rev id] entries, one per configured item slot, skipping
    /// slots whose id is 0. Counts double when the row for this task_id has a non-zero Param3:
    /// item1_num 50 becomes 100. An unknown task id gives an empty list, which GetDailyAward
    /// answers with 0x3E9.
    /// </summary>
    public List<int[]> getAwardList(string id)
    {
        List<int[]> itemInfo = new List<int[]>();
        DailyTask taskInfo = DAO<DailyTask>.GetInfoWithCondition("DailyTask",new object[]{"id",id});

        T_PlayerDailyTask playerTask = DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task",new object[]{"task_id",id});

        int doubleTimes = 1;

        if(playerTask != null && playerTask.Param3 != 0)
        {
            doubleTimes = 2;
        }
        if(taskInfo==null)
        {
            Debug.Log("=======archivement not found in data db=======");
            return itemInfo;
        }
        if(taskInfo.item1_id!=0)
        {
            int[] item=new int[3];
            item[0]=taskInfo.item1_id;
            item[1]=taskInfo.item1_num * doubleTimes;
            item[2]=taskInfo.item1_rev_id;
            itemInfo.Add(item);
        }

        if(taskInfo.item2_id!=0)
        {
            int[] item=new int[3];
            item[0]=taskInfo.item2_id;
            item[1]=taskInfo.item2_num * doubleTimes;
            item[2]=taskInfo.item2_rev_id;
            itemInfo.Add(item);
        }

        if(taskInfo.item3_id!=0)
        {
            int[] item=new int[3];
            item[0]=taskInfo.item3_id;
            item[1]=taskInfo.item3_num * doubleTimes;
            item[2]=taskInfo.item3_rev_id;
            itemInfo.Add(item);
        }
        return itemInfo;
    }


    /// <summary>
    /// Writes the cached kill-task rows as updates. With an empty cache nothing is sent and succ is
    /// not called.
    /// </summary>
    public void UpdateTargetDailyTaskService(Action<JsonData> succ)
    {
        if(KillTargetPlayer_DailyTask.Count>0)
        {
            JsonData json = new JsonData();
            JsonData sync = new JsonData();
            JsonData updates = new JsonData();
            for(int j = 0 ; j < KillTargetPlayer_DailyTask.Count ; j++)
            {
                JsonData update = new JsonData();
                update["tbl"] = Constant.tbl_player_daily_task;
                update["data"] = KillTargetPlayer_DailyTask[j].ToString();
                updates.Add(update);
            }
            sync["update"] = updates;
            json["ec"]=0;
            json["sync"]=sync;
            DataManager.Instance.handleData(
                    json
                    , true
                    , false
                    , succ
                    , null);
        }
    }

    /// <summary>
    /// For each cached row that matches a task of the given type, adds one kill when the victim's
    /// tag equals the row's Param1. The row then becomes status 2 once Param2 reaches the target,
    /// unless it is already 3. Changes stay in memory until UpdateTargetDailyTaskService runs. A
    /// victim that is not a Pawn makes the as-cast null, and reading ConfigData then throws.
    /// </summary>
    public void CheckDailyTask(TaskEventData eventData,DailyTaskType TaskType)
    {
        List<DailyTask> dailyTasks =  DAO<DailyTask>.GetInfosWithCondition("DailyTask",new object[]{"type",(int)TaskType});

        for(int i = 0;i < KillTargetPlayer_DailyTask.Count;i ++)
        {
            for(int j = 0 ; j < dailyTasks.Count ; j++ )
            {
                if (KillTargetPlayer_DailyTask[i].TaskId == dailyTasks[j].id)
                {
                    if((eventData.victim as Pawn).ConfigData.tag == KillTargetPlayer_DailyTask[i].Param1)
                    {
                        KillTargetPlayer_DailyTask[i].Param2 ++ ; //击杀进度增加
                    }
                    if (KillTargetPlayer_DailyTask[i].Param2 >= dailyTasks[j].param2 && KillTargetPlayer_DailyTask[i].Status != 3)
                    {
                        KillTargetPlayer_DailyTask[i].Status = 2;
                    }
                }
            }
        }
    }



    /// <summary>
    /// Holds the same row objects that CheckDailyTask changes; filled by GetTaskInfo and emptied by
    /// ClearTargetKillTaskList.
    /// </summary>
    private List<T_PlayerDailyTask> KillTargetPlayer_DailyTask=new List<T_PlayerDailyTask>();//击杀类型的任务列表



    /// <summary>
    /// Reloads the cache from the database and counts any row with Param1 above 0 as a kill target.
    /// Increments not yet written out are lost.
    /// </summary>
    public void GetTaskInfo()
    {
        KillTargetPlayer_DailyTask.Clear();
        List<T_PlayerDailyTask> playerdaily = DAO<T_PlayerDailyTask>.GetInfosWithSqlPrepare("select * from player_daily_task");
        if(playerdaily!=null)
        {
            for(int j = 0 ; j < playerdaily.Count ; j++)
            {
                if(playerdaily[j].Param1 > 0)
                    KillTargetPlayer_DailyTask.Add(playerdaily[j]);
            }
        }
    }

    /// <summary>
    /// After this, UpdateTargetDailyTaskService sends nothing until GetTaskInfo reloads the list.
    /// </summary>
    public void ClearTargetKillTaskList()
    {
        KillTargetPlayer_DailyTask.Clear();
    }
}
