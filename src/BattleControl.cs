/*
 * Runs the sniper battle HUD: the touch fire button, the zoom slider, skill buttons, ammo labels,
 * bunker moves and a material-driven scope shader transition. A fire press starts a hold that
 * Update feeds through Polygas into the hold events. The release fires one shot that WaitFire
 * stops at the end of the same frame. Slider changes map the slider value to a zoom multiplier and
 * camera FOV, then open or close the scope. Opening and closing the scope schedule MHtexiao
 * through SetShader, which tweens the cutoff and sensitivity values on graphicmat. Shared state
 * (isPressing, breathProcess, isFirstPress, isInterRupt, ES, MaxBeilv) ties these paths together.
 * InitWeapons sets MaxBeilv, which Init and every zoom computation read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Ixvovik;
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine.EventSystems;

/// <summary>
/// Awake stores this component in the static Instance, so other code reaches whichever
/// BattleControl woke last.
/// </summary>
[Serializable]
public class BattleControl : MonoBehaviour
{
    /// <summary>
    /// The nested groups are serializable so their buttons and images can be assigned in the
    /// Inspector as grouped fields.
    /// </summary>
    [Serializable]
    public class Top
    {
        public Image masterWeapon;              //上部武器的图标
        public Image secondWeapon;              //副武器的图标
        public Button btn_weaponSwitch;         //武器切换按钮
        public Button NewBtn_weaponSwitch;
        public Button btn_Pause;                //暂停按钮
        /// <summary>
        /// OnWeaponChangeBtnClick hides this warning after each weapon switch.
        /// </summary>
        public GameObject _btnClickWarning;
        /// <summary>
        /// The sprite swaps between Normal, Bursting and Piercing, following the bullet skill
        /// chosen in UseSkillForUI, UnloadSkillForUI and OnFireAmmo.
        /// </summary>
        public Image FireIcon;                  //比如rpg的爆炸指示

    }
    [Serializable]
    public class Bottom
    {
        /// <summary>
        /// An EventTrigger is used instead of a Button so press and release can run separate code;
        /// InitFireBtn replaces its trigger list.
        /// </summary>
        public EventTrigger btn_Fire;            //开火按钮
        public RectTransform node_Skill;         //技能面板
        public Button btn_Crouch;                //蹲站切换按钮
        public Button btn_Grabs;                 //瞄准按钮
        public Button btn_Reload;                //需要上弹的武器才可以用.
        /// <summary>
        /// Init deactivates this button in both the PVP and non-PVP branch; its handler is
        /// OnClickGod.
        /// </summary>
        public Button btn_God;                   //上帝按钮
    }
    [Serializable]
    public class Middle
    {
        public Button btn_MoveLeft;              //左移按钮
        public Button btn_MoveRight;             //右移按钮
    }
    [Serializable]
    public class CoolDown
    {
        public CoolDownController cd_FrozenTime; //时间停止
        public CoolDownController cd_Grab;       //抓机枪
    }
    public class ItemCount
    {
        public Text count_Grenade;
        public Text count_RPG;
    }

    public Top top;
    public Bottom bottom;
    public Middle middle;
    public CoolDown coolDown;

    public BattleIndicator indicator;
    /// <summary>
    /// Init adds these to iconMap keyed by sprite name; Dictionary.Add throws on a duplicate name,
    /// and also if Init runs twice on the same component.
    /// </summary>
    public Sprite[] skillIcons;
    /// <summary>
    /// InitItemCount parents the i-th skill under positions[i], so it needs at least as many
    /// entries as skills passed in; slots 0 to 2 are shown or hidden by whether they have children.
    /// </summary>
    public Transform[] positions;

    private int ammoInCharge;

    /// <summary>
    /// A value of 0 means the scope is closed and any positive value opens it; the value scales the
    /// zoom in OnSliderValueChanged and CurentFov.
    /// </summary>
    public Slider SniperSlider;
    /// <summary>
    /// Its image is tinted gray while scoped or after a reload finishes, and white when the scope
    /// closes.
    /// </summary>
    public GameObject moveBtn;
    public AIPlayerBase player;
    /// <summary>
    /// Activated while the slider is above zero and deactivated when it returns to zero.
    /// </summary>
    public GameObject btn_fire;
    public GameObject ShadeLayer;
    public GameObject reloadBt;
    public GameObject skillMask;
    public GameObject proskill;
    public GameObject Skills;
    public GameObject SwitchWeaponPanel;
    public GameObject HPPanel;
    public GameObject TimePanel;
    public GameObject TouchIndicator;
    public GameObject TouchLayer;
    public GameObject CrossHair_Default;
    public GameObject CrossHair_Lighting;
    public GameObject CrossHair_RPG;
    public GameObject CrossHair_Other;
    public GameObject SwitchWeaponButton;
    public GameObject RotaBtn;
    /// <summary>
    /// MoveCloseScopr sets this; while it is set and the slider value is at least zero, Update
    /// subtracts 0.1 per frame and reruns OnSliderValueChanged, which closes the scope once the
    /// value reaches zero.
    /// </summary>
    public bool AutoSetSliderZero = false;

	public Text reload;
	public Text reloadTotal;
    /// <summary>
    /// Holds weapon.MaxFov truncated to an int by InitWeapons; it stays 0 until InitWeapons runs
    /// with a non-null weapon.
    /// </summary>
    private int MaxBeilv;
    /// <summary>
    /// Used as the exponent of the zoom curve; Init overwrites it with the current stage level's
    /// real_fov.
    /// </summary>
    public float K = 1;

    /// <summary>
    /// Holds the zoom multiplier 1 + (MaxBeilv - 1) * slider, which Update writes to Multiple with
    /// one decimal.
    /// </summary>
    public float _CurrentBl;

    public Sprite Normal;
    public Sprite Bursting;
    public Sprite Piercing;
    public Text PiercingCount;
    /// <summary>
    /// 弹道技能剩余发数显示
    /// </summary>
    public Text PartText;
    /// <summary>
    /// 显示倍率
    /// </summary>
    public Text Multiple;

    /// <summary>
    /// Set to the skill whose button was last clicked outside reloading; OnFireAmmo shows its Count
    /// in PiercingCount.
    /// </summary>
    public EquipSkill ES;

    /// <summary>
    /// Keyed by skillId, with one spawned SkillUIItem per id; InitItemCount only adds ids that are
    /// not present yet.
    /// </summary>
    Dictionary<int, SkillUIItem> skillMap = new Dictionary<int, SkillUIItem>();       //当前技能列表

    Dictionary<string, Sprite> iconMap = new Dictionary<string, Sprite>();
    Dictionary<int, Sprite> weaponIconMap = new Dictionary<int, Sprite>();

    public Dictionary<string, Sprite> IconMap { get { return iconMap; } }

    /// <summary>
    /// OnPressingFire gets the seconds held each frame once a hold passes 0.2 s. OnPressInit fires
    /// once per hold. OnPressFireDown fires on an accepted press. OnPressFIreUp fires one frame
    /// after a release that shoots.
    /// </summary>
    public event Action<float> OnPressingFire;
    public event Action OnPressFireDown;
    public event Action OnPressFIreUp;
    public event Action OnPressInit;

    #region 对外按钮
    public Button MoveLeft { get { return middle.btn_MoveLeft; } }
    public Button MoveRight { get { return middle.btn_MoveRight; } }
    public Button Reload { get { return bottom.btn_Reload; } }
    public Button NewWeaponSwitch { get { return top.NewBtn_weaponSwitch; } }
    public Button Crouch { get { return bottom.btn_Crouch; } }
    public Button Grabs { get { return bottom.btn_Grabs; } }
    public EventTrigger Fire { get { return bottom.btn_Fire; } }
    public Button Pause { get { return top.btn_Pause; } }
    #endregion
    #region 其他
    private static BattleControl _instance;
    public static BattleControl Instance { get { return _instance; } }
    /// <summary>
    /// Set to (zoom multiplier)^K by OnSliderValueChanged, and reset to 1 in Init.
    /// </summary>
    public float Camerascale;
    public GameObject btn_bt;
    public GameObject bt_effect;
    /// <summary>
    /// InitItemCount reads the Image at child 0, child 1 of each of these when it has exactly one
    /// child, and stores it in PropIcon1 to PropIcon3.
    /// </summary>
    public GameObject P1, P2, P3;
    public Image PropIcon1, PropIcon2, PropIcon3;
	#endregion


	#region MyRegion
    /// <summary>
    /// SetShader and MHtexiao tween its "_CuOff" and "_Sentive" floats and swap its "_MaskTexure";
    /// IsGameoverSetShader sets them directly.
    /// </summary>
    public Material graphicmat;
    public Texture Black;
    public Texture ShaderTexture;
    /// <summary>
    /// The cutoff target passed to SetShader when the scope opens; closing passes -1 instead.
    /// </summary>
    public float _Cuoff = 0.5f;
    public float _SentiveValue = 0.005f;
    private bool IsOpenJing;
    #endregion

    /// <summary>
    /// Adds unscaled time, so a hold still counts in real seconds while the scope sets timeScale to
    /// 0.1. At 60 fps the 0.2 s threshold is reached after about 12 frames. After that,
    /// OnPressingFire runs every frame with the growing total. OnPressInit runs once, because
    /// isFirstPress stays false until WaitFire or EndBreathIcon resets it.
    /// </summary>
    private void Polygas()
    {
        breathProcess += Time.unscaledDeltaTime;
        if (breathProcess >= 0.2f)
        {
            if (OnPressingFire != null)
            {
                OnPressingFire(breathProcess);
            }

            if (isFirstPress && OnPressInit != null)
            {
                OnPressInit();
                isFirstPress = false;
            }
        }
    }

    void Update()
    {
        Multiple.text = string.Format("{0:N1}", _CurrentBl);
        if (isPressing)
        {
            Polygas();
        }
        
        // F2 is a keyboard path to firing. In non-PVP games it does nothing while the player
        // moves. During a skill it uses every skill. Otherwise it fires only while the master
        // weapon is aiming, and pops an alert if it is not.
        if (UnityEngine.Input.GetKeyDown(KeyCode.F2))
        {

            if (!GlobalMiscData.Instance.isPVPGame() && player.IsMoving())
            {
                // Returning here also skips the F2 release check, the slider wind-down and the
                // Speed decrement for this frame.
                return;
            }

            if (player._onSkill)
            {
                player._weaponManager.useAllSkill(player);
            }
            else
            {
                if (!player._weaponManager.MasterWeapon.IsAiming)
                {
                    HudManager.Instance.PopSimpleAlertView("都说了不开镜不能开枪！听点话");
                }
                else
                {
                    player.StartFire();
                }
            }
        }

        if (UnityEngine.Input.GetKeyUp(KeyCode.F2))
        {
            // If there is no local player, this return likewise skips the rest of Update for the
            // frame.
            var owner = ActorManager.Instance.LocalPlayer;
            if (owner == null)
                return;

            player.StopFire();

        }
        ///Auto Slider Zero
        if(AutoSetSliderZero&&SniperSlider.value>=0)
        {
            SniperSlider.value -= 0.1f;
            OnSliderValueChanged();
        }
        // While Ispress is set, both tween durations shrink by the frame time, which shortens the
        // next MHtexiao tweens; MHtexiao's cutoff completion resets them to 0.25.
        if (Ispress)
        {
            Speed_CuOff -= Time.deltaTime;
            Speed_Sentive -= Time.deltaTime;
        }
       
    }

    
    /// <summary>
    /// Computes FOV = 50 / (1 + (MaxBeilv - 1) * slider)^K, the same formula OnSliderValueChanged
    /// uses. Example: MaxBeilv 8, slider 0.5 and K 1 give b = 3.5, a multiplier of 4.5 and an FOV
    /// of about 11.1. A slider of 0 gives 50.
    /// </summary>
    public float CurentFov() 
    {
        float a = SniperSlider.value;
        float b = (MaxBeilv - 1) * a;
        float c = 50 / Mathf.Pow(b + 1, K);
        return c;
    }
    


    #region INIT

    public void Awake()
    {        
        // Setting the instance first lets other components reach this control as soon as it wakes.
        _instance = this;
        btn_bt.gameObject.SetActive(false);
		IsCanSetShader = true;
    }

    public void HideBtEffect() 
    {
        // The activeSelf check avoids calling SetActive when the effect is already in the wanted
        // state; OpenBtEffect does the same.
        if (bt_effect.activeSelf)
            bt_effect.gameObject.SetActive(false);
    }

    public void OpenBtEffect() 
    {
        if (!bt_effect.activeSelf)
            bt_effect.gameObject.SetActive(true);
    }
    public void showBtBtn()
    {
        btn_bt.gameObject.SetActive(true);
        // Keeps BtManager's flag in step with the button's visibility; HideBtBtn clears it.
        BtManager.Instance.isShowbtbtn = true;
    }
    public void OnBtBottonClick()
    {
        BtManager.Instance.OpenBtState();
    }
    public void HideBtBtn()
    {
        btn_bt.gameObject.SetActive(false);
        BtManager.Instance.isShowbtbtn = false;
    }

    public void PlayerReloadHideBtn(bool ishide)
    {
        // Passing true makes btn_bt active and false hides it; the BtManager flag is not touched
        // here.
        btn_bt.gameObject.SetActive(ishide);
    }
    public void ShowSkillMask(bool isshow)
    {
        skillMask.gameObject.SetActive(isshow);
    }


    /// <summary>
    /// Needs a local player whose agent is an AIPlayerBase. It reads the zoom limit from MaxBeilv,
    /// so the multiplier stays 1 until InitWeapons has run. Calling it twice throws from
    /// iconMap.Add on the repeated sprite names.
    /// </summary>
    public void Init()
    {        
        player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
        K = DAO<StageLevel>.GetById(SectionManager.Instance.CurLevelId).real_fov;
        InitFireBtn();
        float a = SniperSlider.value;
        float b = (MaxBeilv - 1) * a;
        _CurrentBl = b + 1;
        Camerascale = 1;
        for(int i=0;i<skillIcons.Length;i++)
        {
            iconMap.Add(skillIcons[i].name, skillIcons[i]);
        }

        #region 加入PVP
        if (GlobalMiscData.Instance.isPVPGame())
        {
            bottom.btn_God.gameObject.SetActive(false);
        }
        else
        {
            bottom.btn_God.gameObject.SetActive(false);

        }
        // The EventTrigger fire button starts hidden; the slider toggles the separate btn_fire
        // object instead.
        bottom.btn_Fire.gameObject.SetActive(false);

        #endregion
    }
	
	/// <summary>
	/// A null weapon leaves MaxBeilv as it was. A MaxFov of 6.9 becomes 6 through the int cast.
	/// </summary>
	public void InitWeapons(HWeapon weapon){
		if (weapon != null)
		{
			MaxBeilv = (int)weapon.MaxFov;
		}
	}


    /// <summary>
    /// Replaces the trigger list, which drops any entries set in the Inspector. The two entries are
    /// kept in press and release so RemoveFireBtnTriger can remove exactly them later.
    /// </summary>
    private void InitFireBtn()
    {
        bottom.btn_Fire.triggers = new List<EventTrigger.Entry>();

        press = new EventTrigger.Entry();

        press.eventID = EventTriggerType.PointerDown;
        press.callback = new EventTrigger.TriggerEvent();
        press.callback.AddListener(OnFireBtnPress);
        press.callback.AddListener( arg0 => {
            UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click_Battle);
        });


        release = new EventTrigger.Entry();
        release.eventID = EventTriggerType.PointerUp;
        release.callback = new EventTrigger.TriggerEvent();
        release.callback.AddListener(OnFireBtnRelease);


        bottom.btn_Fire.triggers.Add(press);
        bottom.btn_Fire.triggers.Add(release);

    }

    #endregion
    #region TIPS
    /// <summary>
    /// 开火按钮事件
    /// </summary>
    private HWeaponBase weapon;
    float breathProcess;
    bool isPressing;
    /// <summary>
    /// EndBreathIcon sets this so that the next release ends the hold without shooting;
    /// OnFireBtnRelease clears it afterwards.
    /// </summary>
    bool isInterRupt = false;
    public bool lastIsInterRupt = false;
    public CanvasGroup cg;                  //屏幕按钮操作
    private bool isFirstPress = true;
    EventTrigger.Entry press;
    EventTrigger.Entry release;
	
	
    /// <summary>
    /// Presses are ignored while the master weapon's isPre is set. Otherwise the hold starts and
    /// any earlier interruption is cleared.
    /// </summary>
    public void OnFireBtnPress(BaseEventData arg0)
    {
        if (!player._weaponManager.MasterWeapon.isPre)
        {
            if (OnPressFireDown != null)
                OnPressFireDown();

            isInterRupt = false;
            isPressing = true;
        }
    }

    /// <summary>
    /// Resets the hold time first, so even an interrupted or ignored release clears it. A shot
    /// happens only for a hold that started and was not interrupted, with at least one round
    /// loaded.
    /// </summary>
    public void OnFireBtnRelease(BaseEventData arg0)
    {

        breathProcess = 0;

        if (!isInterRupt && !player._weaponManager.MasterWeapon.isPre)
        {
            if (isPressing)
            {
                isPressing = false;

                if (player._weaponManager.MasterWeapon.CurrAmmo > 0)
                {
                    StartFire();
                    // StartFire plus a stop at the end of the frame turns a release into a single
                    // tap shot.
                    StartCoroutine(WaitFire());
                }

            }
        }
        isInterRupt = false;
    }

    /// <summary>
    /// Waiting for the end of the frame keeps the fire state alive for that frame before StopFire
    /// runs. If a release never reaches here, isFirstPress keeps whatever Polygas left, so
    /// OnPressInit stays silent on later holds until EndBreathIcon resets it.
    /// </summary>
    private IEnumerator WaitFire()
    {
        yield return new WaitForEndOfFrame();
        AIPlayerBase player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
        player.StopFire();
        PVEUIManager.Instance.ShowRecoil();
        if (OnPressFIreUp != null)
        {
            OnPressFIreUp();
        }
        isFirstPress = true;

    }

    /// <summary>
    /// Removes only the two entries created by InitFireBtn; other triggers stay.
    /// </summary>
    public void RemoveFireBtnTriger()
    {
        bottom.btn_Fire.triggers.Remove(press);
        bottom.btn_Fire.triggers.Remove(release);
    }

    /// <summary>
    /// Cancels an active hold from outside. It marks the pending release as interrupted so it will
    /// not shoot, and re-arms OnPressInit for the next hold.
    /// </summary>
    public void EndBreathIcon()
    {
        HeartCD.Instance.EndHoldBreath();
        HeartChanged.Instance.isPressing = false;
        isInterRupt = true;
        lastIsInterRupt = true;
        isPressing = false;
        breathProcess = 0;

        isFirstPress = true;
    }

    #endregion
    #region  原本技能包括枪械
    // Removes every skill button, so the next InitItemCount builds the list afresh.
    public void ClearSkillMap()
    {
        foreach (SkillUIItem item in skillMap.Values)
        {
            if (item != null) Destroy(item.gameObject);
        }
        skillMap.Clear();
    }

    /// <summary>
    /// A null list does nothing. A new skill id spawns the Skill_UI_Item prefab, initialises it,
    /// parents it under positions at the same list index and wires its click handler. An id already
    /// present is only re-initialised with the new data and keeps its slot.
    /// </summary>
    public void InitItemCount(List<EquipSkill> skills)
    {
        if (skills == null)
            return;

        //重置技能
        for (int i = 0; i < skills.Count; i++)
        {
            int id = skills[i].skillId;

            if (!skillMap.ContainsKey(id))
            {
                UnityEngine.Object obj = ResManager.GetInstance().Load("Prefabs/Pve/Skill_UI_Item");
                GameObject item = UnityEngine.Object.Instantiate(obj) as GameObject;
                SkillUIItem uiItem = item.GetComponent<SkillUIItem>();
                uiItem.Init(skills[i], this);
                item.transform.SetParent(positions[i], false);
                // After each new item, slots 0 to 2 are shown only if they hold a child, so empty
                // slots stay hidden.
                if (positions[0].childCount == 0)
                {
                    positions[0].gameObject.SetActive(false);
                }
                else
                {
                    positions[0].gameObject.SetActive(true);
                }
                if (positions[1].childCount == 0)
                {
                    positions[1].gameObject.SetActive(false);
                }
                else
                {
                    positions[1].gameObject.SetActive(true);
                }
                if (positions[2].childCount == 0)
                {
                    positions[2].gameObject.SetActive(false);
                }
                else
                {
                    positions[2].gameObject.SetActive(true);
                }
                RectTransform rq = item.GetComponent<RectTransform>();
                Button bu = item.GetComponent<Button>();
                Transform cover = item.transform.GetChild(2);
                // Both branches first send "SwitchSubWeapon", need a SkillMap entry with Count
                // above zero, and refuse ids 1001, 1002 and 1008 while the player moves. Only the
                // non-reloading branch records ES and runs the id 2 bullet toggle. Both then call
                // UseSkillById if CanUseSkillById allows it.
                bu.onClick.AddListener(delegate
                {
                    if (player._weaponManager.MasterWeapon.IsReloading)
                    {
                        EventDispatcher.SendEvent("SwitchSubWeapon");
                        EquipSkill enskill = null;
                        if (!player.AcOwner.SkillMap.TryGetValue(uiItem.skillId, out enskill))
                            return;
                        if (enskill.Count <= 0)
                            return;

                       if(id==1001||id==1002||id==1008)
                        {
                            if (player.IsMoving())
                                return;
                        }
                        if (player._weaponManager.CanUseSkillById(uiItem.skillId))
                        {
                            player._weaponManager.UseSkillById(uiItem.skillId, null);
                        }
                    }
                    else
                    {

                        EventDispatcher.SendEvent("SwitchSubWeapon");
                        EquipSkill skill = null;
                        if (!player.AcOwner.SkillMap.TryGetValue(uiItem.skillId, out skill))
                            return;
                        ES = skill;
                        if (skill.Count <= 0)
                            return;

                        Debug.Log("----------------------------------key =" + id);
                        if (id == 1001 || id == 1002 || id == 1008)
                        {
                            if (player.IsMoving())
                                return;
                        }

                        SkillBase o = DAO<SkillBase>.GetById(id);
                        // This works as a toggle. The first click on id 2 sets BulletSkillID to 2
                        // through UseSkillForUI. A second click, once the weapon has a bullet type
                        // and BulletSkillID is still 2, unloads it. UseSkillById below still runs
                        // after either branch.
                        if (id == 2)
                        {
                            if (player._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.None ||
                                  player._weaponManager.MasterWeapon.BulletSkillID != id)
                            {
                                UseSkillForUI(uiItem, id, skill);
                            }
                            else 
                            {
                                UnloadSkillForUI(uiItem);
                            }
                       }


                        if (player._weaponManager.CanUseSkillById(uiItem.skillId))
                        {
                            player._weaponManager.UseSkillById(uiItem.skillId, null);
                        }
                    }
                });

                // The id was just checked as missing, and adding it here means a repeated id later
                // in the same list takes the re-Init branch.
                skillMap.Add(id, uiItem);
            }
            else
            {
                SkillUIItem item = skillMap[id];
                item.Init(skills[i], this);
                RectTransform image = item.gameObject.GetComponent<RectTransform>();
            }

        }

        // When a slot does not have exactly one child, the PropIcon field keeps its previous
        // value.
        if (P1.transform.childCount == 1)
        {
            PropIcon1 = P1.transform.GetChild(0).GetChild(1).GetComponent<Image>();

        }
        if (P2.transform.childCount == 1)
        {
            PropIcon2 = P2.transform.GetChild(0).GetChild(1).GetComponent<Image>();

        }
        if (P3.transform.childCount == 1)
        {
            PropIcon3 = P3.transform.GetChild(0).GetChild(1).GetComponent<Image>();

        }
    }

    /// <summary>
    /// Records the bullet skill on the weapon. Every other item goes white unless its icon is gray,
    /// and the chosen one is highlighted in yellow. The fire icon becomes Bursting for id 1 or
    /// Piercing for id 2. The ammo labels and reload button are swapped for PiercingCount showing
    /// the skill's count.
    /// </summary>
    void UseSkillForUI(SkillUIItem uiItem, int id,EquipSkill skill)
    {
        player._weaponManager.MasterWeapon.BulletSkillID = id;

        foreach (var s in skillMap)
        {
            if (s.Value.icon.color != Color.gray)
            {
                s.Value.icon.color = Color.white;
            }
            s.Value.XZ.enabled = false;
        }

        uiItem.icon.color = Color.yellow;
        uiItem.XZ.enabled = true;
        uiItem.XZ.color = Color.yellow;
        uiItem.Propeffect.Play();
        if (id == 1)
        {
            top.FireIcon.sprite = Bursting;
        }
        if (id == 2)
        {
            top.FireIcon.sprite = Piercing;
        }
        PiercingCount.text = string.Format("{0}", skill.Count);
        PiercingCount.gameObject.SetActive(true);
        PartText.gameObject.SetActive(false);
        reload.gameObject.SetActive(false);
        reloadTotal.gameObject.SetActive(false);
        bottom.btn_Reload.gameObject.SetActive(false);

    }

    /// <summary>
    /// Clears the bullet skill. With a null item, every skill icon is reset; otherwise only that
    /// one. The reload button comes back only when the current ammo text differs from the total
    /// text, e.g. "3" against "5".
    /// </summary>
    public void UnloadSkillForUI(SkillUIItem uiItem)
    {
        player._weaponManager.MasterWeapon.BulletSkillID = 0;

        if(uiItem == null)
        {
            foreach (var s in skillMap)
            {
                s.Value.icon.color = Color.white;
                s.Value.XZ.enabled = false;
            }
        }
        else
        {
            uiItem.icon.color = Color.white;
            uiItem.XZ.enabled = false;
        }
        
        top.FireIcon.sprite = Normal;
        PiercingCount.gameObject.SetActive(false);
        PartText.gameObject.SetActive(true);
        reload.gameObject.SetActive(true);
        reloadTotal.gameObject.SetActive(true);
        if (reload.text != reloadTotal.text)
        {
            bottom.btn_Reload.gameObject.SetActive(true);
        }
    }
    #endregion
    #region 开镜关镜

    public void OnTune()
    { 
        AIPlayer player1 = (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer);
        player1.StartRote();
    }
    /// <summary>
    /// Returns early while already aiming, so repeated slider changes do not replay the sound or
    /// fade. The first DOFade to 0 only acts as a 0.25 s delay and runs on scaled time. The fade
    /// back to 1 uses SetUpdate(true), so it ignores timeScale.
    /// </summary>
    public void OpenScope()      //开镜
    {
        if (player._weaponManager.MasterWeapon.IsAiming)
            return;

        cg.DOKill();
        cg.alpha = 0;
        cg.DOFade(0, 0.25f).OnComplete(() =>
        {
            cg.DOFade(1, 0.5f).SetUpdate(true);
        });
        player._weaponManager.MasterWeapon._weaponEffect.PlayeOpenScopeSound();
        player._weaponManager.MasterWeapon.SetAimState(true);
        PVEUIManager.Instance.crosshairMng.SetDefaultCrossfireEnable(false);
        PVECameraController.Instance.UnLockCamera();
        PVEUIManager.Instance.indicator.HideShowBTshow(true);
        moveBtn.GetComponent<Image>().color = Color.gray;
        // In bt state the game slows to 0.1 while scoped; OnCloseScopr restores 1.
        if (BtManager.Instance.isInBt)
            Time.timeScale = 0.1f;
       
        SetShader(_Cuoff, true);
        IsOpenJing = true;

    }


    public void HidePlayerWeaponModles()
    {
        player._weaponManager.MasterWeapon.SkmDisappear();
    }


    /// <summary>
    /// Like OpenScope, but only when the slider is above zero. It also applies CurentFov to the
    /// camera and toggles btn_fire. Unlike OpenScope, it does not gray moveBtn, change timeScale or
    /// set IsOpenJing.
    /// </summary>
    public void OtherStaOpenScope()
    {
        if (player._weaponManager.MasterWeapon.IsAiming)
            return;

        if (SniperSlider.value > 0)
        {
            cg.DOKill();
            cg.alpha = 0;
            cg.DOFade(0, 0.25f).OnComplete(() =>
            {
                cg.DOFade(1, 0.5f).SetUpdate(true);
            });
            player._weaponManager.MasterWeapon.SetAimState(true);
            PVEUIManager.Instance.crosshairMng.SetDefaultCrossfireEnable(false);
            PVECameraController.Instance.UnLockCamera();
            player._weaponManager.MasterWeapon._weaponEffect.PlayeOpenScopeSound();
            PVECameraController.Instance.ChangeFOV(CurentFov(),false);
            PVEUIManager.Instance.indicator.HideShowBTshow(true);
            SetShader(_Cuoff, true);
            btn_fire.gameObject.SetActive(true);
        } 
        else
        {
            btn_fire.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Does not close the scope itself. It hides cg at once and sets AutoSetSliderZero, so Update
    /// winds the slider down until OnSliderValueChanged closes the scope at zero.
    /// </summary>
    public void MoveCloseScopr()
    {
        AutoSetSliderZero = true;
        cg.DOKill();
        cg.DOFade(0, 0).SetUpdate(true);
    }

    /// <summary>
    /// Returns early when not aiming. Otherwise it undoes OpenScope: it restores timeScale if in bt
    /// state or Isbx, returns the camera to its default FOV, ends breath hold, starts SetShader(-1)
    /// with no delay, and puts the reticle back at a fixed local position.
    /// </summary>
    public void OnCloseScopr()
    {
        if (!player._weaponManager.MasterWeapon.IsAiming)
            return;
        if (BtManager.Instance.isInBt || HeartCD.Instance.Isbx)
            Time.timeScale = 1;
        cg.DOKill();
        cg.DOFade(0, 0).SetUpdate(true);
        PVEUIManager.Instance.crosshairMng.SetDefaultCrossfireEnable(true);
        player._weaponManager.MasterWeapon._weaponEffect.PlayerCloseScopeSound();

         player._cameraController.ChangeFOV(player._cameraController.DefaultFOV, false,1);

        player._weaponManager.MasterWeapon.SetAimState(false);
       
        PVEUIManager.Instance.indicator.HideShowBTshow(false);
        moveBtn.GetComponent<Image>().color = Color.white;
        HeartCD.Instance.EndHoldBreath();        

        SetShader(-1, false);
        IsOpenJing = false;
        PVEUIManager.Instance.crosshairMng.CS.Reticle.transform.localPosition = new Vector3(-40, -11, 0);

    }

    #endregion


	#region SET SHADER
	
	public float value;
	public bool Ispress=false;
	/// <summary>
	/// True makes MHtexiao use the Black mask outside bt state and start _Sentive at 0.02. False
	/// makes it set the blur color to white temporarily and restore it when the sensitivity tween
	/// ends.
	/// </summary>
	public bool IsNeedMH = true;
    /// <summary>
    /// While false, SetShader returns at once, and a running cutoff tween does not swap in
    /// ShaderTexture when it completes.
    /// </summary>
    public bool IsCanSetShader = true;
    public AnimationCurve redChannel = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));
    /// <summary>
    /// Kills running material tweens and replaces any pending MHtexiao call, so only the latest
    /// request applies. Invoke counts scaled time, so the 0.45 s open delay is multiplied by
    /// timeScale in bt state. For example, 0.45 * 0.1 = 0.045 game seconds still lands about 0.45
    /// real seconds later.
    /// </summary>
    public void SetShader(float va,bool IsOpen=false)
    {

        if (!IsCanSetShader)
            return;

        value = va;

        graphicmat.DOKill();
        float t = 0;
        if (IsOpen)
        {
            t = .45f;
            if(BtManager.Instance.isInBt)
            {
                t = t * Time.timeScale;
            }
        }
			
        CancelInvoke("MHtexiao");
        Invoke("MHtexiao",t);
    }

    /// <summary>
    /// Sets the end-of-game look directly, without tweens.
    /// </summary>
    public void IsGameoverSetShader()
    {
        graphicmat.SetFloat("_CuOff", 1);
        graphicmat.SetTexture("_MaskTexure", Black);
    }
    private float time = 2f;
    private float time_2;
    private float F_value;
    /// <summary>
    /// Tween durations in seconds; Update lowers them while Ispress is set.
    /// </summary>
    public float Speed_CuOff = 0.25f;
	public float Speed_Sentive = 0.25f;
    /// <summary>
    /// In bt state the durations are multiplied by timeScale * 2. For example, timeScale 0.1 gives
    /// 0.2, so a 0.25 s tween lasts 0.05 game seconds, which is about 0.5 real seconds.
    /// </summary>
    public void MHtexiao()
    {
        
        float times = 1;
        if (BtManager.Instance.isInBt)
        {
            times = Time.timeScale*2;
        }
        // The blur color is read before the white override, so the completion callback can put it
        // back.
        Color color = graphicmat.GetColor("_BlurColor");
        if (IsNeedMH)
        {                            
            if (!BtManager.Instance.isInBt)
            {
                graphicmat.SetTexture("_MaskTexure", Black);
            }
            graphicmat.SetFloat("_Sentive", 0.02f);
        }
        else
        { 
            graphicmat.SetColor("_BlurColor", Color.white);
        }
        
		graphicmat.DOFloat(_SentiveValue, "_Sentive", Speed_Sentive*times).OnComplete(() =>
        {
			
			if(!IsNeedMH)
			{
			            graphicmat.SetColor("_BlurColor", color);
			}
        });

        graphicmat.SetFloat("_CuOff", 1);
		
		// Tweens the cutoff to the target stored by SetShader. On completion it swaps in
		// ShaderTexture if shader changes are still allowed, and restores both tween speeds to
		// 0.25.
		graphicmat.DOFloat(value, "_CuOff", Speed_CuOff*times).OnComplete(()=>{
            if (IsCanSetShader)
            {
                graphicmat.SetTexture("_MaskTexure", ShaderTexture);
            }
            Speed_CuOff = 0.25f;
			Speed_Sentive = 0.25f;
		});

        graphicmat.SetFloat("_CuOff", value);

    }
    #endregion
    #region SliderChange
    /// <summary>
    /// Outside bt state, the heart is shown unless the breath fill is full. Changes are ignored
    /// while reloading or moving. Example: MaxBeilv 8, K 1 and slider 0.25 give b = 1.75, a
    /// multiplier and Camerascale of 2.75, and an FOV of about 18.2. A positive value opens the
    /// scope and applies that FOV. Zero closes the scope, hides the fire button and heart, and ends
    /// any breath hold.
    /// </summary>
    public void OnSliderValueChanged()
    {
        if (!BtManager.Instance.isInBt)
        {
            HeartChanged.Instance.Heart.SetActive(!(HeartChanged.Instance.ProcessImage.fillAmount == 1));
        }
        if (player._weaponManager.MasterWeapon.IsReloading || player.isMovinging() || player.IsMoving())
        {
            return;
        }
        float a = SniperSlider.value;
        float b = (MaxBeilv - 1) * a;
        _CurrentBl = b + 1;
        float c = 50 / Mathf.Pow(b  + 1, K);
        Camerascale = Mathf.Pow(b + 1, K);
        if (a > 0)
        {
            // OpenScope returns early when already aiming, but the FOV below is still updated on
            // every slider change.
            OpenScope();
            if (player._cameraController != null)
            {
                player._cameraController.ChangeFOV(c,false,0);
            }

            btn_fire.gameObject.SetActive(true);
            UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Pullrod, true, 0.3f);
        }
        else
        {
            OnCloseScopr();

            btn_fire.gameObject.SetActive(false);
            HeartChanged.Instance.Heart.SetActive(false);
            EndBreathIcon();
        }
    }
    #endregion
    public void OnPauseBtnClick()
    {
        PVEUIManager.Instance.ShowPause();
    }

    /// <summary>
    /// Looks the player up again rather than using the cached field. Firing is blocked while moving
    /// in non-PVP games and while the master weapon's CanShowMove is set.
    /// </summary>
    public void StartFire()
    {
        AIPlayerBase player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;

        if (!GlobalMiscData.Instance.isPVPGame() && player.IsMoving())
        {
            ///移动状态不允许开火
            return;
        }

        if ((ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CanShowMove)
            return;

        player.StartFire();
    }
    private void DelayShowEnegy()
    {
        EventDispatcher.SendEvent("SwitchSubWeapon");
    }
    /// <summary>
    /// Both texts receive the same ammo value, so after this call they match and the else branch
    /// does not show the reload button. Special bullet types hide it outright.
    /// </summary>
    public void OnEquipWeapon(int weaponInsId, int ammo, int ammoPerCharge)
    {
        if (reload != null && reloadTotal != null)
        {
            reload.text = ammo.ToString();
        }
        reloadTotal.text = ammo.ToString();
        if (player._weaponManager.MasterWeapon._WeaponBulletType != WeaponBulletType.None)
        {
            bottom.btn_Reload.gameObject.SetActive(false);
        }
        else
        {
            if (reload.text != reloadTotal.text)
            {
                bottom.btn_Reload.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Firing stops before the bunker move; OnRightBtnClick does the same for the right side.
    /// </summary>
    public void OnLeftBtnClick()
    {
        AIPlayerBase player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
        player.StopFire();
        player.GoLeftBunker();
    }

    public void OnRightBtnClick()
    {
        AIPlayerBase player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
        player.StopFire();
        player.GoRightBunker();
    }
    /// <summary>
    /// Reloading is refused while the master weapon's CanShowMove is set.
    /// </summary>
    public void OnReloadBtnClick()
    {
        if (!(ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._weaponManager.MasterWeapon.CanShowMove)
            player.ReloadAmmo();

    }
    private void ReloadDelayer()
    {
        player.ReloadAmmo();
    }
    /// <summary>
    /// Flips WeaponChangeState between 1 and 2, and any value other than 1 goes to 1. The state
    /// only changes in the NORMAL phase, but SwichWeapon is called either way.
    /// </summary>
    public void OnWeaponChangeBtnClick()
    {
        player.StopFire();
        int state = player._weaponManager.WeaponChangeState;

        if (state == 1)
        {
            if (player._weaponManager.Phase==WeaponSlotPhase.NORMAL)
             player._weaponManager.WeaponChangeState = 2;
        }
        else
        {
            if (player._weaponManager.Phase == WeaponSlotPhase.NORMAL)
                player._weaponManager.WeaponChangeState = 1;

        }
        player.SwichWeapon();
        top._btnClickWarning.SetActive(false);
    }

    /// <summary>
    /// Crouching is refused while firing, during a skill, when the player is not standing, or while
    /// moving in non-PVP games.
    /// </summary>
    public void OnCrouchBtnClick()
    {
        AIPlayerBase player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;

        if (player.IsFiring)
            return;

        if (player._onSkill)
            return;

        if (!player.IsStanded())
            return;

        if (!GlobalMiscData.Instance.isPVPGame() && player.IsMoving())
        {
            return;
        }

        player.Crouch();
    }

    /// <summary>
    /// Calls killSelf on each alive pawn whose agent is in the Enemy group.
    /// </summary>
    public void OnClickGod()
    {
        List<Pawn> pawns = Pawn.AlivedPawns;
        for (int i = 0; i < pawns.Count; i++)
        {
            if (pawns[i]._aiAgent._groupId == GROUP_ID.Enemy)
            {
                pawns[i].killSelf();
            }
        }
    }

    #region

    /// <summary>
    /// Unlike OnlyHideTouchlayer, this also disables the zoom slider; ShowTouchlayer re-enables it.
    /// </summary>
    public void HideTouchlayer()
    {
        TouchLayer.SetActive(false);
        TouchIndicator.SetActive(false);
        SniperSlider.enabled = false;
    }
    public void OnlyHideTouchlayer() 
    {
        TouchLayer.SetActive(false);
        TouchIndicator.SetActive(false);
    }
    public void ShowTouchlayer()
    {
        TouchLayer.SetActive(true);
        TouchIndicator.SetActive(true);
        SniperSlider.enabled = true;
    }
    #endregion
    #region Events
    /// <summary>
    /// 开火数量变动事件,切换弹头成功后也会触发这个消息
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="total"></param>
    public void OnFireAmmo(int cur, int total)
    {
        ammoInCharge = total;
        if (reload != null)
        {
            reload.text = cur.ToString();
        }

		if (player._weaponManager.MasterWeapon._WeaponBulletType != WeaponBulletType.None)
		{
			bottom.btn_Reload.gameObject.SetActive(false);
		}
		else
		{
			if (reload.text != reloadTotal.text)
			{
				bottom.btn_Reload.gameObject.SetActive(true);
			}
		}
		
        if (ES != null)
        {
            PiercingCount.text = string.Format("{0}", ES.Count);
        }

        #region MyRegion
        if (player._weaponManager.MasterWeapon._WeaponBulletType != WeaponBulletType.None)
        {
          
            if (player._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorBursting)
            {
                top.FireIcon.sprite = Bursting;
            }
            if (player._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorPiercing)
            {
                top.FireIcon.sprite = Piercing;
            }
            PiercingCount.gameObject.SetActive(true);
            PartText.gameObject.SetActive(false);
            reload.gameObject.SetActive(false);
            reloadTotal.gameObject.SetActive(false);

            bottom.btn_Reload.gameObject.SetActive(false);
        }
        // The label is compared as text, so this matches only when the last count written was 0.
        // If ES is null, the label keeps its previous text.
        if (PiercingCount.text ==0.ToString())
        {
            top.FireIcon.sprite = Normal;
            PiercingCount.gameObject.SetActive(false);
            PartText.gameObject.SetActive(true);
            reload.gameObject.SetActive(true);
            reloadTotal.gameObject.SetActive(true);
            if (reload.text != reloadTotal.text)
            {
                bottom.btn_Reload.gameObject.SetActive(true);
            }


        }
        #endregion

    }

    public void OnMoveToBunker(Bunker bunker)
    {

    }

    /// <summary>
    /// Shows the reloaded count. The reload button stays visible only while that text still differs
    /// from the total text. It also resets the label colors, with PartText set to orange (1, 0.49,
    /// 0).
    /// </summary>
    public void OnReloadOver(HWeapon weapon)
    {
        ammoInCharge = weapon.CurrAmmoTotal;

        if (bottom.btn_Reload != null)
        {
            if (reload != null)
            {
                reload.text = weapon.CurrAmmo.ToString();
            }
            if (reload.text == reloadTotal.text)
            {
                bottom.btn_Reload.gameObject.SetActive(false);
            }
            else
            {
                bottom.btn_Reload.gameObject.SetActive(true);
            }
        }

        moveBtn.GetComponent<Image>().color = Color.gray;
        reload.color = Color.white;
        reloadTotal.color = Color.white;
        PartText.color = new Color(1, 0.49f, 0);
    }

    /// <summary>
    /// The crouch button is fully opaque in the Std state and half transparent in any other state.
    /// </summary>
    public void OnPlayerStateChange(AI_STATE state)
    {
        if (state == AI_STATE.Std)
        {
            bottom.btn_Crouch.image.color = new Color(1, 1, 1, 1);
        }
        else
        {
            bottom.btn_Crouch.image.color = new Color(1, 1, 1, 0.5f);
        }

    }
    #endregion

    #region 控制UI 来控制技能
    /// <summary>
    /// An unknown skill id is ignored, as in UpdateItemCount.
    /// </summary>
    public void ShowCoolDownBySkillId(int skillId, float cd)
    {
        if (skillMap.ContainsKey(skillId))
        {
            SkillUIItem item = skillMap[skillId];
            item.cooldownController.ShowCoolDown(cd);
        }
    }

    public void EnableSwitchWeapon(bool isEnable)
    {
    }

    public void UpdateItemCount(EquipSkill es, ItemOpType type)
    {
        SkillUIItem uiItem = null;
        if (skillMap.TryGetValue(es.skillId, out uiItem))
        {
            uiItem.UpdateSkillItem(es, type);
        }
    }

    /// <summary>
    /// Returns null for an id that has no button; the getters below use the fixed ids 1001, 1004,
    /// 1003 and 1002.
    /// </summary>
    private SkillUIItem GetUIItemByID(int id)
    {
        if (skillMap == null || !skillMap.ContainsKey(id))
        {
            return null;
        }

        return skillMap[id];
    }

    /// <summary>
    /// 获取手雷控件
    /// </summary>
    /// <returns></returns>
    public SkillUIItem GetGrenadeUIItem()
    {
        return GetUIItemByID(1001);
    }

    /// <summary>
    /// 获取散弹控件
    /// </summary>
    /// <returns></returns>
    public SkillUIItem GetFocusFireUIItem()
    {
        return GetUIItemByID(1004);
    }

    /// <summary>
    /// 获取背包
    /// </summary>
    /// <returns></returns>
    public SkillUIItem GetMedcalkitUIItem()
    {
        return GetUIItemByID(1003);
    }

    /// <summary>
    /// 获取RPG控件
    /// </summary>
    /// <returns></returns>
    public SkillUIItem GetRPGUIItem()
    {
        return GetUIItemByID(1002);
    }
    #endregion

    #region 默认进入关卡执行
    /// <summary>
    /// Hides the battle controls and pause button, leaves bt state and covers the screen.
    /// DealyClose runs one scaled second later. An active breath hold is ended and the reload
    /// button is hidden.
    /// </summary>
    public void ShowMoveBtn()
    {
        PVEUIManager.Instance.HideBattleControl();
        BtManager.Instance.QuitBtState();
        PVEUIManager.Instance.control.Pause.gameObject.SetActive(false);
        Invoke("DealyClose", 1);
        ShadeLayer.SetActive(true);
        HideTouchlayer();
        PVEUIManager.Instance.Mask.gameObject.SetActive(true);
        if (HeartCD.Instance.Isbx)
        {
            EndBreathIcon();
        }
        
        PVEUIManager.Instance.control.bottom.btn_Reload.gameObject.SetActive(false);

    }
    /// <summary>
    /// OnMoveBtnClick sets this, so a later AutoMove only marks the task as pushed and does not
    /// move again.
    /// </summary>
    private bool PlayerChooseMove = false;
    /// <summary>
    /// Refused while the master weapon is aiming. Otherwise it locks the slider and touch layer,
    /// starts the move and sets the indicator flags, including IsKilltarget, which AutoMove leaves
    /// as it is.
    /// </summary>
    public void OnMoveBtnClick()
    {
        if (player._weaponManager.MasterWeapon.IsAiming)
        {
            Debug.Log("PlayerIsReloadingCanNotMove");
            return;
        }
        TaskManager.Instance.IsPush = true;
        SniperSlider.enabled = false;
        ShadeLayer.SetActive(true);
        HideTouchlayer();
        PlayerChooseMove = true;
        moveBtn.gameObject.SetActive(false);
        TaskManager.Instance.PlayerRealyMove();
        indicator.IsKillAll = true;
        indicator.IsLeveltype = true;
        indicator.IsKilltarget = true;
        indicator.ShowTaskLabel();


    }

    void AutoMove()
    {
        TaskManager.Instance.IsPush = true;
        if (!PlayerChooseMove)
        {
            SniperSlider.enabled = false;
            ShadeLayer.SetActive(true);
            HideTouchlayer();
            Debug.Log("五秒时间到玩家没有进行操作，自动移动");
            TaskManager.Instance.PlayerRealyMove();
            moveBtn.gameObject.SetActive(false);
            indicator.IsKillAll = true;
            indicator.IsLeveltype = true;
            indicator.ShowTaskLabel();
        }
    }
    /// <summary>
    /// Starts the slider wind-down through MoveCloseScopr, then shows the move button.
    /// </summary>
    private void DealyClose()
    {
        MoveCloseScopr();
        moveBtn.gameObject.SetActive(true);
    }
    #endregion


    public void BtStateHideReload()
    {
        reloadBt.gameObject.SetActive(false);
    }
    public void BtStateShowReload()
    {
        reloadBt.gameObject.SetActive(true);
    }
}
