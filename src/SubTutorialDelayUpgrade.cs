/*
 * Places a sub-tutorial overlay on the main UI root and listens for the sub-tutorial button event.
 * The first event records the phase as played, hides the mask, runs the caller's callback and
 * closes. Start calls no ShowMask, so the overlay shows as the prefab is built until that event.
 * Start must run first, since the handler uses the overlay component that Start finds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SubTutorialDelayUpgrade : TutorialPhaseBase
{
    private TutorialEvent te;
    private GameObject _uiRoot;
    private TutorialExcute tutorialExcute;
    /// <summary>
    /// Optional completion action from the manager; null skips the call.
    /// </summary>
    private System.Action _Callback;

    public SubTutorialDelayUpgrade(System.Action callback)
    {
        _Callback = callback;
    }
    public override void Start(GameObject prefab, SubTutorialManager manager)
    {
        GameObject parent = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/SubTutorialDelayUpgrade")) as GameObject;
        _uiRoot = GameObject.Find("MainUIRoot");
        parent.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        // Being the last sibling keeps the overlay drawn above the root's other children.
        parent.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }
        tutorialExcute = parent.GetComponent<TutorialExcute>();
        RegEvent();
    }

    void RegEvent()
    {
        EventDispatcher.RegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), TutorialFunc);
    }

    void UnRegEvent()
    {
        EventDispatcher.UnRegEvent(TutorialEventType.SubTutorialButtonEvent.ToString(), TutorialFunc);
    }
    /// <summary>
    /// 新手引导事件特定的回调函数
    /// </summary>
    private object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        SubTutorialManager.Instance.SaveSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade);
        this.Close();
        tutorialExcute.HideMask();
        // Unregistering keeps later button events from saving and calling back again.
        UnRegEvent();
        if (_Callback != null)
        {
            _Callback();
        }
        this.Close();
        return null;
    }




}
