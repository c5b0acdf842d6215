/*
 * Reads the player's daily and main tasks from the local DataStore with SQL queries, turns each
 * row into a task object built from the row plus its table entry, and routes task events to
 * handlers registered per mode and type. Init must run first: it subscribes to the refresh event
 * and both task-table events, and it creates the two per-mode handler dictionaries that the
 * register, unregister and lookup methods index. A "refreshTask" event carries a SystemTaskEvent,
 * which NotifyTaskEvent passes to the handler chain for its mode and taskTypeID. A change to
 * either task table is re-sent as Data_Task_Change. The challenge task is cached until
 * ClearTempInfo, while the PVP task is rebuilt on every read.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;

public class SystemTaskManager : MonoBehaviour 
{

	#region Member variable

	public delegate void SysTaskEventHandler(SystemTaskEvent e);

	private static SystemTaskManager _instance;

	// 每个难度下对应各自的挑战事件处理函数字典，
	// 由玩法系统（动作系统系统，副本系统）调用添加，删除处理函数
	private List<Dictionary<int, SysTaskEventHandler>> _eventHandlers 
				= new List<Dictionary<int, SysTaskEventHandler>>();

	/// <summary>
	/// Cached result of CurrentChallengeTask; it stays null until a read finds a matching row, and
	/// ClearTempInfo resets it.
	/// </summary>
	private SysTaskBase currentChallengeTask;

	#endregion

	#region Member Property

	public static SystemTaskManager Instance
	{
		get
		{
			// Returns the component held by GameRoot; the _instance field is not used here.
			return GameRoot.Instance.systemTaskManager;
		}
	}

	public SysTaskBase CurrentChallengeTask
	{
		get
		{
            if (currentChallengeTask != null)
            {
                return currentChallengeTask;
            }

			// Only dic[0] is used, so if several rows have series 1 and status 1, the first row
			// returned wins.
			string sqlCommand = string.Format ("select * from player_daily_task where player_id={0} and series=1 and status=1", UserRoleManager.Instance.userRoleInfo.srvData.id);

			List<Dictionary<string, object>> dic = DataStore.Instance.Query (sqlCommand);

			if (dic.Count == 0)
			{
				return null;
			}

            SysShowInGameTask task;

			// The columns are unboxed directly as int, so DataStore must hand them back boxed as
			// int or the cast throws.
			TaskServerData taskSrvData = new TaskServerData((int)dic[0]["task_id"], (int)dic[0]["param1"], (int)dic[0]["param2"], (int)dic[0]["param3"], (int)dic[0]["status"]);

			Ixvovik.DailyTask taskTableData = Ixvovik.DAO<Ixvovik.DailyTask>.GetById(taskSrvData.id);
	
			// The table type picks the subclass: 33, 34 and 38 get the multi-kill, headshot and
			// kill challenge classes, and any other type gets the plain SysShowInGameTask.
			switch(taskTableData.type)
			{
                case 33:task = new TaskChallengeMultiKill();break;
                case 34:task = new TaskChallengeHeadshot();break;
                case 38:task = new TaskChallengeKill();break;
				default:
                    task = new SysShowInGameTask();
					break;
			}

			// OnCreate runs before the task is cached, so a cached task has always been
			// initialised.
			task.OnCreate(taskTableData, taskSrvData);
            currentChallengeTask = task;
            return task;
		}
	}

    public void ClearTempInfo()
    {
        if (currentChallengeTask == null)
        {
            return;
        }

        // OnDestroy runs before the field is cleared, so the next CurrentChallengeTask read
        // queries the store again and builds a new task.
        currentChallengeTask.OnDestroy();
        currentChallengeTask = null;
    }

	public SysTaskBase CurrentPVPTask
	{
		get
		{
			// Same lookup with series 2, but nothing is cached, so every read builds and
			// initialises a new task object.
			string sqlCommand = string.Format ("select * from player_daily_task where player_id={0} and series=2 and status=1", UserRoleManager.Instance.userRoleInfo.srvData.id);

			List<Dictionary<string, object>> dic = DataStore.Instance.Query (sqlCommand);

			if (dic.Count == 0)
			{
				return null;
			}

            SysShowInGameTask task = new SysShowInGameTask();

			TaskServerData taskSrvData = new TaskServerData((int)dic[0]["task_id"], (int)dic[0]["param1"], (int)dic[0]["param2"], (int)dic[0]["param3"], (int)dic[0]["status"]);

			Ixvovik.DailyTask taskTableData = Ixvovik.DAO<Ixvovik.DailyTask>.GetById(taskSrvData.id);

			switch(taskTableData.type)
			{
                // This mapping differs from the challenge one: 30 is headshot, 31 is use-item and
                // 39 is kill.
                case 30:task = new TaskChallengeHeadshot();break;
                case 31:task = new TaskUseItem();break;
                case 39:task = new TaskChallengeKill();break;
				default:
                    task = new SysShowInGameTask();
					break;
			}

			task.OnCreate(taskTableData, taskSrvData);

			return task;
		}
	}

	#endregion

	#region Member Method

	public void Init()
	{
		EventDispatcher.RegEvent ("refreshTask", OnRefreshTask);
		EventDispatcher.RegEvent (PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_daily_task), OnTaskChange);
		EventDispatcher.RegEvent (PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_main_task), OnTaskChange);

		// One dictionary per mode index, so (int)mode passed to the handler methods must be 0 or
		// 1.
		_eventHandlers.Add (new Dictionary<int, SysTaskEventHandler>());
		_eventHandlers.Add (new Dictionary<int, SysTaskEventHandler>());
	}

	void OnDestroy()
	{
		EventDispatcher.UnRegEvent (PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_daily_task), OnTaskChange);
		EventDispatcher.UnRegEvent (PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_main_task), OnTaskChange);
		EventDispatcher.UnRegEvent ("refreshTask", OnRefreshTask);
	}

	private object[] OnTaskChange(bool hasCallback , object[] options)  
	{
		// Both task tables funnel into the same Data_Task_Change event, so listeners can't tell
		// which table changed.
		EventDispatcher.SendEvent(DataEventDef.Data_Task_Change);
		return null;
	}

	public void RegisterEventHandler(TaskMode mode, int type, SysTaskEventHandler handler)
	{
		// A type of 0 or a null handler is ignored.
		if (type == 0 || handler == null)
		{
			return ;
		}

		var modeHandlers = _eventHandlers[(int)mode];

		if (modeHandlers != null 
		    && !modeHandlers.ContainsKey(type))
		{
			modeHandlers.Add(type, handler);
		}
		else
		{
			// For a type that is already present, the handler is combined into its multicast
			// delegate, so registering the same handler twice makes it run twice. A key left
			// holding null also lands here, and null += handler simply yields the handler.
			modeHandlers[type] = modeHandlers[type] += handler;
		}
	}

	public void UnRegisterEventHandler(TaskMode mode, int type, SysTaskEventHandler handler)
	{
		if (type == 0 || handler == null)
		{
			return;
		}

		var modeHandlers = _eventHandlers[(int)mode];

		// Delegate subtraction removes the last matching occurrence. When the chain empties, the
		// value becomes null but the key stays.
		if (modeHandlers != null && modeHandlers.ContainsKey(type))
		{
			// 从已注册字典中移除挑战处理函数

			modeHandlers[type] = modeHandlers[type] -= handler;
		}
	}

	public bool CheckHasCompleteTask(TaskMode mode)
	{
		string tableName = string.Empty;

		// Only the Daily and Main modes map to a table; any other mode returns false without a
		// query.
		if(mode == TaskMode.Daily)
		{
			tableName = "player_daily_task";
		}
		else if(mode == TaskMode.Main)
		{
			tableName = "player_main_task";
		}
		else
		{
			return false;
		}

		string sqlCommand = string.Format ("select count(1) as c from {0} where player_id={1} and status=2", tableName, UserRoleManager.Instance.userRoleInfo.srvData.id);

		List<Dictionary<string, object>> dic = DataStore.Instance.Query (sqlCommand);

		// count(1) always yields one row, so dic[0] exists; the result is whether any row has
		// status 2.
		return (int)dic[0]["c"] > 0;
	}
	
	public bool CheckHasCompleteDailyTask(TaskSeriesType type)
	{
		// Collects the table ids of one series, then checks whether the player has a status-2 row
		// among them.
		List<Ixvovik.DailyTask> listTask = DAO<Ixvovik.DailyTask>.GetInfosWithSqlPrepare("select * from DailyTask where series=? order by id", (int)type);
		
		// A missing or empty series returns false before any id list is built.
		if (listTask == null || listTask.Count <= 0)
		{
			return false;
		}

		string idList = string.Empty;

		// A comma goes before every id except the first, so ids 101, 102 and 103 become
		// "101,102,103" for the in clause.
		for (int i=0; i<listTask.Count; i++)
		{
			if(i != 0)
			{
				idList += ",";
				idList += listTask[i].id.ToString();
			}
			else
			{
				idList += listTask[i].id.ToString();
			}
		}

		string sqlCommand = string.Format ("select count(1) as c from player_daily_task where player_id={0} and status=2 and task_id in ({1})", UserRoleManager.Instance.userRoleInfo.srvData.id, idList);
		
		List<Dictionary<string, object>> dic = DataStore.Instance.Query (sqlCommand);
		
		return (int)dic[0]["c"] > 0;
	}

	public List<SysDailyTask> GetDailyTask()
	{
		// Only status 1 and 2 rows are returned, with status 2 first and then by series.
		string sqlCommand = string.Format ("select * from player_daily_task where player_id={0} and (status=1 or status=2) order by status desc, series", UserRoleManager.Instance.userRoleInfo.srvData.id);
		
		List<Dictionary<string, object>> dic = DataStore.Instance.Query (sqlCommand);

		List<SysDailyTask> listTask = new List<SysDailyTask>();

		for (int i=0; i<dic.Count; i++)
		{
			SysDailyTask task = new SysDailyTask();

			TaskServerData taskSrvData = new TaskServerData((int)dic[i]["task_id"], (int)dic[i]["param1"], (int)dic[i]["param2"], (int)dic[i]["param3"], (int)dic[i]["status"]);
			                                                
			Ixvovik.DailyTask taskTableData = Ixvovik.DAO<Ixvovik.DailyTask>.GetById(taskSrvData.id);

			task.OnCreate(taskTableData, taskSrvData);

			listTask.Add(task);
		}

		return listTask;
	}

	public List<SysMainTask> GetMainTask()
	{
		// Same shape as GetDailyTask, but the rows are ordered by task_id within each status.
		string sqlCommand = string.Format ("select * from player_main_task where player_id={0} and (status=1 or status=2) order by status desc, task_id", UserRoleManager.Instance.userRoleInfo.srvData.id);
		
		List<Dictionary<string, object>> dic = DataStore.Instance.Query (sqlCommand);
		
		List<SysMainTask> listTask = new List<SysMainTask>();
		
		for (int i=0; i<dic.Count; i++)
		{
			SysMainTask task = new SysMainTask();
			
			TaskServerData taskSrvData = new TaskServerData((int)dic[i]["task_id"], (int)dic[i]["param1"], (int)dic[i]["param2"], (int)dic[i]["param3"], (int)dic[i]["status"]);
			
			Ixvovik.MainTask taskTableData = Ixvovik.DAO<Ixvovik.MainTask>.GetById(taskSrvData.id);
			
			task.OnCreate(taskTableData, taskSrvData);
			
			listTask.Add(task);
		}
		
		return listTask;
	}

	public bool CheckHasCompleteMainTask()
	{
		string sqlCommand = string.Format ("select * from player_main_task where player_id={0} and status=2 order by status desc, task_id", UserRoleManager.Instance.userRoleInfo.srvData.id);
		
		List<Dictionary<string, object>> dic = DataStore.Instance.Query (sqlCommand);
		
		// True when at least one main-task row has status 2; the order by clause has no effect on
		// the result.
		return dic.Count > 0;
	}


	public bool CheckHasCompleteSomeMainTask()
	{
		string sqlCommand = string.Format ("select * from player_main_task where player_id={0} and task_id=1001 and status <> 3", UserRoleManager.Instance.userRoleInfo.srvData.id);
		
		List<Dictionary<string, object>> dic = DataStore.Instance.Query (sqlCommand);
		
		// True when no row for task 1001 has a status other than 3, which covers both a missing
		// row and a row with status 3.
		return dic.Count <= 0;
	}
	#endregion

	#region method of handler event
	// 消息通知任务系统有事件变化需要刷新
	private object[] OnRefreshTask(bool needCallBack, object[] options)  
	{
		// An empty options array is ignored; options[0] must be a SystemTaskEvent or the cast
		// throws.
		if(options.Length > 0)
		{
			NotifyTaskEvent((SystemTaskEvent)options[0]);
		}
	
		return null;
	}

	
	private SysTaskEventHandler GetEventHandler(TaskMode mode, int type)
	{
		var modeHandlers = _eventHandlers[(int)mode];

		// Returns null for an unregistered type and also for a type whose handlers have all been
		// removed.
		if (modeHandlers.ContainsKey(type))
		{
			return modeHandlers[type];
		}
		
		return null;
	}

	

	private void NotifyTaskEvent(SystemTaskEvent e)
	{
		if(e == null)
		{
			return;
		}
		
		SysTaskEventHandler eventHandler = GetEventHandler(e.mode, e.taskTypeID);
		
		if(eventHandler != null)
		{
			// Invokes every handler in the chain, in the order they were registered.
			eventHandler(e);
		}
	}
	#endregion
}
