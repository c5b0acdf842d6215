/*
 * Decides whether the local player's first weapon skill has enough sp to fire. A non-local agent
 * always gets false, and for a local one the ActorManager's local player is read, not the agent
 * itself.
 */
using UnityEngine;

public class BattleUtil : MonoBehaviour
{
    public static bool checkEnergy(Ixvovik.AIAgent agent)
    {
        int weaponType = 0;
        SkillType skillType = SkillType.NONE;
        bool canFire = false;

        if (agent.IsLocalPlayer)
        {
            AIPlayerBase player = Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;

            weaponType = player._weaponManager.WeaponSkills[0]._id;
            skillType = player._weaponManager.WeaponSkills[0].SType;

            // Lightning needs sp ≥ 500 and RPG needs ≥ 10000, so sp 800 fires Lightning but not
            // RPG. Other skill types never fire.
            if (skillType == SkillType.Lightning)
            {
                if (player.AcOwner.ConfigData.sp >= 500)
                {
                    canFire = true;
                }
            }

            if (skillType == SkillType.RPG)
            {
                if (player.AcOwner.ConfigData.sp >= 10000)
                {
                    canFire = true;
                }
            }
        }
        return canFire;
    }
}
