using DG.Tweening;
using FrameWork.Commercialization;
using LitJson;
using Ixvovik;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows the stamina popup. It shows the current and maximum stamina, a countdown to the next
/// point, and the diamond price of a refill. It also offers a first-buy offer, a VIP offer and a
/// video ad. refushui rebuilds the view and restarts the TImeChange coroutine from
/// UserRoleManager's willtime and currnettime. BuyTiLi, LookVideo and Close act differently
/// depending on whether the popup sits under the pause page, the lose page, or neither.
/// </summary>
public class PopTiliPage : PopPageBase
{
    public Text EpText;
    public Text TimeText;
    public Text MoneyText;
    double ClipTime;
    StaticValue SV;
    public Text TextDesc;
    public GameObject store;
    public GameObject Buytili;
    public GameObject _NoVip;
    public GameObject _Video;
    public GameObject button;
    float value;
    public GameObject _Vip;
    bool IsFirstBuyEP = true;
    void OnEnable()
    {
        // Opening the popup restores normal time, because the pause page may have frozen it. Close
        // under the pause page freezes it again.
        Time.timeScale = 1;
        EventDispatcher.SendEvent("ShowLevelEP");

        refushui();

    }

    void Update()
    {
    }
    public override void Init(params object[] options)
    {

    }

    void refushui()
    {
        if (Buytili != null)
        {
            // The first-buy offer shows only when no purchase is recorded (value 0) and stamina is
            // exactly 0.
            float IsFirstBuy = PlayerPrefs.GetFloat("IsFirstBuyEP", 0);
            if (IsFirstBuy == 0 && UserRoleManager.Instance.userRoleInfo.srvData.ep == 0)
            {
                Buytili.SetActive(true);
            }
            else
            {
                Buytili.SetActive(false);
            }
        }

        //调整显示状态
        StopCoroutine("TImeChange");

        float i1 = UserRoleManager.Instance.userRoleInfo.srvData.ep;
        float i2 = UserRoleManager.Instance.userRoleInfo.GetMaxEp();

        EpText.text = i1.ToString() + "/" + i2.ToString();
        value = StaticValueManager.Instance.GetStaticValue(StaticType.FullEp);

        float s = PlayerPrefs.GetFloat("IsFirstBuyEP", 0);
        // Before the first purchase the price is fixed at 5, replacing the FullEp value, and
        // IsFirstBuyEP tells the server about it.
        if (s == 0)
        {
            value = 5;
            IsFirstBuyEP = true;
        }
        else
        {
            IsFirstBuyEP = false;
        }

        MoneyText.text = value.ToString();
        StartCalcTime();

        if (VipController.Instance.isVip)
            _NoVip.SetActive(false);
        else
            _NoVip.SetActive(true);

        if(transform.parent != null)
        {
            // Under the pause page the VIP offer is hidden, even for non-VIP players.
            if(transform.parent.name == "PausePage(Clone)")
            {
                _NoVip.SetActive(false);
            }
        }

        if (AdvertisingManager.Instance.IsEpVideoAdvertisiment())
        {
            _Video.SetActive(true);
        }
        else
        {
            _Video.SetActive(false);
        }
    }


    void StartCalcTime()
    {
        // The seconds left until the next stamina point; this can be zero or negative when
        // recovery is not running.
        ClipTime = UserRoleManager.Instance.willtime - UserRoleManager.Instance.currnettime;

        //计时器开始执行
        StartCoroutine("TImeChange");
    }

    IEnumerator TImeChange()
    {
        while (true)
        {
            if (UserRoleManager.Instance.userRoleInfo.srvData.ep >= UserRoleManager.Instance.userRoleInfo.GetMaxEp())
            {
                Debug.Log("ep is max!!!!!");
                TimeText.text = "00:00";
            }
            else
            {
                Debug.Log("eptime is zero!!!!!");
                // The part before the colon is ClipTime / 60 and the part after is the remainder,
                // each padded to two digits. Example: 125 gives "02:05".
                int second = (int)(ClipTime / 60);
                int minute = (int)(ClipTime % 60);

                TimeText.text = second.ToString().Length == 1 ? "0" + second : second.ToString();
                TimeText.text += ":";
                TimeText.text += minute.ToString().Length == 1 ? "0" + minute : minute.ToString();
                ClipTime -= 1;

                // Clamped at 0 so the text never shows negative values.
                if (ClipTime < 0)
                {
                    ClipTime = 0;
                }
            }
            yield return new WaitForSeconds(1);
            // When the count reaches 0, the view is rebuilt and the timer restarts from the
            // updated times. While the count stays at or below 0, this happens every second.
            if (ClipTime <= 0)
            {
                EventDispatcher.SendEvent("ShowLevelEP");
                refushui();
            }
        }
    }
    public override void Close()
    {
        // Under the lose page or the pause page the popup is only hidden, not closed through the
        // base class.
        if(transform.parent.name == "LosePage(Clone)")
        {
            gameObject.SetActive(false);
        }
        else if(transform.parent.name == "PausePage(Clone)")
        {
            gameObject.SetActive(false);
            Time.timeScale = 0;
        }
        else
        {
            // The free-VIP popup can appear only on a normal close, after that stage is won, while
            // IsPopVip is set, and for a player without VIP or a test VIP. The VIP cooldown is
            // then set to 600.
            if(StageManager.Instance.IsStageLevelWin(100105))
            {
                if (PushgitManager.Instance.IsPopVip)
                {
                    if (!VipController.Instance.hasSubTestVip && !VipController.Instance.isVip)
                    {
                        PageManager.Instance.PopPage("FreeVipPopPage_One");
                        PushgitManager.Instance.SetVipTimeCD(10 * 60);
                    }
                }
            }
            base.Close();
        }

        StopCoroutine("TImeChange");
    }

