using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
public class TestDefine : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Both lines log as errors so they appear even when ordinary logs are filtered out.
        Debug.LogError("Debug version and V7 is false");
        Debug.LogError("we are here");
    }

    // Update is called once per frame
    void Update()
    {

    }
   
}
