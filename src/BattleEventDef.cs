/*
 * Holds battle event name strings, each equal to its field name.
 */
using UnityEngine;

public class BattleEventDef
{
	public static string Battle_Win_Event = "Battle_Win_Event";
	public static string Battle_Animation_Event = "Battle_Animation_Event";
    public static string Battle_Enemy_Point = "Battle_Enemy_Point";
}
