using System.IO;
//
//  游戏根结点
//

using UnityEngine;
using Ixvovik;

public class GameRoot : MonoBehaviour{
	

	//【简历网络版本号，服务器提示有新版本可更新】
	static public int netStatVersion = 2;

	//  单例控制部分
	//

	// 锁
	private static readonly object _lock = new object();

	// 游戏根结点实例
	private static GameRoot _instance = null;

	// 防止OnDestroy后生成新的
	private static bool isQuiting = false;

	// 获取实例，若有必要则新生成一个
	public static GameRoot Instance
	{
		get {
			if (!isQuiting) {
				if(_instance == null) {
					lock(_lock) {
						if(_instance == null) {
							GameObject gameObject = GameObject.Find("GameRoot");
							if(gameObject == null){
								gameObject = new GameObject("GameRoot");
							}
							_instance = gameObject.AddComponent<GameRoot>();
							_instance.Initialize();
						}
					}
				}
				return _instance;
			}
			return null;
		}
	}

	//  管理器
	//

	[HideInInspector]
	public SectionManager sectionManager;
	[HideInInspector]
	public HitEffectManager hitEffectManager;
	[HideInInspector]
	public PageManager pageManager;
	[HideInInspector]
	public UserDataManager userDataManager;
	[HideInInspector]
	public DBManager dbManager;
	[HideInInspector]
	public DBListManager dbListManager;
	[HideInInspector]
	public HttpManager httpManager;
	[HideInInspector]
	public HudManager hudManager;
	[HideInInspector]
	public PVEGameManager pveGameManager;
	[HideInInspector]
	public UIAudioManager uiAudioManager;
	[HideInInspector]
	public PVEGameEvents gameEvents;
	[HideInInspector]
	public TaskManager taskManager;
	[HideInInspector]
	public AdvertisingManager advertisingManager;
	[HideInInspector]
	public StorageManager storageManager;
	[HideInInspector]
	public StageManager stageManager;
	[HideInInspector]
	public UserRoleManager userRoleManager;
	[HideInInspector]
	public PushgitManager pushgiftManager;
	[HideInInspector]
	public LoginManager loginManager;
	[HideInInspector]
	public LocalDataManager localDataManager;
	[HideInInspector]
	public StaticValueManager staticValueManager;
	[HideInInspector]
	public StoreManager storeManager;
	[HideInInspector]
	public ATMManager atmManager;
	[HideInInspector]
	public NotifyMsgManager notifyMsgManager;
	[HideInInspector]
	public NotificationManager notificationManager;
	[HideInInspector]
	public TimeManager timeManager;
	[HideInInspector]
	public SystemTaskManager systemTaskManager;
	[HideInInspector]
	public RateUtil rateUtil;
	[HideInInspector]
	public BroadcastManager broadcastManager;
	[HideInInspector]
	public DropDataManager dropDataManager;
	[HideInInspector]
	public ServerEventManager serverEventManager;
	[HideInInspector]
	public AwardGetInfo awardgetinfo;
	[HideInInspector]
	public FrameWork.Commercialization.VipController vipController;
	[HideInInspector]
	public SubTutorialManager subTutorialManager;
	[HideInInspector]
	public WeaponPartUpgradeManager weaponPartUpgradeManager;
	[HideInInspector]
	public BattleBotManager battleBotManager;

	///////////////////////////////
	//  引擎生命周期相关函数
	//
	
	// 当对象生成时的行为
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	void Start(){
	}

