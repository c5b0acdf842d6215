using UnityEngine;

/// <summary>
/// Empty component; it adds no behaviour to its object.
/// </summary>
public class Slap : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
