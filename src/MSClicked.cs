/*
 * Drives one selectable tile in a mode-selection row, covering a main-line tile (num 0), a
 * reward-mode tile (num 1), a third mode tile that is also the blacklist tile (num 2), and a gift
 * tile that only counts down. Enabled tiles listen for three broadcast events. A selection
 * broadcast carries a chosen num, and each tile compares it with its own, records the game mode if
 * it matches, then redraws its highlight and lock state. The lock refresh decides whether the lock
 * icon, countdown or ready marker is shown and whether the button accepts clicks, then refreshes
 * the marker rows and progress bar. A coroutine counts the reward tile's timer down and re-runs
 * the lock refresh when it expires.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using Ixvovik;

public class MSClicked : MonoBehaviour,IPointerDownHandler
{
    public GameObject[] xuanzhong;
    public Image StageIcon;
    public Image biao;
    public Image suo;
    public Text Timetext;
    public GameObject Really;
    public Text Zhuxianname;

    public bool IsClicked;
    public Color yellow;
    public Color white;

    public int num = 0;
    public RewardModel Rm;
    public bool IsRewardModel = false;
    public bool IsMaster = false;
    public StageAniCtrl Sac;
    public bool IsBlackList = false;
    public BlacklistModel bm;
    public Color red = Color.red;
    public Image dian;
    public Image sanjiao;
    public Image bian;
    public Image _bg;
    public Material material;
    public Color IconWhite;
    public Color IconBlack;
    public Image _Icon;
    public bool IsLibao = false;
    public RectTransform _Progress;

    private float canshu;
    private float sizeDeltavalue;
    public Text _time;
    /// <summary>
    /// Cached promotion record for the gift tile; fetched once LibaoId is no longer -1 and kept
    /// after that, since it is only looked up while null.
    /// </summary>
    promotion pt;

    private void Start()
    {
        if (IsLibao)
        {
            sizeDeltavalue = _Progress.sizeDelta.x;
        }
    }

    /// <summary>
    /// Only gift tiles do work here: each frame they show countdown minus the shared cdtimer. For
    /// example, countdown 3600 and cdtimer 3599.5 leave 0.5, which is at most 1, so the tile hides
    /// itself.
    /// </summary>
    private void Update()
    {
        if (IsLibao)
        {
            if (PushgitManager.Instance.LibaoId != -1&&pt ==null)
            {
                pt = DAO<promotion>.GetById(PushgitManager.Instance.LibaoId);
            }
            if (pt != null)
            {
                _time.text = GameMainPage.GetTime(pt.countdown - PushgitManager.Instance.cdtimer);
                if (pt.countdown - PushgitManager.Instance.cdtimer <= 1)
                {
                    gameObject.SetActive(false);
                }
            }

            if (PushgitManager.Instance.LibaoId == -1)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handler for "MSClicked_Changed"; its arguments are ignored and it simply re-runs Enter.
    /// </summary>
    private object[] Changed(bool hasCallback, object[] options)
    {
        Enter();
        return null;
    }

    /// <summary>
    /// A gift tile checks the shared timer against promotion 1's countdown and returns without
    /// broadcasting. Other tiles broadcast the selection event with SurvivalModePage.EnterModel, so
    /// every enabled tile reselects, then refresh their own lock state.
    /// </summary>
    public void Enter()
    {
        if (IsLibao) {
            if (PushgitManager.Instance.cdtimer >= DAO<promotion>.GetById(1).countdown) {
                gameObject.SetActive(false);
            }
            return;
        }
        EventDispatcher.SendEvent("MSClicked_ClickChanged", SurvivalModePage.EnterModel);
        RefashLock();
    }

    /// <summary>
    /// Returns early while the parent's UnLock object is active. Otherwise a locked tile hides
    /// itself and an unlocked one shows itself; with no suo assigned nothing changes.
    /// </summary>
    public void OpenOrClose()
    {
        if (transform.parent.GetComponent<StageMSChangeCtrl>().UnLock.gameObject.activeSelf)
            return;
        if(suo != null)
        {
            if (suo.gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Tells TimeCtrl to reload the duration from Rm.Timer; reset on every enable and after each
    /// expiry.
    /// </summary>
    bool IsReafashTime = true;
    /// <summary>
    /// Handlers are added here and removed in OnDisable, so only active tiles react to the
    /// broadcasts.
    /// </summary>
    private void OnEnable()
    {
        IsReafashTime = true;
        EventDispatcher.RegEvent("MSClicked_ClickChanged", ClickChanged);
        EventDispatcher.RegEvent("MSClicked_Changed", Changed);
        EventDispatcher.RegEvent("MSClicked_CloseClick", CloseClick);
        canshu = DAO<promotion>.GetById(1).countdown;

    }

    private void OnDisable()
    {
        EventDispatcher.UnRegEvent("MSClicked_CloseClick", CloseClick);
        EventDispatcher.UnRegEvent("MSClicked_ClickChanged", ClickChanged);
        EventDispatcher.UnRegEvent("MSClicked_Changed", Changed);
    }

    private object[] ClickChanged(bool hasCallback, object[] options)
    {
        if (IsLibao) {
            return null;
        }

        // With no argument, IsClicked keeps its previous value, and the game mode below is set only
        // if that value is true.
        if (options.Length >= 1)
        {
            // The payload must be a boxed int, otherwise the cast throws. Sending 1 marks the num
            // 1 tile as selected and clears every other tile.
            int chaper = (int)options[0];
            if (chaper == num)
            {
                IsClicked = true;
            }
            else
            {
                IsClicked = false;
            }
        }

        // Every tile that is enabled handles this event, but only the selected tile writes the
        // game mode from its own num.
        if (num == 0)
        {
            // Only the num 0 tile sets IsMaster, and that flag alone enables RefashProgress.
            IsMaster = true;
            if (IsClicked) GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.SinglePVE;
        }
        else if (num == 1)
        {
            IsMaster = false;
            if (IsClicked) GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.RewardMode;
        }
        else
        {
            IsMaster = false;
            if (IsClicked) GlobalMiscData.Instance._gameMode = GlobalMiscData.GameMode.BlackList;
        }
        Clicked();

        return null;
    }

    /// <summary>
    /// First resets the tile to its unselected look. If the shown chapter is unlocked, RefashLock
    /// and RefashUI then restore the lock state and, for the selected tile, its highlight. If the
    /// chapter is beyond the newest unlocked one, the reward tile hides its lock, timer and ready
    /// marker and the other tiles keep the unselected look.
    /// </summary>
    public void Clicked()
    {
        gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        for (int i = 0; i < xuanzhong.Length; i++)
        {
            xuanzhong[i].SetActive(false);
        }
        StageIcon.color = Color.white;
        biao.color = Color.white;
        Zhuxianname.color = white;
        if (Sac.chaper > StageManager.Instance.GetNewestChapterUnLocked())
        {
            if (IsRewardModel == true)
            {
                suo.gameObject.SetActive(false);
                Timetext.transform.parent.gameObject.SetActive(false);
                Really.gameObject.SetActive(false);
            }
        }
        else
        {
            RefashLock();
            RefashUI();
        }
    }

    public void RewardClicked()
    {
        // The click sound plays even when the reward mode is Over and the method returns.
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click);
        if (Rm._rewardmode == RewardState.Over)
            return;
        EventDispatcher.SendEvent("StageMSChangeCtrl_RefashRaycast", this);
        // Selects this tile by broadcasting its own num to every enabled tile.
        EventDispatcher.SendEvent("MSClicked_ClickChanged", num);
        EventDispatcher.SendEvent("DaliyTaskModelCtrl_CloseClick");
    }
    /// <summary>
    /// The selected tile gets full scale, its selection markers, its icon colour and yellow
    /// colours, with num 2 using red instead. An unselected tile gets the dark icon colour and the
    /// material on its background.
    /// </summary>
    public void RefashUI()
    {
        if (IsClicked == true)
        {
            _bg.material = null;
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            for (int i = 0; i < xuanzhong.Length; i++)
            {
                xuanzhong[i].SetActive(true);
            }
            StageIcon.color = yellow;
            biao.color = yellow;
            Zhuxianname.color = yellow;
            if (num == 2)
            {
                StageIcon.color = red;
                biao.color = red;
                dian.color = red;
                sanjiao.color = red;
                bian.color = red;
            }
            _Icon.color = IconWhite;
        }
        else
        {
            _Icon.color = IconBlack;
            _bg.material = material;
        }
        // The num 2 tile keeps a red biao whether or not it is selected.
        if (num == 2)
        {
            biao.color = red;
        }
        if (IsRewardModel == true && transform.parent.gameObject.activeSelf == true)
        {
            if (Rm._rewardmode == RewardState.Timer)
            {
                // The coroutine is stopped by name before it is started, so only one countdown
                // runs at a time.
                StopCoroutine("TimeCtrl");
                StartCoroutine("TimeCtrl");
            }
        }
    }

    /// <summary>
    /// Remaining seconds of the reward countdown; kept between coroutine restarts.
    /// </summary>
    float time;

    /// <summary>
    /// Once per frame it subtracts deltaTime and shows whole seconds. For 3725 it shows "01: 02:
    /// 05", for 125 "02: 05" and for 9 "00:09".
    /// </summary>
    IEnumerator TimeCtrl()
    {
        // Rm.Timer is read once per enable and again after each expiry. Other restarts continue
        // from the field time, so reselecting the tile does not reset the countdown.
        if (IsReafashTime)
        {
            time = Rm.Timer;
            IsReafashTime = false;
        }
        while (true)
        {
            yield return new WaitForEndOfFrame();
            time -= Time.deltaTime;
            // Convert.ToInt32 rounds the float to the nearest integer, not down.
            var ts = new System.TimeSpan(0, 0, System.Convert.ToInt32(time));
            string v = string.Empty;
            if (ts.Hours > 0)
            {
                string HH = (ts.Hours.ToString().Length == 1) ? '0' + ts.Hours.ToString() : ts.Hours.ToString();
                string mm = (ts.Minutes.ToString().Length == 1) ? '0' + ts.Minutes.ToString() : ts.Minutes.ToString();
                string ss = (ts.Seconds.ToString().Length == 1) ? '0' + ts.Seconds.ToString() : ts.Seconds.ToString();
                v = HH + ": " + mm + ": " + ss;
            }
            if (ts.Hours == 0 && ts.Minutes > 0)
            {
                string mm = (ts.Minutes.ToString().Length == 1) ? '0' + ts.Minutes.ToString() : ts.Minutes.ToString();
                string ss = (ts.Seconds.ToString().Length == 1) ? '0' + ts.Seconds.ToString() : ts.Seconds.ToString();
                v = mm + ": " + ss;
            }
            if (ts.Hours == 0 && ts.Minutes == 0)
            {
                string ss = (ts.Seconds.ToString().Length == 1) ? '0' + ts.Seconds.ToString() : ts.Seconds.ToString();
                v = "00:" + ss;
            }
            Timetext.text = v;
            // On expiry the reward data is refreshed and reinitialised, then RefashLock redraws
            // the tile for the new state.
            if (time <= 0)
            {
                time = 0;
                IsReafashTime = true;
                Timetext.text = string.Empty;
                Rm.RefreshRewardLevel(false, null);
                Rm.Init();
                RefashLock();
                break;
            }
        }
        StopCoroutine("TimeCtrl");
    }

    /// <summary>
    /// For the reward tile, Unlock shows the lock and disables the button, Ready shows the ready
    /// marker and enables it, Timer shows the countdown and disables it, and Over shows none of the
    /// three and enables it.
    /// </summary>
    public void RefashLock()
    {
        if (IsRewardModel == true)
        {
            switch (Rm._rewardmode)
            {
                case RewardState.Unlock:
                    suo.gameObject.SetActive(true);
                    Timetext.transform.parent.gameObject.SetActive(false);
                    Really.gameObject.SetActive(false);
                    transform.GetComponent<Button>().interactable = false;
                    break;
                case RewardState.Ready:
                    suo.gameObject.SetActive(false);
                    Timetext.transform.parent.gameObject.SetActive(false);
                    Really.gameObject.SetActive(true);
                    transform.GetComponent<Button>().interactable = true;
                    break;
                case RewardState.Timer:
                    suo.gameObject.SetActive(false);
                    Timetext.transform.parent.gameObject.SetActive(true);
                    Really.gameObject.SetActive(false);
                    transform.GetComponent<Button>().interactable = false;
                    break;
                case RewardState.Over:
                    suo.gameObject.SetActive(false);
                    Timetext.transform.parent.gameObject.SetActive(false);
                    Really.gameObject.SetActive(false);
                    transform.GetComponent<Button>().interactable = true;
                    break;
                default:
                    break;
            }
        }
        if (suo != null)
        {
            if (IsBlackList)
            {
                // The blacklist tile unlocks once the stage whose id is StaticValue 24's value has
                // been won.
                if (StageManager.Instance.IsStageLevelWin((int)DAO<StaticValue>.GetById(24).value))
                {
                    suo.gameObject.SetActive(false);
                    transform.GetComponent<Button>().interactable = true;
                }
                else
                {
                    suo.gameObject.SetActive(true);
                    transform.GetComponent<Button>().interactable = false;
                }
            }

            // Whenever the lock is showing, the white colours override any yellow highlight set
            // earlier.
            if (suo.gameObject.activeSelf)
            {
                StageIcon.color = white;
                biao.color = white;
            }
        }
        // Runs for every tile; each refresh returns early unless its own flag is set.
        RefashJD();
        RefashProgress();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Sac.IsMouseUp = false;
        Sac.IsDown = true;
    }

    /// <summary>
    /// Scales up to 1.2 over one second and back to 1 over one second, then starts again. Later
    /// cycles use this tile's own transform rather than tran, and the loop only ends when Kill
    /// stops the tweens.
    /// </summary>
    public void Icon(Transform tran)
    {
        tran.DOScale(1.2f, 1f).OnComplete(() => {
            tran.DOScale(1, 1).OnComplete(() =>
            {
                Icon(transform);
            });
        });
    }

    /// <summary>
    /// DOKill stops the running tweens without running their completion callbacks, so the pulse
    /// loop ends; the scale is then reset to 1.
    /// </summary>
    public void Kill(Transform tran)
    {
        tran.DOKill();
        tran.localScale = Vector3.one;
    }


    public Transform[] JD;

    /// <summary>
    /// In every JD group the first count children are shown and the rest are hidden. With count 2
    /// and five children, children 0 and 1 show and 2 to 4 hide; a count of zero or less hides them
    /// all.
    /// </summary>
    public void RefashJD()
    {
        if (IsBlackList)
        {
            int chapter= 0;
            chapter = transform.parent.GetComponent<StageMSChangeCtrl>().chaper;
            if (JD != null)
            {
                int count = StageManager.Instance.GetBlackByChaper(chapter);
                for (int i = 0; i < JD.Length; i++)
                {
                    for (int j = 0; j < JD[i].childCount; j++)
                    {
                        if (j < count)
                        {
                            JD[i].GetChild(j).gameObject.SetActive(true);
                        }
                        else
                        {
                            JD[i].GetChild(j).gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }


    public RectTransform Progress;
    public RectTransform Progressbg;
    public void RefashProgress()
    {
        if (IsMaster)
        {
            int chaper = transform.parent.GetComponent<StageMSChangeCtrl>().chaper;
            StageLevel stallLv = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(chaper,ChapterType.Normal);
            // With no unlocked stage the ratio is 0.
            float odd = stallLv == null ? 0 : stallLv.stage_no;
            float totalnum = StageManager.Instance.GetMaxStageNumOfChapter(chaper);
            float value = odd / totalnum;
            if (Progress != null)
            {
                // Width runs from -204 when empty to 0 when full. For stage 5 of 20: 0.25 * 204 -
                // 204 = -153.
                Progress.sizeDelta = new Vector2(value * 204 - 204, Progress.sizeDelta.y);
            }
        }
    }

    public void ClickLibao()
    {
        PushgitManager.Instance.PopCalcLibao();
    }

    /// <summary>
    /// Gives the tile the unselected look without changing IsClicked, and makes the button
    /// clickable whatever its lock state.
    /// </summary>
    private object[] CloseClick(bool b,params object[] obj)
    {
        gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        for (int i = 0; i < xuanzhong.Length; i++)
        {
            xuanzhong[i].SetActive(false);
        }
        _Icon.color = IconBlack;
        _bg.material = material;
        transform.GetComponent<Button>().interactable = true;
        return null;
    }

}
