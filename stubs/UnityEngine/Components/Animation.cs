// Stand-in for UnityEngine's Animator, Animation and their assets (Unity engine, not available here): the played state is held (its time and animation events), nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> evts = new List<AnimationEvent>();
        public float length { get; set; } = 1f;
        public AnimationEvent[] events { get { return evts.ToArray(); } }
        public void AddEvent(AnimationEvent evt) { evts.Add(evt); }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    // A state is known by name when played by name, else by hash only. Its clip is the controller's clip of the
    // state's short name, else the controller's first clip; a placeholder's controller has one blank 1-second clip.
    public class Animator : Behaviour
    {
        int stateHash, shortHash;
        float stateStart, eventsUpTo;

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } =
            new RuntimeAnimatorController { name = "Placeholder", animationClips = new[] { new AnimationClip { name = "Placeholder" } } };

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (char ch in name ?? "")
            {
                crc ^= (byte)ch;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        float Now { get { return updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; } }

        void Enter(string name, int hash)
        {
            stateHash = hash;
            shortHash = name == null ? hash : StringToHash(name.Substring(name.LastIndexOf('.') + 1));
            stateStart = Now;
            eventsUpTo = -1f;
        }

        // The playing state's animation events, each once as its time passes, to the object's scripts.
        void Update()
        {
            AnimationClip clip = Named(shortHash);
            if (clip == null) return;
            float t = (Now - stateStart) * speed;
            foreach (AnimationEvent e in clip.events)
                if (e.time > eventsUpTo && e.time <= t) gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
            eventsUpTo = t;
        }

        // Advances the playing state by deltaTime at once (Play already makes the state current here).
        public void Update(float deltaTime) { stateStart -= deltaTime; Update(); }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { Enter(stateName, StringToHash(stateName)); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { Enter(null, stateNameHash); }
        public void CrossFade(string stateName, float transitionDuration, int layer = -1) { Play(stateName); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer = -1) { Play(stateName); }
        public void CrossFadeInFixedTime(int stateNameHash, float transitionDuration, int layer = -1) { Play(stateNameHash); }

        // Parameters drive transitions the controller asset holds (absent here): nothing reads them back.
        public void SetBool(string name, bool value) { }
        public void SetFloat(string name, float value) { }
        public void SetTrigger(string name) { }

        AnimationClip[] Clips { get { return runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : null; } }

        AnimationClip Named(int hash)
        {
            if (Clips != null)
                foreach (AnimationClip c in Clips)
                    if (c != null && (StringToHash(c.name) == hash || StringToHash("Base Layer." + c.name) == hash)) return c;
            return null;
        }

        AnimationClip ClipOf(int hash)
        {
            AnimationClip c = Named(hash);
            return c != null || Clips == null || Clips.Length == 0 ? c : Clips[0];
        }

        // A state exists when the controller has a clip of that name.
        public bool HasState(int layerIndex, int stateID) { return Named(stateID) != null; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimationClip clip = ClipOf(shortHash);
            float length = clip != null ? clip.length : 1f;
            return new AnimatorStateInfo
            {
                fullPathHash = stateHash, shortNameHash = shortHash, length = length,
                normalizedTime = length > 0f ? (Now - stateStart) * speed / length : 0f
            };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip = ClipOf(shortHash);
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
        }
    }

    // The legacy Animation component: no code starts a clip, so none plays.
    public class Animation : Behaviour
    {
        public bool IsPlaying(string name) { return false; }
    }
}
