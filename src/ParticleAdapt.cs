using UnityEngine;

public class ParticleAdapt : MonoBehaviour {

	// Use this for initialization
	void Start () {
        ParticleSystem[] systems = transform.GetComponentsInChildren<ParticleSystem>();

        for (int i = 0;i < systems.Length; i++)
        {
            // Scales once at Start. This needs PageManager and a Canvas on the UI root.
            systems[i].startSize = systems[i].startSize * PageManager.Instance.GetScaleFactor();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
