/*
 * UIAudioManager plays UI effects from a pool of AudioSources added to this object, and music on
 * one looping source. Init must run first, because it reads the sound setting and creates the
 * music source. Until then, PlayBgMusic and StopBgMusic do nothing. Each play call loads its clip
 * by name from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

// Plays the UI sound effects and the background music on AudioSources of the GameRoot object (the stand-in holds
// and reports them). Effects follow the sound setting (BeEnabled), music the music setting of LocalDataManager.
public class UIAudioManager : MonoBehaviour
{
    public static UIAudioManager Instance
    {
        get { return GameRoot.Instance != null ? GameRoot.Instance.uiAudioManager : null; }
    }

    public bool BeEnabled = true;
    AudioSource _bgSource;
    readonly List<AudioSource> _effectSources = new List<AudioSource>();

    public void Init()
    {
        Ixvovik.LocalDataManager settings = Ixvovik.LocalDataManager.Instance;
        // A missing settings object leaves sound on. The setting is read only here, so a later
        // change needs BeEnabled to be set directly.
        BeEnabled = settings == null || settings.GetSettingSoundState() == 1;
        _bgSource = gameObject.AddComponent<AudioSource>();
        _bgSource.playOnAwake = false;
        _bgSource.loop = true;
    }

    static AudioClip Clip(string name)
    {
        return Resources.Load<AudioClip>("Audio/UI/" + name);
    }

    // single: at most one copy of this clip plays; a new call restarts it.
    public AudioSource PlayEffect(string name, bool single = false, float volume = 1f, bool loop = false)
    {
        if (!BeEnabled || string.IsNullOrEmpty(name))
        {
            return null;
        }
        AudioClip clip = Clip(name);
        // With single, this reuses the source already holding a clip of the same name, even while
        // it plays, so the sound restarts. Otherwise Play picks a free source.
        AudioSource source = single && clip != null ? _effectSources.Find(s => s.clip != null && s.clip.name == clip.name) : null;
        return Play(source, clip, volume, loop);
    }

    public AudioSource PlayEffect(string name, float volume, bool loop = false)
    {
        return PlayEffect(name, false, volume, loop);
    }

    public AudioSource PlayEffect(AudioClip clip, float volume, bool loop = false)
    {
        return BeEnabled && clip != null ? Play(null, clip, volume, loop) : null;
    }

    AudioSource Play(AudioSource source, AudioClip clip, float volume, bool loop)
    {
        if (source == null)
        {
            // The pool only grows. For example, three overlapping clicks create three sources,
            // which are kept and reused once they stop.
            source = _effectSources.Find(s => !s.isPlaying);
        }
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            _effectSources.Add(source);
        }
        // Stop is needed because a source matched by single may still be playing.
        source.Stop();
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.Play();
        return source;
    }

    public void PlayBgMusic(string name)
    {
        Ixvovik.LocalDataManager settings = Ixvovik.LocalDataManager.Instance;
        if (_bgSource == null || (settings != null && settings.GetSettingMusicState() == 0))
        {
            return;
        }
        AudioClip clip = Clip(name);
        // The same clip already playing is left running rather than restarted from the beginning.
        if (_bgSource.isPlaying && _bgSource.clip != null && clip != null && _bgSource.clip.name == clip.name)
        {
            return;
        }
        _bgSource.Stop();
        _bgSource.clip = clip;
        _bgSource.Play();
    }

    public void StopBgMusic()
    {
        if (_bgSource != null)
        {
            _bgSource.Stop();
        }
    }
}
