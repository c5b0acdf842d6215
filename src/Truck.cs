/*
 * Truck vehicle that sets its type after the base Awake and drives its animation agent through
 * move, pause and shake clips.
 */
using UnityEngine;

public class Truck : Vehicle 
{
	protected override void Awake()
	{
		base.Awake();
		_vehicleType = VehicleType.Truck;
	}
	public override void PlayMove()
	{
		_aniAgent.Resume ();
		_aniAgent.Play ("move", 0);
	}
	public override void PlayPause()
	{
		_aniAgent.Pause ();
	}
	public void PlayShakeCar()
	{
		
		_aniAgent.Play ("shake", 0);
	}
 
}
