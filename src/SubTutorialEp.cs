/*
 * Loads the TutorialEp overlay under the main UI root and waits for the sub-tutorial button event.
 * That event marks the Ep sub-tutorial as played through the manager, hides the mask, runs the
 * optional callback and closes the phase. No mask step is shown on start. Start has to run before
 * the event, since the handler needs the overlay component it looks up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SubTutorialEp : TutorialPhaseBase
{
    private TutorialEvent te;
    private GameObject _uiRoot;
    private TutorialExcute tutorialExcute;
    /// <summary>
    /// Completion action from the manager, skipped when null.
    /// </summary>
    private System.Action _Callback;

    public SubTutorialEp(System.Action callback)
    {
        _Callback = callback;
    }
    public override void Start(GameObject prefab, SubTutorialManager manager)
    {
        GameObject parent = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialEp")) as GameObject;
        _uiRoot = GameObject.Find("MainUIRoot");
        parent.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        // Being the last sibling puts the overlay in front of the root's other children.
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
        SubTutorialManager.Instance.SaveSubTutorial(SubTutorialPhase.SubTutorialEp);
        this.Close();
        tutorialExcute.HideMask();
        // Removing the handler stops a later button event from saving and calling back again.
        UnRegEvent();
        if (_Callback != null)
        {
            _Callback();
        }
        this.Close();
        return null;
    }




}
