using System.Collections.Generic;
using UnityEngine;

// One wave of TaskLevel (set up in the level prefab): its spawn items come out one by one, each _intervalTime after the
// one before, then its vehicles; it fires its events at start, at the end of spawning and when all its bots are dead.
[System.Serializable]
public class SpawnWaveConfig
{
    public SpawnWaveActiveType activeType;
    public float waveDelay;                 // TIMER: seconds after the level starts
    public int eventID;                     // EVENT / EVENT_AUTO: the event that queues it
    public int TaskPhaseID;                 // 0: any task phase
    public int maxRepeatCount;              // EVENT: times it may run; 0 or less: no limit
    public int eventIDOnWaveStart;
    public int eventIDOnWaveFinish;
    public int eventIDOnWaveAllDead;
    public int BeAnimatorID;                // cutscene before the wave
    public int AfAnimatorID;                // cutscene after all its bots are dead
    public bool isCheckFinish = true;       // its end counts as the end of all spawning
    public bool UseGlobalHitRate;           // the player can't be hurt during the stage's guard time
    public SpawnItem[] spawnItems = new SpawnItem[0];
    public VehicleItem[] vehicleSpawns = new VehicleItem[0];
    public RandomGroupItem[] randomGroups = new RandomGroupItem[0];   // one of these template groups is added per run
    public int TalkFarmId;                  // the event that shows the talk frame
    public Color _upColor = Color.white;
    public Color _downColor = Color.white;
    public string keyup;
    public string keydown;

    public bool IsQueued { get; set; }
    public bool IsFinished { get; private set; }
    public bool CanRepeat { get { return _runs < maxRepeatCount; } }

    bool _running;
    int _runs, _next, _nextVehicle;
    float _lastSpawn, _lastVehicle;
    List<SpawnItem> _items = new List<SpawnItem>();
    readonly List<GameObject> _alive = new List<GameObject>();

    public void Init()
    {
        IsQueued = IsFinished = _running = false;
        _runs = 0;
        _alive.Clear();
        foreach (SpawnItem item in spawnItems) item.Init(this);
    }

    // A wave waits for its task phase.
    public bool CheckIsActive(TaskLevel level)
    {
        return _running || TaskPhaseID == 0 || TaskPhaseID == TaskManager.Instance.CurTaskPhase;
    }

    public void UpdateSpawn(TaskLevel level)
    {
        if (!_running)
        {
            _running = true;
            IsFinished = false;
            _next = _nextVehicle = 0;
            _lastSpawn = _lastVehicle = Time.time;
            _items = new List<SpawnItem>(spawnItems);
            level.OnWaveSpawnStart(this);
        }
        if (_next < _items.Count && _items[_next].CanSpawn(_lastSpawn))
        {
            GameObject o = level.Spawn(_items[_next++]);
            if (o != null) _alive.Add(o);
            _lastSpawn = Time.time;
        }
        if (_nextVehicle < vehicleSpawns.Length && vehicleSpawns[_nextVehicle].CanSpawn(_lastVehicle))
        {
            VehicleItem v = vehicleSpawns[_nextVehicle++];
            v.VehicleObject = TaskLevel.SpawnVehicle(v);
            v.IsStart = true;
            if (v.CheckDead && v.VehicleObject != null) _alive.Add(v.VehicleObject);
            _lastVehicle = Time.time;
        }
        if (_next >= _items.Count && _nextVehicle >= vehicleSpawns.Length)
        {
            _running = false;
            IsFinished = true;
            _runs++;
            level.OnWaveSpawnEnd(this);
        }
    }

    // Adds the items of one of randomGroups (picked by weight) from the level's templates to this run.
    public void RandomSpawnGroupItem(TaskLevel level, SpawnWaveGroup[] templates)
    {
        if (randomGroups == null || randomGroups.Length == 0 || templates == null) return;
        int total = 0;
        foreach (RandomGroupItem g in randomGroups) total += Mathf.Max(0, g.weight);
        if (total <= 0) return;
        int roll = Random.Range(0, total);
        RandomGroupItem pick = randomGroups[randomGroups.Length - 1];
        foreach (RandomGroupItem g in randomGroups)
        {
            if (roll < Mathf.Max(0, g.weight)) { pick = g; break; }
            roll -= Mathf.Max(0, g.weight);
        }
        foreach (SpawnWaveGroup t in templates)
        {
            if (t.key != pick.key || t.spawnItems == null) continue;
            foreach (SpawnItem s in t.spawnItems)
            {
                SpawnItem c = s.Clone();
                c._dbId = s._dbId;
                c._atkLansChance = s._atkLansChance;
                c._incLevel = s._incLevel;
                c.WaveEventIDs = s.WaveEventIDs;
                c._isRandomSpawn = true;
                c.Init(this);
                _items.Add(c);
            }
        }
    }

    // True when the unit was one of this wave's.
    public bool OnUnitDead(GameObject unit)
    {
        return _alive.Remove(unit);
    }

    public int GetAlivedBotsCount()
    {
        _alive.RemoveAll(o => o == null);
        return _alive.Count;
    }

    // The bots hear the player's events through their own agents (AIPlayer tells every pawn); a wave has nothing to add.
    public void OnPlayerEvent(AIPlayer player, PlayerEvent evt)
    {
    }
}

// The camera close-up played at the end of a battle of one kind (GameRoutine.closeUpConfigs, keyed by its type).
[System.Serializable]
public class CloseUpNormalEvent
{
    public GameEndCloseUpType closeUpType;
}
