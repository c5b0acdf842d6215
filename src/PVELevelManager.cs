/*
 * Runs one PVE battle from scene load to the result screen. Awake registers the first instance as
 * the shared Instance, records the player's level and experience for the later progress bar, loads
 * stage prefabs for some game modes, and adds two audio sources: one for music and one for
 * effects. GameStart opens the battle UI and starts the clock. EndGame halts the AI, packs the
 * task conditions and score statistics into a parameter dictionary, and sends it to the
 * end-of-stage service for the current game mode. That service's callbacks store the response or
 * error code and call TryShowResult, which shows the win or fail screen or an error popup.
 */
using System;
using System.Collections.Generic;
using Ixvovik;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using LitJson;

public class PVELevelManager : MonoBehaviour {

    /// <summary>
    /// Index 0 holds the music for PlayBackGround(1), because that method shifts its argument down
    /// by one.
    /// </summary>
    public AudioClip[] _backgroundMusics;//在关卡中有人物对话的背景音乐
    public AudioClip[] awardCountDownEffect;
    //增加一个主界面背景音乐
    public AudioClip FirstBGM;

    public AudioClip _winMusic;//胜利后的背景音乐
    public AudioClip _failedMusic;//失败后的背景音乐
    public AudioClip _closeupMissionSucc;
    public AudioClip _closeupMissionFail;

    //闯关模式的背景音乐
    public AudioClip _challengeStageResult;//过关
    public AudioClip _challengeScore;//报分
    public AudioClip _RankUP;//升级
    public AudioClip _RainMusic;//雨声
    public AudioClip _chaeseMusic;//追击音乐

    /// <summary>
    /// Neither field is read in this class; TryToUseDebugData calls debugMode directly, whatever
    /// isDebug holds.
    /// </summary>
    public bool isDebug;
    public DebugMode debugMode;//PVE副本调试
    
    //撤离摄像机缩放曲线
    public AnimationCurve curve;

    /// <summary>
    /// SubTimeContinue is the length in real seconds of the slow-motion tween in SubTimeScale, and
    /// SubTimePower is the time scale it heads toward.
    /// </summary>
    public float SubTimeContinue;
    public float SubTimePower;

    /// <summary>
    /// Set from the stage table's guardtime column each time GameStart runs.
    /// </summary>
    public float Guardtime { 
        get{
            return _guardtime;
        }
        set
        {
            _guardtime = value;
        }
    }
    /// <summary>
    /// GameStart resets this to false, so a new battle never inherits the previous value.
    /// </summary>
    public bool IsBulletFlyTime
    { 
        get
        {
            return _IsBulletflyTime;
        }
        set
        {
            _IsBulletflyTime = value;
        }
    }

    private ActionController player;
    private AudioSource _audioSource;
    private AudioSource _effectAudioSource;

    //兼容积分副本和普通pve的操作基础
    private float _gameStartTime;
    private float _gameEndTime;
    /// <summary>
    /// The difference between the Time.time values taken in GameStart and EndGame, for example 95.5
    /// - 10.0 = 85.5, which EndGame sends as "time". Time.time is scaled time, so periods slowed by
    /// SubTimeScale add less than their real duration.
    /// </summary>
    public float GameTime { get { return _gameEndTime - _gameStartTime; } }

    //开始游戏的时间
    public float GameStartTime { get { return _gameStartTime; } }

    #region 关卡结束时发送的数据
    //错误码
    int _errorCode;
    // 发送数据的返回值
    JsonData _responseData;
    /// <summary>
    /// Chooses the branch in TryShowResult; the service callbacks in EndGame write it.
    /// </summary>
    ResponseType _responseType;
    Dictionary<String, int> _taskTempDic;
    #endregion

    #region 关卡成功界面请求
    /// <summary>
    /// TryShowResult raises these flags to mark which source has reported: the close-up sequence or
    /// the HTTP response.
    /// </summary>
    private bool _isCloseUpEnd = false;
    private bool _isRequestEnd = false;
    #endregion

    /// <summary>
    /// Captured in Awake, before the battle changes anything, so OnLevelSuccess can compare them
    /// with the server's updated values.
    /// </summary>
    private int _oldLevel;
    private float _oldExpPercent;

