/*
 * Drives a simulated light on a list of renderers. Start writes the two colors into each listed
 * renderer's shared material once, and Update sends this object's world position every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimLight : MonoBehaviour
{
    public Color _iosSelfColor;
    public Color _iosLightColor;
    public List<Renderer> _simLightObjs = new List<Renderer>();
    void Start()
    {

        for (int i = 0; i < _simLightObjs.Count; i++)
        {
            _simLightObjs[i].sharedMaterial.SetColor("_Color", _iosSelfColor);
            _simLightObjs[i].sharedMaterial.SetColor("_LightColor", _iosLightColor);
        }
    }

    public void RegLightObj(Renderer rdd)
    {
        // A renderer added after Start receives the position each frame but not the colors.
        _simLightObjs.Add(rdd);
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < _simLightObjs.Count; i++)
        {
            _simLightObjs[i].sharedMaterial.SetVector("_SimLightpos",
            new Vector4(transform.position.x, transform.position.y, transform.position.z, 1));
        }
    }
}
