/*
 * Puts the SubTutorialReward overlay under the main UI root and waits for the sub-tutorial button
 * event. That event saves the Reward sub-tutorial as played, hides the mask, runs the optional
 * callback and closes. Start shows no mask step itself. Start must come first, because the handler
 * uses the overlay component it finds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SubTutorialReward : TutorialPhaseBase
{
    private TutorialEvent te;
    private GameObject _uiRoot;
    private TutorialExcute tutorialExcute;
    /// <summary>
    /// Manager-supplied completion action; skipped when null.
    /// </summary>
    private System.Action _Callback;

    public SubTutorialReward(System.Action callback)
    {
        _Callback = callback;
    }
    public override void Start(GameObject prefab, SubTutorialManager manager)
    {
        GameObject parent = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/SubTutorialReward")) as GameObject;
        _uiRoot = GameObject.Find("MainUIRoot");
        parent.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        // Being the last sibling draws the overlay over the root's other children.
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
        SubTutorialManager.Instance.SaveSubTutorial(SubTutorialPhase.SubTutorialReward);
        this.Close();
        tutorialExcute.HideMask();
        // Unregistering prevents a second button event from saving and calling back again.
        UnRegEvent();
        if (_Callback != null)
        {
            _Callback();
        }
        this.Close();
        return null;
    }




}
