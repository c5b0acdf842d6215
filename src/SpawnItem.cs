using UnityEngine;
using Ixvovik;

[System.Serializable]
public class TeammateReceiveEventID
{
    /// <summary>
    /// 队友事件ID
    /// </summary>
    public int WaveEventID;
}

/// <summary>
/// One spawner entry of a wave, set up in the inspector.
/// </summary>
[System.Serializable]
public class SpawnItem
{
    /// <summary>
    /// 生成点
    /// </summary>
    [Tooltip("出生点")]
    public GameObject _spawnPoint;
    /// <summary>
    /// 生成器类型
    /// </summary>
    public SPawnType _spawnType;
    /// <summary>
    /// 生成时间间隔
    /// </summary>
    [Tooltip("出生间隔")]
    public float _intervalTime;

    /// <summary>
    /// 数据库id
    /// </summary>
    [Tooltip("数据库ID")]
    public int _dbId;

    /// <summary>
    /// 攻击佣兵 of系数
    /// </summary>
    [Tooltip("攻击佣兵几率")]
    [Range(0, 1)]
    public float _atkLansChance;

    /// <summary>
    /// 友军接受EventID组
    /// </summary>
    [Tooltip("友军接受EventID组,仅友军使用")]
    public TeammateReceiveEventID[] WaveEventIDs;

    /// <summary>
    /// 是否自动重生
    /// </summary>
    public bool _autoRespawn;

    /// <summary>
    /// 最大重生次数
    /// </summary>
    public int _maxRespawnTime;

    /// <summary>
    /// isboss每层增加等级
    /// </summary>
    [HideInInspector]
    public int _incLevel;
    [HideInInspector]
    public bool _isRandomSpawn;
    /// <summary>
    /// 已重生次数
    /// </summary>
    private int _respawnTime;
    /// <summary>
    /// 所属波次
    /// </summary>
    [System.NonSerialized]
    public SpawnWaveConfig _myWave;

    /// <summary>
    /// _myWave is not serialized, so it is empty after loading until Init is called.
    /// </summary>
    public void Init(SpawnWaveConfig wave)
    {
        _myWave = wave;
    }

    /// <summary>
    /// 是否可以再生成
    /// </summary>
    /// <param name="lastSpawnTime"></param>
    /// <returns></returns>
    public bool CanSpawn(float lastSpawnTime)
    {
        // For example, with a 2 s interval and the last spawn at 10 s, this is false at 11.5 s and
        // true from 12 s on.
        return Time.time - lastSpawnTime >= _intervalTime;
    }
    /// <summary>
    /// Only the spawn point, type, interval and respawn settings are copied. The spawn point refers
    /// to the same GameObject. _dbId, _atkLansChance, WaveEventIDs, _incLevel, _isRandomSpawn and
    /// _myWave keep their defaults, and the respawn count starts at 0.
    /// </summary>
    public SpawnItem Clone()
    {
        SpawnItem cloneItem = new SpawnItem();
        cloneItem._spawnPoint = this._spawnPoint;
        cloneItem._spawnType = this._spawnType;
        cloneItem._intervalTime = this._intervalTime;
        cloneItem._autoRespawn = this._autoRespawn;
        cloneItem._maxRespawnTime = this._maxRespawnTime;

        return cloneItem;
    }
}

[System.Serializable]
public class SpawnWaveGroup
{
    /// <summary>
    /// 波次内容生成项
    /// </summary>
    public int key;
    /// /// <summary>
    /// 波次内容生成项
    /// </summary>
    public SpawnItem[] spawnItems;
}

[System.Serializable]
public class RandomGroupItem
{
    /// <summary>
    /// 组内容生成项
    /// </summary>
    public int key;
    /// /// <summary>
    /// 权重
    /// </summary>
    public int weight;
}
