/*
 * Creates and starts the phase object for a requested sub-tutorial, saves that a sub-tutorial was
 * shown, and answers whether one counts as finished. Each phase object calls SaveSubTutorial
 * through Instance from its button handler. IsEndSubTutorial reads the module status stored under
 * the matching type.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class SubTutorialManager : MonoBehaviour
{
    /// <summary>
    /// Resolves through GameRoot, so it yields null whenever GameRoot.Instance is null.
    /// </summary>
    public static SubTutorialManager Instance
    {
        get
        {
            if (GameRoot.Instance != null)
            {
                return GameRoot.Instance.subTutorialManager;
            }
            else
            {
                return null;
            }
        }
    }

    public void Init()
    {

    }
   
    /// <summary>
    /// Phases not listed in the switch leave the base null, so nothing starts and Callback never
    /// runs. The prefab argument stays null, and each phase loads its own prefab in Start.
    /// </summary>
    public void InitSubTutorial(SubTutorialPhase subtutorialPhase,System.Action Callback)
    {
        TutorialPhaseBase subtutorialPhaseBase = null;
        GameObject subtutorialPhaseObj = null;

        switch (subtutorialPhase)
        {
            case SubTutorialPhase.SubTutorialEp:
                subtutorialPhaseBase = new SubTutorialEp(Callback);
                break;
            case SubTutorialPhase.SubTutorialReward:
                subtutorialPhaseBase = new SubTutorialReward(Callback);
                break;
            case SubTutorialPhase.SubTutorialBlackListMode:
                subtutorialPhaseBase = new SubTutorialBlackListMode(Callback);
                break;
            case SubTutorialPhase.SubTutorialDelayUpgrade:
                subtutorialPhaseBase = new SubTutorialDelayUpgrade(Callback);
                break;

        }
        if (subtutorialPhaseBase != null)
        {
            subtutorialPhaseBase.Start(subtutorialPhaseObj, this);
        }
    }
    /// <summary>
    /// 保存子引导数据
    /// </summary>
    public void SaveSubTutorial(SubTutorialPhase tutorialPhase)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        // Keyed by the current player's server id, so the role data must already be loaded.
        data.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        //子引导数据保存是50+type，例如guide：501
        data.Add("type", "50" + (int)tutorialPhase);
        // The six Int fields are always sent as "0"; only type identifies the sub-tutorial.
        data.Add("Int_1", "0");
        data.Add("Int_2", "0");
        data.Add("Int_3", "0");
        data.Add("Int_4", "0");
        data.Add("Int_5", "0");
        data.Add("Int_6", "0");
        // The completion handler ignores the returned JsonData, so nothing here reacts to the
        // result.
        module_state.Instance.UpdateModule_State(data, (JsonData date) =>
        {
            return;
        }, null, null);
    }

    /// <summary>
    /// 子引导是否已经播过
    /// </summary>
    public bool IsEndSubTutorial(SubTutorialPhase tutorialPhase)
    {
        // Example: a phase with value 2 looks up type 502. The result is true when a status record
        // exists, or while the main tutorial phase is at or before Four in enum order. In both
        // cases the sub-tutorial is reported as finished.
        int tutorialType = 500 + (int)tutorialPhase;
        PlayerModuleStatus playerModuleStatus = UserRoleManager.Instance.GetPlayerModuleStatus(tutorialType);
        //四次到第五次的引导
        if (playerModuleStatus != null || GlobalMiscData.TutorialPhase <= TutorialPhase.Four)
        {
            //游戏已经保存了引导数据
            return true;
        }
        //尚未保存
        return false;
    }
}
