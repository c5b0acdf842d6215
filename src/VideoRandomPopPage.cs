/*
 * Shows a coin or diamond reward amount in a popup, and PlayVideo requests a video ad whose
 * completion callback opens NewAchievementsPopPage with the granted gold and gems and sends
 * Data_DiamondChanged.
 */
using UnityEngine;
using UnityEngine.UI;

// 随机视频奖励弹窗
public class VideoRandomPopPage : PopPageBase
{
    public Text CoinNum;    // 金币数
    public Text DimNum;     // 钻石数

    public override void Init(params object[] options)
    {
        // options[0] and options[1] must be boxed ints, or the casts throw.
        int coin = (int)options[0];
        int diamond = (int)options[1];
        if (coin > 0)
        {
            CoinNum.transform.parent.gameObject.SetActive(true);
            DimNum.transform.parent.gameObject.SetActive(false);
            CoinNum.text = coin.ToString();
        }
        else
        {
            CoinNum.transform.parent.gameObject.SetActive(false);
        }
        // This check runs after the coin check and hides the coin row, so when both amounts are
        // positive only the diamond row is shown.
        if (diamond > 0)
        {
            DimNum.transform.parent.gameObject.SetActive(true);
            CoinNum.transform.parent.gameObject.SetActive(false);
            DimNum.text = diamond.ToString();
        }
        else
        {
            DimNum.transform.parent.gameObject.SetActive(false);
        }
    }

    private void Start()
    {
    }

    // 播放视频广告，完成后弹出奖励
    public void PlayVideo()
    {
        AdvertisingManager.Instance.PlayOtherVideoAdvertisiment(AdvertisementType.TaskPageRandom, (AddMoney money) =>
        {
            PageManager.Instance.PopPage("NewAchievementsPopPage", money.Gold, money.Gem);
            EventDispatcher.SendEvent(DataEventDef.Data_DiamondChanged, new object[0]);
        }, null);
        // Closes right after the request, without waiting for the ad callback.
        Close();
    }

    private void Update()
    {
    }

    public override void Close()
    {
        base.Close();
    }
}
