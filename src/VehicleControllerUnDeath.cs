/*
 * A vehicle that ignores hits and death: both overrides are empty and skip the base class
 * versions.
 */
using UnityEngine;

/// <summary>
/// 不死的载具
/// </summary>
public class VehicleControllerUnDeath : VehicleController
{
    public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, Ixvovik.BodyType type, GameObject hitPart, bool isCrit = false)
    {

    }

    public override void OnDead()
    {
        
    }
}
