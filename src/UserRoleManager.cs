/*
 * Keeps the local player's UserRoleInfo and a cache of module status rows keyed by type, reached
 * through GameRoot. Awake subscribes to player table change events: player rows rebuild the role,
 * money rows copy currencies, and module status rows update the cache. Energy regeneration uses
 * module status type 301, whose int1 stores the last recovery time in seconds since 1970: InitEp
 * catches up from server time, then Update counts down locally and asks the server to add each
 * point. Update does nothing until InitUserRoleData has created the role.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;
using LitJson;

public class UserRoleManager : MonoBehaviour {

	private Dictionary<int, PlayerModuleStatus>			_playerModuleStatus				= new Dictionary<int, PlayerModuleStatus>();

	public 	UserRoleInfo 		userRoleInfo {get; private set; }
	/// <summary>
	/// Local clock in epoch seconds, advanced by Update; willtime is when the next energy point is
	/// due.
	/// </summary>
	public  double 				currnettime;
	public  double 				willtime;
	public 	bool 				IsStartEpTime;
	private bool 				GetNetTime = false;
	/// <summary>
	/// Seconds per energy point, set in InitEp from the static recovery time times the VIP card's
	/// energyPromote.
	/// </summary>
	private int 				duringtime;

    public bool IsGetNetTime
    {
        get
        {
            return GetNetTime;
        }
    }
	public static UserRoleManager Instance
	{
		get
		{
			// Null when GameRoot has no instance.
			if (null != GameRoot.Instance)
				return GameRoot.Instance.userRoleManager;

			return null;
		}
	}

	public  Dictionary<int, PlayerModuleStatus> 		PlayerMoudleStatus
	{
		get
		{
			return _playerModuleStatus;
		}
	}

	void Awake(){
		// Awake and OnDestroy must register and remove the same table and handler pairs.
		EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player), 					OnPlayerChange);
		EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_daily_stats), 		OnPlayerChange);
		EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_force), 				OnPlayerChange);
		EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_team), 				OnPlayerChange);
		EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.user),						OnPlayerChange);
		EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_pvp_rank),				OnPlayerChange);
		EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_money),				OnMoneyChange);

		EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_module_status),		OnPlayerModuleStatusChange);

	}
	public void InitEp(System.Action callback){
		NetTimeService.Instance.GetNetTime (delegate(string time) {
			// Work starts only once server time arrives, so the catch-up uses server time, not the
			// device clock.
			duringtime = (int)(StaticValueManager.Instance.GetStaticValue (StaticType.EnergyRecoveryTime) * FrameWork.Commercialization.VipController.Instance.currentCard.energyPromote);
			int oldtime = 0;	
			PlayerModuleStatus status = UserRoleManager.Instance.GetPlayerModuleStatus(301);
			if(status != null){
				oldtime = status.int1;
			}
			System.DateTime origin = new System.DateTime(1970,1,1,0,0,0);
			double currtime = (int)(System.DateTime.Parse(time)-origin).TotalSeconds;
			// Example: last recovery at 1000, now 1650, 300 s per point gives 2 points and a
			// stored time of 1600, so the 50 s of the unfinished interval carry over.
			int alltiming = (int)(currtime - oldtime) / duringtime;
			int timing = oldtime + alltiming * duringtime;
			Dictionary<string,string> dic2 = new Dictionary<string, string>();
			dic2.Add("pid",UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
			dic2.Add("type","301");
			dic2.Add("Int_1",timing.ToString());
			dic2.Add("Int_2","0");
			dic2.Add("Int_3","0");
			dic2.Add("Int_4","0");
			dic2.Add("Int_5","0");
			int int6 = 0;
			if(status != null){
				int6 = status.int6;
			}
			dic2.Add("Int_6",int6.ToString());
			// Saves the advanced recovery time; the reply is not waited for.
			module_state.Instance.UpdateModule_State(dic2, delegate(LitJson.JsonData date) {
				//存服务器成功
			}, null,null);

			Dictionary<string,string> addDic = new Dictionary<string, string>();
			addDic.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
			// Below max after the catch-up the countdown starts: in the example 300 - 50 = 250 s
			// remain, so willtime is 1900. Otherwise only the gap to max is added and no countdown
			// starts.
			if (UserRoleManager.Instance.userRoleInfo.srvData.ep + alltiming < userRoleInfo.GetMaxEp()) {
				int temptime = duringtime - ((int)(currtime - oldtime) % duringtime);
				UserRoleManager.Instance.currnettime = currtime;
				UserRoleManager.Instance.willtime = temptime + currtime;
				UserRoleManager.Instance.IsStartEpTime = true;
				addDic.Add("num",alltiming.ToString());
			}else{
				int andEp = userRoleInfo.GetMaxEp()-(UserRoleManager.Instance.userRoleInfo.srvData.ep);
				addDic.Add("num",andEp.ToString());
			}
			AddAndSubEpService.Instance.AddAndSubEp(addDic,delegate(JsonData succ) {
				// GetNetTime becomes true only after the server adds the energy, which unlocks
				// Update's regeneration branch.
				GetNetTime = true;
				EventDispatcher.SendEvent("ShowLevelEP");
			}, null,null);

			// The callback runs as soon as the requests are sent, before their replies.
			if(null!=callback)
				callback();

		}, delegate(string code) {
			// On failure the player may retry, which runs InitEp again, or continue without energy
			// sync, which still runs the callback.
			HudManager.Instance.PopTwoBtnNetCustom(delegate {
				InitEp(callback);
			}, delegate {
				if(null!=callback)
					callback();
			},"warn001","Equip034","energy4","Settlement18");
		});

	}
	void OnDestroy(){
		EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player), 					OnPlayerChange);
		EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_daily_stats), 		OnPlayerChange);
		EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_force), 				OnPlayerChange);
		EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_team), 				OnPlayerChange);
		EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.user), 						OnPlayerChange);
		EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_pvp_rank), 			OnPlayerChange);
		EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_money), 				OnMoneyChange);

		EventDispatcher.UnRegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_module_status), 		OnPlayerModuleStatusChange);
	}
	object[] OnPlayerModuleStatusChange(bool hasCallback, object[] options)
	{
		string 		tableName	= (string)options[0];
		DataStoreEventType eventType 	= (DataStoreEventType)options[1];
		System.Collections.Generic.Dictionary<string, object> oldData	= (System.Collections.Generic.Dictionary<string, object>)options[2];

		int type = (int)oldData["type"];
		PlayerModuleStatus status = null;
		// options[2] holds the changed row's columns; a cached object is updated in place, so
		// references already handed out by GetPlayerModuleStatus see the new values.
		if (_playerModuleStatus.TryGetValue(type, out status))
		{
			status.int1 = (int)oldData["int1"];
			status.int2 = (int)oldData["int2"];
			status.int3 = (int)oldData["int3"];
			status.int4 = (int)oldData["int4"];
			status.int5 = (int)oldData["int5"];
			status.int6 = (int)oldData["int6"];
		}
		else
		{
			status = new PlayerModuleStatus();
			status.type = (int)oldData["type"];
			status.int1 = (int)oldData["int1"];
			status.int2 = (int)oldData["int2"];
			status.int3 = (int)oldData["int3"];
			status.int4 = (int)oldData["int4"];
			status.int5 = (int)oldData["int5"];
			status.int6 = (int)oldData["int6"];
			_playerModuleStatus.Add(type, status);

		}

		// Listeners receive the module type so they can filter on it.
		EventDispatcher.SendEvent(DataEventDef.Data_PlayerModuleStatus_Change, status.type);
		return null;
	}
	object[] OnPlayerChange(bool hasCallback, object[] options)
	{
		// Rebuilds server data from the local player DB and re-inits the existing role, which
		// recreates its attributes; the role must already exist.
		UserRoleSrvData srvData = UserRoleSrvData.CreateWithPlayerDB ();
		userRoleInfo.Init (srvData);
		return null; 
	}
	void Update(){
		if (UserRoleManager.Instance.userRoleInfo == null) {
			return;
		}
		if (GetNetTime && UserRoleManager.Instance.userRoleInfo.srvData.ep < userRoleInfo.GetMaxEp() && IsStartEpTime && currnettime != 0 && willtime != 0) {
			if (currnettime < willtime) {
				// Unscaled delta keeps the countdown at real speed when Time.timeScale changes.
				currnettime += Time.unscaledDeltaTime;
			} else {
				int times = 0;
				// Counts every interval that elapsed: 650 s past willtime at 300 s each gives 650
				// / 300 + 1 = 3 points, and willtime moves on 900 s.
				if (currnettime - willtime >= duringtime) {
					times = (int)(currnettime - willtime) / duringtime + 1;
				} else {
					times = 1;
				}
				willtime += times * duringtime;
				//在变更前体力值
				var ep0 = UserRoleManager.Instance.userRoleInfo.srvData.ep;

				PlayerModuleStatus status = UserRoleManager.Instance.GetPlayerModuleStatus(301);
				int createTime = status != null ? status.int1 : 0;
				// The stored recovery time moves forward by the same number of intervals, matching
				// InitEp's bookkeeping.
				int timing = createTime + times * duringtime;

				Dictionary<string,string> dic = new Dictionary<string, string>();
				dic.Add("pid",UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
				dic.Add("type","301");
				dic.Add("Int_1",timing.ToString());
				dic.Add("Int_2","0");
				dic.Add("Int_3","0");
				dic.Add("Int_4","0");
				dic.Add("Int_5","0");
				int int6 = 0;
				if(status != null){
					int6 = status.int6;
				}
				dic.Add("Int_6",int6.ToString());
				module_state.Instance.UpdateModule_State(dic, delegate(LitJson.JsonData date) {
					//存服务器成功
				}, null,null);

				Dictionary<string,string> dic2 = new Dictionary<string, string>();
				dic2.Add("num",times.ToString());
				dic2.Add("pid",UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
				// The new ep is read only in the server reply, so the animation gets the before
				// and after values.
				AddAndSubEpService.Instance.AddAndSubEp(dic2,delegate(JsonData succ) {
					EventDispatcher.SendEvent(DataEventDef.Data_EPChanged);

					//增加体力的UI动画效果
					var ep1 = UserRoleManager.Instance.userRoleInfo.srvData.ep;
					EventDispatcher.SendEvent ("UserInforWidget_ShowEPAni", ep1, ep0);


				EventDispatcher.SendEvent("ShowLevelEP");
				},null,null);
			}
		}else if(GetNetTime && UserRoleManager.Instance.userRoleInfo.srvData.ep >= userRoleInfo.GetMaxEp()){
			// Reached when ep is at max; like the final branch it stops the countdown, and in this
			// class only InitEp sets IsStartEpTime back to true.
			IsStartEpTime = false;
		}else{
			IsStartEpTime = false;
		}
	}
	object[] OnMoneyChange(bool hasCallback, object[] options)
	{
		System.Collections.Generic.Dictionary<string, object> newdata	= (System.Collections.Generic.Dictionary<string, object>)options[2];
		// Copies all four currencies from the new money row and announces gold and diamond
		// together, whichever changed.
		userRoleInfo.srvData.gold 		= (int)newdata["gold"];
		userRoleInfo.srvData.diamond 	= (int)newdata["diamond"];
		userRoleInfo.srvData.pvpgold 	= (int)newdata["pvp_gold"];
		userRoleInfo.srvData.clggold 	= (int)newdata["clg_gold"];
		EventDispatcher.SendEvent(DataEventDef.Data_GoldChanged);
		EventDispatcher.SendEvent(DataEventDef.Data_DiamondChanged);
		return null;
	}
	public bool Init()
	{
		return true;
	}

	public void Clear()
	{
		// Update returns early while the role is null.
		userRoleInfo = null;
		_playerModuleStatus.Clear();
	}

	public void InitPlayerModuleStatus()
	{
		List<Dictionary<string, object>> moduleList = DataStore.Instance.Query("select * from player_module_status");
		for (int i = 0; i<moduleList.Count; i++)
		{
			PlayerModuleStatus status = new PlayerModuleStatus();
			status.type		= (int)moduleList[i]["type"];
			status.int1		= (int)moduleList[i]["int1"];
			status.int2		= (int)moduleList[i]["int2"];
			status.int3		= (int)moduleList[i]["int3"];
			status.int4		= (int)moduleList[i]["int4"];
			status.int5		= (int)moduleList[i]["int5"];
			status.int6		= (int)moduleList[i]["int6"];

			// The first row for each type wins; entries already cached are kept.
			if (!_playerModuleStatus.ContainsKey(status.type))
			{
				_playerModuleStatus.Add(status.type, status);
			}
		}
	}

	public void InitUserRoleData(System.Action Callback = null)
	{
		// The role is built from the local DB right away, then rebuilt in the LastLogin reply.
		userRoleInfo = new UserRoleInfo();

		UserRoleSrvData srvdata = UserRoleSrvData.CreateWithPlayerDB ();
		userRoleInfo.Init(srvdata);

		T_Player player = UserRoleSrvData.SelectPlayerTableData ();
		userRoleInfo.setPlayerTable(player);
		int lastLogin = player.last_login;

		Dictionary<string,string> dic = new Dictionary<string, string>();
		dic.Add("pid",srvdata.id.ToString());
		LastloginServer.Instance.LastLogin(dic, delegate(LitJson.JsonData data) {
			srvdata = UserRoleSrvData.CreateWithPlayerDB ();
			player = UserRoleSrvData.SelectPlayerTableData ();
			userRoleInfo.Init(srvdata);
			userRoleInfo.setPlayerTable(player);
			// Fires the three-day login event when Last_login minus the creation time's day of
			// year equals 2.
			if(userRoleInfo.playerTable.Last_login - TimeUtil.GetServerTS(userRoleInfo.playerTable.Create_time).DayOfYear == 2){
				SDK.SniperSDKMgr.GetInstance().adjustManager.Login3DaysEvent();
			}
			// Callback runs only on a successful LastLogin reply.
			if(Callback != null)
			{
				Callback();
			}
		} , null, null);

	}
	public PlayerModuleStatus GetPlayerModuleStatus(int type)
	{
		if (_playerModuleStatus.ContainsKey(type))
			return _playerModuleStatus[type];
		
		// Missing types are logged and give null, so callers must check.
		Debug.Log(string.Format("GetPlayerModuleStatus type={0} is no exist", type));
		return null;
	}

	public WeaponData GetUserRoleWeapon(WeaponPosType type)
	{
		// Only the primary slot is backed by data; every other slot gives null.
		if (type == WeaponPosType.Primary)
			return userRoleInfo.GetPrimaryWeapon();
		return null;
	}
	public int GetMoneyWithType(PriceType type)
	{
		int price = 0;
		switch (type){
		case PriceType.Gold:
			price = userRoleInfo.srvData.gold;
			break;
		case PriceType.Diamond:
			price = userRoleInfo.srvData.diamond;
			break;
		case PriceType.PKCoin:
			price = userRoleInfo.srvData.pvpgold;
			break;
		case PriceType.ChlgCoin:
			price = userRoleInfo.srvData.clggold;
			break;
		// Unknown price types give 0.
		default:
			break;
		}
		return price;
	}
	public bool IsPlayerId(int id)
	{
		return (userRoleInfo.srvData.id == id) ? true : false;
	}
}
