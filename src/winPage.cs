/*
 * Runs the victory screen after a level: ChangeInfo stores the results and, two seconds later,
 * WinPageShow starts the icon animations and calls Show with them. Show fills gold, experience and
 * per-kind kill rewards from the award arrays, decides which ad, share and ATM controls appear,
 * and schedules the score step and the experience bar so they run after the rows slide in. Awake
 * hides the animated objects and parks the sliding rows off screen, and IconAnimator later brings
 * them back. Level-up state arrives through the Winpage_IsLevelUp event and changes how the bar
 * fills; OnClickAgain and OnClickTaskReward pop a level-up view first when the level data reports
 * a gain, while OnClickOK goes straight to level select.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Ixvovik;
using FrameWork.Commercialization;
using DG.Tweening;

public class WinPage:MonoBehaviour
{
    private int levelUpNum;

    private float _middleTimer = 0;
    public GameObject[] Moveobj;
    private int _currentScore = 0;
    private int _maxScore = 0;
    private bool _addScore = false;
    private bool _initScore = true;

    [SerializeField]
    private Text MissionText;
    [SerializeField]
    private Text EXPText;
    [SerializeField]
    private Text GoldText;
    public GameObject EXP;
    public GameObject PropPage;
    public GameObject value;
    public Transform positions;
    public Text LevelAward;
    public Text LevelAwardValue;
    public Text HeadKillAward;
    public Text HeadKillAwardValue;
    public Text BodyKillAward;
    public Text BodyKillAwardValue;
    public Text LimbKillAward;
    public Text LimbKillAwardValue;
    public Text SpecialKillAward;
    public Text SpecialKillAwardValue;
    public Text ComboKillAward;
    public Text ComboKillAwardValue;
    public Text ComboHeadKillAward;
    public Text ComboHeadKillAwardValue;
    public Text DoubleHeatShootAward;
    public Text DoubleHeatShootAwardValue;
    public Text ReDoubleHeatShootAward;
    public Text ReDoubleHeatShootAwardValue;
    public Text DoubleKillAward;
    public Text DoubleKillAwardValue;
    public Text ReDoubleKillAward;
    public Text ReDoubleKillAwardValue;
    public Ixvovik.ProgressBar PRO;
    private Animator _badgeAnimator;
    /// <summary>
    /// OnChange toggle; true while the EXP and prop panels are visible, so the first call switches
    /// to the value panel.
    /// </summary>
    bool open = true;

    bool isDetailClicked = false;
    public Text CurText;
    public Text MaxText;
    public Text LVText;
    public Text NextLv;
    LevelUpData _levelUpData;
    PVELevelManager.SrvAward[] _awards;
    public float MoveTime = 1f;
    public float MovePos = 1000;
    public List<GameObject> _alpha = new List<GameObject>();
    public List<GameObject> _movepos = new List<GameObject>();
    private float delayTime = 0.5f;//显示分数延迟的时间
    private float durTime = 0;//持续时间
    private float preTime = 0;//上次记录时间
    private float curTime = 0;//当前记录时间
    private float addScoreSpeed = 0.04f;//分数加的变化速度
    private float delayDurTime = 0;
    private float numAudioDelay = 0.8f;
    private float curNumAudioTime = 0;
    public GameObject[] obj;
    public GameObject Animator;
    public float AnimatorTime;
    public GameObject Content;
    private GameObject UserLeveup;

    private void Awake()
    {
        EventDispatcher.RegEvent("DoubleCoin", OnDoubleCoin);
        foreach (GameObject alpha in _alpha)
        {
            // Zero-duration tweens apply at once: every fading image starts fully transparent and
            // IconAnimator later fades it to 1.
            alpha.transform.GetComponent<Image>().DOFade(0, 0);
        }
        foreach (GameObject movepos in _movepos)
        {
            // Parks each sliding row 2000 units left of its place; IconAnimator slides them back
            // to x = 0 one after another.
            movepos.transform.DOLocalMoveX(-2000, 0);
        }

        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(false);
        }
        EventDispatcher.RegEvent("Winpage_IsLevelUp", IsLevelUp);

        if (ATMManager.Instance._AtmType == ATMManager.AtmType.Advanced && NewZhu != null)
        {
            NewZhu.sprite = Advancedzhu;
        }
    }

    void OnEnable()
    {
    }
    /// <summary>
    /// Event handler for Winpage_IsLevelUp; it only raises the flag, which UpdateProgress reads
    /// later to choose the level-up fill.
    /// </summary>
    private object[] IsLevelUp(bool hasCallback, object[] options)
    {
        _IsLevelUp = true;
        return null;
    }
    public void OnChange()
    {
        if (open)
        {
            EXP.gameObject.SetActive(false);
            PropPage.gameObject.SetActive(false);

            value.gameObject.SetActive(true);
            open = false;
        }
        else
        {
            EXP.gameObject.SetActive(true);
            PropPage.gameObject.SetActive(true);
            value.gameObject.SetActive(false);
            open = true;
        }
    }
    string GetLevelText(int level)
    {
        return string.Format("LV.{0}", level);
    }
    void Start()
    {
        Invoke("OpenBtnInter", 2);
 
    }
    public void OpenBtnInter()
    {
    }
    public Button NextBtn;
    /// <summary>
    /// Snaps the experience bar to the shared progress without animation, then, after a wait that
    /// grows as progress falls, fades the Next button and its label to full opacity and enables it.
    /// Example: ExpProgress 0.25 gives tm = 0.75 + 1 = 1.75 seconds.
    /// </summary>
    IEnumerator IE()
    {
        // Keeps the button's own RGB and forces alpha to 1 as the fade target for both the image
        // and its Text child.
        Color c = NextBtn.GetComponent<Image>().color;
        c.a = 1;
        float tm = 1;
        tm = 1 * (1 - PVEUIManager.Instance.ExpProgress / 1) + 1;
        // Tweening to the current position moves nothing; it only acts as a tm-second timer before
        // the fade starts.
        this.transform.DOLocalMove(this.transform.localPosition, tm).OnComplete(() =>
         {
             // interactable is set only when the image fade completes, so the button stays
             // unpressable during the fade.
             NextBtn.GetComponent<Image>().DOColor(c, 1).OnComplete(() => { NextBtn.interactable = true; });
             (NextBtn.transform.Find("Text")).GetComponent<Text>().DOColor(c, 1);
         });
     
        PRO.IsNeedAnimation = false;
        float progress = PVEUIManager.Instance.ExpProgress;
        PRO.SetProgress(progress);
        yield return null;
    }
    public Action _TextUpdataValue;


    /// <summary>
    /// Invoked from Show once the rows have had time to slide in; animates the bar either to a full
    /// level-up fill or to exp over the requirement for the next level.
    /// </summary>
    void UpdateProgress()
    {
        PRO.SetFullType(ProgressBar.EFullType.Special);
        PRO.IsNeedAnimation = true;
        // Without the flag, the else branch below sets exp / need(lv + 1) as floats, e.g. 30 of
        // 120 gives 0.25, where integer division would give 0.
        if (_IsLevelUp)
        {
            // Level-up path: fill to 1, then wait the fraction that was still missing before
            // SetPro restarts from zero. Example: ExpProgress 0.4 waits 0.6 seconds.
            PRO.SetProgress(1);
            float m = 1;
            m = 1 * (1 - PVEUIManager.Instance.ExpProgress / 1);
            Invoke("SetPro", m);
        }
        else
            PRO.SetProgress((float)UserRoleManager.Instance.userRoleInfo.srvData.exp / (float)UserRoleInfo.GetNeedExpByLv(UserRoleManager.Instance.userRoleInfo.srvData.lv + 1));
        if (_TextUpdataValue != null)
            _TextUpdataValue();
    }
    /// <summary>
    /// Second half of the level-up fill: snap to empty with animation off, then animate up to the
    /// new level's ratio and send UserLevelUpView_OpenObj.
    /// </summary>
    public void SetPro()
    {
        PRO.IsNeedAnimation = false;
        PRO.SetProgress(0);
            PRO.IsNeedAnimation = true;

        // The +0.01 float forces float division and keeps the target above zero when exp is 0;
        // e.g. 0 of 100 gives 0.0001.
        PRO.SetProgress((UserRoleManager.Instance.userRoleInfo.srvData.exp+0.01f) / UserRoleInfo.GetNeedExpByLv(UserRoleManager.Instance.userRoleInfo.srvData.lv + 1));
        EventDispatcher.SendEvent("UserLevelUpView_OpenObj");
    }
    /// <summary>
    /// Set only by the Winpage_IsLevelUp event and never cleared in this class, so once received it
    /// stays true for this component's lifetime.
    /// </summary>
    bool _IsLevelUp = false;
    /// <summary>
    /// Populates the page from one level result; RefreshExpAndGold reads _awards, so _awards has to
    /// be assigned before that call below.
    /// </summary>
    public void Show(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] killAwards, int score)
    {

        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
        {
             PushgitManager.Instance.WinGame();
        }

        // Restores full opacity on the page's CanvasGroup before the other panels are closed.
        gameObject.GetComponent<CanvasGroup>().alpha = 1;
        PVEUIManager.Instance.UIClose();
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].SetActive(true);

        }

        if (VipController.Instance.isVip)
        {
            VipAddAward.SetActive(true);
        }
        StartCoroutine(IE());
        AtmValue.text = ATMManager.Instance.GetAtmValue().ToString();
        // The double-reward button appears only outside BlackList and TargetRange modes, when a
        // DoubleReward video is available and the tutorial is past TutorialSkillThird.
        if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.BlackList && GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.TargetRange)
        {

            if (AdvertisingManager.Instance.IsRandomVideoAdvertisement(AdvertisementType.DoubleReward) && GlobalMiscData.TutorialPhase > TutorialPhase.TutorialSkillThird)
            {
                button.SetActive(true);
            }
            else
            {
                button.SetActive(false);
            }
        }
        else
        {
            button.SetActive(false);
        }
    
        // Share and ATM buttons are toggled together by tutorial phase, and only when the share
        // button is assigned; otherwise both keep their current state.
        if(FaceBookShareButton!=null)
        {
            if (GlobalMiscData.TutorialPhase > TutorialPhase.TutorialSkillThird)
            {
                FaceBookShareButton.SetActive(true);
                AtmButton.SetActive(true);

            }
            else
            {
                FaceBookShareButton.SetActive(false);
                AtmButton.SetActive(false);

            }
          
        }
        Show();
        isNeedShow = true;
        _maxScore = score;
        _levelUpData = levelUpData;
        levelUpNum = _levelUpData.oldLevel;
        int ChapterId = SectionManager.Instance.CurChapterId;
        int LevelId = SectionManager.Instance.CurLevelIndex;
        Stage stage = SectionManager.Instance.CurStage;
        string str = string.Format("STAGE {0} {1}", LevelId, Localization.Instance.GetText(stage.name));
        _awards = awards;
        // StartAddScore clears _initScore, so only the first Show resets the score; once the first
        // scheduled step has run, later Shows find _addScore false and UpdateAddScore returns
        // without rebuilding awards.
        if (_initScore)
        {
            StartAddScore();
        }
        Invoke("UpdateAddScore", delayTime);
        this.RefreshExpAndGold(killAwards);

        // Receives the sum of every kill award's count, whatever its id, not only the id-1
        // entries.
        int HeadKillCount = 0;
        if (killAwards != null)
        {
            for (int i = 0; i < killAwards.Length; i++)
            {
                // Each id from 1 to 10 fills its own localized label and "+count" value; an id
                // outside that range still adds to the total below.
                if (killAwards[i].id == 1)
                {
                    HeadKillAward.text = Ixvovik.Localization.Instance.GetText("Settlement7");
                    HeadKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 2)
                {
                    BodyKillAward.text = Ixvovik.Localization.Instance.GetText("Settlement8");
                    BodyKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 3)
                {
                    LimbKillAward.text = Ixvovik.Localization.Instance.GetText("Settlement9");
                    LimbKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 4)
                {
                    SpecialKillAward.text = Ixvovik.Localization.Instance.GetText("Settlement10");
                    SpecialKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 5)
                {
                    ComboKillAward.text = Ixvovik.Localization.Instance.GetText("Settlement11");
                    ComboKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 6)
                {
                    ComboHeadKillAward.text = Ixvovik.Localization.Instance.GetText("Settlement12");
                    ComboHeadKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 7)
                {
                    DoubleHeatShootAward.text = Ixvovik.Localization.Instance.GetText("Settlement13");
                    DoubleHeatShootAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 8)
                {
                    ReDoubleHeatShootAward.text = Ixvovik.Localization.Instance.GetText("Settlement14");
                    ReDoubleHeatShootAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 9)
                {
                    DoubleKillAward.text = Ixvovik.Localization.Instance.GetText("Settlement15");
                    DoubleKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 10)
                {

                    ReDoubleKillAward.text = Ixvovik.Localization.Instance.GetText("Settlement16");
                    ReDoubleKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                HeadKillCount += killAwards[i].count;
            }

            UserRoleManager.Instance.userRoleInfo.SetHeadShoot(HeadKillCount);
        }

        // A label is shown only if it has text; labels that no id matched keep whatever text they
        // already had, from the scene or an earlier Show.
        if (HeadKillAward.text == string.Empty)
        {
            HeadKillAward.gameObject.SetActive(false);
        }
        else
        {
            HeadKillAward.gameObject.SetActive(true);
        }
        if ((BodyKillAward.text == string.Empty))
        {
            BodyKillAward.gameObject.SetActive(false);
        }
        else
        {
            BodyKillAward.gameObject.SetActive(true);

        }
        if (LimbKillAward.text == string.Empty)
        {
            LimbKillAward.gameObject.SetActive(false);
        }
        else
        {
            LimbKillAward.gameObject.SetActive(true);
        }
        if (SpecialKillAward.text == string.Empty)
        {
            SpecialKillAward.gameObject.SetActive(false);
        }
        else
        {
            SpecialKillAward.gameObject.SetActive(true);
        }
        if (ComboKillAward.text == string.Empty)
        {
            ComboKillAward.gameObject.SetActive(false);
        }
        else
        {
            ComboKillAward.gameObject.SetActive(true);
        }
        if (ComboHeadKillAward.text == string.Empty)
        {
            ComboHeadKillAward.gameObject.SetActive(false);
        }
        else
        {
            ComboHeadKillAward.gameObject.SetActive(true);
        }
        if (DoubleHeatShootAward.text == string.Empty)
        {
            DoubleHeatShootAward.gameObject.SetActive(false);
        }
        else
        {
            DoubleHeatShootAward.gameObject.SetActive(true);
        }
        if (ReDoubleHeatShootAward.text == string.Empty)
        {
            ReDoubleHeatShootAward.gameObject.SetActive(false);
        }
        else
        {
            ReDoubleHeatShootAward.gameObject.SetActive(true);
        }
        if (DoubleKillAward.text == string.Empty)
        {
            DoubleKillAward.gameObject.SetActive(false);
        }
        else
        {
            DoubleKillAward.gameObject.SetActive(true);
        }
        if (ReDoubleKillAward.text == string.Empty)
        {
            ReDoubleKillAward.gameObject.SetActive(false);
        }
        else
        {
            ReDoubleKillAward.gameObject.SetActive(true);
        }

        // Text readout of the current experience against the requirement for lv + 1, plus the
        // current and next level numbers.
        CurText.text = UserRoleManager.Instance.userRoleInfo.srvData.exp + "";
        MaxText.text = UserRoleInfo.GetNeedExpByLv(UserRoleManager.Instance.userRoleInfo.srvData.lv + 1).ToString();
        LVText.text = "LV." + UserRoleManager.Instance.userRoleInfo.srvData.lv.ToString();
        NextLv.text = ((UserRoleManager.Instance.userRoleInfo.srvData.lv + 1)).ToString();
        ShowPropgress();
        // Waits out the slide-ins: with MoveTime 1 and three rows the bar starts filling after 3
        // seconds.
        Invoke("UpdateProgress", _movepos.Count * MoveTime);
        int i1 = 1;
        if (killAwards != null)
        {
            i1 += killAwards.Length;
        }
        // Height works out to (kill award count - 1) * 95; e.g. 4 kill awards gives 3 * 95 = 285.
        this.Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (i1 - 2) * 95);
        // Runs OnClickAgain's achievement check and level-up popup as part of showing the page.
        OnClickAgain();
        // Moving Package to the last sibling makes it render above the other UI children of its
        // parent.
        PVEUIManager.Instance.Package.transform.SetAsLastSibling();
        if (GlobalMiscData.Instance._gameMode != GlobalMiscData.GameMode.TargetRange)
        {
            if (ATMManager.Instance._AtmType == ATMManager.AtmType.Advanced)
            {
                // The advanced popup appears only while the saved IsPopMaxZhu key is absent; the
                // key is written before the page opens, so later checks skip it.
                if (ATMManager.Instance.GetAtmValue() >= 720 && !PlayerPrefs.HasKey("IsPopMaxZhu"))
                {
                    PlayerPrefs.SetInt("IsPopMaxZhu", 720);
                    this.AtmPage.gameObject.SetActive(true);
                    this.AtmPage.Init();
                }
            }
            else
            {
                if (ATMManager.Instance.GetAtmValue() >= 360)
                {
                    // The basic popup shows only while the saved GetAtmValue marker is 0 (the
                    // default when unset) or 180; storing 360 blocks it while that value stays.
                    if (PlayerPrefs.GetInt("GetAtmValue", 0) == 0 || PlayerPrefs.GetInt("GetAtmValue", 0) == 180)
                    {
                        PlayerPrefs.SetInt("GetAtmValue", 360);
                        this.AtmPage.gameObject.SetActive(true);
                        this.AtmPage.Init();
                    }
                }
            }
        }
    }

    public void ShowPropgress()
    {
    }
    /// <summary>
    /// Refreshes the ATM label each frame and pushes any slowed or paused time scale back to 1
    /// while this page is active.
    /// </summary>
    void Update()
    {
        AtmValue.text = ATMManager.Instance.GetAtmValue().ToString();
        if (Time.timeScale < 1)
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Resets the score counters and timing; _initScore turns false so this runs only once per
    /// component.
    /// </summary>
    private void StartAddScore()
    {
        _currentScore = 0;
        durTime = 0;
        delayDurTime = 0;
        curTime = Time.realtimeSinceStartup;
        preTime = curTime;
        _addScore = true;
        curNumAudioTime = numAudioDelay;
        _initScore = false;
    }
    /// <summary>
    /// Completes in one call: timing is accumulated, one score sound plays, _currentScore ends
    /// equal to _maxScore, _addScore is cleared so repeated calls return early, and the award list
    /// is built.
    /// </summary>
    private void UpdateAddScore()
    {
        if (!_addScore)
        {
            return;
        }
        curTime = Time.realtimeSinceStartup;
        delayDurTime += curTime - preTime;
        durTime += curTime - preTime;
        curNumAudioTime += curTime - preTime;
        preTime = curTime;
        durTime = 0;
        _currentScore += (_maxScore / 50);
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Score_Numed);
        _currentScore = _maxScore;
        _addScore = false;
        ShowAwards(_awards);
    }

  
    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        _middleTimer = 0;
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public GameObject VipAddAward;
    public GameObject button;
    public GameObject jinzhu;
    public AtmPage AtmPage;
    public GameObject FaceBookShareButton;
    public GameObject AtmButton;
    /// <summary>
    /// ZongCoin is truncated to int for the ad request; the callback shows the award popup with
    /// that same amount and hides the double button.
    /// </summary>
    public void PlayVideo()
    {
        AdvertisingManager.Instance.RandomPlayVideoAdvertisiment((int)ZongCoin, (money) =>
        {
            AddMoney addMoney = money;
            VideoAwardShow.gameObject.SetActive(true);
            VideoAwardShow.Init((int)ZongCoin, 0);

            button.SetActive(false);
        });
    }
    public void OnClickOK()
    {

        PVEUIManager.Instance.GoSelectLevelPage();
    }

    public AchievementsPopPage VideoAwardShow;
    /// <summary>
    /// Rows come back ordered by status descending, so the first row decides: if it is status 2 the
    /// method pops any level-up view with an empty callback and returns without navigating;
    /// otherwise no status-2 row exists, and it goes to the prepare page, after the level-up view
    /// when one is needed.
    /// </summary>
    public void OnClickAgain()
    {

        // The ? placeholder is bound to the player id passed as the second argument.
        List<Dictionary<string, object>> queryResult = DataStore.Instance.Query("select * from player_achivement where player_id=?and (status=1 or status=2) order by status desc", UserRoleManager.Instance.userRoleInfo.srvData.id);

        for (int i = 0; i < queryResult.Count; i++)
        {

            var p = queryResult[i];
            if ((int)p["status"] == 2)
            {

                if (this._levelUpData.isLevelUp)
                {
                    HudManager.Instance.PopUserLevelUpView(this._levelUpData.oldLevel, UserRoleManager.Instance.userRoleInfo.srvData.lv, () =>
                    {

                    }, true);
                }
                return;
            }
        }

        if (this._levelUpData.isLevelUp)
        {
            HudManager.Instance.PopUserLevelUpView(this._levelUpData.oldLevel, UserRoleManager.Instance.userRoleInfo.srvData.lv, () =>
            {
                PVEUIManager.Instance.GoPreparePage();

            }, true);
        }
        else
        {
            PVEUIManager.Instance.GoPreparePage();
        }
    }
    /// <summary>
    /// Shows the level-up view from oldLevel to oldLevel + 1, not to the current level, before
    /// opening the mission page.
    /// </summary>
    public void OnClickTaskReward()
    {
        if (this._levelUpData.isLevelUp)
        {
            HudManager.Instance.PopUserLevelUpView(this._levelUpData.oldLevel, this._levelUpData.oldLevel + 1, () =>
            {
                PVEUIManager.Instance.GoMissionPage();
            }, true);
        }
        else
        {
            PVEUIManager.Instance.GoMissionPage();
        }
    }
  


    private float ZongCoin = 0;
    public int ExpAward;
    /// <summary>
    /// Walks _awards, so Show must assign it first. Example: one 900001 entry of 500 with kill
    /// counts 50 and 30 shows +500 gold (+600 for VIP, 500 * 1.2), keeps ZongCoin at 500 and shows
    /// a level award of 420.
    /// </summary>
    public void RefreshExpAndGold(PVELevelManager.KillAward[] killAwards)
    {

        float gold = 0;
        int exp = 0;
        for (int i = 0; i < _awards.Length; i++)
        {
            if (_awards[i].id == 900001)
            {

                gold += _awards[i].count;

                Debug.Log("temp1:" + gold);
                if (VipController.Instance.isVip)
                {
                    GoldText.text = "+" + ((int)(gold * 1.2f)).ToString();
                    DoubleCoin.text = "+" + ((int)(gold * 1.2f)).ToString();
                }
                else
                {
                    GoldText.text = "+" + gold.ToString();
                    DoubleCoin.text = "+" + gold.ToString();
                }

                // Stored before kill counts are subtracted, so the video reward uses the full gold
                // figure.
                ZongCoin = gold;
                if (killAwards != null)
                {
                    for (int i1 = 0; i1 < killAwards.Length; i1++)
                    {
                        gold -= killAwards[i1].count;
                        Debug.Log("temp1:" + gold);
                    }
                }
                Debug.Log("temp1:" + gold);
                LevelAward.text = Localization.Instance.GetText("Settlement19");
                LevelAwardValue.text = "+" + gold.ToString();
                // EXPText ends with whichever branch wrote it last: this one writes 0, the 1003
                // branch writes the running exp total.
                EXPText.text = "0";
            }
            else
            {

                if (_awards[i].id == 1003)
                {
                    exp += _awards[i].count;
                    EXPText.text = "EXP+" + exp.ToString();
                }
            }
        }
        // Total of all 1003 entries, 0 when there are none.
        ExpAward = exp;


    }

    private void ShowAwards(PVELevelManager.SrvAward[] awards)
    {
        if (awards == null)
        {
            return;
        }
        // childCount is read once; Destroy is deferred to the end of the frame, so child indices
        // stay valid while this loop walks them.
        for (int i = positions.childCount, n = 0; n < i; n++)
        {
            Destroy(positions.GetChild(n).gameObject);
        }
        // More than 10 awards counts as even because only the first 10 are walked; otherwise
        // parity decides, e.g. 7 gives false.
        bool isEven = false;
        if (awards.Length > 10)
        {
            isEven = true;
        }
        else
        {
            isEven = ((awards.Length % 2) == 0);
        }
        int length = awards.Length > 10 ? 10 : awards.Length;
        for (int i1 = 0; i1 < length; i1++)
        {
            if (awards[i1].id == 900001 || awards[i1].id == 1003 || awards[i1].id == 900002)
            {
                continue;
            }
        }
    }



    /// <summary>
    /// Unregisters the DoubleCoin handler added in Awake and drops the level data.
    /// </summary>
    private void OnDestroy()
    {
        EventDispatcher.UnRegEvent("DoubleCoin", OnDoubleCoin);

        _levelUpData = null;

    }

    /// <summary>
    /// Writes twice the count of an id-1000 award into MissionText; with several such entries the
    /// last one wins. It reads _awards, which Show sets.
    /// </summary>
    private object[] OnDoubleCoin(bool needCallBack, params object[] options)
    {


        for (int i = 0; i < _awards.Length; i++)
        {
            if (_awards[i].id == 1000)
            {
                MissionText.text = (_awards[i].count * 2) + "";
            }
        }
        return null;
    }
    public Text DoubleCoin;

    /// <summary>
    /// Arguments held by ChangeInfo until the delayed WinPageShow passes them to Show.
    /// </summary>
    PVELevelManager.SrvAward[] SrvAward;
    PVELevelManager.KillAward[] KillAward;
    LevelUpData levelinfoData;
    int sco;

    /// <summary>
    /// Starts the icon animation just before Show, whose UpdateProgress delay is sized to the same
    /// slide-in length.
    /// </summary>
    public void WinPageShow()
    {
        StartCoroutine(IconAnimator());
        Show(levelinfoData, SrvAward, KillAward, sco);
    }
    public void ChangeInfo(LevelUpData levelUpData, PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] killAwards, int score)
    {
        {


            levelinfoData = levelUpData;
            SrvAward = awards;
            KillAward = killAwards;
            sco = score;
            // Two-second delay before the page appears; calling ChangeInfo again within that time
            // overwrites the stored arguments and schedules another show.
            Invoke("WinPageShow",2.0f);
        }
    }

    /// <summary>
    /// Fades every _alpha image in over the whole slide-in time while the _movepos rows slide in
    /// one by one; e.g. MoveTime 1 and three rows gives a 3-second fade and slides starting 1.1
    /// seconds apart.
    /// </summary>
    public IEnumerator IconAnimator()

    {
        for(int i=0;i<_alpha.Count;i++)
        {
            _alpha[i].transform.GetComponent<Image>().DOFade(1, MoveTime * _movepos.Count).OnComplete(() =>
                 {
                     if (GlobalMiscData.TutorialPhase > TutorialPhase.TutorialSkillThird)  
                     {
                         jinzhu.SetActive(true);
                     }
                     else
                     {
                         jinzhu.SetActive(false);

                     }
                     // Each faded image schedules its own Playaduio, 0.1 seconds before the
                     // particle length under jinzhu runs out.
                     Invoke("Playaduio", ParticleSystemCtrl.ParticleSystemLength(jinzhu.transform) - 0.1f);
                 });
        }

        for (int i = 0; i < _movepos.Count; i++)
        {
            // Copy of i for the closure; a C# for-loop variable is shared, so without it the
            // callback would read the final value.
            int j = i;
            _movepos[i].transform.DOLocalMoveX(0, MoveTime).OnComplete(() =>
            {
                // Snaps x to exactly 0 when the tween ends, keeping y and z.
                Vector3 v3 = _movepos[j].transform.localPosition;
                v3.x = 0;
                _movepos[j].transform.localPosition = v3;
             
            });
            yield return new WaitForSeconds(MoveTime + 0.1f);

        }

    }
    public void Playaduio()
    {
        // Same tutorial gate as jinzhu's activation, so the sound plays only in the phase where
        // jinzhu is shown.
        if (GlobalMiscData.TutorialPhase > TutorialPhase.TutorialSkillThird)
        {

            UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_GetGem, true);
        }
    }

    private bool isNeedShow = false;
    public Text AtmValue;

    public void  ClickJInZhu()
    {
        this.AtmPage.gameObject.SetActive(true);
        this.AtmPage.Init(null);
    }


    public Image NewZhu;
    public Sprite Advancedzhu;
    public void FaceBookShare()
    {
       
        SDK.SniperSDKMgr.GetInstance().MyFBSDK.Share("https://share.example/deeplink.php?appname=sniperhonor&code=share&channel=app&shareType=win_share");
    }
}
