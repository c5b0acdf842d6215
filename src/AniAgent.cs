// A pawn's animation agent: drives its Animator (inert here) and keeps the state names and pose values it is given.
using System;
using UnityEngine;

/// <summary>
/// Every play method records CurrentState and the start time before passing the state to the
/// Animator, when there is one, so GetPlayTime measures from the latest play. PlayExitCallBack
/// schedules its callback with a coroutine timed by GetPlayTimeLength. Pause and Resume work
/// through the animator's speed.
/// </summary>
public class AniAgent : HObject, HLAgent
{
    public Animator animator;
    public int AttackPose { get; set; }
    public float AngleHorizontal { get; set; }
    public float AngleVertical { get; set; }
    public bool needUpdateRotation { get; set; }
    public string CurrentState { get; private set; }
    public bool Paused { get; private set; }
    protected ActionController _owner;
    float _stateStart;

    protected override void Awake()
    {
        base.Awake();
        // Searched for among the children only when nothing was assigned.
        if (animator == null) animator = GetComponentInChildren<Animator>();
    }

    public virtual void Init(HObject owner) { _owner = owner as ActionController; }
    public void Init(ActionController owner) { _owner = owner; }

    public void CrossFade(string state, float duration)
    {
        CurrentState = state;
        _stateStart = Time.time;
        if (animator != null) animator.CrossFade(state, duration);
    }

    public void Play(string state, int layer = 0)
    {
        CurrentState = state;
        _stateStart = Time.time;
        if (animator != null) animator.Play(state, layer);
    }

    public void Play(int stateHash, int layer)
    {
        // The hash is stored as decimal text, so it won't equal any state name compared against
        // CurrentState.
        CurrentState = stateHash.ToString();
        _stateStart = Time.time;
        if (animator != null) animator.Play(stateHash, layer);
    }

    /// <summary>
    /// The two extra ints are ignored.
    /// </summary>
    public void PlayState(string state, int layer, int a, int b) { Play(state, layer); }
    public void PlayState(int stateHash, int layer, int a) { Play(stateHash, layer); }

    /// <summary>Plays the state and calls back once it has run for its length (one second here, clips are not loaded).</summary>
    public void PlayExitCallBack(string state, Action callback)
    {
        Play(state);
        // Fires after one second for any state, and a later Play doesn't cancel it.
        if (callback != null) StartCoroutine(CallAfter(GetPlayTimeLength(state), callback));
    }

    System.Collections.IEnumerator CallAfter(float t, Action cb)
    {
        yield return new WaitForSeconds(t);
        cb();
    }

    public float GetPlayTime() { return Time.time - _stateStart; }
    public float GetPlayTimeLength(string state) { return 1f; }
    /// <summary>
    /// Resume sets the speed back to 1, not to whatever it was before Pause.
    /// </summary>
    public void Pause() { Paused = true; if (animator != null) animator.speed = 0; }
    public void Resume() { Paused = false; if (animator != null) animator.speed = 1; }
    public void Disabled() { if (animator != null) animator.enabled = false; }
    public void ResetChestRotation() { AngleHorizontal = AngleVertical = 0; }
}
