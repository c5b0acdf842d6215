/*
 * A weapon-discount view over the generic int slots of PlayerModuleStatus: int1 holds the weapon
 * id, int2 the discount, int3 a time value.
 */
using UnityEngine;

public class PMS_WeaponOff : PlayerModuleStatus
{
    public PMS_WeaponOff()
        : base()
    {

    }

    public int WeaponId
    {
        get
        {
            return int1;
        }
        set
        {
            int1 = value;
        }
    }
    public float PriceOff
    {
        get
        {
            // The discount is stored in thousandths. 0.75 is saved as 750 and read back as 0.75,
            // and the cast truncates, so 0.7559 is saved as 755.
            return int2 / 1000f;
        }
        set
        {
            int2 = (int)(value * 1000);
        }
    }
    public int CalcTime
    {
        get
        {
            return int3;
        }
        set
        {
            int3 = value;
        }
    }

    public void SetOffNormalType(WeaponType weaponType)
    {
        type = GetOffNormalType(weaponType);
    }

    public static int GetOffNormalType(WeaponType weaponType)
    {
        // For example, a weapon type with value 3 gives 653. GetMostType's 650 is the same as the
        // code for a type with value 0.
        return 650 + (int)weaponType;
    }

    public void SetOffMostType()
    {
        type = GetMostType();
    }

    public static int GetMostType()
    {
        return 650;
    }
}
