/*
 * Drives a piggy-bank ATM tile from ATMManager's shared state: pms.State picks one of four looks
 * (Full, Half, Unlock, None) and pms.Level picks the pig sprite. The look is applied in OnEnable
 * and again on every ATM refresh event, while the countdown event only rewrites the timer text.
 * Listeners are added in Awake and removed in OnDestroy, so they stay alive while the object is
 * hidden. Clicking opens GoldPigPopPage with the current state.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class GoldPigItem : MonoBehaviour
{
    
    public Text time;     //倒计时显示
    public Image BGkuang;
    public Image BtnBG;
    public Color BtnColor1;
    public Color BtnColor2;
    public Image BG;     //整个背景图片
    public Image BGLight;
    public Color BGColorLevel1;  //状态1背景色
    public Color BGColorLevel2;
    public Color BGColorLevel3;
    public Color BGkuangColorLevel1;
    public Color BGkuangColorLevel2;
    public Color BGkuangColorLevel3;
    public Sprite LevelPigS1;
    public Sprite LevelPigS2;
    public Sprite LevelPigS3;
    public Sprite LevelPigS4;
    public Sprite LevelPigS5;
    public Image ImgPig;     //图标
    public Text Money;     //金额
    
    
    void Awake()
    {
        // Registering here rather than in OnEnable keeps RefreshPage reachable after the None
        // state deactivates this object. OnDestroy removes both handlers with the same keys.
        EventDispatcher.RegEvent(UIEventKeyDef.UI_WinPage_ATM_Refreh, RefreshPage);
        //显示倒计时
        EventDispatcher.RegEvent(UIEventKeyDef.UI_ATM_CountDownUpdate, PigUpdateTime);
    }
    void Start()
    {
        // The amount is read only once, in Start. Neither event handler below updates it.
        Money.text = FrameWork.Singleton<ATMManager>.Instance.GetAtmValue() + string.Empty;//显示具体ATM内的数量
    }
    void OnEnable()
    {
        ChangeGoldBigState((E_AtmState)FrameWork.Singleton<ATMManager>.Instance.pms.State);
    }
    
    //状态改变，显示不同的状态
    void ChangeGoldBigState(E_AtmState state)
    {

        // The sprite changes only for a non-None state with Level 1 to 5. For any other level the
        // previous sprite stays.
        if (state != E_AtmState.None)
        {
            if (FrameWork.Singleton<ATMManager>.Instance.pms.Level == 1)
            {
                ImgPig.sprite = LevelPigS1;
            }
            else if (FrameWork.Singleton<ATMManager>.Instance.pms.Level == 2)
            {
                ImgPig.sprite = LevelPigS2;
            }
            else if (FrameWork.Singleton<ATMManager>.Instance.pms.Level == 3)
            {
                ImgPig.sprite = LevelPigS3;
            }
            else if (FrameWork.Singleton<ATMManager>.Instance.pms.Level == 4)
            {
                ImgPig.sprite = LevelPigS4;
            }
            else if (FrameWork.Singleton<ATMManager>.Instance.pms.Level == 5)
            {
                ImgPig.sprite = LevelPigS5;
            }
        }

        // Full is the only state that shows the countdown text and the light. Half and Full both
        // show the button in BtnColor2, and Unlock hides it.
        if (state == E_AtmState.Full) //满了显示
        {
            //显示状态图标
            this.gameObject.SetActive(true);
            time.gameObject.SetActive(true);
            BGkuang.color = BGkuangColorLevel3;
            BG.color = BGColorLevel3;
            BtnBG.color = BtnColor2;
            BtnBG.gameObject.SetActive(true);
            BGLight.gameObject.SetActive(true);
        }
        else
            if (state == E_AtmState.Half) //展示一半
        {
            this.gameObject.SetActive(true);
            time.gameObject.SetActive(false);
            BGkuang.color = BGkuangColorLevel2;
            BG.color = BGColorLevel2;
            BtnBG.color = BtnColor2;
            BtnBG.gameObject.SetActive(true);
            BGLight.gameObject.SetActive(false);
        }
        else
            if (state == E_AtmState.Unlock) //解锁显示
        {
            this.gameObject.SetActive(true);
            time.gameObject.SetActive(false);
            BGkuang.color = BGkuangColorLevel1;
            BG.color = BGColorLevel1;
            BtnBG.gameObject.SetActive(false);
            BGLight.gameObject.SetActive(false);
        }
        else
            if (state == E_AtmState.None) //隐藏
        {
            // Deactivating does not remove the listeners. A later refresh that reaches another
            // branch calls SetActive(true), which also fires OnEnable and applies the state again.
            this.gameObject.SetActive(false);
            time.gameObject.SetActive(false);
            BGkuang.color = BGColorLevel1;
            BG.color = BGkuangColorLevel1;
        }
                
    }


    object[] PigUpdateTime(bool hasCallBack, object[] options)
    {
        // options[0] must be a boxed int, which is formatted by TimeUtil.GetRefreshTime.
        time.text = TimeUtil.GetRefreshTime((int)options[0]);
        return null;
    }

    object[] RefreshPage(bool hasCallBack, object[] options)
    {
        
        ChangeGoldBigState((E_AtmState)FrameWork.Singleton<ATMManager>.Instance.pms.State);
        return null;
    }
    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_ATM_CountDownUpdate, PigUpdateTime);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_WinPage_ATM_Refreh, RefreshPage);
    }

    /// <summary>
    /// 点击打开金猪的界面
    /// </summary>
    public void GoldBigBtnOnClick()
    {
        // The current ATM state is passed to the popup page as its argument.
        FrameWork.Singleton<PageManager>.Instance.PopPage("GoldPigPopPage", (E_AtmState)FrameWork.Singleton<ATMManager>.Instance.pms.State);
    }
    
}
