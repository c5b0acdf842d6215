using UnityEngine;

/// <summary>
/// Lists the component under sniper/Controller in the Add Component menu.
/// </summary>
[AddComponentMenu("sniper/Controller/重力感应")]
public class Gravitationalinduction : MonoBehaviour
{
    public float Speed = 1;
    Vector3 v = new Vector3();

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        
    }
}
