/*
 * Runs the main weapon display screen. Init loads the player's primary weapon and shows its 3D
 * model in a render texture, along with per-part stat widgets and a looping spin of highlight
 * transforms. It then sets red-dot markers and shows at most one of several one-time pop-ups,
 * chosen by stage progress, preference flags and VIP state. Handlers registered in OnEnable and
 * removed in OnDisable let other pages refresh the level-up marker, refresh the weapon view, or
 * close the VIP task panel. IsCanPopVip is a one-shot gate: the delete-video paths set it, and
 * PopVip or OpenThreeVip consume it.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using FrameWork.Commercialization;
using Ixvovik;
using SDK;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class WeaponDisplayPage : PageBase
{
    /// <summary>
    /// Storage data for the primary weapon, set by RefreshData; RefreshUI skips the weapon widgets
    /// when it is null.
    /// </summary>
    private WeaponData weapondata { get; set; }

    /// <summary>
    /// Rotation and position passed to RefeshWeaponModel at the end of every ShowWeapon call.
    /// </summary>
    public Vector3 _Rotate = new Vector3(340f, 8.4f, 19.6f);

    public Vector3 _Postation = new Vector3(-0.24f, -0.04f, -1.04f);

    public Player3DShow PlayerWeaponShow;

    public RawImage _3Dshow;

    public GameObject DownLoading;

    public Image Vip_BG;

    public RenderTexture _3DTexture;

    /// <summary>
    /// Id most recently passed to ShowWeapon.
    /// </summary>
    private int _RecordID;

    public WeaponSystemPro[] _weaponpro;

    public Image WeaponRed;

    public Text WeaponImageText;

    public GameObject[] FreeVideo;

    /// <summary>
    /// Transforms spun one at a time by StartRotate; a is the index of the current one.
    /// </summary>
    public Transform[] _rotate;

    public Text _Name;

    public GameObject button;

    /// <summary>
    /// Duration of each StartRotate spin; WaiteTime is the pause that follows it.
    /// </summary>
    public float time = 0.5f;

    public float WaiteTime = 0.5f;

    public Transform _MissBtn;

    public Image WeaponRed2;

    public Text HaveLeveup;

    public GameObject DeleteVideoObj;

    public GameObject DeleteVideobtn;

    public GameObject VipBtn;

    public GameObject VipTaskObj;

    public Text DimText;

    public Text Moneytext;

    public GameObject FreeWeaponRed;

    public Animator FreeWeaponSclace;

    public GameObject DeleteVideoRedIcon;

    private bool IsQianDao;

    private int a;

    /// <summary>
    /// Target Y angle of each spin.
    /// </summary>
    public float angles;

    public GameObject _FreeVideoIcon;

    /// <summary>
    /// One-shot gate read by PopVip and OpenThreeVip; set by ClickDeleteVideoBtn and by the
    /// remove-ads purchase reward.
    /// </summary>
    private bool IsCanPopVip = false;

    public override void Init(params object[] options)
    {
        // Promotion 11 supplies the diamond count and price shown for removing ads;
        // ClickBuyDeleteVideo buys the same entry.
        promotion dataById = DAO<promotion>.GetById(11);
        if (dataById != null)
        {
            this.DimText.text = "x " + dataById.diamond;
            this.Moneytext.text = StaticVoidCtrl.GetMoneyFuhao(dataById);
        }
        AdvertisingManager.Instance.ExcuteInsertAdvertisement();
        this.RefreshData();
        this.RefreshUI();
        // Tutorial refresh is skipped in the black-list and re-mode tutorial phases, and the UI
        // tutorial is not created in the third skill phase.
        if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialBlackListMode && GlobalMiscData.TutorialPhase != TutorialPhase.TutorialReMode)
        {
            GlobalMiscData.Instance.RefreshTutorialPhaseAtLevelEnd(delegate
            {
                if (GlobalMiscData.TutorialPhase != TutorialPhase.TutorialSkillThird)
                {
                    TutorialManager.CreateUITutorial();
                }
            });
        }
        this.IsShowFreeVideo();
        // Child 1 of the mission button is its red dot, shown when any daily task has status 2.
        if (this.RefreshTaskRed())
        {
            this._MissBtn.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            this._MissBtn.GetChild(1).gameObject.SetActive(false);
        }
        base.Init(options);
        this.ChangeSclace();
        // Only the first matching branch of this chain runs per Init, so at most one of these
        // pop-ups appears; WelfareAdvertising runs only when none of them match.
        if (StageManager.Instance.IsStageLevelWin(100104) && PushgitManager.Instance.IsPopVip && !VipController.Instance.hasSubTestVip && !VipController.Instance.isVip && SurvivalModePage.enterMode == SurvivalModePage.EnterMode.BattleBackFail)
        {
            PageManager.Instance.PopPage("FreeVipPopPage_One", new object[0]);
            PushgitManager.Instance.SetVipTimeCD(600f);
        }
        else if (PlayerPrefs.GetInt("FirseWin100103", 0) == 0 && StageManager.Instance.IsStageLevelWin(100103) && PushgitManager.Instance._dateTime != new DateTime(1970, 1, 1, 0, 0, 0))
        {
            this.PopQiandao();
            if (this.IsQianDao)
            {
                PageManager.Instance.PopPage("Sign7PopPage", new object[0]);
            }
            PlayerPrefs.SetInt("FirseWin100103", 10);
        }
        else if (PlayerPrefs.GetInt("FirseWin100104NoPopDeleteVideo", 0) == 0 && StageManager.Instance.IsStageLevelWin(100104))
        {
            this.ClickDeleteVideoBtn();
            PlayerPrefs.SetInt("FirseWin100104NoPopDeleteVideo", 1);
        }
        else if (PlayerPrefs.GetInt("FirseWin100110", 0) == 0 && StageManager.Instance.IsStageLevelWin(100110))
        {
            // The flag is set only for non-VIP users, so for a VIP this branch matches on every
            // Init and the advertisement fallback is not reached.
            if (!VipController.Instance.hasSubTestVip && !VipController.Instance.isVip)
            {
                this.OpenVipTaskobj();
                PlayerPrefs.SetInt("FirseWin100110", 1);
            }
        }
        else
        {
            AdvertisingManager.Instance.WelfareAdvertising();
        }
        if (WeaponPartUpgradeManager.Instance.IsHaveLevelUp)
        {
            this.HaveLeveup.gameObject.SetActive(true);
        }
        else
        {
            this.HaveLeveup.gameObject.SetActive(false);
        }
        // The free weapon marker and its Animator depend only on stage 100110 being won.
        if (StageManager.Instance.IsStageLevelWin(100110))
        {
            this.FreeWeaponRed.gameObject.SetActive(true);
            this.FreeWeaponSclace.enabled = true;
        }
        else
        {
            this.FreeWeaponRed.gameObject.SetActive(false);
            this.FreeWeaponSclace.enabled = false;
        }
        // Only the key's existence matters; ClickDeleteVideoBtn stores an empty string under it.
        if (PlayerPrefs.HasKey("ClickDeleteVideoRedIcon"))
        {
            this.DeleteVideoRedIcon.SetActive(false);
        }
        else
        {
            this.DeleteVideoRedIcon.SetActive(true);
        }
    }

    private void OnEnable()
    {
        // Each registration is paired with an UnRegEvent in OnDisable that uses the same handler
        // method.
        EventDispatcher.RegEvent("WeaponDisplayPage_PopVip", new EventDispatcher.OnEvent(this.PopVip));
        EventDispatcher.RegEvent("WeaponDisplayPage_CloseFreeVipWeapon", new EventDispatcher.OnEvent(this.CloseFreeVipWeapon));
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, new EventDispatcher.OnEvent(this.RefashHavelevelUp));
        EventDispatcher.RegEvent(UIEventKeyDef.UI_DisplayWeapon_Refresh, new EventDispatcher.OnEvent(this.UI_DisplayWeapon_Refresh));
    }

    private object[] UI_DisplayWeapon_Refresh(bool b, params object[] obj)
    {
        // RefreshUI only tests IsBuyStageLevel10 against zero, so storing 10 hides VipBtn on every
        // later refresh.
        PlayerPrefs.SetInt("BuyFreeVip_IsCanShow", 1);
        PlayerPrefs.SetFloat("IsBuyStageLevel10", 10f);
        this.VipBtn.gameObject.SetActive(false);
        this.RefreshUI();
        return null;
    }

    private void OnDisable()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_DisplayWeapon_Refresh, new EventDispatcher.OnEvent(this.UI_DisplayWeapon_Refresh));
        EventDispatcher.UnRegEvent("WeaponDisplayPage_PopVip", new EventDispatcher.OnEvent(this.PopVip));
        EventDispatcher.UnRegEvent("WeaponDisplayPage_CloseFreeVipWeapon", new EventDispatcher.OnEvent(this.CloseFreeVipWeapon));
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, new EventDispatcher.OnEvent(this.RefashHavelevelUp));
        // Stops tweens targeted at _MissBtn.
        ShortcutExtensions.DOKill(this._MissBtn, false);
    }

    private object[] RefashHavelevelUp(bool b, params object[] obj)
    {
        if (WeaponPartUpgradeManager.Instance.IsHaveLevelUp)
        {
            this.HaveLeveup.gameObject.SetActive(true);
        }
        else
        {
            this.HaveLeveup.gameObject.SetActive(false);
        }
        return null;
    }

    private bool RefreshTaskRed()
    {
        // Returns true at the first daily task with status 2; an empty list gives false.
        for (int i = 0; i < SystemTaskManager.Instance.GetDailyTask().Count; i++)
        {
            if (SystemTaskManager.Instance.GetDailyTask()[i].serverData.status == 2)
            {
                return true;
            }
        }
        return false;
    }

    private void PopQiandao()
    {
        // Read yields text that is split on '/' into year, month and day parts and compared with
        // PushgitManager's _dateTime; null leaves IsQianDao unchanged.
        string text = Sign7PopPage.Read();
        if (text != null)
        {
            string[] array = text.Split(new char[]
            {
                '/'
            });
            DateTime dateTime = PushgitManager.Instance._dateTime;
            int num = Convert.ToInt32(dateTime.ToString("yyyy"));
            int num2 = Convert.ToInt32(dateTime.ToString("MM"));
            int num3 = Convert.ToInt32(dateTime.ToString("dd"));
            int num4 = Convert.ToInt32(array[0]);
            int num5 = Convert.ToInt32(array[1]);
            int num6 = Convert.ToInt32(array[2]);
            // Parts are compared one at a time, so any later year, month or day sets IsQianDao:
            // same year and month with day 11 against a stored 10 gives true, and all-equal parts
            // give false.
            if (num - num4 > 0 || num2 - num5 > 0 || num3 - num6 > 0)
            {
                this.IsQianDao = true;
            }
            else
            {
                this.IsQianDao = false;
            }
        }
    }

    public void ChangeSclace()
    {
    }

    private void RefreshData()
    {
        // Looks up storage data for the role's primary weapon id; the result may be null.
        this.weapondata = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
    }

    private void RefreshUI()
    {
        if (this.weapondata != null)
        {
            this.ShowWeapon(this.weapondata.weaponInfo.id);
            for (int i = 0; i < this._weaponpro.Length; i++)
            {
                this._weaponpro[i].init(this.weapondata.weaponInfo.id, this.weapondata);
            }
            this.ShowWeaponRed();
            this.StartRotate();
            this._Name.text = Localization.Instance.GetText(this.weapondata.weaponInfo.name);
        }
        // VipBtn hides once IsBuyStageLevel10 is nonzero or the user holds either VIP
        // subscription.
        if (PlayerPrefs.GetFloat("IsBuyStageLevel10", 0f) != 0f || VipController.Instance.hasSubTestVip || VipController.Instance.isVip)
        {
            this.VipBtn.SetActive(false);
        }
        else
        {
            this.VipBtn.SetActive(true);
        }
        // The remove-ads button hides only when ads are already removed and the user is also VIP.
        if (AdvertisingManager.Instance.IsInvalidate && (VipController.Instance.hasSubTestVip || VipController.Instance.isVip))
        {
            this.DeleteVideobtn.SetActive(false);
        }
        else
        {
            this.DeleteVideobtn.SetActive(true);
        }
    }

    public void StartRotate()
    {
        // Kills tweens targeted at this page first, so a second call from RefreshUI restarts the
        // loop instead of running two loops.
        DOTween.Kill(this, false);
        // Spins _rotate[a] to Y = angles over time seconds and snaps it back to zero. A
        // zero-to-zero tween over WaiteTime then serves as a pause, after which a moves to the
        // next transform and the method calls itself: with three transforms, a runs 0, 1, 2, 0.
        TweenSettingsExtensions.OnComplete<TweenerCore<Vector3, Vector3, VectorOptions>>(DOTween.To(() => _rotate[a].eulerAngles, delegate (Vector3 temp)
        {
            _rotate[a].eulerAngles = temp;
        }, new Vector3(0f, angles, 0f), time).SetTarget(this), delegate
        {
            _rotate[a].eulerAngles = new Vector3(0f, 0f, 0f);
            TweenSettingsExtensions.OnComplete<TweenerCore<Vector3, Vector3, VectorOptions>>(DOTween.To(() => _rotate[a].eulerAngles, delegate (Vector3 temp)
            {
                _rotate[a].eulerAngles = temp;
            }, new Vector3(0f, 0f, 0f), WaiteTime).SetTarget(this), delegate
            {
                a++;
                if (a == this._rotate.Length)
                {
                    a = 0;
                }
                StartRotate();
            });
        });
    }

    public void ShowWeapon(int id)
    {
        this._RecordID = id;
        this.PlayerWeaponShow._weaponParent.SetActive(true);
        WeaponInfo byId = DAO<WeaponInfo>.GetById(id);
        string name = byId.prefab_name;
        // The bundle name lowercases prefab_name: Xy gives WeaponsUI/weapon_xy_ui.ab under
        // Util.DataPath, while the resource path below keeps the original case.
        string text = Util.DataPath + "WeaponsUI/weapon_" + name.ToLower() + "_ui.ab";
        bool flag = File.Exists(text);
        // During hot update, a missing bundle shows DownLoading and skips the model, but
        // RefeshWeaponModel still runs at the end.
        if (!flag && CommonConstants.isHotUpdata)
        {
            if (this.DownLoading != null)
            {
                this.DownLoading.SetActive(true);
            }
        }
        else
        {
            GameObject gameObject = null;
            string sPackFileName = Constant.UIGunPreViewPath + "weapon_" + name + "_UI";
            gameObject = (ResManager.GetInstance().Load(sPackFileName) as GameObject);
            string name2 = "weapon_" + name;
            // If the first load fails under hot update, LoadGunsUIByName is asked for the
            // lowercased bundle and the load is tried again; if it still returns null, the render
            // texture is not assigned.
            if (gameObject == null && CommonConstants.isHotUpdata)
            {
                ResManager.GetInstance().LoadGunsUIByName(name2.ToLower());
            }
            gameObject = (ResManager.GetInstance().Load(sPackFileName) as GameObject);
            if (gameObject != null)
            {
                this.PlayerWeaponShow.RefreshWeapon(id, 0);
                this._3Dshow.texture = this._3DTexture;
            }
            bool flag2 = false;
            // These two weapon ids show Vip_BG and pass true to startRote.
            if (id == 102522 || id == 103522)
            {
                flag2 = true;
                this.Vip_BG.enabled = true;
            }
            else
            {
                this.Vip_BG.enabled = false;
            }
            this.PlayerWeaponShow.startRote(flag2);
            // Finds the model by path under Player3D/WeaponModel/RotateRoot, which must have a
            // child at index 0, and plays WeaponPartShow at once with no blend.
            Animator componentInChildren = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").GetChild(0).GetComponentInChildren<Animator>();
            componentInChildren.CrossFadeInFixedTime("WeaponPartShow", 0f, -1);
        }
        this.PlayerWeaponShow.RefeshWeaponModel(this._Postation, this._Rotate);
    }

    public void EnterMission()
    {
        PageManager.Instance.GoPage("NewMissionPage", new object[0]);
    }

    public void IsShowFreeVideo()
    {
        if (AdvertisingManager.Instance.IsHaveFreeStoreVideo())
        {
            this._FreeVideoIcon.SetActive(true);
        }
        else
        {
            this._FreeVideoIcon.SetActive(false);
        }
    }

    public void GoSurvivalModePage()
    {
        // enterMode is set to UIEnter before navigating; Init tests the same field for
        // BattleBackFail.
        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIEnter;
        StageSelect cacheStageSelect = new StageSelect(1, ChapterType.Normal, 1, LevelType.Normal);
        StageLevel stageLevel = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where chapter_id={0} and stage_no={1}", cacheStageSelect.cIndex, cacheStageSelect.lIndex));
        if (cacheStageSelect.cIndex == 1 && cacheStageSelect.cType == ChapterType.Normal && cacheStageSelect.lIndex == 1 && cacheStageSelect.lType == LevelType.Normal)
        {
            PageManager.Instance.GoPage("SurvivalModePage", new object[0]);
        }
        else
        {
            PageManager.Instance.GoPage("SurvivalModePage", new object[0]);
        }
    }

    public void GoPropPage()
    {
        PageManager.Instance.GoPage("PropPage", new object[0]);
    }

    public void GoStore()
    {
        // Opens the store page with argument 1.
        PageManager.Instance.GoPage("StorePageLS", new object[]
        {
            1
        });
    }

    public void GoWeaponSystemPage()
    {
        PageManager.Instance.GoPage("WeaponSystemPage", new object[0]);
    }

    public void GoUpgrade()
    {
        // Removes the displayed model before leaving; the part page receives 2, the weapon id and
        // the matching PurchaseItem's order - 1.
        this.PlayerWeaponShow.Deletemodel();
        StageSelect stageSelect = StageSelect.Default;
        StageLevel stageLevelWithStageSelect = StageManager.Instance.GetStageLevelWithStageSelect(stageSelect);
        PageManager.Instance.GoPage("Weaponpartinfopage", new object[]
        {
            2,
            this.weapondata.weaponInfo.id,
            DAO<PurchaseItem>.GetById(this.weapondata.weaponInfo.id).order - 1
        });
    }

    public void ShowWeaponRed()
    {
        // Red dots and the count text follow WeaponShowRedNum; the free-video markers use the same
        // check as IsShowFreeVideo.
        int num = StorageManager.Instance.WeaponShowRedNum(this.weapondata.weaponInfo.id);
        if (num > 0)
        {
            WeaponRed.gameObject.SetActive(true);
            this.WeaponRed2.gameObject.SetActive(true);
            WeaponImageText.text = num.ToString();
        }
        else
        {
            WeaponRed.gameObject.SetActive(false);
            this.WeaponRed2.gameObject.SetActive(false);
        }
        if (AdvertisingManager.Instance.IsHaveFreeStoreVideo())
        {
            for (int i = 0; i < this.FreeVideo.Length; i++)
            {
                this.FreeVideo[i].gameObject.SetActive(true);
            }
            return;
        }
        for (int j = 0; j < this.FreeVideo.Length; j++)
        {
            this.FreeVideo[j].gameObject.SetActive(false);
        }
    }

    private object[] PopVip(bool b, params object[] obj)
    {
        // Shows BuyVip once per arming of the gate, clearing it first; a user with a test
        // subscription never sees it.
        if (this.IsCanPopVip && !VipController.Instance.hasSubTestVip)
        {
            this.IsCanPopVip = false;
            PageManager.Instance.PopPage("BuyVip", new object[0]);
        }
        return null;
    }

    public void OpenThreeVip()
    {
        // A current VIP gets an information pop-up, and the gate is cleared.
        if (VipController.Instance.isVip)
        {
            SimplePopPage.Options options = new SimplePopPage.Options();
            options.style = SimplePopPage.Style.OneBtn;
            options.title = string.Empty;
            options.content = Localization.Instance.GetText("promname24");
            options.tipMBtn = Localization.Instance.GetText("Equip014");
            options.actionMBtn = delegate ()
            {
            };
            HudManager.Instance.PopSimplePopView(options);
            this.IsCanPopVip = false;
            return;
        }
        // Without the gate nothing happens. Otherwise a test subscription starts if none exists,
        // or else a weekly one, and then ShowLevelEP is broadcast.
        if (this.IsCanPopVip)
        {
            this.IsCanPopVip = false;
            if (!VipController.Instance.hasSubTestVip)
            {
                VipController.Instance.Subscribe(VipType.Test);
                EventDispatcher.SendEvent("ShowLevelEP", new object[0]);
                return;
            }
            VipController.Instance.Subscribe(VipType.Week);
            EventDispatcher.SendEvent("ShowLevelEP", new object[0]);
        }
    }

    public void ClickDeleteVideoBtn()
    {
        // There are three cases. With ads removed and no VIP, the gate is armed and the event
        // handled by PopVip is raised. With ads not removed, the purchase panel opens on top. With
        // ads removed and VIP, nothing is shown. In every case the red icon is cleared for good.
        if (AdvertisingManager.Instance.IsInvalidate && !VipController.Instance.hasSubTestVip && !VipController.Instance.isVip)
        {
            this.IsCanPopVip = true;
            EventDispatcher.SendEvent("WeaponDisplayPage_PopVip", new object[0]);
        }
        else if (!AdvertisingManager.Instance.IsInvalidate)
        {
            SniperSDKMgr.GetInstance().gaManager.CloseADClick();
            this.DeleteVideoObj.SetActive(true);
            this.DeleteVideoObj.transform.SetAsLastSibling();
        }
        PlayerPrefs.SetString("ClickDeleteVideoRedIcon", string.Empty);
        this.DeleteVideoRedIcon.SetActive(false);
    }

    public void CloseDeleteVideoBtn()
    {
        this.DeleteVideoObj.SetActive(false);
    }

    public void ClickBuyDeleteVideo()
    {
        promotion p = DAO<promotion>.GetById(11);
        if (p != null)
        {
            SniperSDKMgr.GetInstance().gaManager.CloseADBuy();
            // Buys with the promotion's google_play entry, and only on success are the diamonds
            // added. Only inside that reward callback are the gate armed, the award page shown,
            // the panel closed and IsBuyDeleteVideo set.
            AdvertisingManager.Instance.InvalidateInsertAdvertising(p.google_play, delegate ()
            {
                DGAddService.Instance.AddReward(0, p.diamond, delegate (AddMoney money)
                {
                    this.IsCanPopVip = true;
                    PageManager.Instance.PopPage("NewAchievementsPopPage", new object[]
                    {
                    p.diamond
                    });
                    this.DeleteVideoObj.SetActive(false);
                    PlayerPrefs.SetInt("IsBuyDeleteVideo", 1);
                    EventDispatcher.SendEvent("AchievementsPopPage_ShowDeleteVideoAward", new object[0]);
                });
            });
        }
    }

    public void OpenVipTaskobj()
    {
        this.VipTaskObj.SetActive(true);
        // SetAsLastSibling draws the panel above its siblings.
        this.VipTaskObj.transform.SetAsLastSibling();
    }

    public void CloseVipTaskobj()
    {
        this.VipTaskObj.SetActive(false);
    }

    /// <summary>
    /// Handler for WeaponDisplayPage_CloseFreeVipWeapon; like the other handlers here, it returns
    /// null.
    /// </summary>
    private object[] CloseFreeVipWeapon(bool b, params object[] obj)
    {
        this.CloseVipTaskobj();
        return null;
    }
}
