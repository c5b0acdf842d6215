/*
 * Plays the particle system at index i of the _ps array.
 */
using UnityEngine;

public class AutoPlayParticle : MonoBehaviour {

    public ParticleSystem[] _ps;

    void play(int i)
    {
        if (_ps != null)
            _ps[i].Play();
    }

}
