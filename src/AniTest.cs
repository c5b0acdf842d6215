/*
 * Test behaviour that drives an AniAgent from checkboxes set in the Inspector.
 */
using UnityEngine;

public class AniTest : MonoBehaviour {

    public AniAgent _aniagnet;
    
    public bool _stopPlayBlend;
    public bool _playBlend;
    public bool _playBlend2;

    int frameCount;
    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () 
    {
        frameCount++;

        // Each flag fires once: its PlayState call runs and the flag is cleared in the same
        // Update, so the call does not repeat every frame. The first flag passes the name "state",
        // and the other two pass index 1 and index 2.
        if (_stopPlayBlend) {
            _aniagnet.PlayState("state", 1, 0, 1);
            _stopPlayBlend = false;
        }

        if (_playBlend) 
        {
            _aniagnet.PlayState(1, 0, 1);  
            _playBlend = false;
        }

        if (_playBlend2) 
        {
            _aniagnet.PlayState(2, 0, 1); 
            _playBlend2 = false;
        }
    }
}
