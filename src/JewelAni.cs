using UnityEngine;

public class JewelAni : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only deactivates this object; nothing else is reset.
	/// </summary>
	public void Close()
	{
		gameObject.SetActive (false);
	}
}