    public static PVELevelManager Instance
    {
        get
        {
            return _instance;
        }
    }
    private static PVELevelManager _instance;

    /// <summary>
    /// Only the first instance registers. A later one destroys just this component, not its
    /// GameObject, and skips all setup.
    /// </summary>
    void Awake()
    {
        if (null == _instance)
        {
            _instance = this;
        }
        else
        {
            Destroy(this);
            return;
        }    

        // Without a user role manager, Awake stops here and none of the setup below runs,
        // including adding the audio sources.
        if (UserRoleManager.Instance==null)
        {
            return;
        }
        UserRoleInfo info = UserRoleManager.Instance.userRoleInfo;
        if (info != null)
        {
            _oldLevel = UserRoleManager.Instance.userRoleInfo.srvData.lv;                  // 旧等级
            int exp = UserRoleManager.Instance.userRoleInfo.srvData.exp;
            // Progress within the current level. For example, 300 exp toward a next-level need of
            // 1000 gives 0.3.
            int needExp = UserRoleInfo.GetNeedExpByLv(_oldLevel + 1);
            _oldExpPercent = (float)exp / (float)needExp;
            if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.Normal)
            {
            }
            else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE ||
                     GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode ||
                     GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList ||
                     GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
            {
                LoadCityStage();
            }
        }
        else
        {
            // With no role info, bunker HP comes from the scene's own TaskLevel. Bunkers are
            // initialised only if both components exist, the level id is non-zero, and
            // SectionManager accepts the id as a sub-level.
            TaskLevel tLevel = FindObjectOfType<TaskLevel>();
            BunkersInitor bunkerInitor = FindObjectOfType<BunkersInitor>();
            if (tLevel != null && bunkerInitor != null && tLevel._levelId != 0 && SectionManager.Instance.SetSubLevelId(tLevel._levelId))
            {
                bunkerInitor.Init(SectionManager.Instance.PlayerBunkerHp, SectionManager.Instance.EnemyBunkerHp, SectionManager.Instance.BarrelHp, SectionManager.Instance.BarrelDamage);
            }
        }
        if (null == _audioSource)
        {
            // The music source, used by the background, rain, chase, win, fail and close-up
            // methods.
            _audioSource = gameObject.AddComponent<AudioSource>();
        }
        if (null == _effectAudioSource)
        {
            _effectAudioSource = gameObject.AddComponent<AudioSource>();
            // A spatialBlend of 0 makes the effect source fully 2D, so its volume does not depend
            // on where the listener stands.
            _effectAudioSource.spatialBlend = 0;
        }
    }
    
    /// <summary>
    /// 加载关卡中预设的数据
    /// </summary>
    private void LoadCompaignStage()
    {
        // 加载炮台
        string bunkerPath = SectionManager.Instance.BunkerPath;
        // Loads the bunker prefab named by SectionManager and initialises it with the section's
        // player, enemy and barrel HP and the barrel damage, before parenting it under the object
        // named "scene".
        UnityEngine.Object bunkerAsset = ResManager.GetInstance().Load(bunkerPath);
        GameObject gameObj = Instantiate(bunkerAsset) as GameObject;
        BunkersInitor gameBankerScript = gameObj.GetComponent<BunkersInitor>();
        gameBankerScript.Init(SectionManager.Instance.PlayerBunkerHp, SectionManager.Instance.EnemyBunkerHp, SectionManager.Instance.BarrelHp, SectionManager.Instance.BarrelDamage);
        gameObj.transform.SetParent(GameObject.Find("scene").transform,false);//不然会影响坐标

        // 加载关卡数据
        string cfgPath = SectionManager.Instance.LevelConfigPath;
        UnityEngine.Object configAsset = ResManager.GetInstance().Load(cfgPath);
        GameObject cfg = Instantiate(configAsset) as GameObject;
        // Renamed so the instance does not carry the "(Clone)" suffix that Instantiate adds.
        cfg.name = "LevelConfig";
    }

    /// <summary>
    /// 加载城市关卡中预设的数据
    /// </summary>
    private void LoadCityStage()
    {
        string path = string.Empty;
        int id = SectionManager.Instance.stageLevel.id;
        // Stage 1020 loads neither the animator prefab nor the level config prefab.
        if (id==1020)
        {
            return;
        }
        // path is empty here, so both loads use the SectionManager paths unchanged.
        string cfgPath = SectionManager.Instance.AnimatorConfigPath + path;
        UnityEngine.Object configAsset = ResManager.GetInstance().Load(cfgPath);
        GameObject cfg = Instantiate(configAsset) as GameObject;
        // Fixed names replace the "(Clone)" suffix on both instances.
        cfg.name = "AnimatorManager";
        
        string lvPath = SectionManager.Instance.LevelConfigPath + path;
        UnityEngine.Object lvAsset = ResManager.GetInstance().Load(lvPath);
        GameObject lvCfg = Instantiate(lvAsset) as GameObject;
        lvCfg.name = "LevelConfig";
    }

    void OnDestroy()
    {
        if (_taskTempDic != null)
        {
            _taskTempDic.Clear();
            _taskTempDic = null;
        }
        // The static is cleared only when this object is the registered one, so destroying a
        // rejected duplicate leaves the live instance in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }
    //游戏开始
    public void GameStart()
    {
        // Stays true until EndGame clears it; IsBattleProcessing exposes it.
        _isBattleProcessing = true;
        //加载界面
        GameObject gameObj=Instantiate(ResManager.GetInstance().Load("Prefabs/Pve/BattleUI_PVE")) as GameObject;
        // Named "BattleUI" without the clone suffix.
        gameObj.name = "BattleUI";
        gameObj.SetActive(true);

        //在 GameStart 时才判定场景开始，关卡通关极限时间清空机制
        _gameStartTime = Time.time;

        // Looks up the stage row for SectionManager's current level id and copies its guardtime.
        Guardtime = Ixvovik.DAO<Ixvovik.StageLevel>.GetById(SectionManager.Instance.CurLevelId).guardtime;
        IsBulletFlyTime = false;
    }

    /// <summary>
    /// 播放新手教程背景音乐
    /// </summary>
    public void PlayTurFirstBGM()
    {
        // Plays once at full volume on the music source, replacing any current music.
        _audioSource.loop = false;
        _audioSource.clip = FirstBGM;
        _audioSource.volume = 1f;
        _audioSource.Play();
    }

    /// <summary>
    /// 播放雨声背景音乐
    /// </summary>
    public void PlayRain()
    {
        _audioSource.loop = true;
        _audioSource.clip = _RainMusic;
        _audioSource.volume = 1f;
        _audioSource.Play();
    }
    /// <summary>
    /// Puts the rain loop on the effect source so it can sound together with music on the other
    /// source; a later PlayEffect-style call will replace it.
    /// </summary>
    public void PlayRainEffect()
    {
        _effectAudioSource.loop = true;
        _effectAudioSource.clip = _RainMusic;
        _effectAudioSource.volume = 2f;
        _effectAudioSource.Play();
    }

    public void PlayChase(float delay)
    {
        _audioSource.loop = true;
        _audioSource.clip = _chaeseMusic;
        _audioSource.volume = 0.85f;
        // The chase music loops, and playback starts after delay seconds.
        _audioSource.PlayDelayed(delay);
    }

    //特色关卡 「成功」 和「失败」音效配置入口

    /// <summary>
    /// 播放特色任务成功的背景音乐
    /// </summary>
    public void PlayCloseUpSucc()
    {
        // Unlike the win and fail music, the close-up clips play without checking the music
        // setting or whether the source exists.
        _audioSource.loop = false;
        _audioSource.clip = _closeupMissionSucc;
        _audioSource.Play();
    }

    /// <summary>
    /// 播放特色任务失败的背景音乐
    /// </summary>
    public void PlayCloseUpFailed()
    {       
        _audioSource.loop = false;
        _audioSource.clip = _closeupMissionFail;
        _audioSource.Play();
    }

    public void PlayEffect(int index)
    {
        // Index must lie within awardCountDownEffect, or the array access throws. Stopping first
        // replaces any effect still playing on the shared effect source.
        _effectAudioSource.Stop();
        _effectAudioSource.loop = false;
        _effectAudioSource.clip = awardCountDownEffect[index];
        _effectAudioSource.Play();
    }

    public void PlayGuoguan()
    {
        _effectAudioSource.Stop();
        _effectAudioSource.loop = false;
        _effectAudioSource.clip = _challengeStageResult;
        _effectAudioSource.Play();
    }

    public void PlayScore()
    {
        _effectAudioSource.Stop();
        _effectAudioSource.loop = false;
        _effectAudioSource.clip = _challengeScore;
        _effectAudioSource.Play();
    }

    public void PlayRankUp()
    {
        _effectAudioSource.Stop();
        _effectAudioSource.loop = false;
        _effectAudioSource.clip = _RankUP;
        _effectAudioSource.Play();
    }

    /// <summary>
    /// 在关卡开始时调用，播放背景音乐
    /// </summary>
    /// <param name="Index"></param>
    public void PlayBackGround(int Index)
    {
        // The argument is 1-based. PlayBackGround(1) plays element 0, while 0, or a value above
        // the array length, plays nothing.
        Index--;
        if (LocalDataManager.Instance.GetSettingMusicState() == 0)
        {
            return;
        }
        if (Index >= 0 && Index < _backgroundMusics.Length)
        {
            _audioSource.loop = true;
            _audioSource.clip = _backgroundMusics[Index];
            _audioSource.volume = 1f;
            _audioSource.Play();
        }
    }

    /// <summary>
    /// 战斗胜利时播放背景音乐
    /// </summary>
    public void PlayWinMusic()
    {
        // A music setting of 0 means music is off, so nothing changes.
        if (LocalDataManager.Instance.GetSettingMusicState() == 0)
        {
            return;
        }
        if (_audioSource != null)
        {
            _audioSource.loop = false;
            _audioSource.clip = _winMusic;
            _audioSource.Play();
        }
    }

    /// <summary>
    /// 战斗失败时播放背景音乐
    /// </summary>
    public void PlayFailedMusic()
    {
        if (LocalDataManager.Instance.GetSettingMusicState() == 0)
        {
            return;
        }
        if (_audioSource != null)
        {
            _audioSource.loop = false;
            _audioSource.clip = _failedMusic;
            _audioSource.Play();
        }
    }

    public void StopBgMusic()
    {
        // Stops only the music source; effects keep playing.
        _audioSource.Stop();
    }

    /// <summary>
    /// Marks which side has reported, then acts on the stored _responseType. A success shows the
    /// win or fail screen using the stored _responseData. A logic or system error opens a popup
    /// whose close action loads UIScene on GameMainPage.
    /// </summary>
    public void TryShowResult(RequestFrom from, bool isWin)
    {
        switch (from)
        {
            case RequestFrom.CloseUp:
                _isCloseUpEnd = true;
                break;
            case RequestFrom.Http:
                _isRequestEnd = true;
                break;
        }
        

        switch (_responseType)
        {
            case ResponseType.Success:
                // Requests the cloud save data before either result screen opens.
                CloudSaveService.Instance.GetSaveDate();
                if (isWin)
                {
                    OnLevelSuccess(_responseData);
                }
                else
                {
                    AdvertisingManager.Instance.PlayAdvertisement(AdvertisementType.BattleLose);
                    OnLevelFail(_responseData);
                    PlayFailedMusic();
                    // A loss reports this stage as failed; OnLevelSuccess reports a win itself.
                    StageManager.Instance.UpdateStageResult(SectionManager.Instance.CurLevelId, false);
                }
                break;
            case ResponseType.LogicError:
                // The popup text is the localized string whose key is the error code written as
                // digits.
                HudManager.Instance.PopErrPopView(_errorCode, Localization.Instance.GetText(_errorCode.ToString()), () =>
                {
                    PageManager.Instance.GoScene("UIScene", new System.Object[] { "GameMainPage" });
                });
                break;
            case ResponseType.SystemError:
                // System errors share one localized warning text with the numeric code appended.
                string str = string.Format("{0} {1}", Localization.Instance.GetText("warn074"), _errorCode);
                HudManager.Instance.PopErrPopView(_errorCode, str, () =>
                {
                    PageManager.Instance.GoScene("UIScene", new System.Object[] { "GameMainPage" });
                });
                break;
        }
    }

    /// <summary>
    /// Ends the battle locally first: it stops the clock, makes the player invulnerable, stops
    /// enemy spawning and behaviour trees, and clears the alive list. It then reports the result
    /// only when a current level id is set.
    /// </summary>
    public void EndGame(bool isWin)
    {
        _isBattleProcessing = false;
        _gameEndTime = Time.time;

        // 关卡结束，则停止所有 Pawn的思考

        AIPlayer localPlayerAI = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer;
        // god keeps the local player from being harmed while results are pending.
        localPlayerAI.god = true;
        localPlayerAI.StopShowRate();
        PVEGameManager.Instance.gameLevel.StopSpawnEnemy();
        // Only agents that are AIBehaviorAgent have a behaviour tree to stop; other agent types
        // are skipped.
        for (int i = 0; i < Pawn.AlivedPawns.Count; i++)
        {
            if (Pawn.AlivedPawns[i].AIAgent is AIBehaviorAgent)
               (Pawn.AlivedPawns[i].AIAgent as AIBehaviorAgent).StopBT();
        }
        //清空
        Pawn.AlivedPawns.Clear();

        StopBgMusic();
        //pve副本如果有目标的话需要同步目标
        if (SectionManager.Instance.CurLevelId != 0)
        {
            // The dictionary is reused between runs, so it is created once and emptied on later
            // calls.
            if (_taskTempDic == null)
            {
                _taskTempDic = new Dictionary<string, int>();
            }
            else
            {//一次任务时3个条件，第二次副本时说以清空前一次的残留条件
                _taskTempDic.Clear();
            }

            // Each task adds an entry of the form "id=param1|param2|status", with status 1 for
            // complete and 0 otherwise.
            Conditions conditions = new Conditions();
            //获取当前副本的任务目标，并拼接为Json，发不到服务器
            List<Task> tasks = TaskManager.CurrentStageTaskList;
            for (int i = 0; i < tasks.Count; i++)
            {
                conditions.AddCondition(tasks[i].ID.ToString(), tasks[i].Param1.ToString(), tasks[i].Param2.ToString(), tasks[i].IsComplete ? "1" : "0");
                // Dictionary.Add throws ArgumentException on a repeated key, so task IDs in
                // CurrentStageTaskList must be unique.
                _taskTempDic.Add(tasks[i].ID.ToString(), tasks[i].IsComplete ? 1 : 0);
            }

            if (isWin)
            {
                AdvertisingManager.Instance.PassTask = true;//通关
            }

            ///根据游戏不同，在这个地方传不同参数
            Dictionary<String, String> param = new Dictionary<string, string>();
            // Adding string.Empty turns the integer id into its decimal text.
            param.Add("id", SectionManager.Instance.CurLevelId + string.Empty);
            param.Add("win", isWin ? "1" : "0");
            param.Add("time", GameTime.ToString());
            param.Add("result", conditions.ToString());
            param.Add("props", PVEGameManager.Instance.GetPropsParamString());
            param.Add("score", LevelScoreManager.TotalScore.ToString());
            param.Add("hs", LevelScoreManager.HeadShootCount.ToString());
            param.Add("mk1", LevelScoreManager.CombosCountStringForSrv);
            param.Add("kills", LevelScoreManager.killNum.ToString());
            param.Add("killgem", LevelScoreManager.GemKillStringForSrv);
            param.Add("killAward", LevelScoreManager.GoldAwardData);
            param.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
            param.Add("chestkill", LevelScoreManager.ChestkillCount.ToString());
            param.Add("limbakill", LevelScoreManager.LimbaKillCount.ToString());
            param.Add("HoldBreath", LevelScoreManager.HoldBreath.ToString());
            // -1 means no friend, so "fid" is sent only when a friend is set.
            if (PVEGameManager.friendId != -1)
            {
                param.Add("fid", PVEGameManager.friendId.ToString());
            }
            // The game mode picks the service; each has the same three callbacks for success,
            // logic error and system error. In any other mode no request is sent, so nothing in
            // this method leads to TryShowResult.
            if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
            {
                StageEndService.Instance.stageEnd(param,
                    (JsonData data) => {
                        if (isWin)
                        {
                            SDK.SniperSDKMgr.GetInstance().gaManager.StageWin(SectionManager.Instance.CurLevelId);
                        }
                        else
                        {
                            SDK.SniperSDKMgr.GetInstance().gaManager.StageLose(SectionManager.Instance.CurLevelId);
                        }
                        // Drop IDs are cleared in every outcome, whether success or either error.
                        DropDataManager.Instance.ClearDropIDs();
                        _responseData = data;
                        TryShowResult(RequestFrom.Http, isWin);
                        _responseType = ResponseType.Success;
                    },
                    (int failCode) => {
                        DropDataManager.Instance.ClearDropIDs();
                        // _responseType is set before TryShowResult because that method switches
                        // on it.
                        _errorCode = failCode;
                        _responseType = ResponseType.LogicError;
                        TryShowResult(RequestFrom.Http, isWin);
                    },
                    (int code) => {
                        DropDataManager.Instance.ClearDropIDs();
                        _errorCode = code;
                        _responseType = ResponseType.SystemError;
                        TryShowResult(RequestFrom.Http, isWin);
                    });
            }
            else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
            {
                RewardEndService.Instance.stageEnd(param,
                    (JsonData data) =>
                    {
                        if (isWin)
                        {
                            SDK.SniperSDKMgr.GetInstance().gaManager.StageWin(SectionManager.Instance.CurLevelId);
                        }
                        else
                        {
                            SDK.SniperSDKMgr.GetInstance().gaManager.StageLose(SectionManager.Instance.CurLevelId);
                        }
                        DropDataManager.Instance.ClearDropIDs();
                        _responseData = data;
                        TryShowResult(RequestFrom.Http, isWin);
                        _responseType = ResponseType.Success;
                    },
                    (int failCode) => {
                        DropDataManager.Instance.ClearDropIDs();
                        _errorCode = failCode;
                        _responseType = ResponseType.LogicError;
                        TryShowResult(RequestFrom.Http, isWin);
                    },
                    (int code) => {
                        DropDataManager.Instance.ClearDropIDs();
                        _errorCode = code;
                        _responseType = ResponseType.SystemError;
                        TryShowResult(RequestFrom.Http, isWin);
                    });
            }
            else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
            {
                SpecialActionEndService.Instance.stageEnd(param,
                    (JsonData data) =>
                    {
                        if (isWin)
                        {
                            SDK.SniperSDKMgr.GetInstance().gaManager.StageWin(SectionManager.Instance.CurLevelId);
                        }
                        else
                        {
                            SDK.SniperSDKMgr.GetInstance().gaManager.StageLose(SectionManager.Instance.CurLevelId);
                        }
                        DropDataManager.Instance.ClearDropIDs();
                        _responseData = data;
                        TryShowResult(RequestFrom.Http, isWin);
                        _responseType = ResponseType.Success;
                    },
                    (int failCode) => {
                        DropDataManager.Instance.ClearDropIDs();
                        _errorCode = failCode;
                        _responseType = ResponseType.LogicError;
                        TryShowResult(RequestFrom.Http, isWin);
                    },
                    (int code) => {
                        DropDataManager.Instance.ClearDropIDs();
                        _errorCode = code;
                        _responseType = ResponseType.SystemError;
                        TryShowResult(RequestFrom.Http, isWin);
                    });
            }
            else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
            {
                TargetRangeEndService.Instance.stageEnd(param,
                    (JsonData data) =>
                    {
                        if (isWin)
                        {
                            // The TargetRange mode reports through the ...Day analytics calls
                            // instead of StageWin and StageLose.
                            SDK.SniperSDKMgr.GetInstance().gaManager.StageWinDay(SectionManager.Instance.CurLevelId);
                        }
                        else
                        {
                            SDK.SniperSDKMgr.GetInstance().gaManager.StageLoseDay(SectionManager.Instance.CurLevelId);
                        }
                        DropDataManager.Instance.ClearDropIDs();
                        _responseData = data;
                        TryShowResult(RequestFrom.Http, isWin);
                        _responseType = ResponseType.Success;
                    },
                    (int failCode) => {
                        DropDataManager.Instance.ClearDropIDs();
                        _errorCode = failCode;
                        _responseType = ResponseType.LogicError;
                        TryShowResult(RequestFrom.Http, isWin);
                    },
                    (int code) => {
                        DropDataManager.Instance.ClearDropIDs();
                        _errorCode = code;
                        _responseType = ResponseType.SystemError;
                        TryShowResult(RequestFrom.Http, isWin);
                    });
            }
            // Runs right after the request is issued, for any mode, as long as a level id is set,
            // without waiting for a callback.
            SDK.SniperSDKMgr.GetInstance().gaManager.EndGameSdkRecord();
        }
    }

    /// <summary>
    /// 获取战斗结果界面玩家增加的经验值
    /// </summary>
    /// <param name="results"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private int getLevelResultAddExp(List<LevelResult> results, string type)
    {
        // Returns the exp of the first result whose id equals type parsed as an integer, or 0 when
        // none matches. A non-numeric type throws FormatException.
        foreach (LevelResult result in results)
        {
            if (result.id == int.Parse(type))
            {
                return result.exp;
            }
        }
        return 0;
    }

    //将数组拼接为Json返回
    private string getCondJson(string[] conds)
    {
        // Turns entries like "101=5|0|1" into "101":1, using 1 only when the text after '=' ends
        // in "1". For example, {"101=5|0|1","102=3|0|0"} gives {"101":1,"102":0}, and an empty
        // array gives {}. An entry without '=' throws.
        string condJson = "{";
        foreach (string ss in conds)
        {
            string[] pair = ss.Split(new char[] { '=' });
            condJson +=  "\""+pair[0]+"\":" + (pair[1].EndsWith("1") ? "1" : "0");//把cid 作为键
            condJson += ",";
        }
        // Removes the comma left after the last pair.
        condJson = condJson.TrimEnd(new char[] { ',' });
        condJson += "}";
        return condJson;
    }

    public void OnLevelFail(JsonData data)
    {
        // data must contain "awards" and "killAwards" arrays; both are mapped into typed arrays
        // for the fail screen.
        SrvAward[] awards = LitJson.JsonMapper.ToObject<SrvAward[]>(data["awards"].ToJson());
        KillAward[] kill = LitJson.JsonMapper.ToObject<KillAward[]>(data["killAwards"].ToJson());

        PVEUIManager.Instance.ShowFailed(awards, kill);
    }

    private bool _IsBulletflyTime = false;

    public void OnLevelSuccess(JsonData data)
    {
        // Resumes the game before the win screen is built.
        GameRoot.Instance.ResumeGame();
        SrvAward[] awards = LitJson.JsonMapper.ToObject<SrvAward[]>(data["awards"].ToJson());
        Debug.Log(data["awards"].ToJson());
        Debug.Log(data["killAwards"].ToJson());
        KillAward[] kill = LitJson.JsonMapper.ToObject<KillAward[]>(data["killAwards"].ToJson());

        int newLevel = UserRoleManager.Instance.userRoleInfo.srvData.lv;                  // 玩家升级后，新的等级
        int newNeedExp = UserRoleInfo.GetNeedExpByLv(newLevel + 1);                       // 玩家升级后，新等级的升级所需经验
        int newExp = UserRoleManager.Instance.userRoleInfo.srvData.exp;                   // 升级+战斗后，剩余经验
        // Whole levels gained plus the fraction of the new level. For example, going from level 5
        // to 6 with 200 of 1000 exp gives 1 + 0.2 = 1.2, to compare with the 0.3 saved in Awake.
        float newExpPercent = (newLevel - _oldLevel) + (float)newExp / (float)newNeedExp;       // 升级+战斗后，经验条进度		
        
        LevelUpData luData = new LevelUpData();
        luData.oldLevel = _oldLevel;
        luData.oldExpPercent = _oldExpPercent;
        luData.newExpPercent = newExpPercent;
        // True only when the level read now is higher than the level captured in Awake.
        luData.isLevelUp = (newLevel > _oldLevel);
        
        // The win screen receives the level-up data, the award arrays and LevelScoreManager's
        // total score.
        PVEUIManager.Instance.ShowWin(luData,awards, kill,LevelScoreManager.TotalScore);

        PlayWinMusic();
        StageManager.Instance.UpdateStageResult(SectionManager.Instance.CurLevelId, true);
    }

    public void SubTimeScale()
    {
        // Slow motion starts only when neither BtManager's isInBt nor HeartCD's isInHeartCd is
        // set.
        if (BtManager.Instance.isInBt == false && HeartCD.Instance.isInHeartCd == false)
        {
            // Killing the running tween first keeps two tweens from writing Time.timeScale at
            // once.
            timeScaleAnimator.Kill();
            // Each call restarts from normal speed, whatever scale the killed tween had reached.
            Time.timeScale = 1.0f;
            // Tweens Time.timeScale from 1 toward SubTimePower over SubTimeContinue seconds,
            // shaped by curve. SetUpdate(true) runs the tween on unscaled time, so the slowdown it
            // causes does not also slow the tween itself.
            timeScaleAnimator = DOTween.To(() => Time.timeScale, value => { Time.timeScale = value; }, SubTimePower, SubTimeContinue).SetUpdate(true).SetEase(curve);
        }
   }

    /// <summary>
    /// Builds the "result" parameter string that EndGame sends.
    /// </summary>
    public class Conditions
    {
        public List<string> conditions = new List<string>();
        public Conditions()
        {
        }
        //拼成呢类似这样 ：“cond_num_1=1|cond_num_2|1” ;然后就是多个Cond 用“,”拼接
        public void AddCondition(string cid, string p1, string p2, string status)
        {
            //参数是以类似json的格式发给服务器
            conditions.Add(string.Format("{0}={1}|{2}|{3}", cid, p1, p2, status));
        }
        /// <summary>
        /// Joins all entries with commas. For example, two conditions give "101=5|0|1,102=3|0|0",
        /// and none gives an empty string.
        /// </summary>
        public override string ToString()
        {
            return string.Join(",", conditions.ToArray());
        }
    }
    //奖励数据类
    public class SrvAward
    {
        /// <summary>
        /// LitJson fills these public fields by name from each object in the "awards" array, using
        /// the parameterless constructor.
        /// </summary>
        public int id;
        public int count;
        public int star;
        public int level;
        public int rev;
        public SrvAward()
        {
        }
        //构造函数
        public SrvAward(int _id, int _count, int _star, int _level, int _rev)
        {
            id = _id;
            count = _count;
            star = _star;
            level = _level;
            rev = _rev;
        }
    }

    //得到击杀数据类
    public class KillAward
    {
        /// <summary>
        /// Filled by LitJson from each object in the "killAwards" array.
        /// </summary>
        public int id;
        public int count;
        public KillAward()
        {
        }
        public KillAward(int _id, int _count)
        {
            id = _id;
            count = _count;
        }
        /// <summary>
        /// Adds the passed award's id, cast to KillAwardType, and its count to the given
        /// dictionary, then returns that same dictionary. A type already present makes Add throw.
        /// </summary>
        public Dictionary<KillAwardType, int> CalculateKillAwardDic(Dictionary<KillAwardType, int> KillAwardDic, KillAward killAwards)
        {
            KillAwardDic.Add((KillAwardType)killAwards.id, killAwards.count);
            return KillAwardDic;
        }
    }
    /// <summary>
    /// Holds a player's exp, level, gold and diamond values.
    /// </summary>
    public class ResponsePlayer
    {
        public int exp;
        public int level;
        public int gold;
        public int diamond;
        public ResponsePlayer() { }
        public ResponsePlayer(int _exp, int _level, int _gold, int _diamand)
        {
            exp = _exp;
            level = _level;
            gold = _gold;
            diamond = _diamand;
        }
        /// <summary>
        /// Built from a PlayerTable row, with gold fixed at 0 and diamond taken from diamond_acc.
        /// </summary>
        public ResponsePlayer(PlayerTable player)
        {
            exp = player.exp;
            level = player.level;
            gold = 0;
            diamond = player.diamond_acc;
        } 
    }



    /// <summary>
    /// True from GameStart until EndGame; it starts out false.
    /// </summary>
    public bool IsBattleProcessing
    { 
        get 
        {
            return _isBattleProcessing;
        }
    }
    /// <summary>
    /// 战斗结束后，是否停止一切战斗逻辑
    /// </summary>
    private bool _isBattleProcessing = false;

    /*
     * For DEBUG
     */
    public void TryToUseDebugData(ActorData data)
    {
        // Passes the actor data straight to the debugMode component set in the inspector.
        debugMode.DebugMe(data);
    }

    private float _guardtime = 0f;
    /// <summary>
    /// The running time-scale tween, kept so that SubTimeScale can kill it before starting a new
    /// one.
    /// </summary>
    private TweenerCore<float, float, FloatOptions> timeScaleAnimator;
}
