/*
 * Runs a timed bt state for the local player's sniper weapon. Adrenaline fills the bt value and
 * allows opening. OpenBtState, called directly or by the B key, stores and clears the weapon's
 * bullet skill, refills the clip, picks a 20 or 25 second duration and may slow time, then Invoke
 * chains AniendBt and OpenScoper; only OpenScoper starts the countdown. Update runs the countdowns
 * on Time.realtimeSinceStartup, so they keep real speed at timeScale 0.1, and ends the state
 * through QuitBtState, as UseBtBullet also does on the third shot. QuitBtState restores time
 * scale, bullet skill and pulse effect.
 */
using System.Collections.Generic;
using Ixvovik;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks.Unity.UnityAnimator;
using UnityEngine.UI;

/// <summary>
/// 霸体管理
/// </summary>
public class BtManager : MonoBehaviour
{
    private static BtManager _instance;
    public static BtManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Bt duration in seconds; OpenBtState overwrites it on each use, and Update compares real
    /// elapsed time against it.
    /// </summary>
    float btlastTime = 20;
    private float _btlastTimer;
    private float btCdTime = 2;
    private float _btCdTimer;

    
    public int FullBtValue = 3;
    public float perVtimer;
    /// <summary>
    /// Length in real seconds of the countdown shown while isInPerCd is set; when it runs out the
    /// bt value drops to zero.
    /// </summary>
    private float perValueTimer = 4;
    float startBtTime;
    /// <summary>
    /// Shots left in the current bt state; UseBtBullet counts it down and QuitBtState refills it to
    /// 3.
    /// </summary>
    private int btbullet = 3;
    public bool CanOpenbt = false;
    public bool isShowbtbtn
    {
        get { return _isshowbtbtn; }
        set { _isshowbtbtn = value; }
    }

    private bool _isInBt;

    public bool isInBt
    {
        get { return _isInBt; }
    }

    public AIPlayerBase player;

    bool isInPerCd;


    public Color two;
    public Color three;
    bool CanAddBtValue = true;
    bool _isshowbtbtn = false;
    /// <summary>
    /// Bullet skill id taken off the weapon on opening and written back on quitting, so the weapon
    /// fires without its skill during bt.
    /// </summary>
    int bulletskillid;
    private int _curbtValue;

    public int CurbtValue
    {
        get { return _curbtValue; }
    }

    private int BtUseCount;
    private bool isincd = false;
    float startpertimer;
    bool canAddValue;
    bool PreParBt;

    /// <summary>
    /// Set by OpenScoper once the opening stages finish; while true, Update runs the bt duration
    /// countdown.
    /// </summary>
    bool siStartTimerLast;

