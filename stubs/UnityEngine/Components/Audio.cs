// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine, not available here): nothing is heard; a source plays its clip's length in real time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    // isPlaying is true from Play (after its delay) until Stop or Pause, and, when not looping, until the clip's
    // length has passed in unscaled time.
    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float startAt, pausedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }

        static float Now { get { return Time.unscaledTime; } }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null) return false;
                float t = Now - startAt;
                return t >= 0f && (loop || t < clip.length);
            }
        }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay) { playing = true; paused = false; startAt = Now + delay; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { paused = false; startAt += Now - pausedAt; } }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
