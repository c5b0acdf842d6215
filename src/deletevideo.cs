/*
 * Popup tied to promotion record 11. Init shows the promotion's diamond count and its price text.
 * ClickBuyDeleteVideo shows a wait view, hides the page and calls InvalidateInsertAdvertising with
 * the google_play field of the first Recharge row whose promotion is 11. Its callback grants the
 * diamonds through AddReward, then opens NewAchievementsPopPage, closes and stores
 * IsBuyDeleteVideo as 1. It also sends two events and hides the wait view.
 */
using UnityEngine.UI;
using UnityEngine;
using Ixvovik;

public class deletevideo : PopPageBase
{
    public Text DimText;
    public Text RMBText;
    public Button EnterBtn;
    public Button CloseBtn;

    public override void Init(params object[] options)
    {
        base.Init(options);
        CloseBtn.onClick.AddListener(CloseBtnClick);

        var data = DAO<promotion>.GetById(11);
        if (data != null)
        {
            DimText.text = "X " + data.diamond.ToString();
            RMBText.text = StaticVoidCtrl.GetMoneyFuhao(data);
        }
    }

    void CloseBtnClick()
    {
        Close();
    }

    public void ClickBuyDeleteVideo()
    {
        FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
        gameObject.SetActive(false);
        // 扣费
        promotion pdata = DAO<promotion>.GetById(11);

        // Takes the first Recharge row whose promotion column equals 11.
        Recharge Buydata = DAO<Recharge>.GetInfosWithCondition("Recharge", new object[] { "promotion", 11 })[0];

        // When either record is missing, nothing after this runs.
        if (pdata != null && Buydata != null)
        {
            SDK.SniperSDKMgr.GetInstance().gaManager.CloseADBuy();
            FrameWork.Singleton<AdvertisingManager>.Instance.InvalidateInsertAdvertising(Buydata.google_play, () => {
                // 奖励
                DGAddService.Instance.AddReward(0, pdata.diamond, (AddMoney money) => {
                    FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { pdata.diamond });
                    Close();
                    // The flag is written only after AddReward reports back, so an unfinished
                    // purchase leaves it unset.
                    PlayerPrefs.SetInt("IsBuyDeleteVideo", 1);
                    EventDispatcher.SendEvent("AchievementsPopPage_ShowDeleteVideoAward");
                    EventDispatcher.SendEvent(UIEventKeyDef.UI_DisplayWeapon_DeleteVideobtn);
                    // The wait view opened at the start of the purchase is hidden only here, as
                    // the last step of the reward callback.
                    FrameWork.Singleton<HudManager>.Instance.HideWaitView();
                });
            });
        }
    }
}
