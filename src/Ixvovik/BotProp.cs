/*
 * Holds one row of numeric bot stats. Every field except id is a float: base and grow pairs for
 * HP, damage, armor and skill damage, plus three standalone factors. InitWithAttributes fills the
 * fields in place from a column-name dictionary and returns the same instance. Copy makes a
 * separate instance with all twelve fields duplicated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixvovik
{
    public class BotProp: SqlDataBase {
		public int id;
		public float fBaseHP;
		public float fGrowHP;
		public float fBaseDamage;
		public float fGrowDamage;
		public float fBaseArmor;
		public float fGrowArmor;
		public float fBaseSkillDamage;
		public float fGrowSkillDamage;
		public float fHitPercent;
		public float fDamagePercent ;
		public float fEnergyFactor;
		
		public BotProp() {
		}

		/// <summary>
		/// A null source throws NullReferenceException. A field added later must also be listed
		/// here, or copies will keep its default.
		/// </summary>
		public static BotProp Copy(BotProp other)
		{
			return new BotProp{
				id = other.id,
				fBaseHP = other.fBaseHP,
				fGrowHP = other.fGrowHP,
				fBaseDamage = other.fBaseDamage,
				fGrowDamage = other.fGrowDamage,
				fBaseArmor = other.fBaseArmor,
				fGrowArmor = other.fGrowArmor,
				fBaseSkillDamage = other.fBaseSkillDamage,
				fGrowSkillDamage = other.fGrowSkillDamage,
				fHitPercent = other.fHitPercent,
				fDamagePercent = other.fDamagePercent,
				fEnergyFactor = other.fEnergyFactor
			};
		}
		
		/// <summary>
		/// A missing key throws KeyNotFoundException after the earlier fields have been written. A
		/// null value converts to 0.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data) {
			id = Convert.ToInt32(data["id"]);
			fBaseHP = Convert.ToSingle(data["fBaseHP"]);
			fGrowHP = Convert.ToSingle(data["fGrowHP"]);
			fBaseDamage = Convert.ToSingle(data["fBaseDamage"]);
			fGrowDamage = Convert.ToSingle(data["fGrowDamage"]);
			fBaseArmor = Convert.ToSingle(data["fBaseArmor"]);
			fGrowArmor = Convert.ToSingle(data["fGrowArmor"]);
			fBaseSkillDamage = Convert.ToSingle(data["fBaseSkillDamage"]);
			fGrowSkillDamage = Convert.ToSingle(data["fGrowSkillDamage"]);
			fHitPercent = Convert.ToSingle(data["fHitPercent"]);
			fDamagePercent = Convert.ToSingle(data["fDamagePercent"]);
			fEnergyFactor = Convert.ToSingle(data["fEnergyFactor"]);

			return this;
		}
	}
}
