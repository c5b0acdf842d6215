/*
 * Drives the in-battle HUD: burst-gauge widgets, hit and kill flashes, floating damage numbers,
 * kill-type icons, teammate panels, the shot cooldown ring, the energy warning and the staged
 * level-task tracker. Other systems push events in through the public methods, which set UI state
 * and flags. Update then advances the timers that hold and fade the kill-type icon and count down
 * the cooldown ring, using unscaled time so these keep running while Time.timeScale is 0; the
 * energy warning timer uses scaled time. The task tracker reads LevelResult rows for the current
 * level and steps through them with the lenght cursor, moving on when flags or counters set by
 * callers match. Awake caches the local player that the cooldown ring and the task popups use.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class BattleIndicator : MonoBehaviour
{
    public GameObject btshow;
    public GameObject btmask;
    public Text btvalue;
    /// <summary>
    /// Burst-count markers; ShowBtVNUM maps counts 1 to 3 onto indices 0 to 2, so the array needs
    /// at least three entries.
    /// </summary>
    public GameObject[] btvlueshow;
    /// <summary>
    /// Bullet icons for the burst; ShowBtBullet lights the first k of them.
    /// </summary>
    public GameObject[] btbullet;
    public Image Btprogress;
    /// <summary>
    /// Progress shown for type 28 tasks, set through SetExcuteNUm.
    /// </summary>
    int executenum;
    public Label TaskLabel;
    public Text TaskNumCount;
    public ComboManager comboManager;
    public WarningIndicator warningIndicator;
    public DamageFromIndicator damageFromIndicator;
    public PlayerBeHitShow playerBeHitShow;
    public HealthIndicator healthIndicator;
    AudioSource fullenergy;
    bool isfull = false;
    public Text spText;
    public string HeadShoot = "HeadShoot";
    public string Continuity = "ContinuityKill";
    public string ChestKill = "ChestKill";
    public string LimbaKill = "LimbaKill";
    public float IconDeleteTime = 1f;
    public Text timmer;
    public GameObject damageNum;
    public GameObject teamKill;
    public Color ShootHeadColor;
    public Color ShootColor;
    public Color[] damageColors;
    public GameObject scorePrefab;
    public TotalScore totalScore;
    /// <summary>
    /// Animator trigger names; ShowHitDamage picks one at random for each number.
    /// </summary>
    string[] damageNum_anis = new string[] { "up", "left", "right" };
    /// <summary>
    /// Damage-number objects spawned by ShowHitDamage, kept so DamgaeNumClear and ClearTmpText can
    /// reach the ones still on screen.
    /// </summary>
    List<GameObject> _tempList = new List<GameObject>();
    /// <summary>
    /// Teammate panels keyed by the id given to AddFixTeamMember; the OnTeamMem handlers and
    /// OnTeamKill look them up here.
    /// </summary>
    Dictionary<int, TeamUnit> teamUnits = new Dictionary<int, TeamUnit>();
    /// <summary>
    /// True right after Init or a task advance, so the next ShowTaskLabel pass only displays the
    /// task and does not test it for completion.
    /// </summary>
    bool IsInitTask = true;
    string headScore;
    string commoScore;
    /// <summary>
    /// Rows for the current level, reduced by ShowTaskLabel to one per task phase, in phase order.
    /// </summary>
    public List<LevelResult> _levelResult = new List<LevelResult>();
    bool _showEnergyWarning;
    float _warningTimer;
    public GameObject btn_weaponchange;
    public Image shootcd;
    /// <summary>
    /// Cooldown length and time left; Update draws the ring as time left divided by length.
    /// </summary>
    float _shootcd = 0f;
    float _shootCdTimer = 0f;
    AIPlayerBase player;
    public Label[] NewTaskLable;
    public Text[] NewTaskNumCount;
    public Image[] TaskBG;
    public Sprite TaskOKSprite;
    public GameObject[] Taskobj;
    public bool IsKillAll = false;
    public bool IsKilltarget = false;
    public bool IsTimeOver = false;
    public bool IsMbRun = false;
    bool canhide = true;
    public float TextShowTime = 0.1f;
    public float WaitShowTime = 2f;
    public float IconShowTime = 5f;
    public GameObject[] hsnum;
    /// <summary>
    /// Set while a headshot icon is within its IconShowTime window; cleared by Hideheadshootshow.
    /// </summary>
    bool ishsshow;
    string str;
    public Text ShootText;
    public GameObject ContinuityShow;
    public GameObject[] ContinuityNum;
    public float btNum;
    public GameObject SHowBtFire;
    public Ixvovik.ProgressBar FrendPro;
    public Sprite HeadShootIcon;
    public Sprite ChestKillIcon;
    public Sprite LimbaKillIcon;
    Sprite sp;
    public Image ShootImage;
    public CanvasGroup KillImage;
    bool IsKillImage;
    public CanvasGroup HitImage;
    bool IsHitImage;
    public Image HitFDY;
    /// <summary>
    /// One-based position of the current task in _levelResult; each completed task increments it.
    /// </summary>
    public int lenght = 1;
    bool IsFirstLevelFive = true;
    public GameObject TaskShowUIObj;
    public GameObject TaskShowUIBubble;
    public Image TaskShowUI;
    public Label TaskShowText;
    public GameObject WeaponBuble;                                             //武器弹窗
    public Image WeaponIcon;
    public Text WeaponName;
    public GameObject DaliyTask;
    public Text HitNum;
    /// <summary>
    /// Passes the value straight to the friend progress bar; Start sets it to 1.
    /// </summary>
    public void SetFrendPro(float f)
    {
        FrendPro.SetProgress(f);
    }
    /// <summary>
    /// Shows the first k bullet icons and hides the rest; with five icons and k = 2, indices 0 and
    /// 1 are shown, and k of zero or less hides them all.
    /// </summary>
    public void ShowBtBullet(int k)//爆发子弹显示
    {
        for (int i = 0; i < btbullet.Length; i++)
        {
            btbullet[i].gameObject.SetActive(false);
            if (i < k)
            {
                btbullet[i].gameObject.SetActive(true);
            }
        }
    }

    public void ShBtmask(bool isshow)//黑板
    {
        btmask.gameObject.SetActive(isshow);
    }
    public void BtVulaZero()//把爆发次数显示都隐藏
    {
        btvlueshow[0].gameObject.SetActive(false);
        btvlueshow[1].gameObject.SetActive(false);
        btvlueshow[2].gameObject.SetActive(false);
    }
    /// <summary>
    /// Hides all three markers, then shows the one for num; values outside 1 to 3 leave them all
    /// hidden.
    /// </summary>
    public void ShowBtVNUM(int num)
    {
        BtVulaZero();
        switch (num)
        {
            case 0:
                break;
            case 1:
                btvlueshow[0].gameObject.SetActive(true);
                break;
            case 2:
                btvlueshow[1].gameObject.SetActive(true);
                break;
            case 3:
                btvlueshow[2].gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Fill is the ratio a / b, so a = 30 and b = 100 gives 0.3; the number printed comes from
    /// BtManager's current value, not from a.
    /// </summary>
    public void ShowBtValue(float a, float b, Color color)//爆发次数显示
    {
        Btprogress.fillAmount = a / b;
        Btprogress.color = color;
        btvalue.text = BtManager.Instance.CurbtValue.ToString();
    }
    public void HideShowBTshow(bool show)//爆发隐藏显示
    {
        btshow.gameObject.SetActive(show);
    }
    /// <summary>
    /// Turning the flash off before on puts an already visible image through a disable and enable
    /// cycle on each call; the HitFDY marker is hidden because the kill flash takes its place.
    /// </summary>
    public void KillEnemy()
    {
        if (KillImage != null)
        {
            if (KillImage.gameObject.activeSelf)
            {
                KillImage.gameObject.SetActive(false);
            }
            KillImage.gameObject.SetActive(true);
            HitFDY.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Same off-then-on cycle as KillEnemy, for the hit flash.
    /// </summary>
    public void HitEnemy()
    {
        if (HitImage != null)
        {
            if (HitImage.gameObject.activeSelf)
            {
                HitImage.gameObject.SetActive(false);
            }
            HitImage.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Same off-then-on cycle for the HitFDY marker; Update hides it again while the kill flash is
    /// active.
    /// </summary>
    public void HitEnemyFDY()
    {
        if (HitFDY != null)
        {
            if (HitFDY.gameObject.activeSelf)
            {
                HitFDY.gameObject.SetActive(false);
            }
            HitFDY.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Headshot variant of the kill-type icon: sets the text and sprite, then restarts the
    /// ShootHeadTextShow coroutine.
    /// </summary>
    public void ShowHeadShootNum(int num)
    {
        if (!gameObject.activeSelf)
            return;
        str = Localization.Instance.GetText(HeadShoot);
        sp = HeadShootIcon;
        // Cancelling the pending hide and the running coroutine lets a new headshot restart both
        // from the beginning instead of stacking them.
        CancelInvoke("Hideheadshootshow");
        StopCoroutine("ShootHeadTextShow");
        // canhide ends up false when a headshot arrives while the previous one is still flagged as
        // shown.
        if (ishsshow == true)
        {
            canhide = false;
        }
        else
        {
            canhide = true;
        }
        ishsshow = true;
        // The timed hide is scheduled only while btNum is at most 5; above that, this call
        // schedules no hide.
        if (btNum <= 5f)
        {
            Invoke("Hideheadshootshow", IconShowTime);
        }
        StartCoroutine("ShootHeadTextShow");
    }
    /// <summary>
    /// Same icon routine as for headshots, with the chest text and sprite and without the headshot
    /// bookkeeping.
    /// </summary>
    public void ShowChestKill()
    {
        if (!gameObject.activeSelf)
            return;
        str = Localization.Instance.GetText(ChestKill);
        sp = ChestKillIcon;
        StopCoroutine("ShootHeadTextShow");
        StartCoroutine("ShootHeadTextShow");
    }
    public void ShowLimbaKill()
    {
        if (!gameObject.activeSelf)
            return;
        str = Localization.Instance.GetText(LimbaKill);
        sp = LimbaKillIcon;
        StopCoroutine("ShootHeadTextShow");
        StartCoroutine("ShootHeadTextShow");
    }
    /// <summary>
    /// Shows the icon in sprite sp at full opacity, holds it, then fades it out, with Update doing
    /// the timing through IsStartShowTime and IsStartDelete. IconDeleteTime is reset from
    /// iconDeleteTimeBase so that a restart begins a full cycle.
    /// </summary>
    IEnumerator ShootHeadTextShow()
    {
        ShootImage.sprite = sp;
        IsStartShowTime = false;
        IsStartDelete = false;
        IconDeleteTime = iconDeleteTimeBase;
        float alpha_target = 0f;
        // t is set equal to IconDeleteTime, so the ratio is 1 and the loop ends on its first pass
        // with the icon fully opaque.
        while (true)
        {
            t = IconDeleteTime;
            alpha_target = t / IconDeleteTime;
            ShootImage.gameObject.GetComponent<CanvasGroup>().alpha = alpha_target;
            if (alpha_target >= 1f)
                break;
            yield return new WaitForEndOfFrame();
        }
        // Hold phase: Update counts IconDeleteTime down in unscaled time; with a base of 1 the
        // icon stays fully visible for 1 second.
        IsStartShowTime = true;
        float temp = IconDeleteTime;
        yield return new WaitUntil(() => IconDeleteTime <= 0);
        // The hold used up IconDeleteTime, so it is restored before the fade, which divides by it.
        IconDeleteTime = temp;
        IsStartShowTime = false;
        // Fade phase: Update lowers t and sets alpha to t / IconDeleteTime, so with a base of 1
        // the alpha falls from 1 to 0 over one second.
        IsStartDelete = true;
        yield return new WaitUntil(() => t <= 0);
        IsStartDelete = false;
        t = 0f;
    }

    /// <summary>
    /// Durations for the kill and hit flashes in Update, reset to 0.15 seconds after each use.
    /// </summary>
    float killtime = 0.15f;
    float hittime = 0.15f;
    /// <summary>
    /// Advances the HUD timers each frame, mostly with unscaled delta time so they keep running
    /// while the game is paused.
    /// </summary>
    void Update()
    {
        // The kill flash has priority: HitFDY is kept hidden for as long as KillImage is active.
        if (KillImage.gameObject.activeSelf)
        {
            HitFDY.gameObject.SetActive(false);
        }
        if (IsKillImage && KillImage != null)
        {
            killtime -= Time.unscaledDeltaTime;
            if (killtime <= 0f)
            {
                killtime = 0.15f;
                IsKillImage = false;
                KillImage.alpha = 0f;
            }
        }
        if (IsHitImage && HitImage != null)
        {
            hittime -= Time.unscaledDeltaTime;
            if (hittime <= 0f)
            {
                hittime = 0.15f;
                IsHitImage = false;
                HitImage.alpha = 0f;
            }
        }

        // Fade of the kill-type icon, paired with the coroutine's fade phase.
        if (IsStartDelete)
        {
            t -= Time.unscaledDeltaTime;
            ShootImage.gameObject.GetComponent<CanvasGroup>().alpha = t / IconDeleteTime;
        }

        // Hold countdown of the kill-type icon, which the coroutine's WaitUntil watches.
        if (IsStartShowTime)
        {
            IconDeleteTime -= Time.unscaledDeltaTime;
        }

        if (IsStartIE)
        {
            TextShowTime -= Time.unscaledDeltaTime;
        }
        if (IsStartShowTime)
        {
            WaitShowTime -= Time.unscaledDeltaTime;
        }
        // Unlike the timers above, this one uses scaled time; EnableEnergyWarning zeroes it, so
        // the warning hides about one scaled second after it was shown.
        _warningTimer += Time.deltaTime;
        if (_warningTimer > 1 && _showEnergyWarning)
        {
            DisableEnergyWarning();
            _warningTimer = 0f;
        }

        // The ring runs while a cooldown is pending and the master weapon has at least one round;
        // with FireDelay 0.5 the fill drops from 1 to 0.5 after 0.25 seconds.
        if (_shootCdTimer > 0 && player._weaponManager.MasterWeapon.CurrAmmo >= 1)
        {
            shootcd.gameObject.SetActive(true);
            _shootCdTimer -= Time.unscaledDeltaTime;
            shootcd.fillAmount = _shootCdTimer / _shootcd;
        }
        else
        {
            // An empty magazine or an expired timer resets and hides the ring.
            _shootCdTimer = 0;
            shootcd.gameObject.SetActive(false);
        }
        // Both result pages must exist before the check below; once either one is shown, the
        // kill-type icon coroutine is stopped.
        if (PVEUIManager.Instance.losePage == null || PVEUIManager.Instance.winPage == null)
            return;
        if (PVEUIManager.Instance.losePage.gameObject.activeSelf || PVEUIManager.Instance.winPage.gameObject.activeSelf)
        {
            StopCoroutine("ShootHeadTextShow");
        }
    }
    void Awake()
    {
        // Score label format strings with a {0} slot for the amount.
        commoScore = Localization.Instance.GetText("pub002") + " +{0}";
        headScore = Localization.Instance.GetText("pub003") + " +{0}";
        fullenergy = GetComponent<AudioSource>();
        fullenergy.enabled = false;
        // Keeps the inspector value of IconDeleteTime, because the icon coroutine counts that
        // field down and needs the starting length on each run.
        iconDeleteTimeBase = IconDeleteTime;
        // The cached player supplies FireDelay and ammo for the cooldown ring and the animation
        // agent for the task popups.
        player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
    }
    void Start()
    {
        // Keeps the starting show times in a and b.
        a = TextShowTime;
        b = WaitShowTime;
        FrendPro.SetProgress(1f);
    }

    public void ShowContinuityKill(int num)
    {
        num -= 1;
        CancelInvoke("closeContinuity");
    }
    public void closeContinuity()
    {
    }
    /// <summary>
    /// Hides headshot marker j; indices above 4 are ignored.
    /// </summary>
    public void ReduceHeadShootNum(int j)
    {
        if (j > 4)
            return;
        Color pcolor = hsnum[j].GetComponent<Image>().color;
        pcolor.a = 0f;
        if (hsnum[j] != null)
        {
            hsnum[j].gameObject.SetActive(false);
        }
    }
    public void Hideheadshootshow()
    {
        ishsshow = false;
    }
    public void OnBtvalueChange()
    {

    }
    public void BtnValueProgress(float a)
    {

    }
    /// <summary>
    ///  清理伤害提示数字
    /// </summary>
    public void DamgaeNumClear()
    {
        //从Pool中释放显示中的数字
        foreach (var item in _tempList)
        {
            // Each number already has a 1.5 second timed despawn, so only those still in the
            // pool's spawned set are despawned here, which avoids returning one twice.
            if (PoolUtils.GetPool(EPoolType.Default)._spawned.Contains(item.transform))
            {
                PoolUtils.Despawn(item, 0f, EPoolType.Default);
            }
        }
    }

    /// <summary>
    /// 显示玩家用于冷却的时间
    /// </summary>
    public void PlayerShootCDShow()
    {
        //得到武器的射击间隔，也就是武器的冷却
        _shootcd = player._weaponManager.MasterWeapon.FireDelay;
        // Starting the timer at the full delay makes the ring begin full before Update counts it
        // down.
        _shootCdTimer = _shootcd;

        Invoke("ShowPlug", 0.5f);
    }
    float t = 0f;
    bool IsStartShowTime;
    bool IsStartIE;
    private float a = 0f;
    private float b = 0f;
    private bool IsStartDelete;
    private float iconDeleteTimeBase;
    void ShowPlug()
    {
    }
    void PlugEnd()
    {
        PVEUIManager.Instance.control.OtherStaOpenScope();
    }
    void OnDestroy()
    {
        _tempList.Clear();
    }
    /// <summary>
    /// Re-arms IsInitTask so the next ShowTaskLabel only displays the current task, and shows the
    /// total score panel only in challenge games.
    /// </summary>
    public void Init()
    {
        IsInitTask = true;
        InitTotalScore();
    }
    public void ShowHeartBeat(HeartSta _sa)
    {

    }
    /// <summary>
    /// 固定一个队友
    /// </summary>
    /// <param name="id"></param>
    /// <param name="lansId"></param>
    /// <param name="type"></param>
    public void AddFixTeamMember(int id, int lansId, WeaponType type)
    {
        // Each call loads and instantiates a new TeamUnit panel.
        UnityEngine.Object irocRes = ResManager.GetInstance().Load("Prefabs/Pve/TeamUnit");
        var obj = Instantiate(irocRes) as GameObject;
        var v = obj.GetComponent<TeamUnit>();
        v.Init(lansId, type);
        // Passing false keeps the prefab's local layout under the new parent instead of its world
        // position.
        obj.transform.SetParent(teamKill.transform, false);
        // Dictionary.Add throws on a repeated id, so each teammate can be added once.
        teamUnits.Add(id, v);
    }
    /// <summary>
    /// Events for ids that were never added are ignored.
    /// </summary>
    public void OnTeamMemUseSkill(int instanceId, float cd)
    {
        TeamUnit tu = null;
        if (teamUnits.TryGetValue(instanceId, out tu))
        {
            tu.CaskSkill(cd);
        }
    }
    public void OnTeamMemBeKill(int instanceId)
    {
        TeamUnit tu = null;
        if (teamUnits.TryGetValue(instanceId, out tu))
        {
            tu.OnKill();
        }
    }
    public void OnPlayerHpChange(float curHp, int totalHp, int deltaHp)
    {
        healthIndicator.OnPlayerHpChange(curHp, totalHp, deltaHp);
    }
    public void OnPlayerSpChange(float curSp)
    {
        int num = 0;
        if (curSp >= 20000)
        {

        }
        else if (curSp < 20000)
        {

        }
        if (curSp > 10000)
        {
            if (curSp > 10000)
            {
                num = (int)curSp - 10000;
            }
        }
        else
        {
            num = (int)curSp;
        }
    }
    /// <summary>
    /// Greys the weapon-change button while WeaponChangeState is 1 and the first weapon skill is a
    /// Rocket with energy below 10000 or a LightingGun below 500; in other cases for these two
    /// types it sets the other color, and other weapon types leave the button unchanged.
    /// </summary>
    public void WeaponContorlChangeBtn(float curSp)//武器锁
    {
        // Fetched fresh here rather than read from the cached field.
        AIPlayerBase player = ActorManager.Instance.LocalPlayer.AIAgent as AIPlayerBase;


        if (player._weaponManager.weaponSkills[0]._type == WeaponType.Rocket)
        {
            if (curSp < 10000 && player._weaponManager.WeaponChangeState == 1)
            {
                btn_weaponchange.GetComponent<Image>().color = new Color(99f / 255f, 99f / 255f, 99f / 255f);
            }
            else
            {
                btn_weaponchange.GetComponent<Image>().color = new Color(255f, 255f, 255f);
            }
        }

        if (player._weaponManager.weaponSkills[0]._type == WeaponType.LightingGun)
        {
            if (curSp < 500 && player._weaponManager.WeaponChangeState == 1)
            {
                btn_weaponchange.GetComponent<Image>().color = new Color(99f / 255f, 99f / 255f, 99f / 255f);
            }
            else
            {
                btn_weaponchange.GetComponent<Image>().color = new Color(255f, 255f, 255f);
            }
        }

    }
    public void OnTeamMemHpChange(int instanceId, float newPercent)
    {
        TeamUnit tu = null;
        if (teamUnits.TryGetValue(instanceId, out tu))
        {
            tu.SetHpPercent(newPercent);
        }
    }
    /// <summary>
    /// Plays the claw or jet hit effect for skills of type 4 or 5, in order; the first skill of any
    /// other type ends the loop, so types [4, 1, 5] give only the claw effect.
    /// </summary>
    public void OnPlayerBeHit(Pawn ac, ActionController player)
    {
        for (int i = 0; i < ac.ConfigData.skills.Count; i++)
        {
            int attackType = (int)ac.ConfigData.skills[i].skillType;
            if (attackType == 4)
            {
                playerBeHitShow.clawHit();
            }
            else if (attackType == 5)
            {
                playerBeHitShow.JetHit();
            }
            else
            {
                return;
            }
        }
    }
    /// <summary>
    /// Hides every tracked damage number without returning it to the pool.
    /// </summary>
    public void ClearTmpText()
    {
        for (int i = 0; i < _tempList.Count; i++)
        {
            _tempList[i].SetActive(false);
        }
    }
    /// <summary>
    /// Places a pooled damage number over a world position: the main camera maps the point to
    /// viewport coordinates, and the UI camera maps those back to a world point on the UI.
    /// </summary>
    public void ShowHitDamage(int damage, Vector3 position, BodyType type = BodyType.Chest, bool isCrit = false)
    {
        if (!gameObject.activeSelf)
            return;
        GameObject g = PoolUtils.Spawn(this.damageNum);
        Vector3 ss = PVECameraController.Instance.Core.WorldToViewportPoint(position);
        g.transform.position = PVECameraController.Instance.UICamera.ViewportToWorldPoint(ss);
        g.transform.SetParent(this.transform);
        Animator anim = g.GetComponentInChildren<Animator>();
        // Random.Range with integer bounds excludes the upper one, so one of the three triggers is
        // picked.
        anim.SetTrigger(damageNum_anis[UnityEngine.Random.Range(0, 3)]);
        Text t = g.GetComponentInChildren<Text>();
        // Crits are drawn at 1.5 times size; the scale is set in both branches because pooled
        // objects keep their last scale.
        if (isCrit)
        {
            t.rectTransform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }
        else
        {
            t.rectTransform.localScale = Vector3.one;
        }
        t.text = damage.ToString();
        // Head uses damageColors[0], chest [1] and any other body part [2], so the array needs
        // three entries.
        switch (type)
        {
            case BodyType.Head:
                t.color = damageColors[0];
                break;
            case BodyType.Chest:
                t.color = damageColors[1];
                break;
            default:
                t.color = damageColors[2];
                break;
        }
        g.transform.localScale = Vector3.one;
        _tempList.Add(g);
        // Returned to the pool after 1.5 seconds.
        PoolUtils.Despawn(g, 1.5f);
    }
    /// <summary>
    /// Forwards the kill tag to the teammate's panel; unknown ids are ignored.
    /// </summary>
    public void OnTeamKill(int id, string tag)
    {
        TeamUnit tu = null;
        if (teamUnits.TryGetValue(id, out tu))
        {
            tu.Kill(tag);
        }
    }
    /// <summary>
    /// 击杀玩家
    /// </summary>
    public void OnKillTarget(Pawn victim)
    {

    }
    public void HideAll()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the HUD with the health and be-hit overlays cleared.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        healthIndicator.HideAll();
        playerBeHitShow.HideAll();
    }
    public void ShowBossWarning()
    {
    }
    public void ShowAwardWarning(System.Action callback)
    {
        warningIndicator.ShowAwardWarning(callback);
    }
    public void ShowPropsWarning(System.Action callback)
    {
    }
    public void EnableCoinCollecter(bool isEnable)
    {
    }
    public void EnableFriendScore(bool bEnable)
    {
    }
    /// <summary>
    /// The total score panel is shown only in challenge games.
    /// </summary>
    void InitTotalScore()
    {
        if (totalScore != null)
        {
            totalScore.gameObject.SetActive(GlobalMiscData.Instance.isChallengeGame());
        }
    }
    /// <summary>
    /// The child is looked up by name on each call; resetting the timer restarts the one-second
    /// window after which Update hides it.
    /// </summary>
    public void EnableEnergyWarning()
    {
        GameObject ew = transform.FindChild("EnergyWarning").gameObject;
        ew.SetActive(true);
        _warningTimer = 0f;
        _showEnergyWarning = true;
    }
    public void DisableEnergyWarning()
    {
        GameObject ew = transform.FindChild("EnergyWarning").gameObject;
        ew.SetActive(false);
        _showEnergyWarning = false;
    }
    public bool ShowEnergyWarning
    {
        get { return _showEnergyWarning; }
        set { _showEnergyWarning = value; }
    }
    /// <summary>
    /// Shows the current task and moves past finished ones. lenght selects the task, so the loop
    /// below runs once, with i = lenght - 1. When IsInitTask is false and the task's completion
    /// condition holds, lenght grows and the method calls itself with IsInitTask set, so the next
    /// task is only displayed. A normal pass ends by showing the previous task as done, clearing
    /// IsInitTask and dropping every completion flag, so a flag raised while a task of another type
    /// is current is lost.
    /// </summary>
    public void ShowTaskLabel()
    {
        _levelResult = DAO<LevelResult>.GetInfosWithCondition("LevelResult", "level_id", SectionManager.Instance.CurLevelId);
        // Keeps the first row of each phase 0 to 3 and rebuilds the list in phase order; missing
        // phases are skipped, so the indices close up.
        LevelResult first = _levelResult.Find((LevelResult p) => { return p.task_phase == 0; });
        LevelResult second = _levelResult.Find((LevelResult p) => { return p.task_phase == 1; });
        LevelResult third = _levelResult.Find((LevelResult p) => { return p.task_phase == 2; });
        LevelResult four = _levelResult.Find((LevelResult p) => { return p.task_phase == 3; });
        _levelResult.Clear();
        if (first != null)
        {
            _levelResult.Add(first);
        }
        if (second != null)
        {
            _levelResult.Add(second);
        }
        if (third != null)
        {
            _levelResult.Add(third);
        }
        if (four != null)
        {
            _levelResult.Add(four);
        }
        for (int i = lenght - 1; i < lenght; i++)
        {
            // Past the last task: the current slot is hidden and the last finished task is shown.
            if (_levelResult.Count < lenght)
            {
                Taskobj[0].SetActive(false);
                ShowOKTask();
                return;
            }
            else
            {
                // Type 29 tasks print a letter grade from GetStringByParam instead of the raw
                // parameter.
                if (_levelResult[i].type != 29)
                {
                    TaskLabel.Text = string.Format(Localization.Instance.GetText(_levelResult[i].desc), _levelResult[i].param1);
                }
                else
                {
                    // A type 29 task advances on the first pass after it was displayed.
                    if (!IsInitTask)
                    {
                        IsInitTask = true;
                        lenght++;
                        ShowTaskLabel();
                        return;
                    }
                    TaskLabel.Text = string.Format(Localization.Instance.GetText(_levelResult[i].desc), GetStringByParam(_levelResult[i].param1));
                }
                // Type 5 progress comes from the first entry of TaskManager's stage list; the task
                // advances when CompleteCount equals param1, and the count shows 0 on the display
                // pass or after IsLeveltype is set, as in "0/10".
                if (_levelResult[i].type == 5)
                {
                    int num = 0;
                    num = TaskManager.CurrentStageTaskList[0].CompleteCount;
                    if (!IsInitTask && num == _levelResult[i].param1)
                    {
                        IsInitTask = true;
                        lenght++;
                        ShowTaskLabel();
                        return;
                    }
                    if (IsInitTask == true)
                    {
                        num = 0;
                    }
                    if (IsLeveltype == true)
                    {
                        num = 0;
                        IsLeveltype = false;
                    }
                    TaskNumCount.text = (num).ToString() + "/" + _levelResult[i].param1.ToString();
                }
                // Type 28 progress comes from executenum; with param1 3, SetExcuteNUm(2) shows
                // "2/3" and SetExcuteNUm(3) advances.
                if (_levelResult[i].type == 28)
                {
                    if (!IsInitTask && executenum == _levelResult[i].param1)
                    {
                        IsInitTask = true;
                        lenght++;
                        ShowTaskLabel();
                        return;
                    }
                    TaskNumCount.text = (executenum).ToString() + "/" + _levelResult[i].param1.ToString();
                }
                // Types 1, 21, 30 and 13 advance on flags set from outside (IsKillAll, IsTimeOver,
                // IsMbRun, IsKilltarget), and each flag is consumed here.
                if (_levelResult[i].type == 1 && !IsInitTask && IsKillAll == true)
                {
                    IsKillAll = false;
                    IsInitTask = true;
                    lenght++;
                    ShowTaskLabel();
                    return;
                }
                if (_levelResult[i].type == 21 && !IsInitTask && IsTimeOver == true)
                {
                    IsTimeOver = false;
                    IsInitTask = true;
                    lenght++;
                    ShowTaskLabel();
                    return;
                }
                if (_levelResult[i].type == 30 && !IsInitTask && IsMbRun == true)
                {
                    IsMbRun = false;
                    IsInitTask = true;
                    lenght++;
                    ShowTaskLabel();
                    return;
                }
                if (_levelResult[i].type == 13 && !IsInitTask && IsKilltarget == true)
                {
                    IsKilltarget = false;
                    IsInitTask = true;
                    lenght++;
                    ShowTaskLabel();
                    return;
                }
            }
        }
        ShowOKTask();
        IsInitTask = false;
        IsKilltarget = false;
        IsMbRun = false;
        IsTimeOver = false;
        IsKillAll = false;
    }
    void OnEnable()
    {
        // Setting the delegate to null before adding leaves exactly one subscription after
        // repeated enables, and it also drops any other handler attached to it.
        UserRoleManager.Instance.userRoleInfo.DaliyTaskModelHitEnemy = null;
        UserRoleManager.Instance.userRoleInfo.DaliyTaskModelHitEnemy += DaliyTaskModelHitEnemy;
        // The hit counter panel appears only in TargetRange mode.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange)
        {
            DaliyTask.SetActive(true);
        }
        else
        {
            DaliyTask.SetActive(false);
        }

    }
    void OnDisable()
    {
    }
    private void DaliyTaskModelHitEnemy(int value)
    {
        // Flashes the kill image and shows the hit count reported by the daily task model.
        KillEnemy();
        HitNum.text = value.ToString();
    }
    void ShowOKTask()//完成任务
    {
        // The task before the current one is shown as done; with lenght 3 it uses index 1, and
        // nothing happens while lenght is 1. A type 29 predecessor leaves the label text as it
        // was.
        int x = lenght - 2;
        if (x >= 0)
        {
            Taskobj[1].SetActive(true);
            if (_levelResult[x].type != 29)
            {
                NewTaskLable[1].Text = string.Format(Localization.Instance.GetText(_levelResult[x].desc), _levelResult[x].param1);
            }
        }
    }
    public void SetExcuteNUm(int num)
    {
        // Records progress for type 28 tasks and refreshes the tracker, which may advance to the
        // next task.
        executenum = num;
        ShowTaskLabel();
    }
    public string GetStringByParam(int _param)
    {
        string text = string.Empty;
        // Maps 1 to 5 onto the grades B, A, S, SS and SSS; other values give no text.
        switch (_param)
        {
            case 1:
                text = "B";
                break;
            case 2:
                text = "A";
                break;
            case 3:
                text = "S";
                break;
            case 4:
                text = "SS";
                break;
            case 5:
                text = "SSS";
                break;
        }
        return text;
    }
    public void RefreshTask()
    {
    }
    IEnumerator PushBloodUnenable(GameObject pushblood)
    {
        // Counts 1.4 seconds of scaled time, so the object stays up while Time.timeScale is 0.
        yield return new WaitForSeconds(1.4f);
        pushblood.SetActive(false);
    }
    //关卡开始前的显示任务的界面
    public void TaskShow()
    {
        TaskShowUIObj.gameObject.SetActive(true);
        Ixvovik.Stage _stage = DAO<Ixvovik.Stage>.GetById(SectionManager.Instance.CurLevelId);
        TaskShowUI.overrideSprite = StageManager.Instance.GetStageMapWithIconName(_stage.icon);
        // The bubble appears only if an icon sprite was found for the stage.
        if (TaskShowUI.overrideSprite != null)
        {
            TaskShowUIBubble.gameObject.SetActive(true);
        }
        else
        {
            TaskShowUIBubble.gameObject.SetActive(false);
        }
        TaskShowText.Text = Localization.Instance.GetText(_stage.desc);
        // Pauses the game; the entermask animator is switched to unscaled time so it keeps
        // animating during the pause, and CloseTaskShow undoes both.
        Time.timeScale = 0;
        PVEUIManager.Instance.entermask.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        player.AniAgent.PlayExitCallBack("Base.TaskShow", ()=> { });
    }

    //试用武器
    public void ShowTrialWeapon()
    {
        // The trial-weapon popup opens, and pauses the game, only when a trial weapon is set and
        // the player does not already own it; with no trial weapon at all, the popup is left as it
        // was.
        if (UserRoleManager.Instance.userRoleInfo.TargetRangeTempWapon != null)
        {
            if (UserRoleManager.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata != null)
            {
                if (StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.id) == null)
                {
                    WeaponBuble.SetActive(true);
                    Time.timeScale = 0;
                    WeaponIcon.sprite = ResUtil.GetPropIconByIconName( DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.id).icon + "UINew");
                    WeaponName.text = Localization.Instance.GetText(UserRoleManager.Instance.userRoleInfo.TargetRangeTempWapon.TempWeapondata.weaponInfo.name);
                }
                else
                {
                    WeaponBuble.SetActive(false);
                }
            }
            else
            {
                WeaponBuble.SetActive(false);
            }
        }
    }
    //隐藏/关闭
    public void CloseTaskShow()
    {
        WeaponBuble.SetActive(false);
        TaskShowUIObj.gameObject.SetActive(false);
        // Resumes time, and once the close animation ends, returns the entermask animator to
        // scaled time and brings back the attack controls and crosshair.
        Time.timeScale = 1f;
        player.AniAgent.PlayExitCallBack("Base.TaskClose", () => 
        {
            PVEUIManager.Instance.entermask.GetComponent<Animator>().updateMode = AnimatorUpdateMode.Normal;
            PVEUIManager.Instance.HideAttackControl(false);
            PVEUIManager.Instance.crosshairMng.gameObject.SetActive(true);
        });

    }
    public bool XubloodisNeed;
    public bool IsLeveltype=false;
}
