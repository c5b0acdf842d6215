/*
 * Runs a level's enemy waves and forwards level events between the wave configs, the spawner and
 * registered listeners. Awake claims a single static instance. Start reads the bot weapon table
 * and pre-builds one inactive bot per configured spawn item. Each frame, Update moves waves into a
 * FIFO queue and advances only its head, and only while spawning is started, not paused, and the
 * local player is outside four grab/riot states. Event ids from wave start, wave finish and unit
 * deaths go through FireEvent, which notifies listeners and queues the waves bound to that id.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Ixvovik;
using BehaviorDesigner.Runtime;

/// <summary>
/// Scene component for a single level: it owns the wave queue, the pool of pre-built bots, the
/// weapon table and the list of event listeners.
/// </summary>
public class TaskLevel : MonoBehaviour
{
    /// <summary>
    /// Last id passed to OnEventFire; FireEvent only gets there for positive ids.
    /// </summary>
    [HideInInspector]
    public int CurEventID = 0;
    public BossMode bossMode;

    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy only if it still points at this component.
    /// </summary>
    static TaskLevel _instance = null;
    public static TaskLevel Instance
    {
        get { return _instance; }
    }
    [Tooltip("")]
    public SpawnWaveConfig[] _waves;
    [Tooltip("強制勁卒蹲下")]
    public bool _forceLansquenetCrouch = false;
    public int _levelId;
    /// <summary>
    /// Waves waiting to run, in order; ProcessWaveQueue only ever works on the head, so a waiting
    /// head holds back every wave behind it.
    /// </summary>
    protected Queue<SpawnWaveConfig> _waveQueue = null;
    /// <summary>
    /// Copied from the isCheckFinish flag of the last wave dequeued, and reset to false by
    /// OnTaskPhaseEventFire.
    /// </summary>
    bool _isAllWaveFinish = false;

    public int AlivedBots
    {
        // Read from the static Pawn.AlivedPawns collection, not from counts kept by this level.
        get { return Pawn.AlivedPawns.Count; }
    }

    public SpawnWaveGroup[] randomSpawnWaveTemplate;
    public bool ShowTrain;      // a ShowTrain in the scene runs a train from its "start" to its "end" child
    public float moveSpeed;     // the train's run, in seconds

    /// <summary>
    /// A second TaskLevel removes only its own component, not its GameObject, and returns before it
    /// can replace the game manager's level reference.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            UnityEngine.Object.Destroy(this);
            return;
        }

        // Needs PVEGameManager.Instance to exist already; the queue is made here so the event
        // methods can enqueue before Start runs.
        PVEGameManager.Instance.gameLevel = this;
        _waveQueue = new Queue<SpawnWaveConfig>();
    }

    #region start
    /// <summary>
    /// Time at Start; TIMER waves measure their waveDelay from this.
    /// </summary>
    float _startTime;
    void Start()
    {
        _startTime = Time.time;
        // Each wave config is initialised before any queueing, because Update can run only after
        // Start.
        for (int i = 0; i < _waves.Length; ++i)
        {
            _waves[i].Init();
        }
        _botweapon.Clear();
        // Weapon rows are keyed by their id; a duplicate id makes Dictionary.Add throw.
        List<BotWeapon> botweapon = DAO<BotWeapon>.GetAllInfos("BotWeapon");
        for (int i = 0; i < botweapon.Count; i++)
        {
            BotWeapon iter = botweapon[i];
            _botweapon.Add(iter.id, botweapon[i]);
        }

        InitBotAddDic();
    }
    #endregion
    #region initbotadd

    //decrease overhead
    Dictionary<int, GameObject> BotGameObjectDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Maps a BotBase id to the instance ids of its pooled, inactive objects; BotGameObjectDic
    /// resolves each instance id to its object.
    /// </summary>
    Dictionary<int, List<int>> BotIdDic = new Dictionary<int, List<int>>();
    /// <summary>
    /// Builds one disabled instance for every spawn item of every wave, so a bot id used by three
    /// items gets three pooled objects. The first item with no BotBase row, or with a blank prefab
    /// path, logs an error and stops the whole build, and later items get nothing pooled.
    /// </summary>
    private void InitBotAddDic()
    {
        for (int i = 0; i < _waves.Length; i++)
        {
            for (int j = 0; j < _waves[i].spawnItems.Length; j++)
            {
                BotBase bb = DAO<BotBase>.GetById(_waves[i].spawnItems[j]._dbId);
                if (bb == null)
                {
                    Log.E("id {0} enemy's DB  is null ", _waves[i].spawnItems[j]._dbId);
                    return;
                }
                if (bb.szPrefabPath.Trim().Equals(string.Empty))
                {
                    Log.E("id {0} enemy's prefab path is null ", bb.id);
                    return;
                }
                GameObject o = null;
                string url = Constant.Bot + bb.szPrefabPath;
                UnityEngine.Object obj = null;
                obj = ResManager.GetInstance().Load(url);

                o = GameObject.Instantiate(obj) as GameObject;
                Debug.Log("kakakakakakakakakaakakakakakakakakakaak");
                // Disabled right away so the pooled bot stays hidden until Spawn takes it.
                o.SetActive(false);
                int GameInstanceID = o.GetInstanceID();
                if (!BotGameObjectDic.ContainsKey(GameInstanceID))
                {
                    BotGameObjectDic.Add(GameInstanceID, o);
                }
                if (BotIdDic.ContainsKey(bb.id))
                {
                    BotIdDic[bb.id].Add(GameInstanceID);
                }
                else
                {
                    List<int> list = new List<int>();
                    list.Add(GameInstanceID);
                    BotIdDic.Add(bb.id, list);
                }
            }
        }
    }

    #endregion

    #region 武器随机
    Dictionary<int, BotWeapon> _botweapon = new Dictionary<int, BotWeapon>();
    List<int> WaitToRandom = new List<int>();
    List<int> PowrToRandom = new List<int>();
    int TotalPower = 0;
    /// <summary>
    /// 按主武器类型随机武器
    /// </summary>
    /// <param name="type">主武器类型</param>
    public int RandomWeaponwithType(int type)
    {
        WaitToRandom.Clear();
        PowrToRandom.Clear();
        if (type == 0)
        {
            return 0;
        }
        // Looks up keys 1 through Count, so it expects weapon ids to run from 1 with no gaps; any
        // missing key throws KeyNotFoundException.
        for (int i = 1; i <= _botweapon.Count; i++)
        {
            if (_botweapon[i].type == type)
            {
                TotalPower++;
                WaitToRandom.Add(_botweapon[i].weaponid);
                PowrToRandom.Add(_botweapon[i].power);
            }
        }
        // Walks backwards so RemoveAt leaves the indexes still to visit unchanged; the two lists
        // are parallel, so index i names the same weapon in each.
        for (int i = PowrToRandom.Count - 1; i >= 0; i--)
        {
            if (PowrToRandom[i] == 0)
            {
                WaitToRandom.RemoveAt(i);
            }
        }
        if (WaitToRandom.Count == 0)
        {
            return 0;
        }
        int Result = UnityEngine.Random.Range(0, WaitToRandom.Count);
        return WaitToRandom[Result];
    }
    #endregion

    bool _isStart = false;
    public bool IsStart
    {
        get { return _isStart; }
    }

    public bool IsFinishSpawn
    {
        get { return _isAllWaveFinish; }
    }

    #region update
    void Update()
    {
        // Nothing is queued or spawned before StartSpawnEnemy, or during the pause that
        // ProceedToNextStage sets.
        if (!_isStart || _pauseSpawn)
        {
            return;
        }
        if (CheckAllWavesFinish())
        {
            return;
        }
        // With no local player, spawning stalls; with a player in one of the four listed states,
        // queueing and spawning wait for that state to end.
        if (Ixvovik.ActorManager.Instance.LocalPlayer != null)
        {
            AI_STATE player_state = Ixvovik.ActorManager.Instance.LocalPlayer.AIAgent.StateMech._state;
            if (player_state != AI_STATE.RiotAttck && player_state != AI_STATE.RiotAttckHead && player_state != AI_STATE.StartFloat && player_state != AI_STATE.StartGrab)
            {
                // Processing runs before activation, so a wave queued this frame is first advanced
                // on the next frame.
                ProcessWaveQueue();
                CheckNeedActiveWave();
            }
        }
    }
    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
        // Clears and nulls the listener list; an event raised on this object after this point
        // would hit a null list.
        _eventListeners.Clear();
        _eventListeners = null;
        CancelInvoke("CostomUpdate");
    }

    /// <summary>
    /// Advances the head wave only once its own CheckIsActive passes, then calls UpdateSpawn. A
    /// finished head is dequeued that same frame, so the next wave starts on the next frame.
    /// </summary>
    void ProcessWaveQueue()
    {
        if (_waveQueue.Count <= 0)
        {
            return;
        }
        SpawnWaveConfig wave = _waveQueue.Peek();
        if (!wave.CheckIsActive(this))
        {
            return;
        }
        wave.UpdateSpawn(this);
        if (!wave.IsFinished)
        {
            return;
        }
        _isAllWaveFinish = wave.isCheckFinish;
          _waveQueue.Dequeue();
    }

    /// <summary>
    /// Queues AUTO waves at once, and TIMER waves once Time.time - _startTime exceeds waveDelay;
    /// IsQueued keeps either from being queued twice. Waves of other activation types are queued
    /// only by the event methods.
    /// </summary>
    void CheckNeedActiveWave()
    {
        for (int i = 0; i < _waves.Length; ++i)
        {
            SpawnWaveConfig wave = _waves[i];
            switch (wave.activeType)
            {
                case SpawnWaveActiveType.AUTO:
                    if (!wave.IsQueued)
                    {
                        _waveQueue.Enqueue(wave);
                        wave.IsQueued = true;
                    }
                    break;
                case SpawnWaveActiveType.TIMER:
                    // Example: Start at t=2 with waveDelay 5 queues the wave on the first frame
                    // after t=7.
                    if (!wave.IsQueued && Time.time - _startTime > wave.waveDelay)
                    {
                        _waveQueue.Enqueue(wave);
                        wave.IsQueued = true;
                    }
                    break;
            }
        }
    }

    #endregion

    void GameOver()
    {
        Debug.Log("Game Over!");
    }

    bool CheckAllWavesFinish()
    {
        return false;
    }
    #region  加载敌人技能
    /// <summary>
    /// Always appends four skill entries, one per skill slot of the BotBase row, each with its
    /// weight copied, even when a slot's id is empty.
    /// </summary>
    private static void EquipSkillForBot(ActorData data, BotBase bb)
    {
        EquipSkill es0 = new EquipSkill(bb.iSkillType, bb.iSkillID, 99, 0);
        EquipSkill es1 = new EquipSkill(bb.iSkillType1, bb.iSkillID1, 99, 0);
        EquipSkill es2 = new EquipSkill(bb.iSkillType2, bb.iSkillID2, 99, 0);
        EquipSkill es3 = new EquipSkill(bb.iSkillType3, bb.iSkillID3, 99, 0);
        es0.SkillWeight = bb.iSkillWeight;
        es1.SkillWeight = bb.iSkillWeight1;
        es2.SkillWeight = bb.iSkillWeight2;
        es3.SkillWeight = bb.iSkillWeight3;
        data.skills.Add(es0);
        data.skills.Add(es1);
        data.skills.Add(es2);
        data.skills.Add(es3);
    }
    /// <summary>
    /// Copies the strike fields of the BotBase row into a new StrickData; st gets the strike value
    /// too.
    /// </summary>
    private static void EquipStrickForBot(ActorData data, BotBase bb)
    {
        StrickData sd = new StrickData();
        sd.sType = bb.iStrickType;
        sd.sValue = bb.iStrickValue;
        sd.sValueFactor = bb.iStrickValueFactor;
        sd.sDamageFactor = bb.iStrickDamageFactor;
        sd.sDuration = bb.iStrickDuration;
        data.strick = sd;
        //st=value
        data.st = bb.iStrickValue;
    }
    #endregion

    #region Spawn
    /// <summary>
    /// Builds and initialises one enemy for a spawn item. It reuses a pooled instance for the
    /// item's BotBase id if one is left, otherwise instantiates the prefab, then fills ActorData
    /// from the BotBase and BotProp rows, registers the enemy and notifies listeners. Returns null
    /// only when the prefab path is blank; a missing BotBase or BotProp row throws.
    /// </summary>
    public GameObject Spawn(SpawnItem item)
    {
        Vector3 pos = item._spawnPoint.transform.position;
        Quaternion rot = item._spawnPoint.transform.rotation;
        int dbId = item._dbId;
        BotBase bb = DAO<BotBase>.GetById(dbId);
        UnityEngine.Object obj = null;
        if (bb.szPrefabPath.Trim().Equals(string.Empty))
        {
            Log.E("id {0} enemy's prefab path is null ", dbId);
            return null;
        }
        string url = Constant.Bot + bb.szPrefabPath;
        // The prefab is loaded even when a pooled instance gets used, because Instantiate needs it
        // on the other path.
        obj = ResManager.GetInstance().Load(url);
        GameObject o = null;
        List<int> pooledIds;
        if (BotIdDic.TryGetValue(dbId, out pooledIds) && pooledIds.Count > 0)
        {
            // Takes the oldest pooled id and drops it from the list, so each pooled object is
            // handed out at most once; it stays in BotGameObjectDic.
            BotGameObjectDic.TryGetValue(pooledIds[0], out o);
            pooledIds.Remove(pooledIds[0]);
        }
        else
        {
            o = GameObject.Instantiate(obj, pos, rot) as GameObject;
        }
        Pawn ne = o.GetComponent<Pawn>();
        // Placement is set here and not only at Instantiate, so a reused pooled object ends up at
        // the spawn point too.
        o.transform.position = pos;
        o.transform.rotation = rot;
        o.SetActive(true);
        ne.Type = item._spawnType;
        BotProp prop = DAO<BotProp>.GetById(bb.iAttrType);
        ActorData data = new ActorData();
        // A total level of 0 becomes 1; a negative total is kept as it is.
        int botlevel = item._incLevel + bb.iLevel;
        if (botlevel == 0)
        {
            botlevel = 1;
        }
        data.dbid = dbId;
        data.name = bb.szDisplayName;
        data.icon = bb.icon;
        data.level = botlevel;
        data.titleColor = bb.szTitle;
        data.rewardScoreFactor = bb.fRewardScoreFactor;
        data.atkLansChance = item._atkLansChance;
        data.WaveEventIDs = item.WaveEventIDs;
        // Example: fBaseHP 100, fGrowHP 10, level 3, fHealthFactor 1.5 gives (100 + 10*2) * 1.5 =
        // 180; a result of 0 or less is raised to 1.
        data.hp = (int)((prop.fBaseHP + prop.fGrowHP * (botlevel - 1)) * bb.fHealthFactor);
        if (data.hp <= 0)
        {
            data.hp = 1;
        }
        // Armor and skill power grow with the full level, not level - 1 as HP does.
        data.armor = (prop.fBaseArmor + prop.fGrowArmor * botlevel);
        // The - 1 is taken from the grown damage sum, not from the level: base 20, grow 5, level
        // 3, factor 1 gives (20 + 15 - 1) = 34.
        data.weaponDamage = (int)((prop.fBaseDamage + prop.fGrowDamage * botlevel - 1) * bb.fDamageFactor);

        data.fSkillPowerFactor = bb.fSkillPowerFactor;

        data.skillPower = (prop.fBaseSkillDamage + prop.fGrowSkillDamage * botlevel);
        data.aiHitPercent = (prop.fHitPercent * bb.fHitRateFactor);
        data.speed = bb.fMoveSpeed;
        data.tag = bb.iTag;
        data.headIcon = bb.szHeadIconID;

        data.botWeaponIds = new int[] { bb.iMainWeaponResId };
        data.dropId = bb.iDropItemTableID;
        data.killDropId = bb.pkg_id;
        data.DropRate = bb.drop_rate;
        data.spawnPoint = item._spawnPoint.transform;
        data._needBornAnim = bb.iPlaySpawnAnim == 1;
        data.BornAnimTime = bb.fSpawnAnimDuration;
        data.damagePercent = prop.fDamagePercent;
        data.energyFactor = prop.fEnergyFactor;

        data.iUnitype = bb.iUnitType;
        data.speed2 = bb.fMoveSpeed2;
        data.CSpeed_health = bb.Speed_HealthFactor;
        data.pulse_off = bb.pulse_off;
        data.stoic_hurt = bb.stoic_hurt;
        data.stoic_value1 = bb.stoic_value1;
        data.stoic_value2 = bb.stoic_value2;

        // 身体材质控制
        data.Color = bb.Color;
        data.clothes = bb.clothes;
        data.number = bb.number;
        data.heatBeHit = bb.heatBeHit;
        data.limbBeHit = bb.limbBeHit;
        data.chestBeHit = bb.chestBeHit;
        data.shieldBeHit = bb.shieldBeHit;
        data.head = bb.head;
        data.back = bb.back;
        EquipStrickForBot(data, bb);

        // Skills are added to data only after InitWithData, and only for bots that have an
        // AIBehaviorAgent.
        ne.InitWithData(data);
        AIBehaviorAgent agent = o.GetComponent<AIBehaviorAgent>();
        if (null != agent)
        {
            agent.spawnPos = item._spawnPoint.GetComponent<SpawnPoint>();
            o.transform.rotation = item._spawnPoint.transform.rotation;
            EquipSkillForBot(data, bb);
            AIBehaviorAgent botAgent = o.GetComponent<AIBehaviorAgent>();
            // The AI config must be set before InitBot runs.
            botAgent._botAIConfig = DAO<BotAIConfig>.GetById(bb.iAIID);
            botAgent.InitBot();
        }

        if (ne is ActionController)
        {
            // Only ActionController pawns are registered as enemies and get clothing materials.
            Ixvovik.ActorManager.Instance.RegisterActor((ActionController)(object)ne, (GROUP_ID.Enemy));
            // 设置材质
            if (data.clothes.Contains("|1"))
            {
                string url1 = data.clothes.Split('|')[0];
                Debug.Log("path:" + url1);
                Debug.Log("number:" + data.number);
                o.GetComponent<ActionController>().SetMaterial(url1, data.number);
            }
            else if (data.clothes != "0" && !data.clothes.Contains("|1"))
            {
                o.GetComponent<ActionController>().RandomMaterial(data.clothes, data.number);
            }
        }

        // Pawn.Spawn runs after all data and materials are set, and before listeners get
        // OnUnitSpawn.
        o.GetComponent<Pawn>().Spawn();
        // iUnitType 10 also shows the indicator's boss warning.
        if (bb.iUnitType == 10)
        {
            PVEUIManager.Instance.indicator.ShowBossWarning();
        }
        Instance.TriggerEvent_OnUnitSpawn(o);

        ActionController ac = o.GetComponent<ActionController>();
        // Needs a local player whose agent is an AIPlayerBase with a master weapon; armor-piercing
        // ammo turns on the new enemy's x-ray effect.
        if ((ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorPiercing)
        {
            ac.SelfXray(1);
        }
        ac.SelfBlurEffect(data.Color);
        // For every Color value except 2, bombs and targets excepted, WaitScendLater is called on
        // the controller 8 seconds later.
        if (data.Color != 2 && !(ac is BombActionController) && !(ac is TargetActionController))
        {
            StartCoroutine(Wait4Second(ac, data.Color));
        }
        return o;
    }
    #endregion



    IEnumerator Wait4Second(ActionController controlle,int Color)
    {
        yield return new WaitForSeconds(8f);
        controlle.WaitScendLater(Color);
    }
    /// <summary>
    /// Spawns a vehicle straight from its prefab, with no pooling and no listener event. An unknown
    /// id fails the Assert. The level increase is passed to InitWithData together with an empty
    /// ActorData.
    /// </summary>
    public static GameObject SpawnVehicle(VehicleItem vehicle)
    {
        // get data
        VehicleInfo vi = DAO<VehicleInfo>.GetById(vehicle.dbid);
        Assert.Be(vi != null, string.Format("invalid vehicle data id : {0}", vehicle.dbid));
        // get resource
        string url = string.Format(Constant.Bot + "{0}", vi.szPrefabPath);
        GameObject o = GameObject.Instantiate(ResManager.GetInstance().Load(url),
            vehicle.SpawnPoint.transform.position, vehicle.SpawnPoint.transform.rotation) as GameObject;
        VehicleController vc = o.GetComponent<VehicleController>();
        vc.Type = vehicle._type;
        ActorData data = new ActorData();
        vc.InitWithData(data, vi, vehicle.incLevel);
        vc.Spawn();
        return o;
    }



    bool _checkAllDead = false;
    /// <summary>
    /// Arms a one-shot check that OnAIDead resolves at the first death that leaves AlivedBots at
    /// zero, then clears.
    /// </summary>
    public void StartAllDeadCheck(int eventID, bool notifyShowResult, bool notifyShowAwardTime, bool notifyPlayerMove, float notifyPlayerMoveDelayTime)
    {
        _checkAllDead = true;
        _eventIDOnAllDead = eventID;
        _notifyShowResultOnAllDead = notifyShowResult;
        _notifyShowAwardTimeOnAllDead = notifyShowAwardTime;
        _notifyPlayerMoveOnAllDead = notifyPlayerMove;
        _notifyPlayerMoveOnAllDeadDelayTime = notifyPlayerMoveDelayTime;
    }

    /// <summary>
    /// Listeners hear every id, including 0 and negatives; only positive ids reach OnEventFire and
    /// queue waves.
    /// </summary>
    public void FireEvent(int eventID)
    {
        TriggerEvent_OnWaveDead(eventID);
        if (eventID > 0)
        {
            OnEventFire(eventID);
        }
    }

    public void StartSpawnEnemy()
    {
        _isStart = true;
    }


    public void StopSpawnEnemy()
    {
        _isStart = false;
    }

    protected int _eventIDOnAllDead = 0;
    protected bool _notifyShowResultOnAllDead = false;
    protected bool _notifyShowAwardTimeOnAllDead = false;
    protected bool _notifyPlayerMoveOnAllDead = false;
    protected float _notifyPlayerMoveOnAllDeadDelayTime = 0f;
    protected bool _pauseSpawn = false;
    int _tutorialWaveEventID;
    protected Route nextStageEnterRoute;
    /// <summary>
    /// Pauses spawning, then 1 s later moves the player, then 1 s after that unpauses, so about two
    /// seconds pass between the call and renewed spawning.
    /// </summary>
    public void ProceedToNextStage(Route enterRoute, StageType stageType = StageType.Pass)
    {
        _pauseSpawn = true;
        nextStageEnterRoute = enterRoute;
        Invoke("ProceedToNextStage_Transmit", 1f);
    }


    /// <summary>
    /// Pre-increment, so the first call fires event 1, the next event 2, and so on.
    /// </summary>
    public void NotifySpawnNextTutorialWave()
    {
        FireEvent(++_tutorialWaveEventID);
    }

    /// <summary>
    /// Needs a local player whose agent is an AIPlayer with a current bunker. It teleports the
    /// player to the route start and paths them back to that bunker.
    /// </summary>
    protected void ProceedToNextStage_Transmit()
    {
        AIPlayer player = Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer;
        player.StopMove();
        Ixvovik.ActorManager.Instance.LocalPlayer.transform.position = nextStageEnterRoute.GetStartPosition();
        Bunker bunker = player.CurrentBunker;
        player.FindPathToPos(bunker.gameObject.transform.position, bunker);
        Invoke("ProceedToNextStage_Finish", 1f);
    }

    protected void ProceedToNextStage_Finish()
    {
        _pauseSpawn = false;
    }

    /// <summary>
    /// Registration order is notification order; duplicates are kept and then notified twice.
    /// </summary>
    protected List<LevelEventListener> _eventListeners = new List<LevelEventListener>();

    public void AddEventListener(LevelEventListener listener)
    {
        _eventListeners.Add(listener);
    }

    public void ClearEventListener()
    {
        _eventListeners.Clear();
    }

    protected void TriggerEvent_OnUnitSpawn(GameObject spawn)
    {
        SpawnEventArgs args = new SpawnEventArgs();
        args.sender = this.gameObject;
        args.spawn = spawn;
        for (int i = 0; i < _eventListeners.Count; ++i)
        {
            _eventListeners[i].OnUnitSpawn(args);
        }
    }

    protected void TriggerEvent_OnWaveDead(int eventIDOnWaveAllDead)
    {
        WaveAllDeadEventArgs args = new WaveAllDeadEventArgs();
        args.sender = this.gameObject;
        args.eventID = eventIDOnWaveAllDead;
        for (int i = 0; i < _eventListeners.Count; ++i)
        {
            _eventListeners[i].OnWaveAllDead(args);
        }
    }

    /// <summary>
    /// Forwards the player event to every wave, not only queued ones.
    /// </summary>
    public void OnPlayerEvent(AIPlayer player, PlayerEvent evtType)
    {
        for (int i = 0; i < _waves.Length; ++i)
        {
            _waves[i].OnPlayerEvent(player, evtType);
        }
    }
    /// <summary>
    /// Only the first wave whose OnUnitDead claims the unit handles it. If that wave is finished
    /// and has no bots left, its wave-dead event fires, after its AfAnimatorID cutscene when one is
    /// set. The all-dead check and the OnUnitDead listeners run for every death, claimed or not.
    /// </summary>
    public void OnAIDead(GameObject ai)
    {
        for (int i = 0; i < _waves.Length; ++i)
        {
            SpawnWaveConfig config = _waves[i];
            if (config.OnUnitDead(ai))
            {
                if (config.IsFinished && config.GetAlivedBotsCount() <= 0)
                {
                    if (config.AfAnimatorID != 0)
                    {
                        GameRoutineAnimation.Instance.Playecutscenes(config.AfAnimatorID, () => {
  
                            if (config.eventIDOnWaveAllDead > 0)
                            {
                                FireEvent(config.eventIDOnWaveAllDead);
                            }
                        });
                    }
                    else
                    {
                        if (config.eventIDOnWaveAllDead > 0)
                        {
                            FireEvent(config.eventIDOnWaveAllDead);
                        }
                    }
                }
                break;
            }
        }

        // AlivedBots is read after the wave handling, so a fired event that spawns a new wave at
        // once can keep this check armed.
        if (_checkAllDead && AlivedBots == 0)
        {
            if (_eventIDOnAllDead > 0)
            {
                FireEvent(_eventIDOnAllDead);
            }
            if (_notifyPlayerMoveOnAllDead)
            {
                // The player is made invincible for 1.5 s before being told to move on.
                ActorManager.Instance.LocalPlayer.SetInvincible(true, 1.5f);
                NotifyPlayerMove();
            }
            _checkAllDead = false;
        }
        UnitDeadEventArgs args = new UnitDeadEventArgs();
        args.sender = this.gameObject;
        args.dead = ai;
        for (int i = 0; i < _eventListeners.Count; ++i)
        {
            _eventListeners[i].OnUnitDead(args);
        }
    }

    void NotifyPlayerMove()
    {
        (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer).OnNotifyMove();
    }




    /// <summary>
    /// Adds random spawn groups from randomSpawnWaveTemplate to the wave before its start event
    /// fires; when BeAnimatorID is set, the event waits until the cutscene callback.
    /// </summary>
    public void OnWaveSpawnStart(SpawnWaveConfig wave)
    {
        //添加随机刷怪波段
        wave.RandomSpawnGroupItem(this, randomSpawnWaveTemplate);
        if (wave.BeAnimatorID != 0)
        {
            GameRoutineAnimation.Instance.Playecutscenes(wave.BeAnimatorID, () =>
            {
                if (wave.eventIDOnWaveStart > 0)
                {
                    this.FireEvent(wave.eventIDOnWaveStart);
                }
            });
        }
        else
        {
            if (wave.eventIDOnWaveStart > 0)
            {
                this.FireEvent(wave.eventIDOnWaveStart);
            }
        }
    }

    public void OnWaveSpawnEnd(SpawnWaveConfig wave)
    {
        if (wave.eventIDOnWaveFinish > 0)
        {
            this.FireEvent(wave.eventIDOnWaveFinish);
        }
    }

   

    public void TalkFame(Color colorup, string up, Color colordown, string down)
    {
        PVEUIManager.Instance.ShowTalkFarm(colorup, up, colordown, down);
    }



    /// <summary>
    /// Queues every wave bound to eventID whose TaskPhaseID is 0 (any phase) or the current phase.
    /// EVENT waves pass only when maxRepeatCount is 0 or less or CanRepeat is true; EVENT_AUTO
    /// waves are queued on each firing. TalkFarmId matches show a talk frame whatever the phase.
    /// </summary>
    public void OnEventFire(int eventID)
    {
        // TaskManager gets an empty TaskEventData, victim null, before the waves are matched
        // against the current phase.
        TaskEventData data = new TaskEventData();
        TaskManager.Instance.OnUpdateTaskPhase(data);
        CurEventID = eventID;
        for (int i = 0; i < _waves.Length; ++i)
        {
            SpawnWaveConfig wave = _waves[i];
            if (wave.eventID == eventID)
            {
                if (wave.TaskPhaseID == 0 || wave.TaskPhaseID == TaskManager.Instance.CurTaskPhase)
                {
                    switch (wave.activeType)
                    {
                        case SpawnWaveActiveType.EVENT:
                            if (wave.maxRepeatCount <= 0 || wave.CanRepeat)
                            {
                                // IsQueued is not set here, so the same wave can sit in the queue
                                // more than once.
                                _waveQueue.Enqueue(wave);
                            }
                            break;
                        case SpawnWaveActiveType.EVENT_AUTO:
                            _waveQueue.Enqueue(wave);
                            break;
                    }
                }

            }
            if(wave.TalkFarmId == eventID)
            {
                TalkFame(wave._upColor,wave.keyup,wave._downColor , wave.keydown);
            }
        }

    }

    /// <summary>
    /// Moves to the current task phase: the first wave in array order with that TaskPhaseID clears
    /// the queue and is queued alone. The loop stops at that first match even when its type is
    /// neither EVENT nor EVENT_AUTO, and in that case the queue is left unchanged.
    /// </summary>
    public void OnTaskPhaseEventFire()
    {
        TaskEventData data = new TaskEventData();
        TaskManager.Instance.OnUpdateTaskPhase(data);
        _isAllWaveFinish = false;
        for (int i = 0; i < _waves.Length; ++i)
        {
            SpawnWaveConfig wave = _waves[i];
            if (wave.TaskPhaseID == TaskManager.Instance.CurTaskPhase)
            {
                switch (wave.activeType)
                {
                    case SpawnWaveActiveType.EVENT:
                        _waveQueue.Clear();
                        if (wave.maxRepeatCount <= 0 || wave.CanRepeat)
                        {
                            _waveQueue.Enqueue(wave);
                        }
                        break;
                    case SpawnWaveActiveType.EVENT_AUTO:
                        _waveQueue.Clear();
                        _waveQueue.Enqueue(wave);
                        break;
                }
                break;
            }
        }
    }
}

#region TaskEventData


/// <summary>
/// Base payload for task updates; the subclasses add the counts, skill type, combo data or killer
/// used by each kind of task event.
/// </summary>
public class TaskEventData
{
    public UnityEngine.Object victim;
}
public class TaskEventBarrelData : TaskEventData
{
}

public class TaskEventDoubleHeadShootData : TaskEventData
{
    public int DeadNum;
}
public class TaskEventTribleHeadShootData : TaskEventData
{
    public int deadnum;
}

public class TaskEventSkillData : TaskEventData
{
    public SkillType skillType;
}
public class TaskEventComboData : TaskEventData
{
    public bool isHeadShot;
    public int comboLevel;
    public ActionController killer;
}
/// <summary>
/// Head-shot combo payload: the combo level together with the controller that made the kills.
/// </summary>
public class TaskEventCombeHeadShoot : TaskEventData
{
    public int headshootcomboLevel;
    public ActionController killer;
}
public class TaskEventRankLevel : TaskEventData
{
    public int Ranklevel;
}

#endregion




#region GameEvent
/// <summary>
/// Game event args that carry the tasks which failed; the class below carries the tasks which were
/// won.
/// </summary>
public class GameEventTaskFail : PVEGameEvents.GameEventArgs
{
    public List<Task> list = new List<Task>();
}
public class GameEventTaskWin : PVEGameEvents.GameEventArgs
{
    public List<Task> list = new List<Task>();
}
#endregion