    //购买体力
    public void BuyTiLi()
    {

        // When IsMaxEp is set, a notice is shown and the popup stays open.
        if (PushgitManager.Instance.IsMaxEp)
        {

            SimplePopPage.Options opt3 = new SimplePopPage.Options();
            opt3.style = SimplePopPage.Style.OneBtn;
            opt3.title = "";
            opt3.content = Localization.Instance.GetText("promname12");
            opt3.tipMBtn = Localization.Instance.GetText("Equip008");
            opt3.actionMBtn = () =>
            {
            };
            HudManager.Instance.PopSimplePopView(opt3);

            return;
        }

        //如果体力已满
        if (UserRoleManager.Instance.userRoleInfo.srvData.ep >= UserRoleManager.Instance.userRoleInfo.GetMaxEp())
        {
            SimplePopPage.Options opt2 = new SimplePopPage.Options();
            opt2.style = SimplePopPage.Style.OneBtn;
            opt2.title = "";
            opt2.content = Localization.Instance.GetText("114");
            opt2.tipMBtn = Localization.Instance.GetText("Equip014");
            opt2.actionMBtn = () =>
            {
            };
            HudManager.Instance.PopSimplePopView(opt2);
            Close();
            return;
        }
        // The purchase needs at least the price worked out in refushui, so the first-buy price of
        // 5 applies here too.
        if (UserRoleManager.Instance.GetMoneyWithType(PriceType.Diamond) >= value)
        {
            // The stamina before the purchase is kept so the callback can animate from ep0 to the
            // new value.
            int ep0 = UserRoleManager.Instance.userRoleInfo.srvData.ep;
            Dictionary<string, string> postDic = new Dictionary<string, string>();
            postDic["pid"] = UserRoleManager.Instance.userRoleInfo.srvData.id.ToString();
            postDic["IsFirst"] = IsFirstBuyEP.ToString();
            EpBuyService.Instance.EpBuy(postDic, (succ) =>
            {
                int ep = UserRoleManager.Instance.userRoleInfo.srvData.ep;

                refushui();
                EventDispatcher.SendEvent("ShowLevelEP");

                EventDispatcher.SendEvent("UserInforWidget_ShowEPAni", ep, ep0);
                EventDispatcher.SendEvent("SurvivalModePage_Closetili");
            });

            // The popup closes as soon as the request is sent, without waiting for the callback.
            Close();
            if (transform.parent.name == "PausePage(Clone)")
            {
                // Buying from the pause page resumes play, and buying from the lose page retries
                // the stage.
                transform.parent.GetComponent<PausePage>().PauseBtn();
            }
            if (transform.parent.name == "LosePage(Clone)")
            {
                transform.parent.GetComponent<LosePage>().OnClickAgain();
            }
        }
        else
        {
            SimplePopPage.Options opt = new SimplePopPage.Options();
            opt.style = SimplePopPage.Style.OneBtn;
            opt.title = "";
            opt.content = Localization.Instance.GetText("Equip010");
            opt.tipMBtn = Localization.Instance.GetText("Equip008");
            opt.actionMBtn = () =>
            {
                // With too few diamonds, the chosen action opens the store: the linked store
                // object if there is one, otherwise the store page, both with option 1.
                if (store != null)
                {
                    store.SetActive(true);
                    store.GetComponent<StorePageLS>().Init(new object[] { 1 });
                }
                else
                {
                    PageManager.Instance.GoPage("StorePageLS", new object[] { 1 });
                }
            };
            HudManager.Instance.PopSimplePopView(opt);
            Close();
        }
    }

    public void LookVideo()
    {
        AdvertisingManager.Instance.PlayOtherVideoAdvertisiment(AdvertisementType.EPPop, null, (money) =>
        {
            LookVideoCallBack();
        });
    }

    public void LookVideoCallBack()
    {
        refushui();
        // The stamina display event is sent 0.2 s after the refresh, not at once.
        Invoke("RefeshEp", 0.2f);
    }

    public void RefeshEp()
    {
        EventDispatcher.SendEvent("ShowLevelEP");
    }

    public void GoVip()
    {
        // From the lose page the local VIP panel is shown; anywhere else the VIP page pops up.
        if (transform.parent.name == "LosePage(Clone)")
        {
            _Vip.SetActive(true);
        }
        else
        {
            PageManager.Instance.PopPage("VIPGameClubPage");
        }
    }
}
