// Small per-actor agents: a bot's ground movement (MoveAgent), the player's and bots' sound effects.
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// MoveAgent keeps its owner only if it is an ActionController and caches an optional NavMeshAgent.
/// Move shifts the transform directly, while StopMove and EnableNavMesh touch only the nav agent.
/// PlayerEffect plays one clip through the object's AudioSource, and the BotSndEffect methods do
/// nothing. MMEffectAgent just records which effect names are currently playing.
/// </summary>
public class MoveAgent : HObject, HLAgent
{
    protected ActionController _owner;
    NavMeshAgent _nav;

    public virtual void Init(HObject owner)
    {
        _owner = owner as ActionController;
        _nav = GetComponent<NavMeshAgent>();
    }

    /// <summary>Steps the actor along dir at speed for this frame.</summary>
    public void Move(Vector3 dir, float speed)
    {
        // The direction is normalised, so speed is in units per second whatever dir's length; a
        // zero dir moves nothing.
        transform.position += dir.normalized * speed * Time.deltaTime;
    }

    public void StopMove()
    {
        // Touches the nav agent only when it exists and is enabled.
        if (_nav != null && _nav.enabled) _nav.isStopped = true;
    }

    public void EnableNavMesh(bool on)
    {
        if (_nav != null) _nav.enabled = on;
    }

    public void FaceTo(Transform target)
    {
        if (target == null) return;
        Vector3 d = target.position - transform.position;
        // Flattened so the actor turns only about the vertical axis; the length check skips a
        // target straight above, below or at the same spot.
        d.y = 0;
        if (d.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(d);
    }
}

public class PlayerEffect : MonoBehaviour
{
    public AudioClip _zipSound;

    public void PlayZipSound()
    {
        AudioSource src = GetComponent<AudioSource>();
        if (src != null && _zipSound != null) src.PlayOneShot(_zipSound);
    }
}

public class BotSndEffect : MonoBehaviour
{
    public void PlayHit() { }
    public void PlayAttack(int index = -1) { }
    public void PlayCharge() { }
    public void StopPlayCharge() { }
}

namespace Ixvovik
{
    /// <summary>Named effects of an actor or level; holds which are playing.</summary>
    public class MMEffectAgent : HObject, HLAgent
    {
        /// <summary>
        /// A set, so playing a name twice records it once, and a single Stop clears it.
        /// </summary>
        readonly System.Collections.Generic.HashSet<string> _playing = new System.Collections.Generic.HashSet<string>();
        public virtual void Init(HObject owner) { }
        public bool IsPlaying(string name) { return _playing.Contains(name); }
        public void Play(string name) { _playing.Add(name); }
        public void PlayWhenStart(string name) { Play(name); }
        public void PlayWhenEnd(string name) { Play(name); }
        public void PlayWhenEvent(string name) { Play(name); }
        public void Stop(string name) { _playing.Remove(name); }
    }
}
