/*
 * Runs only in level 200105. It saves and sets the global phase to TutorialBulletFull at once,
 * registers as PageManager's tutorial, puts an overlay under BattleUI and waits for the tutorial
 * button event. Close and OnDestroy both unregister the button handler, so it is removed whichever
 * way the phase ends.
 */
using Ixvovik;
using SDK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialBodyArmor : TutorialPhaseBase
{
    private TutorialExcute tutorialExcute;
    private GameObject _uiRoot;
    private AIPlayerBase player;

    public TutorialBodyArmor()
    {

    }

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        // Any other level leaves the phase unstarted: nothing is saved and no handler is
        // registered.
        if (SectionManager.Instance.CurLevelId != 200105)
        {
            return;
        }
        base.Start(prefab, manager);
        // The next phase is saved and set as soon as this level starts, before any button is
        // pressed.
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.TutorialBulletFull, 0, false);
        GlobalMiscData.TutorialPhase = TutorialPhase.TutorialBulletFull;
        PageManager.Instance.tutorial = this;
        RegEvent();
        GameObject parent = GameObject.Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/TutorialBodyArmor")) as GameObject;
        _uiRoot = GameObject.Find("BattleUI");
        parent.transform.SetParent(_uiRoot.GetComponent<RectTransform>(), false);
        parent.transform.SetAsLastSibling();
        if (_uiRoot == null)
        {
            return;
        }
        tutorialExcute = parent.GetComponent<TutorialExcute>();
        player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
    }

    void RegEvent()
    {
        EventDispatcher.RegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }

    void UnRegEvent()
    {
        EventDispatcher.UnRegEvent(TutorialEventType.TutorialButtonEvent.ToString(), TutorialFunc);
    }

    public override void OnDestroy()
    {
        UnRegEvent();
        base.OnDestroy();
    }

    public override void Close()
    {
        // Overriding Close makes every close drop the event subscription before the base close
        // runs.
        UnRegEvent();
        base.Close();
    }

    /// <summary>
    /// 新手引导事件特定的回调函数
    /// </summary>
    private object[] TutorialFunc(bool hasCallBack, object[] options)
    {
        // Step is raised before the switch, so the press that brings it to 1 hides the mask and
        // closes; any other value does nothing. Example: starting from 0, the first press closes
        // the phase.
        step++;
        switch (step)
        {
            case 1:
                tutorialExcute.HideMask();
                this.Close();
                break;
        }
        return null;
    }
}
