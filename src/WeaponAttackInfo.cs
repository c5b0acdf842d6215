// A weapon's per-body-part hurt scales (set on the weapon prefab) and the share of a hit that becomes the victim's energy.
using Ixvovik;

[System.Serializable]
public class WeaponAttackInfo
{
    public float headScale = 1f, chestScale = 1f, limbScale = 1f, shieldScale = 1f, otherScale = 1f;
    public float critScale = 1f;
    public float energy_factor = 1f;

    public float GetHurtScale(BodyType bodyType, bool isCrit)
    {
        float s;
        switch (bodyType)
        {
            case BodyType.Head: s = headScale; break;
            case BodyType.Chest: s = chestScale; break;
            case BodyType.Limb: s = limbScale; break;
            case BodyType.Shield: s = shieldScale; break;
            default: s = otherScale; break;
        }
        return isCrit ? s * critScale : s;
    }
}
