/*
 * Serializable spawn entry for a vehicle, holding its ids, path, spawn point and items along with
 * a runtime start flag and the spawned object. CanSpawn tells whether _intervalTime has passed
 * since a given spawn time.
 */
using System;
using UnityEngine;

[Serializable]
public class VehicleItem
{
    public float SpawnInterval;
    [Tooltip("载具资源ID")]
    public int id;
    [Tooltip("载具数据ID")]
    public int dbid;
    [Tooltip("载具路径")]
    public GameObject MovePath;
    [Tooltip("出生间隔")]
    public float _intervalTime;
    public SPawnType _type;
    public int incLevel;
    public bool CheckDead;
    public GameObject SpawnPoint;
    public SpawnItem[] SpawnItems;
    private bool _isStart;
    private GameObject _vehicleObject;

    public bool IsStart
    {
        get
        {
            return _isStart;
        }
        set
        {
            _isStart = value;
        }
    }

    public GameObject VehicleObject
    {
        get
        {
            return _vehicleObject;
        }
        set
        {
            _vehicleObject = value;
        }
    }

    public bool CanSpawn(float lastSpawnTime)
    {
        // Example: with lastSpawnTime 10 and _intervalTime 5, spawning is allowed from Time.time
        // 15 on; SpawnInterval plays no part in this check.
        bool ret = (Time.time - lastSpawnTime) >= _intervalTime;
        return ret;
    }
}
