/*
 * Guides the player from the main UI toward SurvivalModePage. Start places an overlay on the main
 * UI root and registers as PageManager's tutorial. It adds a TutorialEvent to each button of the
 * first PageBase under the root that lacks one, picks the mask step from the manager and listens
 * for the tutorial button event. The phase ends either on that event or when OnChangePage sees
 * SurvivalModePage. Both paths set the global phase to TutorialSkillSecond, close and unregister.
 */
using Ixvovik;
using SDK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialBattle:TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;
    private GameObject _uiRoot;
    private TutorialEvent te;
    private PageBase pb;
    public TutorialBattle()
    { }

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        base.Start(prefab, manager);
        PageManager.Instance.tutorial=this;
        GameObject parent = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialBattle")) as GameObject;
        _uiRoot = GameObject.Find("MainUIRoot");
        parent.transform.SetParent(_uiRoot.GetComponent<RectTransform>(),false);
        parent.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }
        // Only the first PageBase found under the root is prepared; pages opened later do not get
        // the component here.
        pb = _uiRoot.GetComponentInChildren<PageBase>();
        Button[] bt = pb.GetComponentsInChildren<Button>();
        for (int i = 0; i < bt.Length;i++ )
        {
            TutorialEvent teCheck=bt[i].gameObject.GetComponent<TutorialEvent>();
            // Checking first avoids adding a second TutorialEvent to a button that already has
            // one.
            if (teCheck == null)
            {
                bt[i].gameObject.AddComponent<TutorialEvent>();
            }
        }
        tutorialExcute = parent.GetComponent<TutorialExcute>();
        // Example: with manager.step at 2 on SurvivalModePage, mask step 3 is shown; on any other
        // page, mask step 2 is shown.
        step = manager.step;
        if (PageManager.Instance.GetCurPageName() == "SurvivalModePage")
        {
            step++;
        }
        tutorialExcute.ShowMask(step);
        
        RegEvent();
    }

    void RegEvent()
    {	
		EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString (), TutorialFunc);
    }

    void UnRegEvent()
    {
		EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString (), TutorialFunc);
    }
    /// <summary>
    /// 新手引导事件特定的回调函数
    /// </summary>
    private object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        // Any tutorial button press ends this phase and advances the global phase without changing
        // the mask.
        this.Close();
        GlobalMiscData.TutorialPhase = TutorialPhase.TutorialSkillSecond;
        UnRegEvent();
        return null;
    }

    public override void OnChangePage(PageBase page)
    {
        pb = page;
        if (PageManager.Instance.GetCurPageName() == "SurvivalModePage")
        {
            // Advances past the step shown in Start and brings the overlay to the front of its
            // siblings. The phase then ends the same way the button handler ends it.
            step++;
            tutorialExcute.ShowMask(step);
            tutorialExcute.transform.SetAsLastSibling();
            GlobalMiscData.TutorialPhase = TutorialPhase.TutorialSkillSecond;
            this.Close();
            UnRegEvent();
        }
    }
}
