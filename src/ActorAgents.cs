// Small per-actor agents: a bot's ground movement (MoveAgent), the player's and bots' sound effects.
using UnityEngine;
using UnityEngine.AI;

public class MoveAgent : HObject, HLAgent
{
    protected ActionController _owner;
    NavMeshAgent _nav;
    public bool NavMeshEnabled { get; private set; } = true;
    public Vector3 LastMove { get; private set; }

    public virtual void Init(HObject owner)
    {
        _owner = owner as ActionController;
        _nav = GetComponent<NavMeshAgent>();
    }

    /// <summary>Steps the actor along dir at speed for this frame.</summary>
    public void Move(Vector3 dir, float speed)
    {
        LastMove = dir.normalized * speed * Time.deltaTime;
        transform.position += LastMove;
    }

    public void StopMove()
    {
        LastMove = Vector3.zero;
        if (_nav != null && _nav.enabled) _nav.isStopped = true;
    }

    public void EnableNavMesh(bool on)
    {
        NavMeshEnabled = on;
        if (_nav != null) _nav.enabled = on;
    }

    public void FaceTo(Transform target)
    {
        if (target == null) return;
        Vector3 d = target.position - transform.position;
        d.y = 0;
        if (d.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(d);
    }
}

public class PlayerEffect : MonoBehaviour
{
    public AudioClip _zipSound;
    public int ZipCount { get; private set; }

    public void PlayZipSound()
    {
        ZipCount++;
        AudioSource src = GetComponent<AudioSource>();
        if (src != null && _zipSound != null) src.PlayOneShot(_zipSound);
    }
}

public class BotSndEffect : MonoBehaviour
{
    public AudioClip[] _hit, _attack;
    public AudioClip _charge;
    public string LastPlayed { get; private set; }
    public bool Charging { get; private set; }

    public void PlayHit() { LastPlayed = "hit"; }
    public void PlayAttack(int index = -1) { LastPlayed = "attack"; }
    public void PlayCharge() { Charging = true; LastPlayed = "charge"; }
    public void StopPlayCharge() { Charging = false; }
}

namespace Ixvovik
{
    /// <summary>Named effects of an actor or level; holds which are playing.</summary>
    public class MMEffectAgent : HObject, HLAgent
    {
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
