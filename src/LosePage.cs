/*
 * Runs the defeat screen shown after a failed stage. ChangeInfo stores the award arrays, and two
 * seconds later LosePageShow starts the icon slide-in, reports the loss and calls Show. Show fills
 * the kill-award rows, gold, exp, level progress and stamina cost, then fades in the buttons.
 * Start writes the failure reason from the current failed task, and Update keeps Time.timeScale at
 * 1 so the delayed Invoke calls and scaled-time tweens still run if play was paused. The button
 * handlers either retry the stage through StageStartService or move to the level select, weapon,
 * commando, storage or store pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixvovik;

public class LosePage : MonoBehaviour
{


    [SerializeField]
    private Text TotalText;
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
    public ProgressBar PRO;
    public Text GoldText;
    public Text EXPText;

    /// <summary>
    /// Panel shown and hidden in turn by OnChange.
    /// </summary>
    public GameObject value;
    public Text Prompt;

    public Text CurText;
    public Text MaxText;

    public Text LVText;
    public Text NextLv;

    /// <summary>
    /// Set once the badge timer runs out, and cleared again when the frame timer has reached zero.
    /// </summary>
    private bool _showSuggest;
    /// <summary>
    /// Server awards for this result, kept so that RefreshExpAndGold can read them after Show
    /// assigns them.
    /// </summary>
    private PVELevelManager.SrvAward[] _awards;
    /// <summary>
    /// Counts both animation timers down in unscaled time, so they keep running while time is
    /// paused.
    /// </summary>
    void Update()
    {
        _badgeAnimationTime -= Time.unscaledDeltaTime;
        if (_badgeAnimationTime < 0)
        {
            _showSuggest = true;

        }
        if (_showSuggest)
        {

            if (_frameAnimationTime > 0)
            {
                _frameAnimationTime -= Time.unscaledDeltaTime;
            }
            else
            {
                _showSuggest = false;
            }
        }
        // Restores normal time each frame, because Invoke delays and default DOTween tweens stop
        // while timeScale is 0.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }



    /// <summary>
    /// Optional callback, run at the very end of Show after all texts are filled.
    /// </summary>
    public Action _TextUpdataValue;
    /// <summary>
    /// Puts the animated pieces into their start state before the first frame: faded images, slid
    /// items off to the left and the result objects switched off until Show.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < _alpha.Count; i++)
        {
            // A zero-length fade makes the image fully transparent at once, so that IconAnimator
            // can fade it back in.
            _alpha[i].transform.GetComponent<Image>().DOFade(0, 0);
        }
        for (int i = 0; i < _movepos.Count; i++)
        {
            // Moves the item 2000 units left, off screen, so that IconAnimator can slide it in to
            // x = 0.
            _movepos[i].transform.DOLocalMoveX(-2000, 0);
        }
        for (int j = 0; j < obj.Length; j++)
        {
            obj[j].gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Hides the battle controls and shows why the stage was lost, taken from the task that failed.
    /// </summary>
    void Start()
    {
        Task task = TaskManager.Instance.CurFailtask;
        PVEUIManager.Instance.HideBattleControl();
        WhyLose.text = task.Description;
        // A prompt of "0" or an empty string means the task has no hint, so WhyLoseDesc keeps its
        // current text.
        if (task.Desc_Prompt !="0" && task.Desc_Prompt !=string.Empty)
        {
            WhyLoseDesc.text = Localization.Instance.GetText("warn001")+":"+ Localization.Instance.GetText(task.Desc_Prompt);
        }
        Invoke("OpenBtnInter",2f);
    }
    public void OpenBtnInter()
    {
        
    }

    /// <summary>
    /// Fades the three buttons in and enables them. Each tween to the panel's own current position
    /// moves nothing and only acts as a one-second delay before the colour fade starts. A button
    /// stays non-interactable until its one-second colour tween completes.
    /// </summary>
    IEnumerator IE()
    {
        Color c = NextBtn.GetComponent<Image>().color;
        c.a = 1;
        transform.DOLocalMove(this.transform.localPosition, 1).OnComplete(() =>
        {
            NextBtn.GetComponent<Image>().DOColor(c, 1).OnComplete(()=> 
            {
                NextBtn.interactable = true;
            });
            NextBtn.transform.Find("Text").gameObject.SetActive(true);
        });

        c = ReBtn.GetComponent<Image>().color;
        c.a = 1;
        transform.DOLocalMove(this.transform.localPosition, 1).OnComplete(() =>
        {
            ReBtn.GetComponent<Image>().DOColor(c, 1).OnComplete(() =>
            {
                ReBtn.interactable = true;
            });
            ReBtn.transform.Find("Text").gameObject.SetActive(true);
        });
        transform.DOLocalMove(this.transform.localPosition, 1).OnComplete(() =>
        {
            LevelUpBtn.GetComponent<Image>().DOColor(c, 1).OnComplete(() =>
            {
                LevelUpBtn.interactable = true;
            });
            LevelUpBtn.transform.Find("Text").gameObject.SetActive(true);
        });
        yield return null;
    }
    /// <summary>
    /// Toggles the value panel. The first call shows it because open starts true.
    /// </summary>
    public void OnChange()
    {
        if (open)
        {
            value.gameObject.SetActive(true);
            open = false;
        }
        else
        {
            value.gameObject.SetActive(false);
            open = true;
        }
    }


    /// <summary>
    /// True means the next OnChange call will show the value panel.
    /// </summary>
    bool open = true;

    /// <summary>
    /// Fills the whole result screen. awards must not be null, because RefreshExpAndGold loops over
    /// it. killAwards may be null, and then only the level-award row counts toward the list height.
    /// </summary>
    public void Show(PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] killAwards)
    {
        GetComponent<CanvasGroup>().alpha = 1;
        PVEUIManager.Instance.UIClose();
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(true);
        }
        // Button fades run beside the row setup, and the buttons become usable about two seconds
        // later.
        StartCoroutine(IE());
        int _chapterId = SectionManager.Instance.CurChapterId;
        int _section = SectionManager.Instance.CurLevelIndex;
        Stage plot = SectionManager.Instance.CurStage;

        // Must be set before RefreshExpAndGold, which reads _awards rather than a parameter.
        _awards = awards;

        RefreshExpAndGold(killAwards);

        // Kill-award ids 1 to 10 each map to one label and value pair. Any other id is ignored,
        // and a repeated id overwrites the earlier row.
        if (killAwards != null)
        {
            for (int i = 0; i < killAwards.Length; i++)
            {
                if (killAwards[i].id == 1)
                {
                    HeadKillAward.text = Localization.Instance.GetText("Settlement7");
                    HeadKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 2)
                {
                    BodyKillAward.text = Localization.Instance.GetText("Settlement8");
                    BodyKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 3)
                {
                    LimbKillAward.text = Localization.Instance.GetText("Settlement9");
                    LimbKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 4)
                {
                    SpecialKillAward.text = Localization.Instance.GetText("Settlement10");
                    SpecialKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 5)
                {
                    ComboKillAward.text = Localization.Instance.GetText("Settlement11");
                    ComboKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 6)
                {
                    ComboHeadKillAward.text = Localization.Instance.GetText("Settlement12");
                    ComboHeadKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 7)
                {
                    DoubleHeatShootAward.text = Localization.Instance.GetText("Settlement13");
                    DoubleHeatShootAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 8)
                {
                    ReDoubleHeatShootAward.text = Localization.Instance.GetText("Settlement14");
                    ReDoubleHeatShootAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 9)
                {
                    DoubleKillAward.text = Localization.Instance.GetText("Settlement15");
                    DoubleKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
                if (killAwards[i].id == 10)
                {
                    ReDoubleKillAward.text = Localization.Instance.GetText("Settlement16");
                    ReDoubleKillAwardValue.text = "+" + killAwards[i].count.ToString();
                }
            }
        }
        // A row is shown only if its label received text. Labels never written keep whatever text
        // they already held and stay hidden when that is empty.
        if (HeadKillAward.text == string.Empty)
        {
            HeadKillAward.gameObject.SetActive(false);
        }
        else
        {
            HeadKillAward.gameObject.SetActive(true);
        }
        if (BodyKillAward.text == string.Empty)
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

        ShowPropgress();
        CurText.text = UserRoleManager.Instance.userRoleInfo.srvData.exp.ToString();
        MaxText.text = UserRoleInfo.GetNeedExpByLv(UserRoleManager.Instance.userRoleInfo.srvData.lv + 1).ToString();

        LVText.text = UserRoleManager.Instance.userRoleInfo.srvData.lv.ToString();
        NextLv.text = (UserRoleManager.Instance.userRoleInfo.srvData.lv + 1).ToString();


        // One row for the level award plus one per kill award, each 73.333336 units high. For
        // example, three kill awards give 4 × 73.333336 ≈ 293.3.
        int height = 1;
        if (killAwards != null)
            height += killAwards.Length;
        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height * 73.333336f);

        // Moves the package UI to the last sibling so it draws above this page.
        PVEUIManager.Instance.Package.transform.SetAsLastSibling();
        var data = DAO<StageLevel>.GetById(SectionManager.Instance.CurLevelId);

        // Shows the stamina cost of the current stage level.
        EpText.text = " " + data.ep.ToString();
        if (_TextUpdataValue != null)
            _TextUpdataValue();
    }
    /// <summary>
    /// Sets the bar to the current exp divided by the exp needed for the next level. For example,
    /// 150 exp with 600 needed gives 0.25. The float casts stop integer division from always giving
    /// 0 below a full level.
    /// </summary>
    public void ShowPropgress()
    {
        PRO.SetProgress((float)UserRoleManager.Instance.userRoleInfo.srvData.exp / (float)UserRoleInfo.GetNeedExpByLv(UserRoleManager.Instance.userRoleInfo.srvData.lv + 1));
    }
    /// <summary>
    /// Id 1000 entries add up as gold and id 1003 entries as exp. GoldText shows the whole gold
    /// total. The level-award row shows that total minus every kill-award count, so 500 gold with
    /// kill awards of 100 and 50 gives +500 and +350.
    /// </summary>
    public void RefreshExpAndGold(PVELevelManager.KillAward[] killAwards)
    {

        int goldCount = 0;
        int expCount = 0;
        for (int i = 0; i < _awards.Length; i++)
        {
            if (_awards[i].id == 1000)
            {
                goldCount += _awards[i].count;
                GoldText.text = "+" + (goldCount).ToString();
                // Writes the exp collected so far. A later id 1003 entry overwrites this text with
                // the updated total.
                EXPText.text = "+" + expCount.ToString();
                if (killAwards != null)
                {
                    for (int h = 0; h < killAwards.Length; h++)
                    {
                        goldCount = goldCount - killAwards[h].count;
                    }
                }
                LevelAward.text = Localization.Instance.GetText("Settlement19");
                LevelAwardValue.text = "+" + goldCount.ToString();
            }
            else if (_awards[i].id == 1003)
            {
                expCount += _awards[i].count;
                EXPText.text = "+" + expCount.ToString();
            }
        }
    }


    public void OnClickHome()
    {
        PVEUIManager.Instance.GoSelectLevelPage();
    }
    public void OnClickAgain()
    {
        GoBattleBtn();
    }

    /// <summary>
    /// Retries the current stage when stamina is left or IsMaxEp is set. Otherwise it removes the
    /// wait view and shows PopTiliObj.
    /// </summary>
    public void GoBattleBtn()
    {
        HudManager.Instance.PopWaitView(null);
        if (UserRoleManager.Instance.userRoleInfo.srvData.ep > 0 || PushgitManager.Instance.IsMaxEp)
        {
            // Takes one stamina point locally before the server request is sent.
            UserRoleManager.Instance.userRoleInfo.srvData.ep--;
            int stageId = SectionManager.Instance.CurLevelId;
            var param = new Dictionary<string, string>();
            param.Add("id", stageId + string.Empty);
            var p = UserRoleManager.Instance.userRoleInfo;
            param.Add("pid", p.srvData.id.ToString());
            var sl = DAO<StageLevel>.GetById(stageId);
            // The stage level's ep value is sent as the mode parameter.
            param.Add("mode", sl.ep.ToString());
            // On success the background music stops and the stage's scene loads. Nothing happens
            // if the stage level lookup returned null.
            StageStartService.Instance.stageStart(param, (data) =>
            {
                UIAudioManager.Instance.StopBgMusic();
                if (sl != null)
                {
                    if (StageManager.Instance.IsNewChapterUnLocked() && !StageManager.Instance.IsNewestChapterStoryStartShowed()
                        && GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
                    {
                        int newChapter = StageManager.Instance.GetNewestChapterUnLocked();
                        if (StageManager.Instance.GetFirstStageLevelIdOfChapter(newChapter) == stageId
                            && newChapter < 3)
                        {
                            PageManager.Instance.GoScene(sl.scene_name);
                        }
                        else
                        {
                            PageManager.Instance.GoScene(sl.scene_name);
                        }

                    }
                    else
                    {
                        PageManager.Instance.GoScene(sl.scene_name);
                    }
                }
            }, (code) =>
            {


            }, (code) => { });
        }
        else
        {
            HudManager.Instance.HideWaitViewFull();
            PopTiliObj.SetActive(true);
        }
    }



    /// <summary>
    /// Opens the storage page only once stage level 11050 has been won. Otherwise the click does
    /// nothing.
    /// </summary>
    public void OnClickGetWeapon()
    {
        if (StageManager.Instance.IsStageLevelWin(11050))
        {
            PVEUIManager.Instance.GoStoragePage();
        }
    }

    /// <summary>
    /// With a primary weapon, queues the level-select page data together with the weapon info page
    /// data for that weapon's id, then opens weapon info. Without one it falls back to the commando
    /// page.
    /// </summary>
    public void OnClickUpgrade()
    {
        if (UserRoleManager.Instance.userRoleInfo.GetPrimaryWeapon() != null)
        {
            PageManager.PageData pageData = new PageManager.PageData("SelectLevelPage", null);
            PageManager.PageData pageData1 = new PageManager.PageData("WeaponInfoPage", new object[] { UserRoleManager.Instance.userRoleInfo.GetPrimaryWeapon().props.id, false });
            PageManager.Instance.AddPageDataWithTargetFront(pageData, pageData1);
            PVEUIManager.Instance.GoWeaponInfoPage();
        }
        else
        {
            OnClickTrain();
        }

    }

    public void OnClickTrain()
    {
        PVEUIManager.Instance.GoCommandoPage();
    }

    /// <summary>
    /// Loads the store page in UIScene only once stage level 11080 has been won.
    /// </summary>
    public void OnShop()
    {
        if (StageManager.Instance.IsStageLevelWin(11080))
        {
            PageManager.Instance.GoScene("UIScene", "StorePage");
            return;
        }
    }

    /// <summary>
    /// Holds ChangeInfo's arguments until the delayed LosePageShow passes them to Show.
    /// </summary>
    PVELevelManager.SrvAward[] SrvAward;
    PVELevelManager.KillAward[] KillAward;
    public void LosePageShow()
    {
        StartCoroutine(IconAnimator());
        PushgitManager.Instance.LoseGame();
        Show(SrvAward, KillAward);
    }

    /// <summary>
    /// Stores the results and schedules LosePageShow two seconds later. That delay is in scaled
    /// time, which Update keeps at 1.
    /// </summary>
    public void ChangeInfo(PVELevelManager.SrvAward[] awards, PVELevelManager.KillAward[] killAwards)
    {
        SrvAward = awards;
        KillAward = killAwards;
        Invoke("LosePageShow", 2f);

    }

    public void EnterWeaponPart()
    {
        var sl = DAO<StageLevel>.GetById(SectionManager.Instance.CurLevelId);
        PVEUIManager.Instance.GoWeaponPartinfo(UserRoleManager.Instance.userRoleInfo.srvData.primary, sl);
    }

    #region 动画


    public GameObject[] Moveobj;
    public float MovePos;
    public GameObject[] obj;
    public GameObject Animator;
    public float MoveTime = 0.5f;
    public List<GameObject> _alpha = new List<GameObject>();
    public List<GameObject> _movepos = new List<GameObject>();
    /// <summary>
    /// Seconds of unscaled time before Update sets _showSuggest.
    /// </summary>
    private float _badgeAnimationTime = 0.8f;
    /// <summary>
    /// Seconds of unscaled time the frame timer runs once _showSuggest is set.
    /// </summary>
    private float _frameAnimationTime = 0.5f;

    /// <summary>
    /// Fades every _alpha image in over the whole slide sequence, for example 0.5 × 4 items = 2
    /// seconds. It slides the _movepos items in one after another.
    /// </summary>
    public IEnumerator IconAnimator()
    {

        for (int i = 0; i < _alpha.Count; i++)
        {
            _alpha[i].transform.GetComponent<Image>().DOFade(1, MoveTime * _movepos.Count);
        }

        for (int i = 0; i < _movepos.Count; i++)
        {
            // The index is copied because the for-loop variable is shared by all closures and
            // would hold its final value by the time OnComplete runs.
            int temp = i;
            int temp2 = 0;
            // The last item settles at x = -15 and all the others at x = 0.
            if (temp == _movepos.Count - 1)
            {
                temp2 = -15;
            }
            _movepos[i].transform.DOLocalMoveX(0, MoveTime).OnComplete(() =>
            {
                var pos = _movepos[temp].transform.localPosition;
                pos.x = temp2;
                // After the slide, the size delta is set to zero and the x position is set again
                // to the chosen value.
                _movepos[temp].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
                _movepos[temp].transform.GetComponent<RectTransform>().localPosition = pos;
            });

            // Waiting slightly longer than one slide makes the items arrive one at a time, not all
            // together.
            yield return new WaitForSeconds(MoveTime + 0.1f);
        }
    }
    public Text WhyLose;
    public Transform Content;
    public GameObject PopTiliObj;
    public Text WhyLoseDesc;
    public Button NextBtn;
    public Button ReBtn;
    public Button LevelUpBtn;
    public Text EpText;
    #endregion
}
