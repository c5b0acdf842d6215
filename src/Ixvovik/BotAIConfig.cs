/*
 * Holds one row of per-bot AI tuning values: reaction times, probabilities, intervals and delays
 * as floats, mode and choice codes as ints, and two free-text fields. InitWithAttributes fills the
 * instance in place from a column-name-to-value dictionary and returns that same instance. Copy
 * builds a separate instance with every field copied from another. Nothing is computed here;
 * values only pass from the row dictionary into public fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixvovik
{
    /// <summary>
    /// Derives from SqlDataBase and overrides its InitWithAttributes, so a caller holding a
    /// SqlDataBase reference runs this override and gets this row type back.
    /// </summary>
    public class BotAIConfig: SqlDataBase {
		public int id;
		public float fAvoidGrenadeReactionTime;
		public float fAvoidGrenadeProbability;
		public float fAvoidRocketReactionTime;
		public float fAvoidRocketProbability;
		public float fAvoidAimingReactionTime;
		public float fAvoidAimingProbability;
		public float fSeekEnemyTime;
		public float fAvoidShootReactionTime;
		public float fAvoidShootProbability;
		public float fAimmingTime;
		public float fPlayerStandMaxTime;
		public float fPlayerCrouchMaxTime;
		public float fCycleUseSkillInterval;
		public float fFirstUseSkillInterval;
		public float fCrouchTimeMin;
		public float fCrouchTimeMax;
		public float fShootingTime;
		public float fThrowGrenadeInterval;
		public float fLaunchRocketInterval;
		public float fSeekAttackBunkerInterval;
		public float fFireInterval;
		public float fStopFireInterval;
		/// <summary>
		/// fEntryBehavior, fAttackPriority, fAlwaysLookTarget, fRouteMode, fCanRetreat,
		/// fCivilianType and fUmbrellaColor are ints despite the f prefix. They are read with
		/// Convert.ToInt32, so a stored fractional value such as 2.5 is rounded to even (2), not
		/// truncated.
		/// </summary>
		public int fEntryBehavior;
		public int fAttackPriority;
		public int fAlwaysLookTarget;
		/// <summary>
		/// fHandleEvent and fAfterArrival are kept as raw strings; no parsing of them happens in
		/// this class.
		/// </summary>
		public string fHandleEvent;
		public int fRouteMode;
		public float fRunSpeedUp;
		public string fAfterArrival;
		public float fGuardTime;
		public float fRadomGuardTime;
		public int fCanRetreat;
		public float fExecutTime;
		public int fCivilianType;
		public float fAimingDelay;
		public float fGuardDelay;
		public float fOpenUmbrellaDelay;
		public int fUmbrellaColor;
		
		public BotAIConfig() {
		}

		/// <summary>
		/// Returns a new instance whose fields all equal the source's. The two strings become
		/// shared references, which cannot cause trouble because strings are immutable. A null
		/// argument throws NullReferenceException on the first field read. Any field added to the
		/// class needs a line here and in InitWithAttributes, or copies will leave it at its
		/// default.
		/// </summary>
		public static BotAIConfig Copy(BotAIConfig other)
		{
			return new BotAIConfig{
				id = other.id,
				fAvoidGrenadeReactionTime = other.fAvoidGrenadeReactionTime,
				fAvoidGrenadeProbability = other.fAvoidGrenadeProbability,
				fAvoidRocketReactionTime = other.fAvoidRocketReactionTime,
				fAvoidRocketProbability = other.fAvoidRocketProbability,
				fAvoidAimingReactionTime = other.fAvoidAimingReactionTime,
				fAvoidAimingProbability = other.fAvoidAimingProbability,
				fSeekEnemyTime = other.fSeekEnemyTime,
				fAvoidShootReactionTime = other.fAvoidShootReactionTime,
				fAvoidShootProbability = other.fAvoidShootProbability,
				fAimmingTime = other.fAimmingTime,
				fPlayerStandMaxTime = other.fPlayerStandMaxTime,
				fPlayerCrouchMaxTime = other.fPlayerCrouchMaxTime,
				fCycleUseSkillInterval = other.fCycleUseSkillInterval,
				fFirstUseSkillInterval = other.fFirstUseSkillInterval,
				fCrouchTimeMin = other.fCrouchTimeMin,
				fCrouchTimeMax = other.fCrouchTimeMax,
				fShootingTime = other.fShootingTime,
				fThrowGrenadeInterval = other.fThrowGrenadeInterval,
				fLaunchRocketInterval = other.fLaunchRocketInterval,
				fSeekAttackBunkerInterval = other.fSeekAttackBunkerInterval,
				fFireInterval = other.fFireInterval,
				fStopFireInterval = other.fStopFireInterval,
				fEntryBehavior = other.fEntryBehavior,
				fAttackPriority = other.fAttackPriority,
				fAlwaysLookTarget = other.fAlwaysLookTarget,
				fHandleEvent = other.fHandleEvent,
				fRouteMode = other.fRouteMode,
				fRunSpeedUp = other.fRunSpeedUp,
				fAfterArrival = other.fAfterArrival,
				fGuardTime = other.fGuardTime,
				fRadomGuardTime = other.fRadomGuardTime,
				fCanRetreat = other.fCanRetreat,
				fExecutTime = other.fExecutTime,
				fCivilianType = other.fCivilianType,
				fAimingDelay = other.fAimingDelay,
				fGuardDelay = other.fGuardDelay,
				fOpenUmbrellaDelay = other.fOpenUmbrellaDelay,
				fUmbrellaColor = other.fUmbrellaColor
			};
		}
		
		/// <summary>
		/// Overwrites this instance's fields from the dictionary and returns this, not a new
		/// object. Each key is fetched with the indexer, so a missing column throws
		/// KeyNotFoundException partway, after the earlier fields have already been set. A null
		/// value becomes 0, a DBNull value throws InvalidCastException, and a numeric string is
		/// parsed using the current culture.
		/// </summary>
		public override SqlDataBase InitWithAttributes(Dictionary<string, object> data) {
			id = Convert.ToInt32(data["id"]);
			fAvoidGrenadeReactionTime = Convert.ToSingle(data["fAvoidGrenadeReactionTime"]);
			fAvoidGrenadeProbability = Convert.ToSingle(data["fAvoidGrenadeProbability"]);
			fAvoidRocketReactionTime = Convert.ToSingle(data["fAvoidRocketReactionTime"]);
			fAvoidRocketProbability = Convert.ToSingle(data["fAvoidRocketProbability"]);
			fAvoidAimingReactionTime = Convert.ToSingle(data["fAvoidAimingReactionTime"]);
			fAvoidAimingProbability = Convert.ToSingle(data["fAvoidAimingProbability"]);
			fSeekEnemyTime = Convert.ToSingle(data["fSeekEnemyTime"]);
			fAvoidShootReactionTime = Convert.ToSingle(data["fAvoidShootReactionTime"]);
			fAvoidShootProbability = Convert.ToSingle(data["fAvoidShootProbability"]);
			fAimmingTime = Convert.ToSingle(data["fAimmingTime"]);
			fPlayerStandMaxTime = Convert.ToSingle(data["fPlayerStandMaxTime"]);
			fPlayerCrouchMaxTime = Convert.ToSingle(data["fPlayerCrouchMaxTime"]);
			fCycleUseSkillInterval = Convert.ToSingle(data["fCycleUseSkillInterval"]);
			fFirstUseSkillInterval = Convert.ToSingle(data["fFirstUseSkillInterval"]);
			fCrouchTimeMin = Convert.ToSingle(data["fCrouchTimeMin"]);
			fCrouchTimeMax = Convert.ToSingle(data["fCrouchTimeMax"]);
			fShootingTime = Convert.ToSingle(data["fShootingTime"]);
			fThrowGrenadeInterval = Convert.ToSingle(data["fThrowGrenadeInterval"]);
			fLaunchRocketInterval = Convert.ToSingle(data["fLaunchRocketInterval"]);
			fSeekAttackBunkerInterval = Convert.ToSingle(data["fSeekAttackBunkerInterval"]);
			fFireInterval = Convert.ToSingle(data["fFireInterval"]);
			fStopFireInterval = Convert.ToSingle(data["fStopFireInterval"]);
			fEntryBehavior = Convert.ToInt32(data["fEntryBehavior"]);
			fAttackPriority = Convert.ToInt32(data["fAttackPriority"]);
			fAlwaysLookTarget = Convert.ToInt32(data["fAlwaysLookTarget"]);
			// Convert.ToString maps a null column value to an empty string rather than null.
			fHandleEvent = Convert.ToString(data["fHandleEvent"]);
			fRouteMode = Convert.ToInt32(data["fRouteMode"]);
			fRunSpeedUp = Convert.ToSingle(data["fRunSpeedUp"]);
			fAfterArrival = Convert.ToString(data["fAfterArrival"]);
			fGuardTime = Convert.ToSingle(data["fGuardTime"]);
			fRadomGuardTime = Convert.ToSingle(data["fRadomGuardTime"]);
			fCanRetreat = Convert.ToInt32(data["fCanRetreat"]);
			fExecutTime = Convert.ToSingle(data["fExecutTime"]);
			fCivilianType = Convert.ToInt32(data["fCivilianType"]);
			fAimingDelay = Convert.ToSingle(data["fAimingDelay"]);
			fGuardDelay = Convert.ToSingle(data["fGuardDelay"]);
			fOpenUmbrellaDelay = Convert.ToSingle(data["fOpenUmbrellaDelay"]);
			fUmbrellaColor = Convert.ToInt32(data["fUmbrellaColor"]);

			// Returning this lets the caller use the call's result directly as the loaded row.
			return this;
		}
	}
}
