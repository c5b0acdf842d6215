/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class AudioUtils : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	
	}
}
