/*
 * Drives a PVE battle scene from spawn to result. On Start it subscribes OnBattleEnd to the
 * battle-end dispatcher event and calls BeginGame. BeginGame instantiates the soldier and may
 * first play an entry cutscene. It then builds the player's ActorData, registers the actor and
 * calls StartGame, which resets battle state, initialises tasks and moves the player in by the
 * chosen EnterMode. Win and lose task events go to OnGameWin and OnGameLose, which notify the task
 * system and send Battle_Win_Event with the result bool. The player field is only set by Init
 * inside StartGame, so the steps that use it must come after that call.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRoutine : MonoBehaviour
{
	public enum EnterMode  
	{  
		MOVE_BY_PATH,  
		CROUCH_AT_BUNKER,  
		MOVE_AFTER_SHOW  
	}

	public enum Weather
	{
		Default,
		Rain,
		Fog
	}

	/// <summary>
	/// Set by Init from the registered local player's agent, and null until StartGame has run.
	/// </summary>
	private AIPlayer player;

	public CloseUpNormalEvent[] closeUpConfigs;
	public EnterMode _enterMode;
	public Weather _stageWeather;
	/// <summary>
	/// Seconds handed to Invoke before DelayRain starts the rain sound; only used when
	/// _stageWeather is Rain.
	/// </summary>
	public float DelayRainTime;
    [Tooltip("是否在编辑模式下运行任务")]
    public bool isDebugLevel = false;    
    
    [Tooltip("关卡ID")]
	public int DebuglevelID = 0;

	[Tooltip("入场剧情镜头特写动画")]
	public int _EnterBattleAnimation;              //入场剧情镜头特写动画

	[Tooltip("退场剧情镜头特写动画")]
	public int _ExitBattleAnimation;				//退场剧情镜头特写动画


    private bool _isWin;
	/// <summary>
	/// The last failed task examined by OnGameLose and exposed through FailedTask; it stays null
	/// until a loss.
	/// </summary>
	private Task _failed;

	public Task FailedTask
	{
		get
		{
			return _failed;
		}
	}


	void Start()
	{
		// Registered before BeginGame so a result sent during start-up still reaches OnBattleEnd;
		// OnDestroy removes it again.
		EventDispatcher.RegEvent(BattleEventDef.Battle_Win_Event, OnBattleEnd);
		BeginGame();
	}

	void OnDestroy()
	{
		EventDispatcher.UnRegEvent(BattleEventDef.Battle_Win_Event, OnBattleEnd);
	}

	// The end of the battle (after its close-up): the result goes to the mode's end service, whose answer shows the win or lose page.
	object[] OnBattleEnd(bool hasCallBack, object[] options)
	{
		// Ignored unless the level manager reports a battle in progress; options[0] is the _isWin
		// bool sent by OnGameWin or OnGameLose.
		if (PVELevelManager.Instance.IsBattleProcessing) PVELevelManager.Instance.EndGame((bool)options[0]);
		return null;
	}

	void BeginGame()
	{
		// Level 100001 gets its own background music; any other level plays the stage's music only
		// when a stageLevel is set.
		if (SectionManager.Instance.CurLevelId != 100001)
		{
			if (SectionManager.Instance.stageLevel != null)
			{
				PVELevelManager.Instance
					.PlayBackGround(SectionManager.Instance
					                .stageLevel.music);
			}
		}
		else
		{
			PVELevelManager.Instance.PlayTurFirstBGM();
		}
		
		GameObject playerObj = CreatePlayer();
		// With an entry cutscene the soldier stays inactive and all set-up waits for the cutscene
		// callback. Otherwise the same steps run at once, plus the wave-based UI hiding and the
		// trial weapon display.
		if(_EnterBattleAnimation != 0)
		{
			playerObj.SetActive(false);
			GameRoutineAnimation.Instance.Playecutscenes(_EnterBattleAnimation,(() => {
				playerObj.SetActive(true);
				PVEGameManager.Instance.DataManager.ResetTempData();
				TutorialManager.CreateUITutorial();
				ActionController ac = playerObj.GetComponent<ActionController>();
				ActorData data = InitPlayerData();
				ac.InitWithData(data);
				Ixvovik.ActorManager.Instance.RegisterActor(ac, Ixvovik.GROUP_ID.LocalPlayer);
				
				PVECameraController.Instance.Init(0.0f);
				
				// Unsubscribing first keeps the handlers from being attached twice; removing a
				// delegate that is not attached does nothing.
				UnRegisterGameEvent();
				
				if(PVELevelManager.Instance.isDebug == true)
				{
					RegisterGameEvent();
				}
				else
				{
					// Outside debug, the win/lose handlers are not attached for PVP and Challenge
					// modes or for stage ids 1020 and 1030.
					if(GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.PVP && 
					   GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.Challenge &&
					   SectionManager.Instance.stageLevel.id != 1020 &&
					   SectionManager.Instance.stageLevel.id != 1030)
					{
						RegisterGameEvent();
					}
				}
				
				for (int i = 0; i < closeUpConfigs.Length; i++)
				{
					// Dictionary.Add throws if two configs share a closeUpType, so each type may
					// appear only once.
					closeUpTypes.Add(closeUpConfigs[i].closeUpType, closeUpConfigs[i]);	
				}
				
				// StartGame must follow RegisterActor because Init reads ActorManager.LocalPlayer;
				// AddPlayerAnimator must follow StartGame because it reads player.
				StartGame();
				
				AddPlayerAnimator(playerObj);
				if (SectionManager.Instance.CurLevelId == 100103)
				{
					PVEUIManager.Instance.HideAttackControl(true);
					PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
					
					ac.AIAgent.AniAgent.CrossFade("Base.Move.MoveUp", 1f);
					ac.AIAgent._weaponManager.MasterWeapon._weaponEffect.PlayPullOutSound();
				}
				
				PVEUIManager.Instance.indicator.ShowTaskLabel();
			}));
		}
		else
		{
			PVEGameManager.Instance.DataManager.ResetTempData();
			TutorialManager.CreateUITutorial();
			ActionController ac = playerObj.GetComponent<ActionController>();
			ActorData data = InitPlayerData();
			ac.InitWithData(data);
			Ixvovik.ActorManager.Instance.RegisterActor(ac, Ixvovik.GROUP_ID.LocalPlayer);
			
			PVECameraController.Instance.Init(0.0f);
			
			UnRegisterGameEvent();
			
			if(PVELevelManager.Instance.isDebug == true)
			{
				RegisterGameEvent();
			}
			else
			{
				if(GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.PVP && 
				   GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.Challenge &&
				   SectionManager.Instance.stageLevel.id != 1020 &&
				   SectionManager.Instance.stageLevel.id != 1030)
				{
					RegisterGameEvent();
				}
			}
			
			StartGame();
			AddPlayerAnimator(playerObj);
			if (SectionManager.Instance.CurLevelId == 100103)
			{
				PVEUIManager.Instance.HideAttackControl(true);
				PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
				
				ac.AIAgent.AniAgent.CrossFade("Base.Move.MoveUp", 1f);
				ac.AIAgent._weaponManager.MasterWeapon._weaponEffect.PlayPullOutSound();
			}
			else if (TaskLevel.Instance._waves.Length > 0
				&& TaskLevel.Instance._waves[0].BeAnimatorID == 0
				&& GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.TargetRange)
			{
				// Reached when the first wave has a BeAnimatorID of 0 and the mode is not
				// TargetRange: attack controls and crosshair are hidden and the task intro is
				// shown.
				PVEUIManager.Instance.HideAttackControl(true);
				PVEUIManager.Instance.crosshairMng.gameObject.SetActive(false);
				PVEUIManager.Instance.indicator.TaskShow();
			}

			PVEUIManager.Instance.indicator.ShowTrialWeapon();
			
			PVEUIManager.Instance.indicator.ShowTaskLabel();
		}

		if (_stageWeather == Weather.Rain)
		{
			// Invoke looks the method up by name, so renaming DelayRain breaks this call at run
			// time.
			Invoke("DelayRain", DelayRainTime);
		}
		
	}
	
	private void AddPlayerAnimator(GameObject playerobj)
	{
		Animator _ani = playerobj.GetComponent<Animator>();
		// The path is built from the primary weapon's prefab name, e.g. a prefab named Rifle loads
		// BattlePlayerAnimator/Mc_Base_Rifle. When nothing loads, the Animator keeps its current
		// controller.
		string cheat = "BattlePlayerAnimator/Mc_Base_" + player._weaponManager.MasterWeapon.WeaponInfo.prefab_name;
		
		UnityEngine.Object cheatObject = ResManager.GetInstance().Load(cheat);

		if (cheatObject != null)
		{
			_ani.runtimeAnimatorController = cheatObject as RuntimeAnimatorController;
		}
	}
	
	void DelayRain()
	{
		// The local player may be gone by the time the delayed call fires, so it is checked first.
		if (Ixvovik.ActorManager.Instance.LocalPlayer != null)
		{
			Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.RainDay();
		}
	}
	
	void RegisterGameEvent()
	{
		PVEGameEvents.Instance.OnGameWin += this.OnGameWin;   
		PVEGameEvents.Instance.OnGameLose += this.OnGameLose; 	
	}
	
	void UnRegisterGameEvent()
	{
		PVEGameEvents.Instance.OnGameWin -= this.OnGameWin; 	
		PVEGameEvents.Instance.OnGameLose -= this.OnGameLose; 
	}
	
	string enterPointPlayerName = "Player_Spawn_Points";
	string enter0Name = "EnterPoint";
	string bunker0Name = "Bunker0";
	private Dictionary<GameEndCloseUpType, CloseUpNormalEvent> closeUpTypes = new Dictionary<GameEndCloseUpType, CloseUpNormalEvent>();
	
	public void Init()
	{
		// The cast requires the local player's agent to be an AIPlayer; its TargetForward is
		// pointed at the spawn point.
		player = (AIPlayer)Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent;
		player.TargetForward = this.transform.Find(enterPointPlayerName);
	}
	
	private GameObject CreatePlayer()
	{
		// transform.Find searches only this object's children; if the spawn point is missing,
		// pos.gameObject throws.
		Transform pos = this.transform.Find(enterPointPlayerName);
		
		string _player = "Characters/Prefabs/Soldier_PVE";
		UnityEngine.Object res = ResManager.GetInstance().Load(_player);
		GameObject go = Instantiate(res, pos.gameObject.transform.position, pos.gameObject.transform.rotation) as GameObject;
		go.transform.SetParent(null);
		go.name = "Soldier";
		return go;
	}
	
	private ActorData InitPlayerData()
	{
		UserRoleInfo userRoleInfo = UserRoleManager.Instance.userRoleInfo;
		ActorData data = new ActorData();
		// Without role info, debug data fills the ActorData only in the editor while debugging;
		// otherwise a default ActorData is returned.
		if (userRoleInfo != null)
		{
			data.hp = userRoleInfo.roleAttr.maxHp;
			data.sp = 0;
			data.totalSp = 20000;
			data.armor = userRoleInfo.roleAttr.defense;
			// Three weapon slots are created, but only the first, the primary weapon, is filled
			// here.
			data.playerWeapons = new WeaponData[3] ;
			data.playerWeapons[0] = userRoleInfo.GetPrimaryWeapon();
			
			data.criticalPercent = userRoleInfo.roleAttr.critRate;
			//获得弹夹装弹速度为 1 + 0.2f;
			data.reloadSpeedFactor = 1 + userRoleInfo.roleAttr.reloadSpeedFactor;
			
			data.propCdFactor = userRoleInfo.roleAttr.propCdFactor;
			// Base speed 5 is scaled by the move bonus: a moveSpeedFactor of 0.2 gives 5 × 1.2 =
			// 6.
			data.speed = 5.0f * (1 + userRoleInfo.roleAttr.moveSpeedFactor);
			
			//技能伤害加成
			data.propStrength = userRoleInfo.roleAttr.propStrength;


            data.hat = userRoleInfo.srvData.hat;
            data.mask = userRoleInfo.srvData.mask;
			
			// 教学模式下不需要技能
			if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.Tutorial)
			{
				// skills is static, so it is cleared first to drop entries left from an earlier
				// battle.
				skills.Clear();
                AddSkill(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, UserRoleManager.Instance.userRoleInfo.GetPrimarySkillCount());
				AddSkill(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, UserRoleManager.Instance.userRoleInfo.GetSecondarySkillCount());
				data.skills = skills;
			}
		}
		else if (PVELevelManager.Instance.isDebug && Application.isEditor)
		{
			// 单机开发模式下，使用调试的数据
			PVELevelManager.Instance.TryToUseDebugData(data);
		}

		return data;
	}

	/// <summary>
	/// Shared by all GameRoutine instances; AddSkill appends to it.
	/// </summary>
	private static List<EquipSkill> skills = new List<EquipSkill>();
    
	private void AddSkill(int SkillItemID, int SkillCount)
	{
		int skillItemID = SkillItemID;
        // An item id of 0 means the slot is empty, so nothing is added.
        if(skillItemID == 0)
        {
            return;
        }
		
		int skillCount = SkillCount;


		// Looks up the SkillBase row whose iItemResId matches the item id; an unknown id adds
		// nothing.
		Ixvovik.SkillBase skilldata = Ixvovik.DAO<Ixvovik.SkillBase>.GetInfoWithCondition("SkillBase", "iItemResId", skillItemID);

		if (skilldata == null)
		{
			return;
		}
		
		EquipSkill es = new EquipSkill(0, skilldata.id, skillCount, 0);
		
		// With a count of 0 the looked-up skill is replaced by a fixed EquipSkill, so skilldata.id
		// goes unused.
		if(skillCount == 0)
		{
            es= new EquipSkill(0, 1, 3, 0);
			
		}
		skills.Add(es);
	}
	
	public void StartGame()
	{
		// Pause state, tasks, living pawns and battle data are reset before Init, so nothing from
		// an earlier run carries over.
		GameRoot.Instance.ResumeGame();
		TaskManager.Instance.Clear();
		Pawn.AlivedPawns.Clear();
		PVEGameManager.Instance.ClearBattleData();
		Init();
		
		// The debug path forces DebuglevelID as the sub-level and loads tasks before GameStart.
		// The normal path starts the level first, then loads tasks for CurLevelId.
		if (isDebugLevel)
		{
			SectionManager.Instance.SetSubLevelId(DebuglevelID);
			TaskManager.Instance.InitTaskWithStageId(DebuglevelID);
			PVELevelManager.Instance.GameStart();
			
			LevelScoreManager.Init(SectionManager.Instance.CurLevelId);
		}
		else
		{
			PVELevelManager.Instance.GameStart();
            
			// 准备任务数据
			TaskManager.Instance.InitTaskWithStageId(SectionManager.Instance.CurLevelId);
			LevelScoreManager.Init(SectionManager.Instance.CurLevelId);
		}

		// The actor is spawned before the switch, so every entry mode acts on a spawned player.
		player.AcOwner.Spawn();
        
        // 进入场景的方式
        switch (_enterMode)
        {
            case EnterMode.CROUCH_AT_BUNKER: //蹲在掩体后
                DirectEnterGame();
                break;
            case EnterMode.MOVE_BY_PATH: //先移动到正确位置
                FindPathEnterGame();
                break;
            case EnterMode.MOVE_AFTER_SHOW: //镜头展示结束后移动到正确位置
                PVEUIManager.Instance.Hide();
                player.AniAgent.animator.Play("Base.Idle");
                // DirectEnterGame runs after a delay equal to the length, in seconds, of the
                // current state on animator layer 0.
                Invoke("DirectEnterGame", player.AniAgent.animator.GetCurrentAnimatorStateInfo(0).length);
                break;
        }
		PVEUIManager.Instance.indicator.timmer.transform.parent.gameObject.SetActive(false);
		TaskLevel.Instance.StartSpawnEnemy();
		TaskManager.Instance.OnGameStart();

		PVEUIManager.Instance.EnableAwardMode(false);
	}

	// 直接移动到掩体后面
	private void DirectEnterGame()
    { 
		// GameObject.Find searches the whole scene for an active object named Bunker0; if none
		// exists, .gameObject throws.
		GameObject bunker0 = GameObject.Find(bunker0Name).gameObject;
		Bunker bunker = bunker0.GetComponent<Bunker>();
		player.GotoBunker0(bunker);
	}
	
	/// <summary>
	/// Teleports the player to EnterPoint, hides the battle controls, then paths to the bunker,
	/// waiting 1.5 s first when the boss mode is Stand.
	/// </summary>
	public void MakePlayerEnterAfterShow()
	{
		Transform enter0 = transform.FindChild(enter0Name);
		player.cachedTr.position = enter0.position;
		player.cachedTr.rotation = enter0.rotation;
		PVEUIManager.Instance.HideBattleControl();

		if (TaskLevel.Instance.bossMode == BossMode.Stand)
		{
			Invoke("MakePlayerGetPosition", 1.5f);
		}
		else
		{
			MakePlayerGetPosition();
		}
	}
	
	
	private void FindPathEnterGame()
	{
	    // Battle controls stay hidden while the player is teleported to the spawn point and then
	    // sent along a path to cover.
	    PVEUIManager.Instance.HideBattleControl();
	    
		//让玩家先移动到进入点
		MakePlayerEnter();
		//然后移动到掩体后
		MakePlayerGetPosition();
	}
	
	//移动到进入点
	private void MakePlayerEnter() 
	{	
		GameObject enter = transform.Find(enterPointPlayerName).gameObject;
		player.cachedTr.position = enter.transform.position;
		player.cachedTr.rotation = enter.transform.rotation;
		player.cachedTr.forward = enter.transform.forward;
	}
	
	//通过寻路方式移动掩体后
	private void MakePlayerGetPosition()
	{
		GameObject bunker0 = GameObject.Find(bunker0Name).gameObject;
		Bunker bunker = bunker0.GetComponent<Bunker>();
		// FindPathToPos receives both the cover point and the bunker it belongs to.
		Vector3 pos = bunker.GetCoverPosition();
		player.FindPathToPos(pos, bunker);
	}	
	
	
	private void OnGameLose(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
	{
		// The failure close-up starts before any task bookkeeping.
		PVELevelManager.Instance.PlayCloseUpFailed();
		_isWin = false;

        //该去了胜利条件逻辑归到任务系统统一发送通知 此处只负责通知结算
		if(!GlobalMiscData.Instance.isChallengeGame())
        {
            UnRegisterGameEvent();
        	TaskManager.NotifyGameEnd();                       
        }

		GameEventTaskFail info = args as GameEventTaskFail; 
		// Each failed task becomes _failed and sends one Battle_Win_Event with false. A
		// TaskPlayerDead ends the loop, so FailedTask ends up as that task or as the last one in
		// the list. args must be a GameEventTaskFail, or info.list throws.
		for(int i = 0;i < info.list.Count;i++)
		{
			_failed = info.list[i];
			if(info.list[i] is TaskPlayerDead)
			{
				EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);  
				break;
			}
			if(info.list[i] is TaskKillTarget)
			{
				EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);  
			}
            else if(info.list[i] is TaskBossEscape)
            {
                EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);
            }
			else
			{
				EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);  
			}
		}
	}

	private void OnGameWin(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
	{
        //该去了胜利条件逻辑归到任务系统统一发送通知 此处只负责通知结算
		if(_ExitBattleAnimation != 0)
		{
			PVEUIManager.Instance.Hide();
			GameRoutineAnimation.Instance.Playecutscenes(_ExitBattleAnimation,(() => {
				PVEUIManager.Instance.Show();
				TaskManager.NotifyGameEnd();
				_isWin = true;
				UnRegisterGameEvent();
				GameEventTaskWin info = args as GameEventTaskWin; 
				// If args is not a GameEventTaskWin or has no list, the end is still notified and
				// the handlers are removed. No Battle_Win_Event is sent, so OnBattleEnd never
				// runs.
				if(info == null || info.list == null)
					return;
				        
		        EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);        
			}));
		}
		else
		{
			TaskManager.NotifyGameEnd();
			
			_isWin = true;
			UnRegisterGameEvent();
			GameEventTaskWin info = args as GameEventTaskWin; 
			if(info == null || info.list == null)
				return;
			        
	        EventDispatcher.SendEvent(BattleEventDef.Battle_Win_Event, _isWin);  
		}
		
		
	}
}
