/*
 * Drives the black-list stage panel for the chapter that the SurvivalModePage_ReturnChapterid
 * event reports. Init decides whether the mode is unlocked and saves the chapter's last black-list
 * stage id under the BlackListLevelID preference. RefushUI reads that id back to fill the texts,
 * colours and arrow buttons. ClickLeft and ClickRight move through the chapter's list by rewriting
 * the same preference and refreshing. EnterBlacklist checks energy and the primary weapon's power
 * against the stage's fire value, then opens either the stage or a pop-up that leads to upgrades.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Ixvovik;
using SDK;
using UnityEngine;
using UnityEngine.UI;

public class BlacklistModel : MonoBehaviour
{
    /// <summary>
    /// Set by Init from whether the stage whose id is static value 24 has been won; when false,
    /// Init stops before choosing a stage.
    /// </summary>
    public bool IsUnLock;

    private bool IsFirst = true;

    private bool IsClickBlack;

    public Text CurLevel;

    public Text MaxLevel;

    public Text StageName;

    public Text StageDesc;

    public Text AwardText;

    public Text CurPower;

    public Text NeedPower;

    public Button LeftBtn;

    public Button RightBtn;

    public MSClicked msc;

    private StageLevel _Level;

    /// <summary>
    /// Black-list stages of the current chapter, loaded in RefushUI; num indexes it and is kept
    /// equal to the shown stage_no - 1.
    /// </summary>
    private List<StageLevel> list;

    private int num;

    public Image[] EP;

    public Transform[] JD;

    public Image _Icon;

    public Text _EpNum;

    public void Init(params object[] options)
    {
        if (StageManager.Instance.IsStageLevelWin((int)DAO<StaticValue>.GetById(24).value))
        {
            this.IsUnLock = true;
        }
        else
        {
            this.IsUnLock = false;
        }
        // A stored 0, which is also what an absent key gives, keeps IsFirst true; any other value
        // clears it.
        int @int = PlayerPrefs.GetInt("FirstBlackList");
        if (@int == 0)
        {
            this.IsFirst = true;
        }
        else
        {
            this.IsFirst = false;
        }
        // This flag works the other way round: 0 leaves IsClickBlack false, and any other value
        // sets it.
        int int2 = PlayerPrefs.GetInt("FirstClickBlackList");
        if (int2 == 0)
        {
            this.IsClickBlack = false;
        }
        else
        {
            this.IsClickBlack = true;
        }
        if (!this.IsUnLock)
        {
            return;
        }
        int chapterid = 0;
        // Element 0 of the event's reply is cast to int, so a handler for this event must be
        // registered and must return the chapter id first.
        chapterid = (int)EventDispatcher.SendEvent("SurvivalModePage_ReturnChapterid", new object[0])[0];
        StageLevel lastBlackListStage = StageManager.Instance.GetLastBlackListStage(chapterid);
        if (lastBlackListStage != null)
        {
            PlayerPrefs.SetInt("BlackListLevelID", lastBlackListStage.id);
        }
        else if (chapterid > 0)
        {
            // With no previous stage, the chapter's first stage is built by formula: chapter 3
            // gives 200000 + 300 + 1 = 200301. A chapter id of 0 or less leaves the saved id as it
            // was.
            PlayerPrefs.SetInt("BlackListLevelID", 200000 + chapterid * 100 + 1);
        }
        this.RefashJD();
    }

    public void RefushUI()
    {
        int chapterid = 0;
        chapterid = (int)EventDispatcher.SendEvent("SurvivalModePage_ReturnChapterid", new object[0])[0];
        this.list = StageManager.Instance.GetAllBlackListNum(chapterid);
        this.MaxLevel.text = this.list.Count.ToString();
        // A value of 0 means no stage has been saved yet.
        int ID = PlayerPrefs.GetInt("BlackListLevelID", 0);
        if (ID != 0)
        {
            // Relies on the saved id being in this chapter's list, as Init, ClickLeft and
            // ClickRight write it; num is then re-derived, so stage_no 4 gives num 3.
            this._Level = this.list.Find((StageLevel p) => p.id == ID);
            this.num = this._Level.stage_no - 1;
        }
        else
        {
            // With nothing saved, list[num] is used (index 0 before any navigation) and stored, so
            // later refreshes take the branch above.
            PlayerPrefs.SetInt("BlackListLevelID", this.list[this.num].id);
            this._Level = this.list[this.num];
            this.num = this._Level.stage_no - 1;
        }
        this.CurLevel.text = this._Level.stage_no.ToString();
        this.StageName.text = Localization.Instance.GetText(DAO<Stage>.GetById(this._Level.id).name);
        this.StageDesc.text = Localization.Instance.GetText(DAO<Stage>.GetById(this._Level.id).desc);
        if (StageManager.Instance.IsBlackStageWin(this._Level.id))
        {
            // Replaying a won stage pays a tenth of gold_base, truncated: 125 gives 12.
            this.AwardText.text = ((int)(this._Level.gold_base * 0.1f)).ToString();
        }
        else
        {
            this.AwardText.text = this._Level.gold_base.ToString();
        }
        WeaponData weaponData = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (weaponData == null)
        {
            // With no primary weapon data, power shows 0 and the colours and warning icon keep
            // their previous state.
            this.CurPower.text = 0.ToString();
        }
        else
        {
            this.CurPower.text = weaponData.power.Value.ToString();
            // Power below the stage's fire requirement turns the needed value red and shows _Icon;
            // otherwise both numbers turn green.
            if (weaponData.power.Value < this._Level.fire)
            {
                this.CurPower.color = Color.white;
                this.NeedPower.color = Color.red;
                this._Icon.gameObject.SetActive(true);
            }
            else
            {
                this.CurPower.color = Color.green;
                this.NeedPower.color = Color.green;
                this._Icon.gameObject.SetActive(false);
            }
        }
        this.NeedPower.text = this._Level.fire.ToString();
        // The right arrow appears only when the shown stage is won in either mode and is not the
        // last one: with 5 stages, stage 5 never shows it.
        if ((StageManager.Instance.IsStageLevelWin(this._Level.id) || StageManager.Instance.IsBlackStageWin(this._Level.id)) && this.list.Count != this._Level.stage_no)
        {
            this.RightBtn.gameObject.SetActive(true);
        }
        else
        {
            this.RightBtn.gameObject.SetActive(false);
        }
        if (this._Level.stage_no > 1)
        {
            this.LeftBtn.gameObject.SetActive(true);
        }
        else
        {
            this.LeftBtn.gameObject.SetActive(false);
        }
        // Enables the first ep images: ep 2 with three images lights images 0 and 1.
        for (int i = 0; i < this.EP.Length; i++)
        {
            if (i < this._Level.ep)
            {
                this.EP[i].enabled = true;
            }
            else
            {
                this.EP[i].enabled = false;
            }
        }
        this._EpNum.text = " " + this._Level.ep;
        this.RefashJD();
    }

    public void RefashJD()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Space clears both first-time preferences, so the next Init treats the panel as unseen.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PlayerPrefs.DeleteKey("FirstClickBlackList");
            PlayerPrefs.DeleteKey("FirstBlackList");
        }
    }

    public void EnterBlacklist()
    {
        // Entry requires at least two energy points unless IsMaxEp is set; short of that, the
        // no-energy flow runs instead.
        if (!PushgitManager.Instance.IsMaxEp && UserRoleManager.Instance.userRoleInfo.srvData.ep - 2 < 0)
        {
            if (!PushgitManager.Instance.IsMaxEp)
            {
                PushgitManager.Instance.NoHaveEp();
            }
            else
            {
                PageManager.Instance.PopPage("PopTiliPage", new object[0]);
            }
        }
        else
        {
            WeaponData weaponData = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
            if (weaponData.power.Value < this._Level.fire)
            {
                // When GetRolePrimaryPartFull is true, the pop-up leads to WeaponSystemPage at the
                // index GetUnlockWeaponMaxPower reports; otherwise it opens the part page for the
                // primary weapon and this stage.
                if (UserRoleManager.Instance.userRoleInfo.GetRolePrimaryPartFull())
                {
                    string text = Localization.Instance.GetText("Recommend3");
                    string text2 = Localization.Instance.GetText("Recommend6");
                    SimplePopPage.Options options = new SimplePopPage.Options();
                    options.style = SimplePopPage.Style.OneBtn;
                    options.title = string.Empty;
                    options.content = text;
                    options.tipMBtn = text2;
                    options.actionMBtn = delegate ()
                    {
                        this.GetUnlockWeaponMaxPower(delegate (int succ)
                        {
                            int id = succ;
                            PageManager.Instance.GoPage("WeaponSystemPage", new object[]{
                                    id
                                   });
                        });
                    };
                    HudManager.Instance.PopSimplePopView(options);
                }
                else
                {
                    string text3 = Localization.Instance.GetText("Recommend2");
                    string text4 = Localization.Instance.GetText("Equip028");
                    SimplePopPage.Options options2 = new SimplePopPage.Options();
                    options2.style = SimplePopPage.Style.OneBtn;
                    options2.title = string.Empty;
                    options2.content = text3;
                    options2.tipMBtn = text4;
                    options2.actionMBtn = delegate ()
                    {
                        PageManager.Instance.GoPage("Weaponpartinfopage", new object[]
                        {
                        UserRoleManager.Instance.userRoleInfo.srvData.primary,
                        this._Level
                        });
                    };
                    HudManager.Instance.PopSimplePopView(options2);
                }
            }
            else
            {
                // PushgitManager's winTime is reset to 0 before the stage page opens with _Level,
                // and ShowLevelEP is broadcast after navigation.
                PushgitManager.Instance.winTime = 0;
                PageManager.Instance.GoPage("EnterBlackList", new object[]
                {
                    this._Level
                });
                EventDispatcher.SendEvent("ShowLevelEP", new object[0]);
            }
        }
    }

    public void ClickLeft()
    {
        // num is clamped at 0 before the stage at that index is saved; RefushUI then re-derives
        // num from that stage, e.g. num 2 becomes 1 and list[1] is shown.
        this.num--;
        if (this.num <= 0)
        {
            this.num = 0;
        }
        PlayerPrefs.SetInt("BlackListLevelID", this.list[this.num].id);
        this.RefushUI();
    }

    public void ClickRight()
    {
        // Clamped to the last index: with 5 stages, num 3 becomes 4 and stays 4 on further clicks.
        this.num++;
        if (this.num >= this.list.Count - 1)
        {
            this.num = this.list.Count - 1;
        }
        PlayerPrefs.SetInt("BlackListLevelID", this.list[this.num].id);
        this.RefushUI();
    }

    public void GetUnlockWeaponMaxPower(Action<int> succ)
    {
        // temp holds the highest qualifying purchase id seen so far, where qualifying means locked
        // or unlocked by stage. succ fires each time a higher id appears, so one response can call
        // it several times with a rising order - 1. The error callback does nothing, so on failure
        // succ is never called.
        int @temp = 0;
        int order = 0;
        StoreManager.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Weapon, delegate (List<int[]> list)
        {
            List<int[]> goodslist = list;
            for (int i = 0; i < goodslist.Count; i++)
            {
                PurchaseItem purchaseItem = DAO<PurchaseItem>.GetById(goodslist[i][0]);
                PurchaseLock purchaseLock = StoreManager.Instance.IsLockPurchase(purchaseItem.id);
                if (purchaseLock.islock || purchaseLock.UnlockType == UnLockType.LockType_Stage)
                {
                    if (purchaseItem.id > temp)
                    {
                        temp = purchaseItem.id;
                        order = purchaseItem.order - 1;
                        succ(order);
                    }
                }
            }
        }, delegate (int ec, string em)
        {
        }, 0, null, null);
    }

    private void OnDisable()
    {
        // Hides the low-power icon when the panel closes; RefushUI shows it again if it is still
        // needed.
        this._Icon.gameObject.SetActive(false);
    }
}
