/*
 * Shows a daily login reward popup with gold and gems, and offers two ways to claim it: close at
 * once, or watch a video ad. Init reads the ad type and the two amounts from its options. It fills
 * the icons and counts, hides the marker of any currency whose amount is zero or less, and plays a
 * coin sound. The double button hands the amounts and ad type to the advertising manager. That
 * manager's callback opens the achievements popup with the same amounts and then closes this page.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyLoginGetPop : PopPageBase
{
    /// <summary>
    /// 标题
    /// </summary>
    public Text title;

    /// <summary>
    /// 金币UI
    /// </summary>
    public Image Gold;

    /// <summary>
    /// Gem UI
    /// </summary>
    public Image Gem;

    /// <summary>
    /// 金币数量
    /// </summary>
    public Text GoldNum;

    /// <summary>
    /// Gem数量
    /// </summary>
    public Text GemNum;

    /// <summary>
    /// 单倍领取按钮
    /// </summary>
    public Button sigleGift;

    /// <summary>
    /// 双倍领取按钮
    /// </summary>
    public Button doubleGift;

    public GameObject GlodPoint;
    public GameObject GemPoint;

    private int doubleGold;
    private int doubleGem;
    private AdvertisementType adtype;

    /// <summary>
    /// 初始化界面，唯一入口
    /// </summary>
    /// <param name="options">参数传入</param>
    public override void Init(params object[] options)
    {
        base.Init(options);
        // Options are positional: index 0 is the ad type, 1 the gold amount and 2 the gem amount.
        // Each cast throws if the boxed type differs, and indexing throws if fewer than three are
        // passed.
        adtype =(AdvertisementType)options[0];
        //添加按钮监听
        sigleGift.onClick.AddListener(sigleGiftClickTime);
        doubleGift.onClick.AddListener(doubleGiftClickTime);
        doubleGold = (int)options[1];
        doubleGem = (int)options[2];

        Gold.overrideSprite = Ixvovik.ResUtil.GetEquipIcon("icon_gold");
        GoldNum.text = doubleGold.ToString();
        Gem.overrideSprite = Ixvovik.ResUtil.GetEquipIcon("icon_diamond");
        GemNum.text = doubleGem.ToString();

        // For example, a reward of 0 gold and 5 gems hides the gold marker and keeps the gem one.
        if (doubleGold <= 0)
            GlodPoint.gameObject.SetActive(false);
        if (doubleGem <= 0)
            GemPoint.gameObject.SetActive(false);

        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Getcoin);
    }

    /// <summary>
    /// 单倍领取按钮点击方法
    /// </summary>
    public void sigleGiftClickTime()
    {
        Close();
    }

    /// <summary>
    /// 双倍领取按钮点击方法
    /// </summary>
    public void doubleGiftClickTime()
    {     
        // Close runs only inside the ad callback, so the page stays open until the advertising
        // manager invokes it.
        FrameWork.Singleton<AdvertisingManager>.Instance.AutoVideoAdvertisiment(doubleGold, doubleGem, adtype, delegate(AddMoney money) {
            FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", doubleGold, doubleGem);
            Close();
        });
    }   
}