	void Initialize(){

		// 初始化hud管理器
		hudManager = this.gameObject.AddComponent<HudManager>();
		hudManager.Init();
#if UNITY_ANDROID && (NODE_SDK || UC_NS_SDK)
		SDK.SniperSDKMgr.GetInstance().InitALLSDK();
		SDK.SniperSDKMgr.GetInstance().adjustManager.LaunchEvent();
		SDK.SniperSDKMgr.GetInstance().adjustManager.LaunchUser();
#endif
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		if (Object.FindObjectOfType<ImageCache> () == null) {
			Object.Instantiate(ResManager.GetInstance().Load("Prefabs/ImageCache"));
		}

		// 初始化区域管理器
		sectionManager = this.gameObject.AddComponent<SectionManager>();
		sectionManager.Init();
		
		// 初始化数据管理器
		dbManager = this.gameObject.AddComponent<DBManager>();
		dbManager.Init();

		// 初始化数据列表管理
		dbListManager = this.gameObject.AddComponent<DBListManager>();
		dbListManager.Init();
		
		// 初始化静态数据管理器
		staticValueManager = this.gameObject.AddComponent<StaticValueManager>();
		staticValueManager.Init();

		// 初始化页面管理器
		pageManager = this.gameObject.AddComponent<PageManager>();
		pageManager.Init();

		// 初始化个推管理器
		pushgiftManager = this.gameObject.AddComponent<PushgitManager>();
		pushgiftManager.Init();

		// 初始化用户数据管理器
		userDataManager = this.gameObject.AddComponent<UserDataManager>();
		userDataManager.Init();
		
		// 初始化网络通信器
		httpManager = this.gameObject.AddComponent<HttpManager>();
		httpManager.Init();
		
		// 初始化PVE模式的管理器
		pveGameManager = this.gameObject.AddComponent<PVEGameManager>();
		pveGameManager.Init();

		gameEvents = this.gameObject.AddComponent<PVEGameEvents>();
		gameEvents.Init();
		
		// 任务管理器
		taskManager = this.gameObject.AddComponent<TaskManager>();
		taskManager.Init();
		
		// 广告管理器
		advertisingManager = this.gameObject.AddComponent<AdvertisingManager>();
		advertisingManager.Init();


		// 仓库管理器
		storageManager = this.gameObject.AddComponent<StorageManager>();
		storageManager.Init();
			
		// 章节管理器
		stageManager = this.gameObject.AddComponent<StageManager>();
		stageManager.Init();
		
		// 用户角色管理器
		userRoleManager = this.gameObject.AddComponent<UserRoleManager>();
		userRoleManager.Init();

		// 登陆管理器
		loginManager = this.gameObject.AddComponent<LoginManager>();
		loginManager.Init();

		// 本地数据管理器
		localDataManager = this.gameObject.AddComponent<LocalDataManager>();
		localDataManager.Init();


		// uiAudio管理器
		uiAudioManager = this.gameObject.AddComponent<UIAudioManager>();
		uiAudioManager.Init();
		
		//商店管理器
		storeManager = this.gameObject.AddComponent <StoreManager>();
		storeManager.Init();
		
		// ATM管理器
		atmManager = this.gameObject.AddComponent<ATMManager>();
		atmManager.Init();

#if UNITY_ANDROID
		SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.InitializeSDK();
#endif
		//消息通知管理器
		notifyMsgManager = this.gameObject.AddComponent<NotifyMsgManager>();
		notifyMsgManager.Init();

		// 系统任务管理器
		systemTaskManager = this.gameObject.AddComponent<SystemTaskManager>();
		systemTaskManager.Init();

		// 通知系统管理器
		notificationManager = this.gameObject.AddComponent<NotificationManager>();
		notificationManager.Init();
		
		// 系统时间管理器
		timeManager =  this.gameObject.AddComponent<TimeManager>();
		timeManager.Init();
		
		// 喜欢游戏管理器
		rateUtil = this.gameObject.AddComponent <RateUtil>();
		

		// 全服广播管理器
		broadcastManager = this.gameObject.AddComponent<BroadcastManager>();
		broadcastManager.Init();
		
		// 物抓管理
		dropDataManager = this.gameObject.AddComponent<DropDataManager>();
		dropDataManager.Init();
		
		// 服务事件管理
		serverEventManager = this.gameObject.AddComponent<ServerEventManager>();
		serverEventManager.Init();

		vipController = this.gameObject.AddComponent<FrameWork.Commercialization.VipController>();
		vipController.Init();

		subTutorialManager = this.gameObject.AddComponent<SubTutorialManager>();
		subTutorialManager.Init();

		// 武器部件升级管理器
		weaponPartUpgradeManager = this.gameObject.AddComponent<WeaponPartUpgradeManager>();
		weaponPartUpgradeManager.Init();

        // 战斗机器人管理器
        battleBotManager = this.gameObject.AddComponent<BattleBotManager>();
        battleBotManager.Init();

		InitLogSystem();

		Random.seed = System.Environment.TickCount;
		
	}

