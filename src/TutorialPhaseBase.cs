/// <summary>
/// Defines the base class that every tutorial phase derives from, plus a small holder of volume and
/// blend duration for voice playback. The base keeps the current step, the owning manager and its
/// audio source, and a processing flag that Start sets and Close clears. Its Update counts down two
/// timers each frame: one stops the manager's audio and resets the volume when it expires, and the
/// other runs a one-shot delayed callback. The phases shown call the base versions of Start, Close
/// and OnDestroy from their overrides.
/// </summary>
public class PlayVoiceEvent {
    public float volume;
    public float blendDuration = 0.5f;

    public PlayVoiceEvent(float vol, float dur) {
        this.volume = vol;
        this.blendDuration = dur;
    }
}

public class TutorialPhaseBase : LevelEventListener {
    public delegate void VoidDelegate();

    protected TutorialPhaseBase.VoidDelegate _onDelayCallback;
    protected bool _isDelay;
    protected float _delayCallbackTime;
    protected TutorialManager _manager;
    private UnityEngine.AudioSource _audioSource;
    private float _playAudioClipDelayTime;
    private bool _onPlayAudioClip;
    private UnityEngine.AudioClip _currentPlayingAudioClip;
    private bool _isProcessingTutorial;
    protected int step;

    public bool IsProcessingTutorial {
        get {
            return this._isProcessingTutorial;
        }
    }

    public int TutorialStep {
        get {
            return this.step;
        }
    }

    public virtual void Start(UnityEngine.GameObject prefab, TutorialManager manager) {
        this._manager = manager;
        this._audioSource = manager.tutorialAudioSource;
        this._isProcessingTutorial = true;
    }

    /// <summary>
    /// This overload only sets the flag, so _manager and _audioSource stay unset.
    /// </summary>
    public virtual void Start(UnityEngine.GameObject prefab, SubTutorialManager manager) {
        this._isProcessingTutorial = true;
    }

    public virtual void Close() {
        // Without a live manager and phase, Close neither reports nor clears the flag.
        if (TutorialManager.UIInstance != null && TutorialManager.UIInstance.Phases != null) {
            SDK.SniperSDKMgr.GetInstance().gaManager.TutorialCheck(GlobalMiscData.TutorialPhase.ToString() + "-" + TutorialManager.UIInstance.Phases.TutorialStep);
            this._isProcessingTutorial = false;
        }
    }

    public virtual void Update() {
        if (this._onPlayAudioClip) {
            this._playAudioClipDelayTime -= UnityEngine.Time.deltaTime;
            if (this._playAudioClipDelayTime <= 0f) {
                this._playAudioClipDelayTime = 0f;
                this._onPlayAudioClip = false;
                if (this._audioSource) {
                    // The volume is restored to 0.7 before the manager's source is stopped.
                    this._audioSource.volume = 0.7f;
                }
                if (this._currentPlayingAudioClip) {
                    this._currentPlayingAudioClip = null;
                }
                this._manager.tutorialAudioSource.Stop();
            }
        }
        if (!this._isDelay) {
            return;
        }
        // Example: a delay of 1.0 at 60 frames per second reaches zero after about 60 frames, and
        // then the callback runs once.
        this._delayCallbackTime -= UnityEngine.Time.deltaTime;
        if (this._delayCallbackTime <= 0f) {
            this._isDelay = false;
            this._delayCallbackTime = 0f;
            if (this._onDelayCallback != null) {
                // The callback is cleared before it runs, so it can schedule a new delay without
                // that being wiped afterwards.
                TutorialPhaseBase.VoidDelegate onDelayCallback = this._onDelayCallback;
                this._onDelayCallback = null;
                onDelayCallback();
                onDelayCallback = null;
            }
        }
    }

    public virtual void OnDestroy() {
        this._audioSource = null;
    }

    public virtual void OnChangePage(PageBase page) {
    }
}
