/*
 * Drives the kill-feedback HUD for single-player PVE and reward modes. ShowComboInfo forwards the
 * battle data's kill and headshot counters into ShowKill, which updates the kill number, picks a
 * headshot label and sprite, and notifies TaskManager of streak events. Each kill is recorded in
 * MultipleComboList and counted in _countkill until ClearCountKill resets them. Update runs two
 * timers: one drains the shared Assess_Score into the combo progress bar, and the other hides the
 * kill widgets one second after the latest ShowKill.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Ixvovik;
using System;

[Serializable]
public class ComboManager : MonoBehaviour
{
    #region 变量

    /// <summary>
    /// Rows loaded from the "FightStyle" table in Awake.
    /// </summary>
    private List<FightStyle> _fightStyle = new List<FightStyle>();
    /// <summary>
    /// One TaskEventData per call to ShowKill, each carrying that call's victim; ClearCountKill
    /// empties it.
    /// </summary>
    private List<TaskEventData> MultipleComboList = new List<TaskEventData>();

    public Sprite[] ShootHeadIcons;
    public Sprite[] ShootIcons;
    public Sprite[] ShootIcons2;
    public Sprite[] comboSigns;

    public Image comboNum;
    public GameObject comboNumAniManager;
    public Image comboNum2;
    public Image comboSign;
    public ProgressBar comboProgress;
    public Text comboHeadNum;
    public Text leftComboBG;
    public Image rightComboBG;
    public Image HRrightCombo;
    public Text killNum;
    public Sprite HeadShot;
    public Sprite OnHeadShot;
    public Sprite doubleKill;
    public Sprite tripleKill;

    /// <summary>
    /// Headshot streak length for ShowComboHitIcon, which uses it to pick the icon index and the
    /// colour stages; ClearComboInfo sets it back to 0.
    /// </summary>
    private int currHeadCombo;

    private bool isComboShow;

    /// <summary>
    /// Score at which the combo progress bar is full; Update divides Assess_Score by it, and
    /// ShowComboHitIcon stores it in comboHTime.
    /// </summary>
    public float Constant_Duration = 8;
    private float comboHTime;
    /// <summary>
    /// Per-second drain rate applied to Assess_Score in Update.
    /// </summary>
    float attenuator;

    int RankLevel;
    public int RankLv
    {
        get
        {
            return RankLevel;
        }
    }

    /// <summary>
    /// Seconds since the last ShowKill while OnTime is set; reaching 1 hides the kill widgets.
    /// </summary>
    float Times = 0f;
    bool OnTime;

    int Kill;
    /// <summary>
    /// Kills shown since the last ClearCountKill, which reads it to decide whether to clear
    /// MultipleComboList.
    /// </summary>
    int _countkill;
    public int CountKill
    {
        get
        {
            return _countkill;
        }
    }
    #endregion

    #region Unity message
    private void Awake()
    {
        RankLevel = 1;
        _fightStyle = DAO<FightStyle>.GetAllInfos("FightStyle");
        HideAll();
    }

    private void Update()
    {
        if (isComboShow)
        {
            // The bar only moves while the shared score is positive; at 0 or below it is pinned to
            // empty.
            if (PVEGameManager.Instance.DataManager.Assess_Score > 0)
            {
                // With no local player, or while the player is in the Move state, neither the bar
                // nor the score changes, so the combo time is held rather than drained.
                if (ActorManager.Instance.LocalPlayer != null && ActorManager.Instance.LocalPlayer.AIAgent.StateMech._state != AI_STATE.Move)
                {
                    // Clamp to a full bar: with Constant_Duration 8, a score of 12 shows 1 and a
                    // score of 4 shows 0.5.
                    if (PVEGameManager.Instance.DataManager.Assess_Score >= Constant_Duration)
                    {
                        comboProgress.SetProgress(1);
                    }
                    else
                    {
                        comboProgress.SetProgress(PVEGameManager.Instance.DataManager.Assess_Score / Constant_Duration);
                    }
                    // The decay scales with frame time: at attenuator 2 and a 0.016 s frame, the
                    // score drops by 0.032.
                    PVEGameManager.Instance.DataManager.Assess_Score -= Time.deltaTime * attenuator;
                }
            }
            else
            {
                comboProgress.SetProgress(0);
            }
        }
        // One-second hide window started by ShowKill; because ShowKill resets Times, a new kill
        // within that second extends the display.
        if (OnTime)
        {
            Times += Time.deltaTime;
            if (Times >= 1)
            {
                comboHeadNum.gameObject.SetActive(false);
                HRrightCombo.gameObject.SetActive(false);
                leftComboBG.gameObject.SetActive(false);
                killNum.gameObject.SetActive(false);
                OnTime = false;
                Times = 0;
            }
        }
        
    }
    #endregion

    #region public method
    /// <summary>
    /// Resets the headshot streak and hides the streak widgets, the progress bar and comboSign; the
    /// kill number and its timer are left as they are.
    /// </summary>
    public void ClearComboInfo()
    {
        currHeadCombo = 0;
        HRrightCombo.gameObject.SetActive(false);
        comboHeadNum.gameObject.SetActive(false);

        rightComboBG.gameObject.SetActive(false);
        leftComboBG.gameObject.SetActive(false);
        comboSign.gameObject.SetActive(false);
        comboProgress.gameObject.SetActive(false);
    }

    /// <summary>
    /// 展示杀敌数
    /// </summary>
    /// <param name="comboLevel"></param>
    /// <param name="score"></param>
    /// <param name="headshoot"></param>
    /// <param name="hitPoint"></param>
    /// <param name="data"></param>
    /// <param name="victim"></param>
    public void ShowComboInfo(int comboLevel, float score, bool headshoot, Vector3 hitPoint, BattleDataManager data, Pawn victim)
    {
        // Other game modes get no kill feedback. Of these parameters, only the victim and data's
        // KillCount, HeadShot and OnHeadShot counters reach ShowKill.
        if(GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE || GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
        {
            ShowKill(data.KillCount, data.HeadShot, data.OnHeadShot, victim);
        }
    }
    #endregion

    #region 闭合连击

    public  void ClearCountKill()
    {
        // MultipleComboList is cleared only when two or more kills were counted; after zero or one
        // kill its entries stay for the next sequence.
        if (_countkill==2)
        {
            for (int i = 0; i < MultipleComboList.Count; i++)
            {
            }
            MultipleComboList.Clear();
        }
        else if (_countkill>=3)
        {
            for (int i = 0; i < MultipleComboList.Count; i++)
            {
            }
            MultipleComboList.Clear();
        }
        // The count restarts from 0, so the next ShowKill begins a new multi-kill sequence at 1.
        isMultipleCombo = true;
        _countkill = 0;
    }
    bool isMultipleCombo;
    /// <summary>
    /// 展示杀敌数
    /// </summary>
    /// <param name="killCount"></param>
    private void ShowKill(int killCount,int headshoot,int OnheadShot, Pawn victim)
    {
        // Counted even when killCount is 0, so _countkill tracks calls rather than the kill total.
        _countkill++;
        TaskEventData taskdata = new TaskEventData();
        taskdata.victim = victim;
        // A non-positive kill count hides the number and its background instead of showing 0.
        if (killCount > 0)
        {
            killNum.gameObject.SetActive(true);
            leftComboBG.gameObject.SetActive(true);

            killNum.text = killCount.ToString();
        }
        else
        {
            killNum.gameObject.SetActive(false);
            leftComboBG.gameObject.SetActive(false);
        }
        MultipleComboList.Add(taskdata);
        // The checks run in order, and each may overwrite the label and sprite set by the one
        // before, so OnheadShot 3 beats 2, which beats any headshoot value. For example, headshoot
        // 2 with OnheadShot 3 fires both OnComboHeadShoot and OnTribleHeadShoot and leaves the
        // tripleKill sprite shown. A single headshot (headshoot exactly 1) raises no TaskManager
        // event.
        if (headshoot>0 && headshoot<2)
        {
            comboHeadNum.gameObject.SetActive(true);
            HRrightCombo.gameObject.SetActive(true);

            comboHeadNum.text = "爆头";
            HRrightCombo.sprite = HeadShot;
        }
        if (headshoot >= 2)
        {
            comboHeadNum.gameObject.SetActive(true);
            HRrightCombo.gameObject.SetActive(true);

            comboHeadNum.text = "连爆";
            HRrightCombo.sprite = OnHeadShot;
            TaskManager.Instance.OnComboHeadShoot(taskdata);
        }
        if (OnheadShot == 2)
        {
            comboHeadNum.gameObject.SetActive(true);
            HRrightCombo.gameObject.SetActive(true);

            comboHeadNum.text = "双杀爆头";
            HRrightCombo.sprite = doubleKill;
            TaskManager.Instance.OnDoubleHeadShoot(taskdata);
        }
        if (OnheadShot == 3)
        {
            comboHeadNum.gameObject.SetActive(true);
            HRrightCombo.gameObject.SetActive(true);

            comboHeadNum.text = "多杀爆头";
            HRrightCombo.sprite = tripleKill;
            TaskManager.Instance.OnTribleHeadShoot(taskdata);
        }
        // Starts or restarts the one-second window after which Update hides these widgets; when no
        // headshot check matched, the headshot widgets keep their current state until then.
        OnTime = true;
        Times = 0;
    }

    #endregion

    #region private method

    /// <summary>
    /// 展示击杀图标显示
    /// </summary>
    /// <param name="comboLevel"></param>
    /// <param name="headshoot"></param>
    private void ShowComboHitIcon(bool headshoot, int comboLevel)
    {
        // Only headshots advance the streak; other hits leave the streak and widgets unchanged.
        if (headshoot)
        {
            comboHTime = Constant_Duration;
            currHeadCombo++;

            // Maps the 1-based streak to an icon index capped at the last entry: with five icons,
            // a streak of 1 picks 0 and a streak of 7 picks 4. ShootHeadIcons must hold at least
            // one sprite, otherwise the index is -1.
            int idx = currHeadCombo >= ShootHeadIcons.Length ? ShootHeadIcons.Length - 1 : currHeadCombo - 1;

            Sprite header = ShootHeadIcons[idx];

            // The count text appears from the second headshot on.
            if (currHeadCombo > 1)
            {
                comboHeadNum.text = currHeadCombo.ToString();
                comboHeadNum.gameObject.SetActive(true);
                comboHeadNum.color = new Color(225.0f / 255.0f, 216.0f / 255.0f, 208.0f / 255.0f, 225);
            }

            rightComboBG.gameObject.SetActive(true);
            rightComboBG.color = new Color(0, 0, 0);

            // Past four headshots the label and icon are forced on and recoloured, and past nine
            // the background is recoloured as well.
            if (currHeadCombo > 4)
            {
                comboHeadNum.gameObject.SetActive(false);
                comboHeadNum.gameObject.SetActive(true);
                HRrightCombo.gameObject.SetActive(true);

                comboHeadNum.color = new Color(255, 0, 0);
               if(currHeadCombo > 9)
                {
                    rightComboBG.color = new Color(255, 0, 0);
                }
            }
        }
        else
        {

        }
    }

    /// <summary>
    /// Leaves comboSign untouched, unlike ClearComboInfo.
    /// </summary>
    public void HideAll()
    {
        comboProgress.gameObject.SetActive(false);
        comboHeadNum.gameObject.SetActive(false);
        HRrightCombo.gameObject.SetActive(false);

        rightComboBG.gameObject.SetActive(false);
        leftComboBG.gameObject.SetActive(false);
        killNum.gameObject.SetActive(false);
    }
    #endregion
}