	void Awake () 
    {
        _instance = this;
        // Each PulseEffect row is stored under its id; Dictionary.Add throws if two rows share an
        // id.
        List<PulseEffect> datas = DAO<PulseEffect>.GetAllInfos("PulseEffect");
        if (datas.Count > 0)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                PulseEffectDict.Add(datas[i].id, datas[i]);
            }
        }
	}

    public void OnDestroy()
    {
        _instance = null;
    }

    void Update()
    {
        // Per-value countdown, paused while bt is active. Example: started at 100 s real time, at
        // 102.5 s the bar shows 1.5 of 4; at 104 s the value is cleared to zero.
        if (isInPerCd && !isInBt)
        {
            perVtimer = Time.realtimeSinceStartup;

            PVEUIManager.Instance.indicator.ShowBtValue(perValueTimer - (perVtimer - startpertimer), perValueTimer, two);
            if (perVtimer - startpertimer >= perValueTimer)
            {
                startpertimer = 0;
                perVtimer = 0;
                _curbtValue = 0;
                isInPerCd = false;
                PVEUIManager.Instance.indicator.ShowBtValue(0, perValueTimer, two);

                PVEUIManager.Instance.indicator.ShowBtVNUM(_curbtValue);

            }
        }
        // Bt duration countdown. Example: a bolt weapon gives 25 s; started at 50 s, the bar shows
        // 10 remaining at 65 s and QuitBtState runs at 75 s. isInPerCd is cleared here so the
        // per-value countdown stays off after bt.
        if (siStartTimerLast)
        {
            isInPerCd = false;
            _btlastTimer  = Time.realtimeSinceStartup;

            PVEUIManager.Instance.indicator.ShowBtValue(btlastTime - (_btlastTimer - startBtTime), btlastTime, three);

            if (_btlastTimer - startBtTime >= btlastTime)
            {
                startBtTime = 0;
                QuitBtState();
                CanAddBtValue = true;
                _btlastTimer = 0;
            }
        }

        // B opens bt from the keyboard, going through the same checks as any other call.
        if (Input.GetKeyDown(KeyCode.B))
        {
            OpenBtState();
        }
        

        if (Input.GetKeyDown(KeyCode.A))
        {
            OnbtValueChange(1);
        }
    }

    int CaculeReduceNum(float a)
    {
        if (a > 0 && a <= 0.2)
        {
            return 5;
        }
        else if (a > 0.2 && a <= 0.4)
        {
            return 4;
        }
        else if (a > 0.4 && a <= 0.6)
        {
            return 3;
        }
        else if (a > 0.6 && a <= 0.8)
        {
            return 2;
        }
        else if (a > 0.8 && a <= 1)
        {
            return 1;
   
        }
        return 0;
    }

    public void OnbtValueChange(int ChangeValue)
    {
    }

    
    /// <summary>
    /// Fills the bt value and allows one OpenBtState; CanAddBtValue stays false until bt ends and
    /// Hide runs. An active hold-breath icon is ended too.
    /// </summary>
    public void Adrenaline()
    {
        CanOpenbt = true;
        if (HeartCD.Instance.Isbx)
        {
            BattleControl.Instance.EndBreathIcon();
        }

        _curbtValue = FullBtValue;
        CanAddBtValue = false;
        PVEUIManager.Instance.indicator.ShowBtValue(1, 1,three);
        PVEUIManager.Instance.control.showBtBtn();
        isInPerCd = false;
        PVEUIManager.Instance.indicator.ShowBtVNUM(_curbtValue);
    }

    /// <summary>
    /// 打开霸体
    /// </summary>
    public void OpenBtState()
    {
        // The player is fetched before the check because the reload test needs its weapon.
        player = Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
        if (BtManager.Instance.CanOpenbt && !player._weaponManager.MasterWeapon.IsReloading)
        {
            PVEUIManager.Instance.ReloadMove.Play("ReloadCome");
            PVEUIManager.Instance.control.btn_fire.SetActive(false);
            PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(false);
            PVEUIManager.Instance.control.proskill.GetComponent<Animator>().CrossFadeInFixedTime("PropSkillsOut",0);
            PVEUIManager.Instance.control.SniperSlider.enabled = false;
            PVEUIManager.Instance.control.ShadeLayer.SetActive(true);
            PVEUIManager.Instance.control.ShowSkillMask(true);
            player = Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
            // Saved before being zeroed; QuitBtState writes this value back, so swapping these two
            // lines would lose the skill.
            bulletskillid = player._weaponManager.MasterWeapon.BulletSkillID;
            player._weaponManager.MasterWeapon.BulletSkillID = 0;
            // Refills the magazine to a full charge for the bt shots.
            player._weaponManager.MasterWeapon.CurrAmmo = player._weaponManager.MasterWeapon._ammoPerCharge;
            if (player._weaponManager.MasterWeapon.WeaponInfo.isbolt == 0)
            {
                btlastTime = 20f;
            }
            else
            {
                btlastTime = 25f;
            }
            _isInBt = true;
            BtManager.Instance.CanOpenbt = false;
            _curbtValue = FullBtValue;
            PVEUIManager.Instance.indicator.OnBtvalueChange();
            Debug.Log("---------------------------jinrubati-----------------");
            // Pulse effect 5 is applied to the weapon's sway for the bt duration; if key 5 is
            // missing, TryGetValue leaves the default value.
            PulseEffectDict.TryGetValue(5, out _curPulseEffect);
            (player._weaponManager.MasterWeapon as Weapon_Snipe).BtResretWaggle(_curPulseEffect);
            CanAddBtValue = false;
            PVEUIManager.Instance.control.BtStateHideReload();
            PVEUIManager.Instance.control.PlayerReloadHideBtn(false);
            // Slow motion at 0.1 only when bt starts while aiming; QuitBtState sets timeScale back
            // to 1 either way.
            if (player._weaponManager.MasterWeapon.IsAiming)
            {
                Time.timeScale = 0.1f;
            }
            PVEUIManager.Instance.control.OnCloseScopr();
            player.AcOwner._aniAgent.CrossFade("Base.Props.Skill_4",0.2f);
            Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.PlayBtStart();
            // Opening runs in stages: AniendBt after 0.93 s, then OpenScoper 1.11 s after that,
            // which starts the countdown.
            Invoke("AniendBt",0.93f);
            if (HeartCD.Instance.Isbx)
            {
                BattleControl.Instance.EndBreathIcon();
            }

            // Any loaded special bullet type is reset to None and removed from the skill UI.
            if (player._weaponManager.MasterWeapon._WeaponBulletType != 0)
            {
                player._weaponManager.MasterWeapon._WeaponBulletType = WeaponBulletType.None;
                PVEUIManager.Instance.control.UnloadSkillForUI(null);

            }
        }
        else
        {
            Debug.Log("霸体能量不足");
        }
    }

    public void AniendBt()
    {
        PVEUIManager.Instance.control.btn_fire.gameObject.SetActive(false);
        Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.PlayBtContinue();
        PVECameraController.Instance.ShowBtEffect();
        PVEUIManager.Instance.ColBtEffect(true);
        // Counts bt openings; BtUse reads it and ClearBtCount resets it.
        BtUseCount++;
        PVEUIManager.Instance.indicator.ShBtmask(true);
        Invoke("OpenScoper", 1.11f);
        HeartChanged.Instance.Heart.SetActive(false);
    }

    public void OpenScoper()
    {
        // The bt timer starts here, after both opening delays, so animation time is not counted
        // against btlastTime.
        startBtTime = Time.realtimeSinceStartup;
        siStartTimerLast = true;
        PVEUIManager.Instance.control.SniperSlider.gameObject.SetActive(true);
        PVEUIManager.Instance.control.OtherStaOpenScope();
        PVEUIManager.Instance.control.ShadeLayer.SetActive(false);
        PVEUIManager.Instance.control.SniperSlider.enabled = true;
        PVEUIManager.Instance.ReloadMove.Play("ReloadOut");
    }

    /// <summary>
    /// 将自身周围的敌人滤镜化
    /// </summary>
    void AliveEnemySelfBlur()
    {
        List<Pawn> alivepawns = Pawn.AlivedPawns;
        for (int i = 0; i < alivepawns.Count; i++)
        {
            (alivepawns[i] as ActionController).SelfBlurEffect(1.0f);
        }
    }

    /// <summary>
    /// 退出霸体状态
    /// </summary>

    public void QuitBtState()
    {
        // The guard stops a second call, from the timer or from UseBtBullet, from repeating the
        // teardown; it also means player and bulletskillid were set by OpenBtState.
        if(!isInBt)
            return;
        PVECameraController.Instance.Bteffectend();
        PVEUIManager.Instance.ColBtEffect(false);
        Ixvovik.ActorManager.Instance.LocalPlayer._aiAgent._sndEffect.PlayBtEnd();
        HeartChanged.Instance.ProcessImage.fillAmount = 1;
        CanOpenbt = false;
        Time.timeScale = 1;
        _curbtValue = 0;
        Debug.Log("quit bt state");
        _isInBt = false;
        siStartTimerLast = false;
        PVEUIManager.Instance.indicator.ShowBtVNUM(_curbtValue);
        btbullet = 3;
        PVEUIManager.Instance.indicator.ShowBtValue(0, perValueTimer,two);
        PVEUIManager.Instance.indicator.ShowBtBullet(btbullet);
        PVEUIManager.Instance.control.HideBtBtn();
        PVEUIManager.Instance.indicator.ShBtmask(false);
        PVEUIManager.Instance.control.BtStateShowReload();
        PVEUIManager.Instance.indicator.btNum = 0;
        PVEUIManager.Instance.control.ShowSkillMask(false);
        PVEUIManager.Instance.control.proskill.GetComponent<Animator>().CrossFadeInFixedTime("PropSkillsCome",0);
        // The sway returns to the pulse effect for the current heart state, keyed one above
        // WhichHeartSta's value, so state 2 looks up id 3.
        PulseEffectDict.TryGetValue((int)HeartBeatingManager.Instance.WhichHeartSta() + 1, out _curPulseEffect);
        player._weaponManager.MasterWeapon.BulletSkillID = bulletskillid;
        (player._weaponManager.MasterWeapon as Weapon_Snipe).HbResretWaggle(_curPulseEffect);
        // CanAddBtValue becomes true again 0.3 s later in Hide.
        Invoke("Hide",0.3f);
    }

    public void Hide()
    {
        CanAddBtValue = true;
        PVEUIManager.Instance.indicator.Hideheadshootshow();
    }

    public void UseBtBullet()
    {
        // Example: three calls during bt give 2, 1, then 0, which quits; QuitBtState refills
        // btbullet to 3 before the count is shown, so the display reads 3. Outside bt the count
        // stays at 0.
        btbullet--;
        if (btbullet <= 0)
        {
            btbullet = 0;
            QuitBtState();
        }

        PVEUIManager.Instance.indicator.ShowBtBullet(btbullet);
    }


    public void ClearBtCount()
    {
        BtUseCount = 0;
    }


    public int BtUse()
    {
        return BtUseCount;
    }

    private Dictionary<int, Ixvovik.PulseEffect> PulseEffectDict = new Dictionary<int, PulseEffect>();
    private PulseEffect _curPulseEffect = new PulseEffect();
}
