/*
 * Popup that shows the ATM piggy bank in one of its states and runs its purchase. Init takes the
 * state from its first option, or from ATMManager when that is None, then RefashUI sets the gem
 * amount, fill bar, level sprite and state-specific widgets. Buy hands off to ATMManager.BuyATM,
 * whose callback plays the buy animation, waits, then opens NewAchievementsPopPage with the gem
 * amount saved at Buy and closes. Closing from the CountDown state calls QuitBuyWhenCountDown,
 * unless a purchase or an expired countdown cleared mIsNeedResetWhenClose first.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using Ixvovik;
using System.Collections;

public class AtmPageNew : PopPageBase
{
    /// <summary>
    /// 猪存了多少钱
    /// </summary>
    [SerializeField]
    Text _Money;


    /// <summary>
    /// 钻石
    /// </summary>
    [SerializeField]
    Text mTextAmount;
    /// <summary>
    /// 空背景
    /// </summary>
    [SerializeField]
    Image mImgBgEmpty;
    /// <summary>
    /// 有背景
    /// </summary>
    [SerializeField]
    Image mImgBgHave;

    [Header("根据不同阶段显示不同的按钮")]
    [SerializeField]
    Button mBtnOk;       // 解锁状态
    [SerializeField]
    Button mBtnCancle;   // 购买状态
    [SerializeField]
    Button mBtnBuy;      // 购买状态
    [SerializeField]
    Button mBtnQuit;     // 退出购买状态

    [Header("根据不同阶段显示不同的字")]
    [SerializeField]
    Text mTextTipTitle;
    [SerializeField]
    Text mTextTip;
    [SerializeField]
    Text mTextHit;

    [Header("根据不同阶段显示不同的猪")]
    [SerializeField]
    GameObject mGbPigEmpty;     // 解锁状态
    [SerializeField]
    GameObject mGbPigHave;      // 购买状态
    [SerializeField]
    GameObject mGbPigFullBgLight;       // 满状态的背景发光
    [SerializeField]
    GameObject mGbPigFull;       // 满状态的猪

    [Header("倒计时")]
    [SerializeField]
    Text mTextCountDown;

    [Header("进度")]
    [SerializeField]
    Text mTextPercent;
    [SerializeField]
    Scrollbar mBarPercent;

    // 购买动画
    public Animator animator;
    public GameObject[] _gameEffect;
    public Transform[] _Effect;
    /// <summary>
    /// Gem amount saved when Buy starts, passed to NewAchievementsPopPage by PageClose and then
    /// reset to 0.
    /// </summary>
    private int ShowGem=0;
    public GameObject ATMMask;

    /// <summary>
    /// Set only by Init; it picks the layout in RefashUI and decides whether Close calls
    /// QuitBuyWhenCountDown.
    /// </summary>
    private E_AtmState mShowState = E_AtmState.None;

    public Image GOPig1;
    public Image GOPig2;
    public Sprite LevelPigS1;
    public Sprite LevelPigS2;
    public Sprite LevelPigS3;
    public Sprite LevelPigS4;
    public Sprite LevelPigS5;

    /// <summary>
    /// Added to the buy clip's length to give the first wait, so the default -0.2 starts the
    /// effects 0.2 s before the clip ends.
    /// </summary>
    public float WaitTime = -0.2f;
    /// <summary>
    /// Added to the base wait once for each _Effect entry in the coroutine.
    /// </summary>
    public float PopPageWaiteTime = -0.2f;

    /// <summary>
    /// Cleared by Buy and by countdown expiry, so that the Close that follows does not call
    /// QuitBuyWhenCountDown.
    /// </summary>
    bool mIsNeedResetWhenClose = true;

    public override void Init(params object[] options)
    {
        // With no options, mShowState keeps its current value, which is None on a fresh instance.
        if (options.Length > 0)
        {
            mShowState = (E_AtmState)options[0];

            // 0必须传
            if (mShowState == E_AtmState.None)
            {
                // The manager's stored state is cast by position, e.g. 3 becomes Full.
                mShowState = (E_AtmState)FrameWork.Singleton<ATMManager>.Instance.pms.State;
            }

            if (mShowState == E_AtmState.None)
            { // 还是0 退出
                // Init does not return here, so the money text and RefashUI still run after Close.
                Close();
            }
        }

        _Money.text = Ixvovik.Localization.Instance.MoneyIcon() + FrameWork.Singleton<ATMManager>.Instance.ATM.re.price;

        RefashUI();
    }

    void RefashUI()
    {

        mTextAmount.text = string.Empty + FrameWork.Singleton<ATMManager>.Instance.ATM.gem;

        // The integer gem count is cast to float before dividing. For example, 30 gems of a
        // CurrentMax of 120 gives a bar size of 0.25 and the text "25%".
        float percent = (float)FrameWork.Singleton<ATMManager>.Instance.ATM.gem / FrameWork.Singleton<ATMManager>.Instance.ATM.CurrentMax;
        mBarPercent.size = percent;

        percent *= 100f;
        // The int cast truncates, so 99.9 shows as "99%".
        mTextPercent.text = (string.Empty + (int)percent) + "%";


        // 此处为new  为 等级猪图标
        if (mShowState != E_AtmState.None)
        {
            // Only levels 1 to 5 pick a sprite, and both pig images get the same one; any other
            // level leaves the sprites as they were.
            if (FrameWork.Singleton<ATMManager>.Instance.pms.Level == 1)
            {
                GOPig1.sprite = LevelPigS1;
                GOPig2.sprite = LevelPigS1;
            }
            else if (FrameWork.Singleton<ATMManager>.Instance.pms.Level == 2)
            {
                GOPig1.sprite = LevelPigS2;
                GOPig2.sprite = LevelPigS2;
            }
            else if (FrameWork.Singleton<ATMManager>.Instance.pms.Level == 3)
            {
                GOPig1.sprite = LevelPigS3;
                GOPig2.sprite = LevelPigS3;
            }
            else if (FrameWork.Singleton<ATMManager>.Instance.pms.Level == 4)
            {
                GOPig1.sprite = LevelPigS4;
                GOPig2.sprite = LevelPigS4;
            }
            else if (FrameWork.Singleton<ATMManager>.Instance.pms.Level == 5)
            {
                GOPig1.sprite = LevelPigS5;
                GOPig2.sprite = LevelPigS5;
            }
        }

        // Each branch sets every toggled widget. With None no branch runs, and the widgets keep
        // whatever state they already had.
        if (mShowState == E_AtmState.Unlock)
        {
            mImgBgEmpty.gameObject.SetActive(true);
            mImgBgHave.gameObject.SetActive(false);

            mTextTipTitle.text = Localization.Instance.GetText("bank8");
            mTextTip.text = Localization.Instance.GetText("bank9");
            mTextHit.transform.parent.gameObject.SetActive(false);

            mBtnOk.gameObject.SetActive(true);
            mBtnCancle.gameObject.SetActive(false);
            mBtnBuy.gameObject.SetActive(false);
            mBtnQuit.gameObject.SetActive(false);

            mGbPigEmpty.SetActive(true);
            mGbPigHave.SetActive(false);
            mGbPigFull.SetActive(false);
            mGbPigFullBgLight.SetActive(false);

            mTextCountDown.gameObject.SetActive(false);
            mBarPercent.gameObject.SetActive(false);
        }
        else if (mShowState == E_AtmState.Half)
        {
            mImgBgEmpty.gameObject.SetActive(false);
            mImgBgHave.gameObject.SetActive(true);

            mTextTipTitle.text = Localization.Instance.GetText("bank11");
            mTextTip.text = Localization.Instance.GetText("bank12");
            mTextHit.transform.parent.gameObject.SetActive(true);
            mTextHit.text = Localization.Instance.GetText("bank13");

            mBtnOk.gameObject.SetActive(false);
            mBtnCancle.gameObject.SetActive(true);
            mBtnBuy.gameObject.SetActive(true);
            mBtnQuit.gameObject.SetActive(false);

            mGbPigEmpty.SetActive(false);
            mGbPigHave.SetActive(true);
            mGbPigFull.SetActive(false);
            mGbPigFullBgLight.SetActive(false);

            mTextCountDown.gameObject.SetActive(false);
            mBarPercent.gameObject.SetActive(true);
        }
        else if (mShowState == E_AtmState.Full)
        {
            mImgBgEmpty.gameObject.SetActive(false);
            mImgBgHave.gameObject.SetActive(true);

            mTextTipTitle.text = Localization.Instance.GetText("bank18");
            mTextTip.text = Localization.Instance.GetText("bank16");
            mTextHit.transform.parent.gameObject.SetActive(true);
            mTextHit.text = Localization.Instance.GetText("bank17");

            mBtnOk.gameObject.SetActive(false);
            mBtnCancle.gameObject.SetActive(true);
            mBtnBuy.gameObject.SetActive(true);
            mBtnQuit.gameObject.SetActive(false);

            mGbPigEmpty.SetActive(false);
            mGbPigHave.SetActive(true);
            mGbPigFull.SetActive(true);
            mGbPigFullBgLight.SetActive(true);

            // Only the Full state subscribes to countdown updates; OnDisable removes the handler.
            EventDispatcher.RegEvent(UIEventKeyDef.UI_ATM_CountDownUpdate, PigUpdateTime);

            mTextCountDown.gameObject.SetActive(true);
            mBarPercent.gameObject.SetActive(true);
        }
        else if (mShowState == E_AtmState.CountDown)
        {
            mImgBgEmpty.gameObject.SetActive(false);
            mImgBgHave.gameObject.SetActive(true);

            mTextTipTitle.text = Localization.Instance.GetText("bank19");
            mTextTip.text = Localization.Instance.GetText("bank20");
            mTextHit.transform.parent.gameObject.SetActive(true);
            mTextHit.text = Localization.Instance.GetText("bank17");

            mBtnOk.gameObject.SetActive(false);
            mBtnCancle.gameObject.SetActive(false);
            mBtnBuy.gameObject.SetActive(true);
            mBtnQuit.gameObject.SetActive(true);

            mGbPigEmpty.SetActive(false);
            mGbPigHave.SetActive(true);
            mGbPigFull.SetActive(true);
            mGbPigFullBgLight.SetActive(true);

            mTextCountDown.gameObject.SetActive(false);
            mBarPercent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Event handler that expects a boxed int as its first argument and shows it formatted by
    /// TimeUtil.GetRefreshTime. It returns null because it produces no result for the dispatcher.
    /// </summary>
    private object[] PigUpdateTime(bool hasCallBack, object[] options)
    {
        mTextCountDown.text = TimeUtil.GetRefreshTime((int)options[0]);
        if ((int)options[0] == 0)
        {
        }
        return null;
    }

    public override void Close()
    {

        // Under a parent named winPage(Clone) the page is only deactivated, not closed through the
        // base class. The reset check below runs in both cases.
        if (transform.parent.name == "winPage(Clone)")
        {
            gameObject.SetActive(false) ;
        }
        else
        {
            base.Close();
        }
        

        // Leaving CountDown any other way than a purchase or an expired countdown hands the state
        // back to ATMManager.QuitBuyWhenCountDown.
        if (mIsNeedResetWhenClose && mShowState == E_AtmState.CountDown)
        {
            FrameWork.Singleton<ATMManager>.Instance.QuitBuyWhenCountDown();
        }
    }

    public void Buy()
    {
        // Cleared before buying, so PageClose's final Close does not call QuitBuyWhenCountDown.
        mIsNeedResetWhenClose = false;
        ShowGem = FrameWork.Singleton<ATMManager>.Instance.ATM.gem;
        // Both branches of BuyCallBack hide this wait view with HideWaitViewFull: right away when
        // there is no animator, otherwise after the coroutine's waits.
        FrameWork.Singleton<HudManager>.Instance.PopWaitView(null);
        FrameWork.Singleton<ATMManager>.Instance.BuyATM((gem) => {
            BuyCallBack(gem);
        });
    }

    public void BuyCallBack(int gem)
    {
        Debug.Log("HudManager.Instance.PopWaitView();666");
        EventDispatcher.SendEvent(UIEventKeyDef.UI_WinPage_ATM_Refreh);
        // The _gameEffect objects are hidden before the buy animation starts.
        for (int i = 0; i < _gameEffect.Length; i++)
        {
            _gameEffect[i].SetActive(false);
        }
        if (animator != null)
        {
            Debug.Log("购买111");
            animator.enabled = true;
            animator.Play(0);
            // The animator takes the played state on its update, so it is updated at once before
            // the layer 0 clip is read. Its length plus WaitTime sets the first delay.
            animator.Update(0f);
            AnimatorClipInfo[] clipInfos = animator.GetCurrentAnimatorClipInfo(0);
            // With no clip on layer 0 the length is 0 and only WaitTime remains. A 2.0 s clip with
            // the default WaitTime waits 1.8 s.
            float length = clipInfos.Length > 0 ? clipInfos[0].clip.length : 0f;
            StartCoroutine(enumerator(length + WaitTime));
        }
        else
        {
            FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
            PageClose();
        }

        // GameObject.Find returns only active objects, so a btn_back that is already hidden is
        // skipped.
        if (GameObject.Find("btn_back") != null)
        {
            GameObject.Find("btn_back").SetActive(false);
        }
    }

    /// <summary>
    /// Waits `time`, then for each _Effect entry calls ParticleSystemLength, which starts that
    /// effect's particle systems, and waits time + PopPageWaiteTime. With time 1.8, the default
    /// -0.2 and two effects, the total is 1.8 + 1.6 + 1.6 = 5.0 s before the wait view hides and
    /// PageClose runs.
    /// </summary>
    IEnumerator enumerator(float time)
    {
        Debug.Log("购买222");
        yield return new WaitForSeconds(time);
        for (int i = 0; i < _Effect.Length; i++)
        {
            float times = ParticleSystemLength(_Effect[i]);
            yield return new WaitForSeconds(time + PopPageWaiteTime);
        }
        Debug.Log("金猪动画播放完毕");
        FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
        PageClose();
    }

    /// <summary>
    /// Plays the particle systems under the transform and returns the longest play time among those
    /// with emission on. It returns -1 as soon as it meets a looping one, so systems after that are
    /// not played.
    /// </summary>
    public float ParticleSystemLength(Transform transform)
    {
        var particles = transform.GetComponentsInChildren<ParticleSystem>();
        float maxDuration = 0;
        foreach (ParticleSystem ps in particles)
        {
            ps.Play();
            if (ps.emission.enabled)
            {
                if (ps.loop)
                {
                    return -1;
                }
                else
                {
                    float duration = 0;
                    if (ps.emissionRate <= 0)
                    {
                        // With no emission rate, a system lasts its start delay plus one particle
                        // lifetime; otherwise it lasts its delay plus the larger of duration and
                        // lifetime. For example, delay 0.5, duration 2 and lifetime 1.5 give 2.5.
                        duration = ps.startDelay + ps.startLifetime;
                    }
                    else
                    {
                        duration = ps.startDelay + Mathf.Max(ps.duration, ps.startLifetime);
                    }
                    if (duration > maxDuration)
                    {
                        maxDuration = duration;
                    }
                }
            }
        }
        return maxDuration;
    }


    /// <summary>
    /// Passes ShowGem to NewAchievementsPopPage before clearing it, then closes. On the buy path
    /// the flag is already false, so no reset happens.
    /// </summary>
    public void PageClose()
    {
            FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", new object[] { ShowGem });
            ShowGem = 0;
            Close();
    }

    /// <summary>
    /// A count of zero or below clears the reset flag and closes; any other count updates the
    /// countdown text.
    /// </summary>
    public void OnCountDownChange(int countDown)
    {

        if (countDown <= 0)
        {
            mIsNeedResetWhenClose = false;
            Close();
            return;
        }

        mTextCountDown.text = TimeUtil.GetRefreshTime(countDown);
    }

    protected override void OnExit()
    {
        base.OnExit();
    }

    /// <summary>
    /// This also runs when Close only deactivates the page under winPage(Clone), so the Full
    /// state's subscription never outlives the visible page.
    /// </summary>
    private void OnDisable()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_ATM_CountDownUpdate, PigUpdateTime);
    }

    /// <summary>
    /// Calls QuitBuyWhenCountDown directly, then Close, which calls it again if the state is
    /// CountDown and the reset flag is still set.
    /// </summary>
    public void OnQuitClick()
    {
        FrameWork.Singleton<ATMManager>.Instance.QuitBuyWhenCountDown();
        EventDispatcher.SendEvent(UIEventKeyDef.UI_WinPage_ATM_Refreh);
        Close();
    }
}
