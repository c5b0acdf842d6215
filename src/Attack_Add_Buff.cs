/*
 * Scales the damage of a pawn's master and second weapons by a percentage. Pawns without a weapon
 * manager are skipped, and so are missing weapons.
 */
using UnityEngine;

public class Attack_Add_Buff : Buff
{
    public override void Apply(Pawn p)
    {
        PVEWeaponManager weaponManager = p.AIAgent._weaponManager;
        if (weaponManager == null) {
            return;
        }
        AddWeaponBuff(weaponManager.MasterWeapon);
        AddWeaponBuff(weaponManager.SecondWeapon);
    }

    private void AddWeaponBuff(HWeapon weapon)
    {
        if (weapon == null) {
            return;
        }
        switch (this.valueType) {
            case BuffValueType.Percent:
                float damage = weapon._damage;
                damage *= 1 + this.value;
                // The cast truncates, so damage 15 with value 0.1 gives 16.5, stored as 16.
                weapon.SetWeaponDamage((int)damage);
                break;
        }
    }
}
