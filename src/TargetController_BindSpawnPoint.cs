/*
 * Spawns the target by registering it among alive pawns and parenting it to its configured spawn
 * point.
 */
using UnityEngine;

public class TargetController_BindSpawnPoint : TargetController
{
    public override void Spawn()
    {
        _botSndEffect = GetComponent<BotSndEffect>();

        Pawn.AlivedPawns.Add(this);

        transform.SetParent(ConfigData.spawnPoint);
        // Zeroing the local position and rotation puts it exactly at the spawn point.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

}
