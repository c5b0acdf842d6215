/*
 * Runs a one-shot explosion as soon as the object starts. It plays every child particle system and
 * the AudioSource if one is present, and turns the listed rigidbodies into dynamic,
 * gravity-affected bodies pushed outward from this position. Five seconds later it destroys the
 * particles, those bodies and itself.
 */
using UnityEngine;

public class BombController : MonoBehaviour
{

	// Use this for initialization
    void Start() { 
        OnTriggerBomb();
	}
	
    public float _explosionRadius;
    public float _explosionForce=30;

    public Rigidbody[] flyBodys;

    AudioSource bombAudio;
    private Transform mTrs;
    private ParticleSystem[] particles;

    public void OnTriggerBomb()
    {
        mTrs = transform;
        particles = transform.GetComponentsInChildren<ParticleSystem>();
        bombAudio = GetComponent<AudioSource>();
        Bomb();
        Invoke("Release", 5f);
        
    }
    void Bomb()
    {
        if (particles != null)
        {
            foreach (var particle in particles)
            {
                particle.Play();
            }
        }
        if(bombAudio)
        {
            bombAudio.Play();
        }
        AddForceToRigidBodys();
    }

    void AddForceToRigidBodys()
    {
        if (flyBodys == null) return;
        foreach (Rigidbody rb in flyBodys)
        {
            rb.gameObject.SetActive(true);
            rb.isKinematic = false;
            rb.useGravity = true;
            // AddExplosionForce weakens the push with distance from this position and gives no
            // force to bodies outside _explosionRadius.
            rb.AddExplosionForce(this._explosionForce, mTrs.position, _explosionRadius);
        }
    }

    void Release()
    {
        if (particles != null)
        {
            foreach (var particle in particles)
            {
                Destroy(particle.gameObject);
            }
        }
        foreach (Rigidbody rb in flyBodys)
        {
            Destroy(rb.gameObject);
        }
        Destroy(gameObject);
    }
}
