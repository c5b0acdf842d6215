/*
 * On start, sets the label to a random type-1 loading tip.
 */
using UnityEngine;
using Ixvovik;
using System.Collections.Generic;

public class TipsUtils : MonoBehaviour 
{
	public Label _loadingTips;

	// Use this for initialization
	void Start () 
	{
		List<LoadTip> Tip = DAO<LoadTip>.GetInfosWithCondition("LoadTip", "type", 1);
		// With int arguments Random.Range excludes the upper bound, so the index stays below
		// Tip.Count.
		int index = UnityEngine.Random.Range(0, Tip.Count);
		_loadingTips.Key = Tip[index].desc;
	}
}
