/*
 * Plays one-shot sound effects chosen by index from a clip array filled in the inspector, through
 * an AudioSource that Start adds to this object; PlayEventAudio needs Start to have run first.
 */
using UnityEngine;

public class AduioEventManger : MonoBehaviour
{
    private AudioSource audioPlay;
    public AudioClip[] EventAudio;
    // Use this for initialization
    void Start()
    {
        audioPlay = this.gameObject.AddComponent<AudioSource>();
        audioPlay.playOnAwake = false;
        audioPlay.loop = false;
        audioPlay.Play();
    }

    public void PlayEventAudio(int _num)
    {
        int id = _num;
        // An index at or past the array length logs an error and plays nothing.
        if (id >= EventAudio.Length)
        {
            Debug.LogError("There is an Error in AduioEventManger,there is an empty Eventaudio which id=====" + id);
        }
        else
        {
            audioPlay.PlayOneShot(EventAudio[id]);
        }
    }
}
