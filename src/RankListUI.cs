/*
 * Shows or hides the rank list by playing the RankShow or RankHide animation on _aniAgent.
 */
using UnityEngine;

public class RankListUI : WidgetBase
{
    [Header("----- Ani -----")]
    public UIAniAgent _aniAgent;

    #region button
    public void OnRankListClickPop()
    {
        _aniAgent.Play("RankShow");
    }
    public void OnRankListClickPush()
    {
        _aniAgent.Play("RankHide"); 
    }

    #endregion
}
