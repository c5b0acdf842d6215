// Battle support types: buffs' kinds, the buff holder, prop kinds, the debug player.
using UnityEngine;

public enum BuffType { HP, Armor, Attack, CritRate }
public enum BuffTargetType { Self, Friend, Enemy }
public enum BuffValueType { Percent, FixNumber }

// A pawn's buff holder (found by AIAgent.Awake; no member is called).
public class BuffManager : MonoBehaviour
{
}

public static class PropManager
{
    public enum PropType { Bazooka, Barrel, Grenade }
}

public class DebugMode : MonoBehaviour
{
    [System.Serializable]
    public class DebugPlayer
    {
        public int hp = 1000;
        public float armor, critPercent, speed = 5f, propCdFactor = 1f;
        public int propStrength, grenadeCount, rpgCount, medicalKitCount;
    }

    public DebugPlayer debugPlayer = new DebugPlayer();

    public void DebugMe(ActorData data)
    {
        data.hp = debugPlayer.hp;
        data.armor = debugPlayer.armor;
        data.criticalPercent = debugPlayer.critPercent;
        data.speed = debugPlayer.speed;
    }
}
