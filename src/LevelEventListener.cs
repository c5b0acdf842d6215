// Listener of ArenaLevel's level events (a unit spawned, a wave all dead, a unit dead); the tutorial phases derive from it.
using UnityEngine;

public class LevelEventListener
{
    public virtual void OnUnitSpawn(SpawnEventArgs args) { }
    public virtual void OnWaveAllDead(WaveAllDeadEventArgs args) { }
    public virtual void OnUnitDead(UnitDeadEventArgs args) { }
}

public class LevelEventArgs { public GameObject sender; }
public class SpawnEventArgs : LevelEventArgs { public GameObject spawn; }
public class WaveAllDeadEventArgs : LevelEventArgs { public int eventID; }
public class UnitDeadEventArgs : LevelEventArgs { public GameObject dead; }
