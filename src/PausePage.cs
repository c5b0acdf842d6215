/*
 * In-battle pause panel: Show opens it only while a PVE battle is processing, stops time, loads
 * the stored sensitivity into the slider and fills in the level's end condition and description,
 * and Hide closes it and restores the time scale. The slider and the plus and minus buttons write
 * every change straight back to GlobalMiscData.Instance.Sensitivity and refresh a percentage
 * label. PauseBtn checks energy and, if there is enough, asks the server to start the current
 * level again and loads its scene on success; otherwise it shows an energy popup. OnEnable and
 * OnDisable hide and restore the PVEUIManager control effect for as long as the panel is active.
 */
using DG.Tweening;
using FrameWork.Commercialization;
using Ixvovik;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PausePage : MonoBehaviour
{
    [SerializeField]
    public GameObject stageContent;

    [SerializeField]
    public GameObject challengeContent;

    [SerializeField]
    public GameObject pvpContent;

    [SerializeField]
    public Text challengeTaskTitle;

    [SerializeField]
    public Text challengeTaskDesc;

    [SerializeField]
    public Text challengeTaskProgress;

    [SerializeField]
    public Text pvpTaskTitle;

    [SerializeField]
    public Text pvpTaskDesc;

    [SerializeField]
    public Text pvpTaskProgress;

    [SerializeField]
    public Button plusBtn;

    [SerializeField]
    public Button decBtn;

    [SerializeField]
    public Image[] _bgs;

    /// <summary>
    /// Cached copy of the slider value; each change is also written to
    /// GlobalMiscData.Instance.Sensitivity, and Show reloads it from there.
    /// </summary>
    private float _sensitivity;
    public Text TaskInfo;
    public Text StageInfo;
    public GameObject Settingpage;
    [SerializeField]
    private Slider _slider;
    [SerializeField]
    private Text _sliderText;
    [SerializeField]
    private Text _textStageInfo;//关于该关的文字提示
    [SerializeField]
    private Text[] _taskDescs;

    /// <summary>
    /// Set in OnEnable from the current challenge or PVP task; in other modes it keeps its earlier
    /// value.
    /// </summary>
    private SysShowInGameTask _currentTask;

    public TopMenu _topMenu;

    public GameObject PopTiliObj;

    void OnEnable()
    {
        RefreshSliderText();

        // Picks the task that matches the mode; the as cast gives null when the task is not a
        // SysShowInGameTask.
        if (GlobalMiscData.Instance.isChallengeGame())
        {
            _currentTask = SystemTaskManager.Instance.CurrentChallengeTask as SysShowInGameTask;
        }
        else if (GlobalMiscData.Instance.isPVPGame())
        {
            _currentTask = SystemTaskManager.Instance.CurrentPVPTask as SysShowInGameTask;
        }

        // Paired with OpenBtEffect in OnDisable, so the effect comes back whenever the panel is
        // deactivated, including through Hide.
        PVEUIManager.Instance.control.HideBtEffect();

    }
    private void OnDisable()
    {
        PVEUIManager.Instance.control.OpenBtEffect();
    }
    private bool CheckTutorialPhase()
    {
        return false;
    }
    public void OnClickAbort()
    {
        TaskManager.NotifyGameEnd();

        int levelId = SectionManager.Instance.CurLevelId;

        PVEUIManager.Instance.GoSelectLevelPage();
    }

    public void OnClickContinue()
    {
        GameRoot.Instance.ResumeGame();
        Hide();

    }

    public void OnClickAdd()
    {
        // The Slider clamps its value to its min and max, so repeated clicks stop at the ends, and
        // the clamped value is what gets stored.
        _slider.value += 0.01f;
        RefreshSliderText();

        _sensitivity = _slider.value;
        GlobalMiscData.Instance.Sensitivity = _sensitivity;
    }

    public void OnClickDec()
    {
        _slider.value -= 0.01f;
        RefreshSliderText();

        _sensitivity = _slider.value;
        GlobalMiscData.Instance.Sensitivity = _sensitivity;
    }

    public void Hide()
    {
        // While BtManager reports isInBt, the time scale goes back to 0.1 rather than 1, so that
        // slowed state continues after unpausing.
        if(!BtManager.Instance.isInBt)
             Time.timeScale = 1f;
        else
            Time.timeScale = 0.1f;

        Debug.Log("GameObject" + base.gameObject);
        if (base.transform != null)
        {
            base.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        // Outside an active battle nothing happens: the panel stays hidden and time is untouched.
        if (PVELevelManager.Instance.IsBattleProcessing)
        {
            if (base.transform != null)
            {
                base.gameObject.SetActive(true);
            }
            else
            {
                return;
            }

            _topMenu.Init();

            // PVP is not paused through GameRoot, but the time scale below is still set to 0 in
            // every mode.
            if (!GlobalMiscData.Instance.isPVPGame())
            {
                GameRoot.Instance.PauseGame();
            }
            _sensitivity = GlobalMiscData.Instance.Sensitivity;

            int ChapterId = SectionManager.Instance.CurChapterId;
            int index = SectionManager.Instance.CurLevelIndex;
            Stage levelCfg = SectionManager.Instance.CurStage;
            _slider.value = _sensitivity;

            Time.timeScale = 0f;

            // Reads the last entry of _levelResult, so the indicator must hold at least one result
            // when the panel opens.
            TaskInfo.text = Localization.Instance.GetText(PVEUIManager.Instance.indicator._levelResult[PVEUIManager.Instance.indicator.lenght-1].desc);//关卡结束条件
            StageInfo.text = Localization.Instance.GetText(DAO<Stage>.GetById(SectionManager.Instance.CurLevelId).desc);//关卡描述
        }
    }

    public void OnSliderValueChanged()
    {
        RefreshSliderText();
        
        _sensitivity = _slider.value;
        GlobalMiscData.Instance.Sensitivity = _sensitivity;       
    }

    //显示关卡背景
    private void ShowStageContent()
    {
        stageContent.SetActive(true);
        pvpContent.SetActive(false);
        challengeContent.SetActive(false);
    }
    private void ShowChallengeContent()
    {
        stageContent.SetActive(false);
        pvpContent.SetActive(false);
        challengeContent.SetActive(true);
    }
    private void ShowPvpContent()
    {
        stageContent.SetActive(false);
        challengeContent.SetActive(false);
        pvpContent.SetActive(true);
    }

    private void RefreshSliderText()
    {
        // Maps the value onto 0..1 of the slider range and floors it to a whole percent; for
        // example, with min 0, max 2 and value 0.5 it gives 0.25, then 25, then "25%".
        float Percent = (_slider.value - _slider.minValue) / (_slider.maxValue - _slider.minValue);
        Percent = Mathf.Floor(Percent * 100.0f);
        _sliderText.text = Percent.ToString() + "%";
    }

    public void PauseBtn()
    {
        HudManager.Instance.PopWaitView(null);

        // With ep as the remaining energy, normal modes need ep > 0 and BlackList needs ep > 1;
        // for example, ep 1 in BlackList goes to the popup branch.
        int constEp=0;
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)//关卡选人1体力 黑名单消耗2体力
            constEp = 1;
        if (UserRoleManager.Instance.userRoleInfo.srvData.ep > constEp)
        {
            TaskManager.NotifyGameEnd();
            int stageId = SectionManager.Instance.CurLevelId;
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("id", stageId + string.Empty);
            UserRoleInfo roleInfo = UserRoleManager.Instance.userRoleInfo;
            param.Add("pid", roleInfo.srvData.id.ToString());
            if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
            {
                param.Add("mode", 2.ToString());
            }

            //如果体力满的状态下开始战斗 从当前时间开始体力恢复
            if (UserRoleManager.Instance.userRoleInfo.srvData.ep == UserRoleManager.Instance.userRoleInfo.GetMaxEp() && UserRoleManager.Instance.IsGetNetTime)
            {
                // Runs only when energy is full and network time is available; the stage start
                // request below is sent without waiting for this callback.
                NetTimeService.Instance.GetNetTime((time) =>
                {
                    DateTime startDate = new DateTime(1970, 1, 1, 0, 0, 0);
                    // Seconds from 1970-01-01 to the parsed time string, which is sent as the last
                    // energy claim time.
                    double offsetTime = (DateTime.Parse(time) - startDate).TotalSeconds;

                    Dictionary<string, string> dicUpdateModule = new Dictionary<string, string>();
                    dicUpdateModule.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
                    dicUpdateModule.Add("type", "301");

                    dicUpdateModule.Add("Int_1", offsetTime.ToString()); //上次领取体力时间time
                    dicUpdateModule.Add("Int_2", 0.ToString());
                    dicUpdateModule.Add("Int_3", 0.ToString());
                    dicUpdateModule.Add("Int_4", 0.ToString());
                    dicUpdateModule.Add("Int_5", 0.ToString());
                    dicUpdateModule.Add("Int_6", 0.ToString());
                    module_state.Instance.UpdateModule_State(dicUpdateModule, (data) =>
                    {
                    }, null, null);

                    UserRoleManager.Instance.currnettime = offsetTime;
                    // The next recovery point is now plus the configured recovery time scaled by
                    // the VIP card's energyPromote and cast to int; for example, 300 s × 0.8 gives
                    // a point 240 s later.
                    UserRoleManager.Instance.willtime = offsetTime + (int)(StaticValueManager.Instance.GetStaticValue(StaticType.EnergyRecoveryTime) * VipController.Instance.currentCard.energyPromote);
                    UserRoleManager.Instance.IsStartEpTime = true;
                }, null);
            }

            // On success this loads the scene named by the StageLevel with the same id; if that
            // config is missing, the scene stays unchanged.
            StageStartService.Instance.stageStart(param, (data) =>
            {
                SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIBack;
            //设置任务是否结束的检查器被检查过
            TaskManager.Instance.GameOverChecked = true;
                UIAudioManager.Instance.StopBgMusic();

                StageLevel levelCfg = DAO<StageLevel>.GetById(stageId);
                if (levelCfg != null)
                {
                    if (StageManager.Instance.IsNewChapterUnLocked())//如果当前有新章节开启，并且当前开启的章节故事还没播放
                    {

                        if (!StageManager.Instance.IsNewestChapterStoryStartShowed() && GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
                        {
                            int Chapter = StageManager.Instance.GetNewestChapterUnLocked();//查询是哪个章节的故事需要播放
                            if (StageManager.Instance.GetFirstStageLevelIdOfChapter(Chapter) == stageId && Chapter<3)
                            {

                                PageManager.Instance.GoScene(levelCfg.scene_name);

                                return;
                            }
                        }
                        PageManager.Instance.GoScene(levelCfg.scene_name);
                    }

                    else
                    {
                        PageManager.Instance.GoScene(levelCfg.scene_name);

                    }
                }
            }, (code) =>
            {
            }, (code) =>
            {
            });
        }
        else
        {
            // With too little energy, the wait view opened at the start is closed before the
            // energy popup appears.
            HudManager.Instance.HideWaitViewFull();
            PopTiliObj.SetActive(true);
        }
    }
    public void SetingClick()
    {
        // Invoke runs on scaled time, so the time scale is set to 1 first; 0.5 s later changetime
        // stops time again while the settings page stays open.
        Settingpage.gameObject.SetActive(true);
        Time.timeScale = 1f;
        Invoke("changetime", 0.5f);
    }

    public void changetime()
    {
        Time.timeScale = 0f;
    }
}
