/*
 * Shows a sub-tutorial overlay on the main UI root with mask step 0, then waits for the
 * sub-tutorial button event. The first such event records the phase as played through the manager,
 * hides the mask, runs the caller's callback and closes. Start must run before any event arrives,
 * because the handler uses the overlay component that Start looks up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SubTutorialBlackListMode : TutorialPhaseBase
{
    private TutorialEvent te;
    private GameObject _uiRoot;
    private TutorialExcute tutorialExcute;
    /// <summary>
    /// Action handed in by the manager; it runs after the phase is saved and the mask hidden, and
    /// is skipped when null.
    /// </summary>
    private System.Action _Callback;

    public SubTutorialBlackListMode(System.Action callback)
    {
        _Callback = callback;
    }
    public override void Start(GameObject prefab, SubTutorialManager manager)
    {
        GameObject parent = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/SubTutorialBlackListMode")) as GameObject;
        _uiRoot = GameObject.Find("MainUIRoot");
        parent.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        // Being the last sibling draws the overlay above the root's other children.
        parent.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }
        tutorialExcute = parent.GetComponent<TutorialExcute>();
        RegEvent();
        tutorialExcute.ShowMask(0);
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
        SubTutorialManager.Instance.SaveSubTutorial(SubTutorialPhase.SubTutorialBlackListMode);
        tutorialExcute.HideMask();
        // Dropping the handler here means a later button event will not save or invoke the
        // callback a second time.
        UnRegEvent();
        if (_Callback != null)
        {
            _Callback();
        }
        this.Close();
        return null;
    }




}
