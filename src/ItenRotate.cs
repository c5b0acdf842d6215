using UnityEngine;

public class ItenRotate : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 2 degrees per frame about local up; 60 fps gives 120 degrees/second.
        transform.Rotate (Vector3.up, 2f);
	}
}
