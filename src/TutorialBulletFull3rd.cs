/*
 * Prepares level 100203 without an overlay. It leaves the local player a single tutorial skill,
 * rebuilds the item bar from it, hides P2 and waits for the game win. The win saves End as the
 * tutorial phase, notifies the SDK's adjust manager and closes.
 */
using Ixvovik;
using SDK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TutorialBulletFull3rd : TutorialPhaseBase
{
   
    private TutorialExcute tutorialExcute;
    private GameObject _uiRoot;
    private TutorialEvent te;
    private AIPlayerBase player;
    private PVEGameEvents.GameEventHandler GameEventFuction;

    public TutorialBulletFull3rd()
    { }

    public override void Start(GameObject prefab, TutorialManager manager)
    {
        if (SectionManager.Instance.CurLevelId != 100203 && SectionManager.Instance.CurLevelId != 100203 &&
            SectionManager.Instance.CurLevelId != 100203)
        {
            return;
        }
        // Nothing is instantiated here. The phase only looks up BattleUI and returns if it is
        // absent, before any skill changes.
        base.Start(prefab, manager);

        
        _uiRoot = GameObject.Find("BattleUI");
        if (_uiRoot == null)
        {
            return;
        }
        player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;

        // The skill map and list are emptied, then TutorialUpSkill(1, 1) fills them before
        // InitItems builds the item UI.
        player.AcOwner.SkillMap.Clear();
        player.AcOwner.ConfigData.skills.Clear();
        player.AcOwner.TutorialUpSkill(1, 1);
        SkillUIItem suica = PVEUIManager.Instance.control.P1.GetComponentInChildren<SkillUIItem>();
        if (suica != null)
        {
            suica.gameObject.SetActive(false);
        }
        PVEUIManager.Instance.InitItems(player.AcOwner.ConfigData.skills);
        GameEventFuction = new PVEGameEvents.GameEventHandler(OnGameEnd);
        PVEGameEvents.Instance.OnGameWin += GameEventFuction;
        // The configured list is cleared again once InitItems has used it.
        player.AcOwner.ConfigData.skills.Clear();
        PVEUIManager.Instance.control.P2.gameObject.SetActive(false);
    }

    public void OnGameEnd(PVEGameEvents.GameEventSender sender, PVEGameEvents.GameEventArgs args)
    {
        // Unsubscribing first keeps a repeated win event from saving twice.
        PVEGameEvents.Instance.OnGameWin -= GameEventFuction;
        TutorialManager.UIInstance.TutorialSave(TutorialPhase.End, 0, false);
        GlobalMiscData.TutorialPhase = TutorialPhase.End;
        SniperSDKMgr.GetInstance().adjustManager.Tutorials();
        this.Close();
    }


}
