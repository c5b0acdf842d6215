/*
 * Holds one skill or consumable definition row: a type with linked item and weapon ids, an
 * attribute with its factor, an effect value, base damages and damage factors for the player,
 * enemies and Lansquenet, cooldowns, a duration, ranges, and a prefab and icon name.
 * InitWithAttributes reads each column by name. One field's name differs from its column.
 */
using System;
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>One skill (or consumable) definition.</summary>
    public class SkillBase : SqlDataBase
    {
        public int id;
        public int type;
        public int iItemResId;
        public int weaponId;
        public int skill_attribute;
        public float skill_attribute_factor;
        public float effect;
        /// <summary>
        /// An int column, not a bool.
        /// </summary>
        public int multiAttack;
        public float fPlayerSkillFactor;
        public float fPlayerSkillFactor2;
        public int iPlayerBaseDamage;
        public int iEnemyBaseDamage;
        public float fEnemySkillFactor;
        public int iLansquenetBaseDamage;
        public float fLansquenetSkillFactor;
        /// <summary>
        /// fInitCoolDown and fCoolDown come from separate columns; nothing here derives one from
        /// the other.
        /// </summary>
        public float fInitCoolDown;
        public float fCoolDown;
        public float fDuration;
        public float fSkillRange;
        public float fSkillDamageRange;
        public string szPrefab;
        public string szIconName;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            id = Convert.ToInt32(data["id"]);
            type = Convert.ToInt32(data["type"]);
            iItemResId = Convert.ToInt32(data["iItemResId"]);
            // The column is weapon_id while the field is weaponId, so renaming either side means
            // changing this key too.
            weaponId = Convert.ToInt32(data["weapon_id"]);
            skill_attribute = Convert.ToInt32(data["skill_attribute"]);
            skill_attribute_factor = Convert.ToSingle(data["skill_attribute_factor"]);
            effect = Convert.ToSingle(data["effect"]);
            multiAttack = Convert.ToInt32(data["multiAttack"]);
            fPlayerSkillFactor = Convert.ToSingle(data["fPlayerSkillFactor"]);
            fPlayerSkillFactor2 = Convert.ToSingle(data["fPlayerSkillFactor2"]);
            iPlayerBaseDamage = Convert.ToInt32(data["iPlayerBaseDamage"]);
            iEnemyBaseDamage = Convert.ToInt32(data["iEnemyBaseDamage"]);
            fEnemySkillFactor = Convert.ToSingle(data["fEnemySkillFactor"]);
            iLansquenetBaseDamage = Convert.ToInt32(data["iLansquenetBaseDamage"]);
            fLansquenetSkillFactor = Convert.ToSingle(data["fLansquenetSkillFactor"]);
            fInitCoolDown = Convert.ToSingle(data["fInitCoolDown"]);
            fCoolDown = Convert.ToSingle(data["fCoolDown"]);
            fDuration = Convert.ToSingle(data["fDuration"]);
            fSkillRange = Convert.ToSingle(data["fSkillRange"]);
            fSkillDamageRange = Convert.ToSingle(data["fSkillDamageRange"]);
            szPrefab = Convert.ToString(data["szPrefab"]);
            szIconName = Convert.ToString(data["szIconName"]);
            return this;
        }
    }
}
