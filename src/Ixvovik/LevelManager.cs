/*
 * Keeps the registry of actors in a battle and the level-wide controls built on it. ActorManager
 * is a lazily created singleton that files each ActionController under its GROUP_ID and under each
 * of its colliders, answers the ActorCount event, and empties itself on OnLeaveGame. LevelManager
 * is a scene component that publishes itself as Instance in Awake. It owns pause and time scale,
 * background and result music, the off-screen enemy warning, reborn timing, and event handlers
 * registered in Awake and removed in OnDestroy. Tags exposes a set of static string fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Ixvovik;
using System;

namespace Ixvovik
{
    /// <summary>
    /// 角色管理类
    /// </summary>
    public class ActorManager
    {
        /// <summary>
        /// 按阵营存放角色的容器
        /// </summary>
        private Dictionary<GROUP_ID, List<ActionController>> _actorDict
            = new Dictionary<GROUP_ID, List<ActionController>>();

        /// <summary>
        /// 按collider存放角色
        /// </summary>
        private Dictionary<Collider, ActionController> _actorDictByCol
            = new Dictionary<Collider, ActionController>();

        /// <summary>
        /// Set by RegisterActor whenever an actor joins the LocalPlayer group, so the last one
        /// registered wins. Only Clear resets it.
        /// </summary>
        private ActionController _localPlayer;

        private static ActorManager _instance;

        /// <summary>
        /// 本地控制的角色
        /// </summary>
        public ActionController LocalPlayer { get { return _localPlayer; } }

        /// <summary>
        /// Returns the live dictionary itself, so any change a caller makes alters the registry.
        /// </summary>
        public Dictionary<GROUP_ID, List<ActionController>> AllActorsDict { get { return _actorDict; } }

        public static ActorManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The first access creates the manager, and through the constructor hooks it
                    // to the event dispatcher.
                    _instance = new ActorManager();
                }
                return _instance;
            }
        }

        private ActorManager()
        {
            // Event handlers take (needCallBack, options) and return an object array as their
            // reply, or null for no reply.
            EventDispatcher.RegEvent("ActorCount", GetActorCount);
            EventDispatcher.RegEvent("OnLeaveGame", OnLeaveGame);
        }

        ~ActorManager()
        {
            _instance = null;
            EventDispatcher.UnRegEvent("ActorCount", GetActorCount);
            EventDispatcher.UnRegEvent("OnLeaveGame", OnLeaveGame);
        }

        private object[] OnLeaveGame(bool needCallBack, object[] options)
        {
            // Leaving the game drops every registration, including the local player.
            Clear();
            return null;
        }

        public void Clear()
        {
            _localPlayer = null;
            _actorDictByCol.Clear();
            _actorDict.Clear();
        }

        /// <summary>
        /// 根据阵营获取敌方阵容, 返回null则获取不到
        /// </summary>
        /// <param name="groupID"></param>
        /// <returns></returns>
        public List<ActionController> GetEnemyBysID(GROUP_ID groupID)
        {
            // Despite its name, this returns the actors of the group passed in, not of the
            // opposing side.
            if (_actorDict != null)
            {
                // 如果查询所有玩家则返回
                if (groupID == GROUP_ID.AllPlayers)
                {
                    // AllPlayers merges the Player and LocalPlayer lists into a new list built on
                    // every call, in that order. For example, 2 Player actors and 1 LocalPlayer
                    // actor give a 3-element list.
                    List<ActionController> _allPlayers = new List<ActionController>();
                    if (_actorDict.ContainsKey(GROUP_ID.Player) && _actorDict[GROUP_ID.Player] != null)
                    {
                        for (int i = 0; i < _actorDict[GROUP_ID.Player].Count; i++)
                        {
                            _allPlayers.Add(_actorDict[GROUP_ID.Player][i]);
                        }
                    }
                    if (_actorDict.ContainsKey(GROUP_ID.LocalPlayer) && _actorDict[GROUP_ID.LocalPlayer] != null)
                    {
                        for (int i = 0; i < _actorDict[GROUP_ID.LocalPlayer].Count; i++)
                        {
                            _allPlayers.Add(_actorDict[GROUP_ID.LocalPlayer][i]);
                        }
                    }
                    if (_allPlayers.Count == 0)
                    {
                        // Null here means that neither player group holds any actor.
                        return null;
                    }
                    return _allPlayers;
                }

                if (!_actorDict.ContainsKey(groupID))
                {
                    return null;
                }
                // For any other group this is the stored list itself, not a copy. After
                // unregistering it can be empty rather than null.
                return _actorDict[groupID];
            }
            return null;
        }

        /// <summary>
        /// 注册ACTOR, 注册前需要判断角色是否在场景中存在.
        /// </summary>
        /// <param name="actor"></param>
        /// <param name="groupID"></param>
        public void RegisterActor(ActionController actor, GROUP_ID groupID)
        {
            // 按groupid编组
            if (!_actorDict.ContainsKey(groupID))
            {
                // A group's list is created on its first registration.
                _actorDict[groupID] = new List<ActionController>();
            }
            // No duplicate check is made, so registering the same actor twice lists it twice and
            // counts it twice.
            _actorDict[groupID].Add(actor);

            if (groupID == GROUP_ID.LocalPlayer)
            {
                _localPlayer = actor;
            }

            // 按collider编组
            for (int i = 0; i < actor._colliders.Length; i++)
            {
                // The first actor to claim a collider keeps it. Later claims are skipped instead
                // of letting Dictionary.Add throw.
                if (!_actorDictByCol.ContainsKey(actor._colliders[i]))
                {
                    _actorDictByCol.Add(actor._colliders[i], actor);
                }
            }
        }

        public void UnRegisterActor(ActionController actor, GROUP_ID groupID)
        {
            List<ActionController> value;
            // Remove drops only the first occurrence. The collider lookup and LocalPlayer keep the
            // actor until Clear.
            if (_actorDict.TryGetValue(groupID, out value))
            {
                value.Remove(actor);
            }
        }

        public void Broadcast(string msgName, object[] attach)
        {
            // Every registered actor in every group gets the message, and an actor listed twice
            // gets it twice. A handler that registers an actor under a new group during this loop
            // changes the dictionary mid-enumeration, which throws InvalidOperationException.
            foreach (var dic in _actorDict)
            {
                for (int j = 0; j < dic.Value.Count; j++)
                {
                    dic.Value[j].Send(msgName, attach);
                }
            }
        }

        object[] GetActorCount(bool needCallBack, object[] options)
        {
            // options[0] must be a boxed GROUP_ID. The reply is a one-element array holding the
            // count, which is 0 for a group that was never registered.
            GROUP_ID id = (GROUP_ID)options[0];
            int value = 0;
            List<ActionController> li;
            if ((_actorDict != null) && (_actorDict.TryGetValue(id, out li) != false))
            {
                value = li.Count;
            }
            object[] re = new object[1];
            re[0] = value;

            return re;

        }

        public ActionController GetActorByCollider(Collider col)
        {
            // Returns null for a collider that was never registered.
            if ((_actorDictByCol != null) && (_actorDictByCol.ContainsKey(col)))
            {
                return _actorDictByCol[col];
            }
            return null;
        }

        public bool IsTeamMate(ActionController ac1, ActionController ac2)
        {
            bool isTeamMate = false;

            // Teams come from each actor's AIAgent._groupId, not from the group the actor was
            // registered under.
            GROUP_ID groupId1 = ac1.AIAgent._groupId;
            GROUP_ID groupId2 = ac2.AIAgent._groupId;

            // Enemy pairs only with Enemy, and LocalPlayer and Lansquenet count as mutual allies.
            // Every other group, even when paired with itself, is never a teammate; for example,
            // OfflinePlayer with OfflinePlayer gives false.
            switch (groupId1)
            {
                case GROUP_ID.Enemy:
                    if (groupId2 == GROUP_ID.Enemy) { isTeamMate = true; }
                    break;
                case GROUP_ID.LocalPlayer:
                    if (groupId2 == GROUP_ID.LocalPlayer || groupId2 == GROUP_ID.Lansquenet) { isTeamMate = true; }
                    break;
                case GROUP_ID.Lansquenet:
                    if (groupId2 == GROUP_ID.LocalPlayer || groupId2 == GROUP_ID.Lansquenet) { isTeamMate = true; }
                    break;
                case GROUP_ID.OfflinePlayer:
                    break;
                case GROUP_ID.AllPlayers:
                    break;
                case GROUP_ID.Hostage:
                    break;
                default:
                    break;
            }

            return isTeamMate;
        }

    }

    /// <summary>
    /// 关卡管理
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        public bool isDebug = false;
        public bool robotDebug = false;

        public DebugMode debugMode;

        public GameObject _player = null;

        public GameObject _client = null;

        private ActorManager _actorManager = null;

        /// <summary>
        /// 游戏是否暂停
        /// </summary>
        private static bool _pause = false;

        /// <summary>
        /// 用于设置游戏开始的timescale
        /// </summary>
        private static float _timeScaleWanted = 1.0f;

        /// <summary>
        /// 游戏地面高度
        /// </summary>
        public float _groudHeight;

        public static bool Pause
        {
            get
            {
                return _pause;
            }

            set
            {
                // The time scale is saved only on the unpaused-to-paused transition. A second
                // Pause = true therefore doesn't overwrite the saved value with 0.
                if ((value == true) && (_pause == false))
                {
                    _timeScaleWanted = Time.timeScale;
                }
                _pause = value;
                if (_pause == true)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    // Unpausing restores only Time.timeScale. fixedDeltaTime keeps whatever the
                    // last unpaused TimeScale set wrote.
                    Time.timeScale = _timeScaleWanted;
                }
            }
        }

        public static float TimeScale
        {
            get
            {
                return Time.timeScale;
            }

            set
            {
                // While paused, the value is only saved and takes effect when Pause is set back to
                // false.
                if (Pause == true)
                {
                    _timeScaleWanted = value;
                }
                else
                {
                    Time.timeScale = value;
                    // Scaling the fixed step keeps physics at 30 steps per real second. At 0.5 the
                    // step is 1/60 game seconds.
                    Time.fixedDeltaTime = (Time.timeScale) * (1.0f / 30.0f);
                }
            }
        }

        public ActorManager ActorManager { get { return _actorManager; } }

        private static LevelManager _instance;
        public bool LevelEnd { get; set; }              // 关卡是否结束，该标志暂时只有PVE使用

        public static LevelManager Instance
        {
            // Null until this component's Awake and again after its OnDestroy.
            get { return _instance; }
        }

        private void TryToUseDebugData(ActorData data)
        {
            // Applies only when running in the editor with isDebug on, and overwrites the given
            // data in place.
            if (!Application.isEditor || !isDebug)
                return;

            var player = debugMode.debugPlayer;

            data.hp = player.hp;
            data.armor = player.armor;

            // 暴击
            data.criticalPercent = player.critPercent;

            // 移速
            data.speed = player.speed;

            // 技能伤害
            data.propStrength = player.propStrength;

            // 技能CD
            data.propCdFactor = player.propCdFactor;

            // 上弹速度
            data.reloadSpeedFactor = 1f;

            // 技能
            data.skills.Add(new EquipSkill(0, 1001, player.grenadeCount, 0));
            // Skills are appended, so any skills data already holds stay in the list next to these
            // three.
            data.skills.Add(new EquipSkill(0, 1002, player.rpgCount, 0));
            data.skills.Add(new EquipSkill(0, 1003, player.medicalKitCount, 0));

        }

        [Tooltip("音频部分，关卡背景乐")]
        public AudioClip[] _backgroundMusic;

        [Tooltip("胜利音效")]
        public AudioClip _winMusic;

        [Tooltip("失败音效")]
        public AudioClip _failedMusic;

        private AudioSource _audioSource;

        public void PlayBackGround()
        {
            // A music setting of 0 suppresses background music. Results music below has no such
            // check.
            if (LocalDataManager.Instance.GetSettingMusicState() == 0)
                return;

            _audioSource.loop = true;
            // Integer Random.Range excludes its upper bound: with three clips the index is 0, 1 or
            // 2.
            int randomIndex = UnityEngine.Random.Range(0, _backgroundMusic.Length);
            _audioSource.clip = _backgroundMusic[randomIndex];
            _audioSource.Play();
        }

        public void PlayWinMusic()
        {
            // Win and fail music reuse the background source, so they replace the looping track.
            _audioSource.loop = false;
            _audioSource.clip = _winMusic;
            _audioSource.Play();
        }

        public void PlayFailedMusic()
        {
            _audioSource.loop = false;
            _audioSource.clip = _failedMusic;
            _audioSource.Play();
        }


        /* 1:精英, 2:专家, 3:大师 */
        public int _aiLevel = 1;

        // Use this for initialization
        void Awake()
        {
            _instance = this;
            // Fetching the singleton here creates ActorManager if nothing has used it yet.
            _actorManager = Ixvovik.ActorManager.Instance;
            _audioSource = GetComponent<AudioSource>();
            EventDispatcher.RegEvent("SpawnEnemy", AddEnemy);
            EventDispatcher.RegEvent("LevelFinish", OnLevelFinish);
            EventDispatcher.RegEvent("LastEnemyDie", OnLastEnemyDie);
            EventDispatcher.RegEvent("LockAllControll", OnLockAllControll);
            EventDispatcher.RegEvent("EndTriggerEnter", OnEndTriggerEnter);
            EventDispatcher.RegEvent("PlayerReborn", PlayerReborn);
            EventDispatcher.RegEvent("LockPvpUiControll", OnLockPvpUiControll);
            EventDispatcher.RegEvent("OfflineReborn", OfflineReborn);

            // The scene must contain a GameObject named LevelConfig that carries a PvpGameRoutine;
            // otherwise GameObject.Find returns null and Awake throws.
            _pvpGameRoutine = GameObject.Find("LevelConfig").GetComponent<PvpGameRoutine>();
        }

        private void Start()
        {
            // Sent from Start rather than Awake, so it goes out after the scene's Awake calls.
            EventDispatcher.SendEvent("OnEnterPvpGame");
        }

        void OnDestroy()
        {
            // The leave event is sent before the handlers are removed.
            EventDispatcher.SendEvent("OnLeavePvpGame");
            EventDispatcher.UnRegEvent("SpawnEnemy", AddEnemy);
            EventDispatcher.UnRegEvent("LevelFinish", OnLevelFinish);
            EventDispatcher.UnRegEvent("LastEnemyDie", OnLastEnemyDie);
            EventDispatcher.UnRegEvent("LockAllControll", OnLockAllControll);
            EventDispatcher.UnRegEvent("EndTriggerEnter", OnEndTriggerEnter);
            EventDispatcher.UnRegEvent("PlayerReborn", PlayerReborn);
            EventDispatcher.UnRegEvent("LockPvpUiControll", OnLockPvpUiControll);
            EventDispatcher.UnRegEvent("OfflineReborn", OfflineReborn);

            _pvpGameRoutine = null;
            // Clearing the static instance makes Instance null for any code that runs after this
            // object is destroyed.
            _instance = null;
        }

        public static void ClearStaticData()
        {
            HObjectManager.ClearAllDic();
        }

        public void StartLevel(int levelID)
        {
            // levelID is not read. LevelEnd is reset, the level is initialised with id 0, then
            // music starts and the battle controls are hidden.
            LevelEnd = false;

            InitialLevel(0);

            StartLevel();

            PVEUIManager.Instance.HideBattleControl();
        }

        private PvpGameRoutine _pvpGameRoutine;

        public void InitialLevel(int level_id)
        {
            // _effectAgent only exists after this runs, so the Play*Audio and heartbeat methods
            // that use it require InitialLevel first. Each call instantiates another copy of the
            // prefab.
            _pvpGameRoutine.InitNetID();

            var effectAgent = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Env_audio_config")) as GameObject;
            _effectAgent = effectAgent.GetComponent<MMEffectAgent>();
        }

        private bool _enemyLeft = false;
        private bool _enemyRight = false;

        void LateUpdate()
        {
            bool npcLeft = false;
            bool npcRight = false;

            // Only living enemies count. An enemy left of the screen (x < 0) or right of it (x >
            // Screen.width) sets the matching flag.
            var acs = _actorManager.GetEnemyBysID(GROUP_ID.Enemy);
            if (acs != null)
            {
                var pveCamera = PVECameraController.Instance.Core;
                Vector3 screenPos = Vector3.zero;
                for (int i = 0; i < acs.Count; i++)
                {
                    if (!acs[i].IsAlived)
                    {
                        continue;
                    }

                    screenPos = pveCamera.WorldToScreenPoint(acs[i].transform.position);
                    if (screenPos.x < 0f)
                    {
                        npcLeft = true;
                    }
                    if (screenPos.x > Screen.width)
                    {
                        npcRight = true;
                    }
                    if (npcLeft && npcRight)
                    {
                        // Once both flags are set, no remaining enemy can change the result.
                        break;
                    }
                }
            }

            // The warning event goes out only when a flag changes. For example, an enemy stepping
            // off the left edge sends (true, false) once, not every frame.
            if (npcLeft != _enemyLeft || npcRight != _enemyRight)
            {
                _enemyLeft = npcLeft;
                _enemyRight = npcRight;
                EventDispatcher.SendEvent("ShowEnemyWarning", _enemyLeft, _enemyRight);
            }
        }

        /// <summary>
        /// 战场UI绑定组件
        /// </summary>
        public GameObject _battleUI;

        object[] OnLockAllControll(bool needCallBack, object[] options)
        {
            // options[0] must be a bool; true hides the battle UI and false shows it.
            bool isLock = (bool)options[0];
            _battleUI.SetActive(!isLock);

            return null;
        }

        object[] OnLockPvpUiControll(bool needCallBack, object[] options)
        {

            // Accepts the event and does nothing.
            return null;
        }

        void StartLevel()
        {
            // Battle data is cleared before the background music starts.
            PVEGameManager.Instance.ClearBattleData();

            PlayBackGround();
        }

        private MMEffectAgent _effectAgent;
        public void PlayComboAudio()
        {
            _effectAgent.Play("combo_kill");
        }
        public void PlayGrandAudio()
        {
            // Integer Random.Range(1, 5) gives 1 to 4, so the key is one of grand1 to grand4.
            int rand = UnityEngine.Random.Range(1, 5);
            _effectAgent.Play(string.Format("grand{0}", rand));
        }
        public void PlayHeadshotAudio()
        {
            int rand = UnityEngine.Random.Range(1, 5);
            // Picks one of headshot1 to headshot4, in the same way as PlayGrandAudio.
            _effectAgent.Play(string.Format("headshot{0}", rand));
        }

        public void PlayHeartbeatAudio()
        {
            _effectAgent.Play("heartbeat");
        }

        public void StopHeartBeatAudio()
        {
            _effectAgent.Stop("heartbeat");
        }

        public void PlayWinAudio()
        {
            PlayWinMusic();
        }

        public void PlayFailedAudio()
        {
            PlayFailedMusic();
        }

        /// <summary>
        /// 当添加敌人时
        /// </summary>
        /// <param name="needCallBack"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        object[] AddEnemy(bool needCallBack, object[] options)
        {
            return null;
        }


        object[] OnLevelFinish(bool needCallBack, object[] options)
        {
            // Stops music through AudioManager, not through this component's own AudioSource.
            AudioManager.Instance.StopBackground();
            return null;
        }

        object[] OnEndTriggerEnter(bool needCallBack, object[] options)
        {
            // A local player must be registered, or this throws a NullReferenceException.
            _actorManager.LocalPlayer._aiAgent.OnBattleFinish(true);
            return null;
        }

        object[] OnLastEnemyDie(bool needCallBack, object[] options)
        {
            // options must be ordered as a bool, an AIBehaviorAgent and an ActionController. The
            // camera then targets that agent's owner's spine.
            bool isPlayerDead = (bool)options[0];
            AIBehaviorAgent aiAgent = (AIBehaviorAgent)options[1];
            ActionController killActor = (ActionController)options[2];
            EventDispatcher.SendEvent("SlowTime", 0.2f, 1.5f);
            // This component is itself registered for LockAllControll, where true hides _battleUI.
            EventDispatcher.SendEvent("LockAllControll", true);
            EventDispatcher.SendEvent("LookAtTarget", aiAgent.AcOwner._spine);

            Debug.Log(string.Format("OnLastEnemyDie {0} {1} {2}", isPlayerDead, aiAgent, killActor));

            // The flag is set after the slow-time, lock and camera events have been sent.
            LevelEnd = true;
            return null;
        }

        /// <summary>
        /// ROBOT RPC成功后，不会走PlayerReborn， 会自己处理，这样比较方便
        /// </summary>
        /// <param name="needCallBack"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        object[] PlayerReborn(bool needCallBack, object[] options)
        {
            // Returns no data; the three-element array from UpdateReborn is accepted but not read.
            return null;
        }

        public Bunker GetRandomBunker(int side, int sidePos)
        {
            // Forwards the request to the PvpGameRoutine found in Awake.
            return _pvpGameRoutine.GetRandomBunker(side, sidePos);
        }

        object[] OfflineReborn(bool needCallBack, object[] options)
        {
            // options must hold two boxed ints, the net id first and then the side.
            int netID = (int)options[0];
            int side = (int)options[1];
            StartCoroutine(UpdateReborn(netID, side));
            return null;
        }

        IEnumerator UpdateReborn(int netID, int side)
        {
            float timeCount = 3;
            while (timeCount > 0)
            {
                // Time.deltaTime is scaled time, so the 3-second wait stretches under slow motion
                // and stops while paused, when the time scale is 0.
                timeCount -= Time.deltaTime;
                yield return null;
            }

            // Integer Random.Range(0, 999) gives 0 to 998.
            object[] msgs = { netID, side, UnityEngine.Random.Range(0, 999) };
            PlayerReborn(false, msgs);
        }
    }
}

public class Tags
{
    /// <summary>
    /// These are public static fields, not constants, so any code can reassign them.
    /// </summary>
    public static string mat_dirt = "mat_dirt";
    public static string mat_metal = "mat_metal";
    public static string mat_concrete = "mat_concrete";
    public static string mat_wood = "mat_wood";
    public static string mat_pawn = "mat_pawn";
    public static string unit_target = "unit_target";
    public static string unit_bot = "unit_bot";
    public static string mat_zombie = "mat_zombie";
    public static string boss_mat_metal = "boss_mat_metal";
    public static string boss_mat_pawn = "boss_mat_pawn";
    public static string mat_bulletproof = "mat_bulletproof";

}
