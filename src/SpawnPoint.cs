using UnityEngine;

// A bot's spawn point in the level: the bot spawned here takes its attack positions from these sets.
public class SpawnPoint : MonoBehaviour
{
    public AttackPositionSet[] attackPositionSets = new AttackPositionSet[0];
}
