// How a weapon aims: the ray each shot is cast along. The player shoots through the screen centre of the battle camera; bots at their target, missing by their hit rate.
using UnityEngine;

/// <summary>
/// Aimer's base ray starts at the weapon's port (or the weapon itself when it has none) and follows
/// its forward axis. PlayerAimer instead uses the camera core and raycasts to set AimDistance.
/// BotAimer aims at the weapon's bot target and deliberately misses according to _hitPercent.
/// ExecutionerAimer pins that rate at 100.
/// </summary>
public class Aimer
{
    protected HWeapon _weapon;
    protected int _hitPercent = 100;
    public float AimDistance { get; protected set; }

    public virtual void Init(HWeapon weapon)
    {
        _weapon = weapon;
        // A rate of 0 or less keeps the default of 100.
        if (weapon._hitPercent > 0) _hitPercent = weapon._hitPercent;
    }

    public void GetShootOriginAndDirection(ref Vector3 origin, ref Vector3 direction)
    {
        // A mask of -1 includes every layer.
        GetShootOriginAndDirection(ref origin, ref direction, -1);
    }

    public virtual void GetShootOriginAndDirection(ref Vector3 origin, ref Vector3 direction, int layerMask)
    {
        Transform port = _weapon._port != null ? _weapon._port : _weapon.transform;
        origin = port.position;
        direction = port.forward;
    }

    public virtual void SetHitPercent(int percent) { _hitPercent = percent; }
    public virtual void OnHitTarget() { }
    public virtual void OnMissTarget() { }
}

public class PlayerAimer : Aimer
{
    public override void GetShootOriginAndDirection(ref Vector3 origin, ref Vector3 direction, int layerMask)
    {
        PVECameraController cam = PVECameraController.Current;
        if (cam == null || cam.Core == null)
        {
            base.GetShootOriginAndDirection(ref origin, ref direction, layerMask);
        }
        else
        {
            origin = cam.Core.transform.position;
            direction = cam.Core.transform.forward;
        }
        RaycastHit hit;
        // Casts up to 1000 units; when nothing is hit, AimDistance falls back to the weapon's fire
        // range. The base aimer doesn't set AimDistance.
        AimDistance = Physics.Raycast(origin, direction, out hit, 1000, layerMask) ? hit.distance : _weapon._fireRange;
    }
}

public class BotAimer : Aimer
{
    public override void GetShootOriginAndDirection(ref Vector3 origin, ref Vector3 direction, int layerMask)
    {
        Transform port = _weapon._port != null ? _weapon._port : _weapon.transform;
        origin = port.position;
        Vector3 aim = _weapon.GetBotAimPosition();
        // The roll is 0 to 99, so a rate of 70 misses 30% of shots and 100 never misses. A miss
        // raises the aim point 3 units and shifts it up to 3 units sideways.
        if (Random.Range(0, 100) >= _hitPercent) aim += Vector3.up * 3f + port.right * Random.Range(-3f, 3f);
        direction = (aim - origin).normalized;
        AimDistance = Vector3.Distance(aim, origin);
    }
}

public class ExecutionerAimer : BotAimer
{
    public override void Init(HWeapon weapon)
    {
        base.Init(weapon);
        _hitPercent = 100;
    }

    /// <summary>
    /// Ignored, so the executioner's rate stays at 100.
    /// </summary>
    public override void SetHitPercent(int percent) { }
}
