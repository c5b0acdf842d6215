/*
 * Serves as the base of full-screen pages. On awake it can instantiate the TopMenu prefab as its
 * last child, and it gathers child Animators that own PageEnter or PageExit states. Enter plays
 * the enter states. Exit plays the exit states and stores a completion action that runs only when
 * PageBaseExitEnd is invoked; that action then calls OnExit and the caller's callback. Subclasses
 * hook in through OnAwake, Init, OnEnter, OnExit, GetSaveOptions and OnEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//页面基类
public class PageBase : MonoBehaviour
{
    public GameObject TopMenu;
    public Transform _topmenu;

    // animators for page enter/exit anim
    protected List<Animator> enterAnis = new List<Animator>(); 
    protected List<Animator> exitAnis = new List<Animator>();
    protected float enterAniDelaySecs = 0.01f;
    protected float exitAniDurationSecs = 0.1f;
    /// <summary>
    /// True from the start of the exit animation until the next Enter; while it is set,
    /// OnEnterAnimationEnd leaves animators running.
    /// </summary>
    private bool _isOnExiting;
    private System.Action _exitCallback;

    private TopMenu topMenu;
    protected UIWinType winType;

    public PageBase() { }
    public PageBase(UIWinType winType) { this.winType = winType; }

    void Awake()
    {
        OnAwake();
    }

    /// <summary>
    /// Re-enables every collected animator because OnEnterAnimationEnd turns enter animators off,
    /// so a page that is deactivated and shown again starts with them running.
    /// </summary>
    protected virtual void OnDisable()
    {
        for (int i = 0; i < enterAnis.Count; i++) 
        {
            enterAnis[i].enabled = true; 

        }

        for (int i = 0; i < exitAnis.Count; i++) 
        {
            exitAnis[i].enabled = true;
        }
    }

    public virtual void OnAwake()
    {
        if (TopMenu != null)
        {
            GameObject g = Instantiate(TopMenu);
            // worldPositionStays false keeps the prefab's local layout under the page, and making
            // it the last sibling draws the menu above the page content.
            g.transform.SetParent(this.transform,false);
            g.transform.SetAsLastSibling();
            _topmenu = g.transform;
            topMenu = g.GetComponent<TopMenu>();

        }

        enterAnis.Clear();
        exitAnis.Clear();

        // Only active children are scanned, so an Animator on an object that is inactive at awake
        // is never played; one Animator can land in both lists.
        Animator[] animators = transform.GetComponentsInChildren<Animator>(false);
        // sample all states and put them into list
        int layerIndex = 0;
        int enterHash = Animator.StringToHash("Base Layer.PageEnter");
        int exitHash = Animator.StringToHash("Base Layer.PageExit");
        for (int i = 0; i < animators.Length; ++i)
        {
            Animator ani = animators[i];
            if (ani.HasState(layerIndex, enterHash) == true)
            {
                enterAnis.Add(animators[i]);
            }
            if (ani.HasState(layerIndex, exitHash) == true)
            {
                exitAnis.Add(animators[i]);
            }
        }
    }

    public virtual void Init(params object[] options)
    {
        if (topMenu != null)
        {
            topMenu.Init();
        }
    }

    public virtual void Close()
    {
      
    }

    public virtual object[] GetSaveOptions()
    {
        return null;
    }

    public void Enter()
    {
        _isOnExiting = false;
        OnEnter();
        OnEnterAnimation();
    }

    public void Exit(System.Action exitCallback)
    {
        // OnExit and exitCallback run only once the stored action is triggered through
        // PageBaseExitEnd, not when the animations start.
        OnExitAnimation(() =>
        {
            OnExit();
            if (exitCallback != null)
            {
                exitCallback();
            }
        });
    }

    public virtual object[] OnEvent(params object[] paras)
    {
        return null;
    }

    protected virtual void OnEnter()
    {
    }

    protected virtual void OnExit()
    {
    }

    /// <summary>
    /// OnExit also runs here, so a page that goes through Exit and is then destroyed runs OnExit
    /// twice.
    /// </summary>
    protected virtual void OnDestroy()
    {
        OnExit();
    }

    protected virtual void OnEnterAnimation()
    {
        int enterHash = Animator.StringToHash("Base Layer.PageEnter");

        for (int i = 0; i < enterAnis.Count; i++)
        {
            enterAnis[i].enabled = true;
            enterAnis[i].Play(enterHash);
        }

        HudManager.Instance.HideWaitViewFull();
    }

    protected virtual void OnExitAnimation(System.Action aniCompleted)
    {
        int exitHash = Animator.StringToHash("Base Layer.PageExit");

        for (int i = 0; i < exitAnis.Count; i++)
        {
            exitAnis[i].enabled = true;
            exitAnis[i].Play(exitHash);
        }


        HudManager.Instance.PopWaitView(null);

        _isOnExiting = true;
        _exitCallback = aniCompleted;
    }

    protected virtual void OnEnterAnimationEnd()
    {
        // Skipped once Exit has begun, since an animator can be in both lists and disabling it
        // would halt its exit clip.
        if (!_isOnExiting)
        {
            for (int i = 0; i < enterAnis.Count; i++)
            {
                enterAnis[i].enabled = false;
            }
        }
    }

    protected virtual void OnExitAnimationEnd()
    {

    }

    void PageBaseEnterStart()
    {

    }

    void PageBaseEnterEnd()
    {
        OnEnterAnimationEnd();
    }

    void PageBaseExitStart()
    {

    }

    /// <summary>
    /// Under the base OnExitAnimation, Exit's callback, and therefore OnExit, runs only from here.
    /// </summary>
    void PageBaseExitEnd()
    {
        OnPageExitEnd();
    }

    private void OnPageExitEnd()
    {
        if (_exitCallback != null)
        {
            _exitCallback();
        }
    }

    /// <summary>
    /// Runs callBack after secs through a coroutine on this component, which Unity stops if the
    /// page's GameObject is deactivated or destroyed first.
    /// </summary>
    protected void DelayCallFunc(float secs, System.Action callBack)
    {
        StartCoroutine(Delay(secs,callBack));
    }

    System.Collections.IEnumerator Delay(float secs, System.Action callBack)
    {
        yield return new WaitForSeconds(secs);
        callBack();
        yield break;
    }
}
