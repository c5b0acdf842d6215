using UnityEngine;

public class ShowAudio : MonoBehaviour
{


    public AudioClip[] ShowAD;
    private AudioSource ShowADS;

    public float AudioVolume;
	// Use this for initialization
	void Start () 
    {
        // Reads the AudioSource in Start, so calls made before Start find it unset.
        ShowADS = this.GetComponent<AudioSource>();
	}

    public void AudioShow(int i)
    {
        // Only sets the clip; nothing plays. An index outside ShowAD throws.
        ShowADS.clip = ShowAD[i];
    }
    public void AudioShowSecond(AudioClip ads)
    {
        // PlayOneShot leaves the assigned clip in place, so AudioShow's choice is kept.
        ShowADS.PlayOneShot(ads);
    }
	// Update is called once per frame
	void Update () 
    {
       
	}
}
