/*
 * A machine-gun vehicle weapon that does not need aiming and switches the vehicle's fire on or off
 * on each part update.
 */
using UnityEngine;

/// <summary>
/// 载具炮塔v2 机枪
/// </summary>
public class VehicleMachineGun : VehicleWeapon
{
    protected override void Start()
    {
        base.Start();

        NeedAim = false;
    }

    public override void UpdatePart()
    {
        base.UpdatePart();

        if (_onAim)
        {
            if (_vehicle.IsFiring)
            {
                _vehicle.StopFire();
            }

            return;
        }

        // Fire starts only after more than 0.5 s have passed since the last rotation, and is not
        // restarted while already firing.
        if (_vehicle.IsFiring || Time.time - _lastRotateTime <= .5f)
        {
            return;
        }

        _vehicle.StartFire();
    }
}