	public StreamWriter logWriter;
	void InitLogSystem()
	{
		if (Application.isEditor) {   // 现在log添加和删除插件没有用正常手段，测试会发抖，故编辑器还是正常输出
			return;
		}
		Application.logMessageReceived += HandleLog;

		string logFilePath = Path.Combine(Application.temporaryCachePath, string.Format("unity_log_{0}.txt", string.Format("{0:MM_dd_HH_mm_ss}", System.DateTime.Now)));
		logWriter = new StreamWriter(new FileStream(logFilePath, FileMode.Append));
	}
	void HandleLog(string condition, string stackTrace, LogType type)
	{
		if (Application.isEditor) {   // 现在log添加和删除插件没有用正常手段，测试会发抖，故编辑器还是正常输出
			return;
		}
		if(type == LogType.Exception || type == LogType.Error)
		{
			logWriter.WriteLine(condition);
			logWriter.WriteLine(stackTrace);
			logWriter.Flush();
		}
	}
	private void OnDestroy()
	{
		isQuiting = true;

		Application.logMessageReceived -= HandleLog;
		if (logWriter != null) {
			logWriter.Close();
		}
	}
	//  场景管理相关方法(可以选做)
	//

	public static readonly string TUTORIAL_01 = "Tutorial01";
	
	public static readonly string TUTORIAL_02 = "scenes_city00_01";

	public static readonly string TUTORIAL_03 = "Tutorial03";

	public static readonly int SecondWeaponID = 114;


	public void PauseGame(){	//暂停游戏
		Time.timeScale = 0.0f;
	}
	
	public void ResumeGame(){	//恢复游戏
		Time.timeScale = 1.0f;
	}
	
	public void DisableDamageOnPlayer(){	//使角色不受伤害
		if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TeamPVE)
			return;
		ActorManager.Instance.LocalPlayer.SetInvincible(true, 100f);
	}
	
	public void EnableDamageOnPlayer(){	//使角色受伤害
		if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TeamPVE)
			return;
		ActorManager.Instance.LocalPlayer.SetInvincible(false, 100f);
	}
	
	public static void SetTimeScale(float scale){
		Time.timeScale = scale;
	}
	
	
	public static int first_Ingame = 0;
	public static void GC() {
        Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			if (TutorialManager.UIInstance != null&&TutorialManager.UIInstance.Phases!=null)
			{
				if(!TutorialManager.UIInstance.Phases.IsProcessingTutorial){
					//此时没有教程任务.
					if(PageManager.Instance!=null){
						if(PageManager.Instance.GetCurPageName() == "EnterBlackList")
							return;
					}

					OnClickBack();
				}
			} 
			else if (Application.loadedLevelName == "UIScene")
			{
				if(PageManager.Instance!=null){
					if(PageManager.Instance.GetCurPageName() == "EnterBlackList")
						return;
				}
				OnClickBack();
			}
		} 
		else if (Input.GetKeyDown(KeyCode.Home)) 
		{
			OnClickHome();
		}
	}

	void OnClickHome(){

	}

	void OnClickBack(){
		// 新手教程时点击不起作用
		if(TutorialManager.UIInstance!=null&&Booter._isUnderMask){
			return;
		}

		if(HudManager.Instance.WaitViewIsShow()){
			return;
		}

		if(PageManager.Instance != null && PageManager.Instance.IsInUIScene){
			//重复弹出框
            //依次遍历全局上下左右没有关闭的窗口即可退出，从右到左从下到上逆序进行弹出
            PopPageBase popPage = PageManager.Instance.GetTopStackPopPage();
            if (popPage != null)
            {
                popPage.Close();
            }
			// 检查页面跳转模块是否预留链接
			else if(EventDispatcher.SendEvent(UIEventKeyDef.UI_Click_Back_Key)==null){
				if (!PageManager.Instance.IsRootPage()) {
					PageManager.Instance.Back();
				}
				else{
					// 退出游戏
					PopQuitView();
				}
			}
		}
		else{
			if (PVEUIManager.Instance != null) {
				PVEUIManager.Instance.ShowPause ();
			}
		}
		
	}
	

	private void PopQuitView(){
		SimplePopPage.Options simplePopOption = new SimplePopPage.Options ();
		simplePopOption.style = SimplePopPage.Style.TwoBtn;
		simplePopOption.title = Localization.Instance.GetText("warn001");
		simplePopOption.content = Localization.Instance.GetText("warn070");
		simplePopOption.tipLBtn = Localization.Instance.GetText("set006");
		simplePopOption.tipRBtn = Localization.Instance.GetText("set005");
		simplePopOption.actionRBtn =  delegate() {			
			Application.Quit ();
		};

		HudManager.Instance.PopSimplePopView (simplePopOption);
	}
	
	/// <summary>
	/// Raises the pause event.
	/// </summary>
	/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) {
			if(PVEUIManager.Instance == null)
				return;
			PVEUIManager.Instance.ShowPause();
		}
	}
	
	//返回UI界面
	void BackToUI(){
		PageManager.Instance.GoScene("UIScene", new System.Object[]{"CoopPage"});
	}	
}
