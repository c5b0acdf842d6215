using UnityEngine;

public class RandomShow : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // Float Range includes both ends, so the object stays active only when the roll is above
        // 0.5, roughly half the time.
        this.gameObject.SetActive((UnityEngine.Random.Range(0f, 1f) > 0.5f) ? true : false);
	}
}
