/*
 * Asset data listing audio entries; AudioManager reads each entry's id, path, clip and maxTrack
 * play cap.
 */
using UnityEngine;

[System.Serializable]
public class AudioResourceElement {
    public string id;
    public string path;
    public int order;
    public AudioClip audioClip;
    public int maxTrack = 5;
}

public class AudioResourceDic : ScriptableObject{
	public AudioResourceElement[] audios;	
}
