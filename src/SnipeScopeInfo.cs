/*
 * Holds serialisable tuning values for a sniper scope: waggle radius and speed, sound volume and
 * FOV multiplier.
 */
using UnityEngine;


[System.Serializable]
public class SnipeScopeInfo
{
	public float waggleRadius = 0.5f;

	public float waggleSpeed = 0.17f;

	public float changeWaggleDirInterval = 5f;

	public float scopeSoundVolume = 1f;

	//cameraFov执行的乘数-模拟放大过程
	public float closeScopeModifier = 0.5f;
}
