/*
 * Shows one part of a stored weapon and lets the player upgrade it. Init picks the part, either
 * passed in directly or chosen by CalcMoney against a stage's fire requirement, then builds the 3D
 * model and calls RefreshUI. RefreshUI runs FlushInfo, which fills the cost panels, attribute
 * bars, red dots and level pips, and then the level labels and upgrade-queue labels. PartId,
 * WeaponDateID, id and partinfo are shared state: FlushInfo sets id and partinfo, and
 * OnUpgradeBtn, IsHaveMsLevelupPart, RefreshRed and Close read them, so FlushInfo has to run
 * first. An upgrade posts to WeaponComponentUpgradeService; an instant upgrade then goes through
 * LevelIpReafashInfo and the AnimatorUP coroutine, while a timed upgrade only refreshes the UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Ixvovik;
using DG.Tweening;
public class WeaponPartInfoPage : PageBase {
	WeaponPart wpshow;
	/// <summary>
	/// Attribute bars. Each bar's Number chooses in FlushInfo which attribute table row and which
	/// weapon property it shows, and each bar is re-initialised with WeaponDateID after an upgrade.
	/// </summary>
	public WeaponSystemPro[] WeaponPro;
    public Image MoneyImage, JewelImage;
    public Text MoneyText, JewelText;
    /// <summary>
    /// Shown only while the selected part is below MaxLv; FlushInfo hides it once the part is
    /// maxed.
    /// </summary>
    public GameObject NoTopLevel;
	/// <summary>
	/// 1-based part number, 1 to 5. It indexes props.widgets directly and every per-part UI array
	/// as PartId - 1.
	/// </summary>
	int PartId;
    List<PurchaseItem> pitem = new List<PurchaseItem>();
    /// <summary>
    /// Refetched from StorageManager on every FlushInfo, so it always reflects the latest saved
    /// levels.
    /// </summary>
    WeaponData _weaponData;
    int WeaponDateID;
    public GameObject weaponItemPrefabs;
    int Count;
    public Image[] partred;//红点显示
    /// <summary>
    /// Storage key of the weapon entry whose weapon id matches, found by FlushPartRed and used for
    /// the red-dot queries.
    /// </summary>
    int wid;
    public Player3DShow playershow; //展示模型
    public Text[] PartLVText;
    public Text PartLv;
    /// <summary>
    /// Level cap. A stored part level equal to 5 is displayed with the "Weapon034" text instead of
    /// a number.
    /// </summary>
    int MaxLv = 5;
    /// <summary>
    /// Attribute table loaded in Init. FlushInfo reads it by list position, not by attribute id.
    /// </summary>
    List<Attribute> li;
    /// <summary>
    /// Static, so the value survives between pages. Init sets it from options[2] and sends it with
    /// the WeaponSystem_CalcWeaponinfo event.
    /// </summary>
    public static int ClickNumber = -1;//WeaponPage页面的调值。
    public static int ClickID = -1;
    public GameObject AddPower;
    public Transform TextParent;
    /// <summary>
    /// Rebound in Init and ChangePartInfo to the children of PartLvPos[PartId - 1], so it always
    /// holds the pips of the selected part's row.
    /// </summary>
    public Image[] LevelIcon;
    public Color HaveLevel, NoLevel;
    public Text _PartName;
    public Text[] _partNames;
    public Text _CurPower;
    public Text _UpPower;
    public Text _WeaponName;
    public Transform Jiaobiao;
    /// <summary>
    /// Horizontal offset, in local units, that places the Jiaobiao marker to the right of the
    /// current level pip.
    /// </summary>
    public float canshu;
    public List<Text> Leveluptext = new List<Text>();
    public Text[] leveuptexts;
    public Image[] icon;
    public Color iconcolor;
    public Text[] NextLeveTime;
    /// <summary>
    /// MoneyText's starting colour, captured in OnEnable. FlushInfo and RefreshRed reset to it
    /// before deciding whether to tint a price red.
    /// </summary>
    Color textcolor;
    /// <summary>
    /// Composite table key: weapon id * 100 + PartId * 10 + current part level. Adding 1 gives the
    /// next level's WeaponPartInfo row.
    /// </summary>
    int id;
    /// <summary>
    /// Added to the current level when testing against MaxLv, and set back to 0 after each
    /// successful upgrade refresh.
    /// </summary>
    int levelup = 0;
    /// <summary>
    /// Next-level row while the part is below MaxLv, or the current row at max level. RefreshUI,
    /// IsHaveMsLevelupPart, OnUpgradeBtn and RefreshRed read it.
    /// </summary>
    WeaponPartInfo partinfo;
    public GameObject _CoinAndDim;
    public Text NewCoin,NewDim;
    public GameObject LookVideoUpLevel;
    /// <summary>
    /// Currency of the last upgrade click. PlayParticle plays the gold effect for 0 and the jewel
    /// effect for any other value.
    /// </summary>
    int type = -1;
    public GameObject[] HightLight;
    public Button[] BuyBtn;
    public Text ChangePower;
    int UpValue;
    /// <summary>
    /// Diamonds needed to cover a gold shortfall. FlushInfo sets it only when gold is short and
    /// keeps the earlier value otherwise; OnUpgradeBtn sends it as NeedJewel and checks it for
    /// option 2.
    /// </summary>
    int needjewelvalue;
    /// <summary>
    /// Seconds AnimatorUP waits after turning on GunUpAni before it refreshes the part info and
    /// replays the model animation.
    /// </summary>
    public float WaitTime=0.5f;
    public float Moveinfotime = 0.5f;
    public TimeLevelUp _TimeLevelUp;
    /// <summary>
    /// Hidden by IsHaveMsLevelupPart while a timed upgrade of this part is running or waiting to be
    /// collected.
    /// </summary>
    public GameObject[] objs;
    public GameObject GunUpAni;
    public ParticleSystem Gold;
    public ParticleSystem Jewel;
    public Transform LVPos;
    /// <summary>
    /// One level-pip row per part. Only the row at PartId - 1 is active at a time.
    /// </summary>
    public Transform[] PartLvPos;

    /// <summary>
    /// Second set of level pips. RefashLevelIcon colours them and places Jiaobiao next to the pip
    /// at index level - 1.
    /// </summary>
    public Image[] curimage;//指示当前位置图片
    public Text MaxText;//最高攻击力
    //**********初始化最开始界面*********//
    public override void Init (params object[] options)  {
    // Init takes one of two option layouts. With two entries they are (weapon storage id,
    // StageLevel), and CalcMoney picks the part. Otherwise they are (part id, weapon storage id,
    // click number). The weapon ids checked in either branch set isSuper, which is passed to
    // StopRote.
    bool isSuper=false;
    li=DAO<Attribute>.GetAllInfos("Attribute");
		//1.装备配件页面点击过来
		if(options.Length==2){
		// Stage path: the part is chosen by CalcMoney from the weapon's current part levels and
		// the stage's fire value.
		int a=(int)options [0];//UID
		WeaponData wp = StorageManager.Instance.GetWeaponData(a);
		StageLevel s1=(StageLevel)options [1];//获取当前关卡信息
		PartId=CalcMoney(wp,s1);
		_weaponData=wp;
		WeaponDateID=a;
        _3dShow (wp.weaponInfo.id );
        if (wp.weaponInfo.id == 102522)
        {
            isSuper = true;
        }
        }
		else{//2.武器升级页面点击过来
		// Upgrade-page path: the part is given directly. Only this path re-initialises the
		// WeaponPro bars and overwrites the static ClickNumber and ClickID.
		PartId=(int)options [0];//获取点击过来的部件ID
		WeaponDateID=(int)options [1];
        ClickNumber=(int)options[2];
        ClickID = (int)options[1];
        _weaponData=StorageManager.Instance.GetWeaponData(WeaponDateID);//武器升级页面USID
        _3dShow (_weaponData.weaponInfo.id);
        if (_weaponData.weaponInfo.id == 102522 || _weaponData.weaponInfo.id == 103522)
        {
            isSuper = true;
        }
        for (int i = 0; i < WeaponPro.Length; i++)
        {
            WeaponPro[i].init(WeaponDateID, null);
        }
		}
        // LevelIcon has to be rebound before RefreshUI, because RefashLevelIcon colours these
        // images. PartId - 1 turns the 1-based part number into a row index.
        for (int i = 0; i < LevelIcon.Length; i++)
        {
            LevelIcon[i] = PartLvPos[PartId - 1].GetChild(i).GetComponent<Image>();
        }
        for (int i = 0; i < PartLvPos.Length; i++)
        {
            if (i == PartId - 1)
            {
                PartLvPos[i].gameObject.SetActive(true);
            }
            else
            {
                PartLvPos[i].gameObject.SetActive(false);
            }
        }
        // base.Init runs only after PartId and the weapon data are set, and before the UI refresh.
        base.Init (options);
        playershow.StopRote(isSuper);
        RefreshUI ();//UI控件显示
        PlayShowAni ();//3d动画
        // Sends the storage id with ClickNumber. On the stage path ClickNumber keeps whatever
        // static value an earlier page left.
        EventDispatcher.SendEvent("WeaponSystem_CalcWeaponinfo", new object[2]{WeaponDateID,ClickNumber});
        // Zooms the camera for this page. OnDisable restores it to 50, and AnimatorUP reapplies 65
        // after each upgrade.
        playershow.ChangeCameraFov(65, -0.3f);
    }
    void OnDisable(){
        // Puts the camera and model back and drops the event listeners so a hidden page no longer
        // reacts to upgrade events.
        playershow.ChangeCameraFov(50, 0f);
        EventDispatcher.UnRegEvent("WeaponPartInfo_PlayParticle",PlayParticle);
        EventDispatcher.UnRegEvent("WeaponPartInfo_Refresh",Refresh);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show,Refresh);
        playershow.Deletemodel ();
        // Empties the static TextPower list, so LevelIpReafashInfo builds its popup pool again the
        // next time the page opens.
        TextPower._text.Clear();
    }
    //刷新界面武器等级
    public void RefreshLV(){
        // Labels run from widgets[1] up to widgets[PartLVText.Length] and go into PartLVText[i -
        // 1]. For example, widgets[3] = 2 shows the "mp2" text followed by "2", and a level of 5
        // shows the "Weapon034" text.
        string stringlv = Localization.Instance.GetText("mp2");
        for (int i = 1; i <= PartLVText.Length; i++)
        {
            string str = _weaponData.props.widgets[i].ToString();
            if (str == "5")
            {
                str = Localization.Instance.GetText("Weapon034");
            }
            PartLVText[i - 1].text = stringlv+ str;
        }
        string s = _weaponData.props.widgets[PartId].ToString();
        if (s == "5")
        {
            s = Localization.Instance.GetText("Weapon034");
        }
        PartLv.text =stringlv + s;
    }
    /// <summary>
    /// FlushInfo has to run first: it sets partinfo, which the countdown text and
    /// IsHaveMsLevelupPart read below.
    /// </summary>
    public void RefreshUI () {
        FlushInfo ();//刷新武器信息
        RefreshLV ();//刷新最大等级
        // Only the current part's highlight is turned on here. ChangePartInfo turns all highlights
        // off before it calls this method.
        if (HightLight != null)
        {
            HightLight[PartId - 1].SetActive(true);
        }
        for (int i = 0; i < icon.Length; i++)
        {
            if (i == PartId - 1)
            {
                icon[i].color = Color.white;
            }
            else
            {
                icon[i].color = iconcolor;
            }
        }

        //下次部件升级倒计时
        IsHaveMsLevelupPart();
        for(int i=0;i<NextLeveTime.Length;i++)
        {
            // Shows the next-level time as whole units of 60, truncated; for example, a time of
            // 150 shows 2.
            NextLeveTime[i].text = string.Format(Localization.Instance.GetText("Weapon038"), (int)(partinfo.time/60));
        }
            
    //正在排队中的倒计数
        for (int i = 1; i < 6; i++)
        {
            // Parts 1 to 5 are checked with i in the tens place but with the selected part's level
            // in the units place. GetInfo(id / 10) drops the level digit: weapon 1234, part 2,
            // level 3 gives 123423, then 12342. Leveluptext needs at least five entries.
            int id = _weaponData.weaponInfo.id * 100 + i * 10 + _weaponData.props.widgets[PartId];
            WeaponPartInfo partinfo = DAO<WeaponPartInfo>.GetById(id);
            PartUpgradeItem info=WeaponPartUpgradeManager.Instance.GetInfo(id / 10);
            if (info != null)
            {
                if (info.upgradeState == UpgradeState.Processing)
                {
                    Leveluptext[i - 1].text =Localization.Instance.GetText("Member30");
                }
                else if (info.upgradeState == UpgradeState.TimeEnd)
                {
                    Leveluptext[i - 1].text = Localization.Instance.GetText("Weapon037");
                }
                else
                {
                    Leveluptext[i - 1].text = string.Empty;
                }
            }
            else
            {
                Leveluptext[i - 1].text = string.Empty;
            }
        }
    }

    /// <summary>
    /// 正常显示动画
    /// </summary>
    public void PlayShowAni () {       
        // The part number is cast to the WeaponPart enum, so the animation shown follows PartId's
        // numeric value.
        playershow.WeaponShowPart ((WeaponPart)PartId);        
    }

    /// <summary>
    /// 让3d模型实现动画
    /// </summary>
	public void _3dShow(int id){
        playershow.RefeshWeaponModel(new Vector3(0f,0f,-0.23f),Vector3.zero);
        playershow.RefreshWeapon(id,0);
        GameObject obj = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").gameObject;
        obj.GetComponent<ItemAutoRotate>()._beRotate=false;
    }

    /// <summary>
    /// 选择武器配件
    /// </summary>
	public void Select(){
    }

    /// <summary>
    /// 刷新红点
    /// </summary>
    public void FlushPartRed()
    {
        // If several stored weapons share this weapon id, the last one enumerated sets wid; if
        // none match, wid keeps its earlier value.
        foreach (KeyValuePair<int,WeaponData> w in  StorageManager.Instance.weaponDict)
        {
            if (w.Value.weaponInfo.id == _weaponData.weaponInfo.id)
            {
                wid = w.Key;
            }
        }

        // Red dots are checked for parts 1 to partred.Length, and each result is written to
        // partred[i - 1].
        for (int i=1;i<=partred.Length;i++){
            bool res=StorageManager.Instance.PartRed(wid,i);
            if(res){
                partred[i-1].enabled=true;
            }
            else{
                partred[i-1].enabled=false;
            }
        }
    }


    /// <summary>
    /// Registers the listeners that other pages use to trigger the particle effect, a full refresh
    /// and the currency-colour update.
    /// </summary>
    void OnEnable(){
        EventDispatcher.RegEvent("WeaponPartInfo_PlayParticle",PlayParticle);
        EventDispatcher.RegEvent("WeaponPartInfo_Refresh",Refresh);
        EventDispatcher.RegEvent("WeaponPartInfo_RefreshRed",RefreshRed);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show,Refresh);
        textcolor = MoneyText.color;

    }
    void Start(){
        }
    void Update(){
        }
    void FlushInfo(){
            // The key is built from the freshly loaded levels. For example, weapon id 1234, part
            // 3, level 2 gives id 123432, so the next level's row is 123433.
            _weaponData=StorageManager.Instance.GetWeaponData (WeaponDateID);//先获取这把武器数据
            //获取武器的部件信息
            id = _weaponData.weaponInfo.id * 100 + PartId * 10 + _weaponData.props.widgets[PartId];
           // Below the cap the page shows the next upgrade's cost and power gain; at the cap it
           // shows the current row with no price.
           if (_weaponData.props.widgets[PartId] +levelup< MaxLv)
           {
               NoTopLevel.gameObject.SetActive(true);
               //升级
               ChangePower.text = "+"+_weaponData.CalcPartUpPower(_weaponData, PartId).ToString();
               ChangePower.color = Color.green;
               // partinfo becomes the next-level row, the one an upgrade would buy.
               partinfo = DAO<WeaponPartInfo>.GetById(id + 1);
               // cost_type 1 is priced in gold; any other value takes the gem branch.
               if (partinfo.cost_type == 1)
               {
                   MoneyText.transform.parent.parent.gameObject.SetActive(true);
                   JewelText.transform.parent.parent.gameObject.SetActive(false);
                   MoneyText.text = partinfo.cost_gold.ToString();
                   MoneyText.color = textcolor;
                   _CoinAndDim.SetActive(false);
                   // Gold is short, so both single-price panels are replaced by the combined
                   // panel. It shows the gold cost and count = ceil(coin / P); for example, if
                   // MaxChapterAwardInt returns 100, a cost of 250 gives 3 diamonds.
                   if (partinfo.cost_gold > UserRoleManager.Instance.userRoleInfo.srvData.gold)
                   {
                       int coin = partinfo.cost_gold;
                       int dim = UserRoleManager.Instance.userRoleInfo.srvData.diamond;
                       int P = 100;
                       P = StaticVoidCtrl.MaxChapterAwardInt(P);
                       int count = Mathf.CeilToInt((float)coin / (float)P);

                       JewelText.transform.parent.parent.gameObject.SetActive(false);
                       MoneyText.transform.parent.parent.gameObject.SetActive(false);
                       _CoinAndDim.SetActive(true);
                       NewCoin.text = coin.ToString();
                       NewDim.text = count.ToString();
                       needjewelvalue = count;
                   }
               }
               else
               {
                   _CoinAndDim.SetActive(false);
                   MoneyText.transform.parent.parent.gameObject.SetActive(false);
                   JewelText.transform.parent.parent.gameObject.SetActive(true);
                   JewelText.text = partinfo.cost_gem.ToString();
                   JewelText.color = textcolor;
                   // Only the gem price is tinted red here; the gold shortfall is handled by
                   // switching panels instead.
                   if (partinfo.cost_gem > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
                   {
                       JewelText.color = Color.red;
                   }
               }
               MoneyImage.gameObject.SetActive(true);
               JewelImage.gameObject.SetActive(true);
            // A non-zero time marks a timed upgrade, and the extra timing labels are shown only in
            // that case.
            if (partinfo.time != 0)
               {

                   for (int i = 0; i < leveuptexts.Length; i++)
                   {
                       leveuptexts[i].gameObject.SetActive(true);
                   }
               }
               else
               {
                   for (int i = 0; i < leveuptexts.Length; i++)
                   {
                       leveuptexts[i].gameObject.SetActive(false);
                   }
               }
        }
        else{
            //武器已达最大级
            WeaponPartInfo WPInfo=DAO<WeaponPartInfo>.GetById(id);
           
            // At max level partinfo is the current row, so later readers such as
            // IsHaveMsLevelupPart still have a row to key on.
            partinfo = WPInfo;
            NoTopLevel.SetActive(false);
           _weaponData = StorageManager.Instance.GetWeaponData(WeaponDateID);//先获取这把武器数据

            Sprite selectPartIcon = ResUtil.GetEquipIcon(WPInfo.icon);
            ChangePower.text = string.Empty;
            for (int i = 0; i < WeaponPro.Length; i++)
            {
                WeaponPro[i].textclose();
            }
            _CoinAndDim.SetActive(false);
            MoneyImage.gameObject.SetActive(false);
            JewelImage.gameObject.SetActive(false);
        }
        // Each bar's Number maps to an attribute list position and a property index. 0→1, 1→2,
        // 2→7, 3→3, 4→4, 5→8, 6→9 and 7→6 use the same value for both. Case 8 reads li[8] but
        // property 5. Case 9 uses total power.
        float maximum = 0;
        float color = 0;
        float Parnum = 0;
        float GreenNum = 0;
        // The weapon's display name comes from the PurchaseItem row with the same id as the
        // weapon.
        _WeaponName.text = Localization.Instance.GetText( DAO<PurchaseItem>.GetById(_weaponData.weaponInfo.id).name);
        for (int i = 0; i < WeaponPro.Length; i++)
        {
        switch (WeaponPro[i].Number){
            case 0:
                    Attribute Pow = li[1];
                    maximum = Pow.max_num;
                    color = Pow.color;
                    Parnum = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 1);
                    GreenNum = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 1, PartId);
                    WeaponPro[i].changepro(Parnum, GreenNum, maximum, color, Pow,_weaponData.weaponInfo.fire);
                     break;
            case 1: 
                    Attribute Crit = li[2];
                    maximum = Crit.max_num;
                    color = Crit.color;
                    Parnum = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 2);
                    GreenNum = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 2, PartId);
                    WeaponPro[i].changepro(Parnum, GreenNum, maximum, color, Crit, _weaponData.weaponInfo.fire);
                    break;
            case 2:
                    Attribute HitCrit = li[7];
                    maximum = HitCrit.max_num;
                    color = HitCrit.color;
                    Parnum = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 7);
                    GreenNum = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 7, PartId);
                    WeaponPro[i].changepro(Parnum, GreenNum, maximum, color, HitCrit, _weaponData.weaponInfo.fire);
                    break;
            case 3: 
                    Attribute Damage = li[3];
                    maximum = Damage.max_num;
                    color = Damage.color;
                    Parnum = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 3);
                    GreenNum = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 3, PartId);
                    WeaponPro[i].changepro(Parnum, GreenNum, maximum, color, Damage, _weaponData.weaponInfo.fire);
                    break;
            case 4:
                    Attribute Speed = li[4];
                    maximum = Speed.max_num;
                    color = Speed.color;
                    Parnum = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 4);
                    GreenNum = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 4, PartId);
                    WeaponPro[i].changepro(Parnum, GreenNum, maximum, color, Speed, _weaponData.weaponInfo.fire);
                    break;
                case 5:
                        Attribute Addition = li[8];
                        maximum = Addition.max_num;
                        color = Addition.color;
                        Parnum = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 8);
                        GreenNum = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 8, PartId);
                        WeaponPro[i].changepro(Parnum, GreenNum, maximum, color, Addition, _weaponData.weaponInfo.fire);
                        break;
                case 6:
                        Attribute Storm = li[9];
                        maximum = Storm.max_num;
                        color = Storm.color;
                        Parnum = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 9);
                        GreenNum = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 9, PartId);
                        WeaponPro[i].changepro(Parnum, GreenNum, maximum, color, Storm, _weaponData.weaponInfo.fire);
                        break;
                case 7:
                        Attribute Burst = li[6];
                        maximum = Burst.max_num;
                        color = Burst.color;
                        Parnum = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 6);
                        GreenNum = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 6, PartId);
                        WeaponPro[i].changepro(Parnum, GreenNum, maximum, color, Burst, _weaponData.weaponInfo.fire);
                        break;
                case 8:
                        Attribute Range = li[WeaponPro[i].Number];//暂时替代
                        maximum = Range.max_num;
                        color = Range.color;
                        Parnum = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, 5);
                        GreenNum = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, 5,PartId);
                        WeaponPro[i].changepro(Parnum, GreenNum, maximum, color, Range, _weaponData.weaponInfo.fire);
                        break;
                case 9:
                    // Power bar: the current value, the current value plus the gain from this
                    // part's next level, and the weapon's maximum as the scale. It passes colour
                    // 1f and no Attribute row.
                    int temp = _weaponData.CalcPartUpPower(_weaponData, PartId);
                        Parnum = _weaponData.power.Value;
                        GreenNum = Parnum + temp;
                    maximum = _weaponData.GetWeaponMaxPower(_weaponData.weaponInfo);
                    WeaponPro[i].changepro(Parnum, GreenNum, maximum, 1f, null, _weaponData.weaponInfo.fire);
                    break;
         }
            // These two labels are overwritten on every pass, so they end up showing the last
            // bar's values. A Number that matches no case reuses the previous bar's values.
            _CurPower.text = Parnum.ToString();
                _UpPower.text = GreenNum.ToString();
        }
        


	    // Red dots and level pips come last, after the weapon data has been reloaded at the top of
	    // this method.
	    FlushPartRed();
        RefashLevelIcon(_weaponData.props.widgets[PartId]);
    }
    //刷新等级显示
    public void RefashLevelIcon(int lv)
    {
        // Pips below lv get HaveLevel and their child effect. Each pip needs a child at index 0,
        // because GetChild throws when there is none.
        for (int i = 0; i < LevelIcon.Length; i++)
        {
            if (i < lv)
            {
                LevelIcon[i].color = HaveLevel;
                Transform ts = LevelIcon[i].transform.GetChild(0);
                if (ts != null)
                {
                    ts.gameObject.SetActive(true);
                    ParticleSystem par = ts.GetComponent<ParticleSystem>();
                    // Stopping and then simulating with a time of zero rewinds the effect to its
                    // start instead of leaving it mid-play.
                    par.Stop();
                    par.Simulate(0);
                }
            }
            else
            {
                LevelIcon[i].color = NoLevel;
                Transform ts = LevelIcon[i].transform.GetChild(0);
                if (ts != null)
                {
                    ts.gameObject.SetActive(false);
                }
            }
        }
        for(int i = 0; i < curimage.Length; i++)
        {
            if (i < lv)
            {
                curimage[i].color = HaveLevel;
                Transform ts = curimage[i].transform.GetChild(0);
                if (ts != null)
                {
                    ts.gameObject.SetActive(true);
                    ParticleSystem par = ts.GetComponent<ParticleSystem>();
                    par.Stop();
                    par.Simulate(0);

                }
            }
            else
            {
                curimage[i].color = NoLevel;
                Transform ts = curimage[i].transform.GetChild(0);
                if (ts != null)
                {
                    ts.gameObject.SetActive(false);
                }
            }
        }
        // lv must be between 1 and curimage.Length. For example, lv 3 puts the marker at
        // curimage[2]'s position plus (canshu, 0, 0).
        Jiaobiao.transform.localPosition = curimage[lv-1].transform.localPosition + new Vector3(1, 0, 0) * canshu;
        // The label shows the weapon's maximum power followed by the "Weapon034" text.
        float maximum = _weaponData.GetWeaponMaxPower(_weaponData.weaponInfo);
        MaxText.text = maximum.ToString() + Localization.Instance.GetText("Weapon034");
      
    }
    /// <summary>
    /// Returns the part number (1 to 5) to preselect, judged by the next level of each part. If any
    /// upgrade would bring power up to sl.fire, it picks the qualifying part with the smallest
    /// gain; otherwise it picks the part with the largest gain. Ties go to gold-priced rows, then
    /// the lowest price, then type.
    /// </summary>
    public int CalcMoney(WeaponData WD,StageLevel sl){
        int coinEnumType = 0;
        bool isPowerCompare = false;
        for (int tempIndex = 1; tempIndex <= 5; ++tempIndex)
            {
            // Next-level row key. For example, weapon 1234 with part 3 at level 2 gives 123400 +
            // 30 + 2 + 1 = 123433. A missing row, as for a maxed part, is skipped.
            int widget = WD.weaponInfo.id * 100 + tempIndex * 10 + WD.props.widgets[tempIndex] + 1;
            WeaponPartInfo widgetUpperInfo = DAO<WeaponPartInfo>.GetById(widget);
            if (widgetUpperInfo == null)
            {
                continue;
            }
           
            // Only checks whether at least one part can reach the stage's fire value. For example,
            // with power 900 and fire 1000, a gain of 120 qualifies (1020) and a gain of 80 does
            // not (980).
            if ((WD.power.Value + widgetUpperInfo.fire_growth) >= sl.fire)
            {
                isPowerCompare = true;
                break;//确定了可以直接购买，并且将需要升级到的部件确定了
            }
        }

        // The qualifying list cannot be empty here, because the first pass already found a part
        // that reaches sl.fire.
        if (isPowerCompare)
        {
            List<WeaponPartInfo> allWdt = new List<WeaponPartInfo>();
            int minpower=int.MaxValue;
            int tempPower=0;
            for (int tempIndex = 1; tempIndex <= 5; ++tempIndex)
            {
                int widget = WD.weaponInfo.id * 100 + tempIndex * 10 + WD.props.widgets[tempIndex] + 1;
                WeaponPartInfo widgetUpperInfo = DAO<WeaponPartInfo>.GetById(widget);
                if (widgetUpperInfo == null)
                {
                    continue;
                }
                tempPower = widgetUpperInfo.fire_growth;//先获取部件的威力
                if ((WD.power.Value + widgetUpperInfo.fire_growth) >= sl.fire)
                {
                    //威力数据大于关卡才加进去进行筛选
                    allWdt.Add(widgetUpperInfo);
                    //选出最小的威力数
                    if (tempPower <= minpower)
                    {
                        minpower = tempPower;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            //过滤出最小的威力数
            List<WeaponPartInfo> tempMinpower = allWdt.FindAll(p => p.fire_growth == minpower);
            // If exactly one row has the smallest gain, its part digit is returned directly.
            // Continuing the example, gains of 150 and 120 both qualify and the part with 120 wins
            // alone.
            if (tempMinpower.Count > 1)
            {
                //如果数量大于1，说明有威力数相等的存在，这时候需要跳到金币中进行比较
                List<WeaponPartInfo> allsortCoin = tempMinpower.FindAll(p => p.cost_type == 1);
                //判断金币的list中有没有元素存在
                if (allsortCoin.Count > 0)
                {
                    // Several rows tie on gain. Gold-priced rows are tried first, and the cheapest
                    // cost_gold wins; `<=` keeps the value, not the position, so equal prices are
                    // found by the count that follows.
                    if (allsortCoin.Count > 1)
                    {
                        int minmoney = int.MaxValue;
                        int tpower = 0;
                        //从金币的list里面查询价格最低的
                        for (int i = 0; i < allsortCoin.Count; ++i)
                        {
                            tpower = allsortCoin[i].cost_gold;
                            if (tpower <= minmoney)
                            {
                                minmoney = tpower;
                            }
                        }
                        //检测有没有重复的价格
                        int sameForP = 0;
                        for (int i = 0; i < allsortCoin.Count; i++)
                        {
                            if (allsortCoin[i].cost_gold == minmoney)
                            {
                                sameForP++;
                            }
                        }
                        if (sameForP > 1)
                        {
                            //这就是有相同的价格，要进行再次筛选
                            List<WeaponPartInfo> allsoftCosttype = allsortCoin.FindAll(p => p.cost_gold == minmoney);
                            // minmoney is reused: the type scan starts from the lowest price
                            // rather than from int.MaxValue, and the row picked is the one whose
                            // type equals the final value.
                            for (int i = 0; i < allsoftCosttype.Count; ++i)
                            {
                                tpower = allsoftCosttype[i].type;
                                if (tpower <= minmoney)
                                {
                                    minmoney = tpower;
                                }
                            }
                            //代表当前是最小的价格与最小的类型排序
                            int id = allsoftCosttype.Find(p => p.type == minmoney).id;

                            // (id % 100) / 10 takes the tens digit, which is the part number. For
                            // example, 123433 % 100 = 33 and 33 / 10 = 3.
                            coinEnumType = (id % 100) / 10;
                            
                        }
                        else
                        {
                            //说明当前的价格没有相等的，可以直接获取相应的部件了
                            int id = allsortCoin.Find(p => p.cost_gold == minmoney).id;
                            // The price is unique, so the first row at that cost_gold is the
                            // answer.
                            coinEnumType = (id % 100) / 10;
                          
                        }
                    }
                    else
                    {
                        int id = allsortCoin[0].id;//如果长度为1直接获取就可以了
                        coinEnumType = (id % 100) / 10;
                     
                    }
                } 
                else
                {
                    //金币的list没有元素存在，这时候需要查询钻石的list了
                    List<WeaponPartInfo> alldimSortlist = tempMinpower.FindAll(p => p.cost_type == 2);
                    // No gold-priced rows are left among the tied rows, so the rows with cost_type
                    // 2 are compared by cost_gem.
                    if (alldimSortlist.Count > 1)
                    {
                        int minmoney = int.MaxValue;
                        int tpower = 0;
                        //从钻石的list里面查询价格最低的
                        for (int i = 0; i < alldimSortlist.Count; ++i)
                        {
                            tpower = alldimSortlist[i].cost_gem;
                            if (tpower <= minmoney)
                            {
                                minmoney = tpower;
                            }
                        }
                        //检测有没有重复的价格
                        int sameForP = 0;
                        for (int i = 0; i < allsortCoin.Count; i++)
                        {
                            if (allsortCoin[i].cost_gem == minmoney)
                            {
                                sameForP++;
                            }
                        }
                        if (sameForP > 1)
                        {
                            //这就是有相同的价格，要进行再次筛选
                            List<WeaponPartInfo> allsoftCosttype = allsortCoin.FindAll(p => p.cost_gem == minmoney);
                            for (int i = 0; i < allsoftCosttype.Count; ++i)
                            {
                                tpower = allsortCoin[i].type;
                                if (tpower <= minmoney)
                                {
                                    minmoney = tpower;
                                }
                            }
                            //代表当前是最小的价格与最小的类型排序
                            int id = allsoftCosttype.Find(p => p.type == minmoney).id;
                            coinEnumType = (id % 100) / 10;
                           
                        }
                        else
                        {
                            //说明当前的价格没有相等的，可以直接获取相应的部件了
                            int id = alldimSortlist.Find(p => p.cost_gem == minmoney).id;
                            // Takes the first tied diamond row whose gem price equals the lowest
                            // found.
                            coinEnumType = (id % 100) / 10;
                          
                        }
                    }
                    else
                    {
                        int id = alldimSortlist[0].id;//如果长度为1直接获取就可以了
                        coinEnumType = (id % 100) / 10;

                    }
                }
            }
            else
            {
                int id = tempMinpower[0].id;//如果长度为1直接获取就可以了
                coinEnumType = (id % 100) / 10;
               
            }
            // Stage-reachable case: the chosen part number is returned here.
            return coinEnumType;
        }
        else
        {
            // No single upgrade reaches the stage's fire value, so every part's next level is
            // collected and the largest gain is preferred, with the same tie-breaking.
            List<WeaponPartInfo> allWdt = new List<WeaponPartInfo>();
            int maxpower = int.MinValue;
            int tempPower = 0;
            for (int tempIndex = 1; tempIndex <= 5; ++tempIndex)
            {
                int widget = WD.weaponInfo.id * 100 + tempIndex * 10 + WD.props.widgets[tempIndex] + 1;
                WeaponPartInfo widgetUpperInfo = DAO<WeaponPartInfo>.GetById(widget);
                if (widgetUpperInfo == null)
                {
                    continue;
                }
                tempPower = widgetUpperInfo.fire_growth;//先获取部件的威力
               
                    allWdt.Add(widgetUpperInfo);
                    //选出最大的威力数
                    if (tempPower >= maxpower)
                    {
                        maxpower = tempPower;
                    }
                    else
                    {
                        continue;
                    }
                
            }
                    //过滤出最大的威力数
            List<WeaponPartInfo> tempMinpower = allWdt.FindAll(p => p.fire_growth == maxpower);
            // An empty list means every part lacks a next-level row, as when all are at max; part
            // 1 is shown.
            if (tempMinpower.Count == 0)
            {
                return 1;//没有可升级的部件时显示第一个部件
            }
            // Same tie-breaking as the qualifying branch above, this time applied to the rows with
            // the largest gain.
            if (tempMinpower.Count > 1)
            {
                //如果数量大于1，说明有威力数相等的存在，这时候需要跳到金币中进行比较
                List<WeaponPartInfo> allsortCoin = tempMinpower.FindAll(p => p.cost_type == 1);
                //判断金币的list中有没有元素存在
                if (allsortCoin.Count > 0)
                {
                    if (allsortCoin.Count > 1)
                    {
                        int minmoney = int.MaxValue;
                        int tpower = 0;
                        //从金币的list里面查询价格最低的
                        for (int i = 0; i < allsortCoin.Count; ++i)
                        {
                            tpower = allsortCoin[i].cost_gold;
                            if (tpower <= minmoney)
                            {
                                minmoney = tpower;
                            }
                        }
                        //检测有没有重复的价格
                        int sameForP = 0;
                        for (int i = 0; i < allsortCoin.Count; i++)
                        {
                            if (allsortCoin[i].cost_gold == minmoney)
                            {
                                sameForP++;
                            }
                        }
                        if (sameForP > 1)
                        {
                            //这就是有相同的价格，要进行再次筛选
                            List<WeaponPartInfo> allsoftCosttype = allsortCoin.FindAll(p => p.cost_gold == minmoney);
                            for (int i = 0; i < allsoftCosttype.Count; ++i)
                            {
                                tpower = allsoftCosttype[i].type;
                                if (tpower <= minmoney)
                                {
                                    minmoney = tpower;
                                }
                            }
                            //代表当前是最小的价格与最小的类型排序
                            int id = allsoftCosttype.Find(p => p.type == minmoney).id;

                            coinEnumType = (id % 100) / 10;

                        }
                        else
                        {
                            //说明当前的价格没有相等的，可以直接获取相应的部件了
                            int id = allsortCoin.Find(p => p.cost_gold == minmoney).id;
                            coinEnumType = (id % 100) / 10;

                        }
                    }
                    else
                    {
                        int id = allsortCoin[0].id;//如果长度为1直接获取就可以了
                        coinEnumType = (id % 100) / 10;

                    }
                }
                else
                {
                    //金币的list没有元素存在，这时候需要查询钻石的list了
                    List<WeaponPartInfo> alldimSortlist = tempMinpower.FindAll(p => p.cost_type == 2);
                    if (alldimSortlist.Count > 1)
                    {
                        int minmoney = int.MaxValue;
                        int tpower = 0;
                        //从钻石的list里面查询价格最低的
                        for (int i = 0; i < alldimSortlist.Count; ++i)
                        {
                            tpower = alldimSortlist[i].cost_gem;
                            if (tpower <= minmoney)
                            {
                                minmoney = tpower;
                            }
                        }
                        //检测有没有重复的价格
                        int sameForP = 0;
                        for (int i = 0; i < allsortCoin.Count; i++)
                        {
                            if (allsortCoin[i].cost_gem == minmoney)
                            {
                                sameForP++;
                            }
                        }
                        if (sameForP > 1)
                        {
                            //这就是有相同的价格，要进行再次筛选
                            List<WeaponPartInfo> allsoftCosttype = allsortCoin.FindAll(p => p.cost_gem == minmoney);
                            for (int i = 0; i < allsoftCosttype.Count; ++i)
                            {
                                tpower = allsortCoin[i].type;
                                if (tpower <= minmoney)
                                {
                                    minmoney = tpower;
                                }
                            }
                            //代表当前是最小的价格与最小的类型排序
                            int id = allsoftCosttype.Find(p => p.type == minmoney).id;
                            coinEnumType = (id % 100) / 10;

                        }
                        else
                        {
                            //说明当前的价格没有相等的，可以直接获取相应的部件了
                            int id = alldimSortlist.Find(p => p.cost_gem == minmoney).id;
                            coinEnumType = (id % 100) / 10;

                        }
                    }
                    else
                    {
                        int id = alldimSortlist[0].id;//如果长度为1直接获取就可以了
                        coinEnumType = (id % 100) / 10;

                    }
                }
            }
            else
            {
                int id = tempMinpower[0].id;//如果长度为1直接获取就可以了
                coinEnumType = (id % 100) / 10;

            }
        }
        // The result is 0 only if no branch above assigned a part digit.
        return coinEnumType;
    }
    
    public void backbtn () {
        PageManager.Instance.Back();
    }
    /// <summary>
    /// 0=金币  1=钻石
    /// </summary>
    /// <param name="i"></param>
    public void OnUpgradeBtn(int i)
    {
        // Mode 0 pays gold, 1 pays gems, and 2 pays diamonds in place of missing gold
        // (needjewelvalue). part is the next-level row from the id that FlushInfo last computed.
        WeaponPartInfo part = DAO<WeaponPartInfo>.GetById(id + 1);
        string str = string.Empty + _weaponData.weaponInfo.id+ PartId+0+ _weaponData.props.widgets[PartId];
        if (i == 0 && part.cost_gold > UserRoleManager.Instance.userRoleInfo.srvData.gold)
        {
            // The shortfall is compared with the newest unlocked chapter times 1500. For example,
            // chapter 4 allows 6000, so a 5000-gold shortfall offers the video option, provided an
            // ad is loaded.
            int needcoin = part.cost_gold - UserRoleManager.Instance.userRoleInfo.srvData.gold;
            int MaxCoin = StageManager.Instance.GetNewestChapterUnLocked() * 1500;
            if (MaxCoin >= needcoin&&AdvertisingManager.Instance.IsLoadedAdvertisiment())
            {
                SimplePopPage.Options Popoptions = new SimplePopPage.Options();
                Popoptions.style = SimplePopPage.Style.HaveIcon;
                Popoptions.title = string.Empty;
                Popoptions.content = Localization.Instance.GetText("Equip009");
                Popoptions.tipLBtn = Localization.Instance.GetText("Equip008");
                Popoptions.tipRBtn = Localization.Instance.GetText("Member28");
                Popoptions.AddCoinNum =  "+" + needcoin.ToString();
                Popoptions.actionLBtn = () => { PageManager.Instance.GoPage("StorePageLS", 0); };
                // After a rewarded video, PlayVideo calls OnUpgradeBtn(0) again, so the gold check
                // is repeated with the new balance.
                Popoptions.actionVideoBtn=()=> { PlayVideo(needcoin); };
                HudManager.Instance.PopSimplePopView(Popoptions);
            }
            else
            {
                SimplePopPage.Options Popoptions = new SimplePopPage.Options();
                Popoptions.style = SimplePopPage.Style.OneBtn;
                Popoptions.title = string.Empty;
                Popoptions.content = Localization.Instance.GetText("Equip009");
                Popoptions.tipMBtn = Localization.Instance.GetText("Equip008");
                Popoptions.actionMBtn = () => { PageManager.Instance.GoPage("StorePageLS", 0); };
                HudManager.Instance.PopSimplePopView(Popoptions);
            }
            // Each shortage branch only opens a dialog and returns; no request is sent.
            return;
        }
        else if (i == 1 && part.cost_gem > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
        {
            SimplePopPage.Options Popoptions = new SimplePopPage.Options();
            Popoptions.style = SimplePopPage.Style.OneBtn;
            Popoptions.title = string.Empty;
            Popoptions.content = Localization.Instance.GetText("Equip010");
            Popoptions.tipMBtn = Localization.Instance.GetText("Equip008");
            Popoptions.actionMBtn = () =>{ PageManager.Instance.GoPage("StorePageLS", 1); };
            HudManager.Instance.PopSimplePopView(Popoptions);
            return;
        }
        else if (i == 2 && needjewelvalue > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
        {
            SimplePopPage.Options Popoptions = new SimplePopPage.Options();
            Popoptions.style = SimplePopPage.Style.OneBtn;
            Popoptions.title = string.Empty;
            Popoptions.content = Localization.Instance.GetText("Equip010");
            Popoptions.tipMBtn = Localization.Instance.GetText("Equip008");
            Popoptions.actionMBtn = () => { PageManager.Instance.GoPage("StorePageLS",1); };
            HudManager.Instance.PopSimplePopView(Popoptions);
            return;
        }
        if (BuyBtn != null)
        {
            for (int k = 0; k < BuyBtn.Length; k++)
            {
                BuyBtn[k].interactable = true;
            }
        }
        // Remembered so PlayParticle can choose the gold or the jewel effect when the upgrade
        // event fires.
        type = i;
        // The wait view is hidden by the timed-upgrade callback below, or by AnimatorUP at the end
        // of an instant upgrade.
        HudManager.Instance.PopWaitView(null);
        // The server request carries the player id, the weapon's props id, the part number, the
        // payment mode and the diamonds needed for mode 2.
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        postData.Add("id", _weaponData.props.id.ToString());
        postData.Add("part", PartId.ToString());
        postData.Add("CostType", i.ToString());
        postData.Add("NeedJewel", needjewelvalue.ToString());
        // A non-zero time on the next-level row makes this a timed upgrade. The callback only
        // refreshes the UI, and the upgrade is finished later by the timer or by NowLevelUp.
        if(partinfo.time!=0)
        {
            // The delayed-upgrade sub-tutorial starts only when it has not been completed and the
            // main tutorial is past Weapon_Unlock.
            if (!SubTutorialManager.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade) && GlobalMiscData.TutorialPhase > TutorialPhase.Weapon_Unlock)
                SubTutorialManager.Instance.InitSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade, () =>
                {
                });
            WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(postData,(data)=>
            {
                RefreshUI();
                HudManager.Instance.HideWaitViewFull();
            });
        }
        else
        {
            // Instant upgrade: on success the full level-up presentation runs.
            WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(postData, (data) =>
            {
                LevelIpReafashInfo();
            });
        }
    }

    /// <summary>
    /// 立即升级
    /// </summary>
    public void NowLevelUp()
    {
        // Finishes the queued timed upgrade of this part at once, then runs the same level-up
        // presentation and hides the timer panel.
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        postData.Add("id", _weaponData.props.id.ToString());
        postData.Add("part", PartId.ToString());
        WeaponComponentUpgradeService.Instance.WeaponComponentUpgradeCompletet(postData,(data)=> {
            LevelIpReafashInfo();
            _TimeLevelUp.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// 刷新成功升级面板
    /// </summary>
    public void LevelIpReafashInfo()
    {
        // The gain comes from ChangePower's text. For example, "+35" converts to 35f. A hidden
        // TextPower from the static pool is reused before a new one is made.
        string ChangePowers = ChangePower.text;
        ChangePowers.Remove(0);
        bool open = true;
        for (int i = 0; i < TextPower._text.Count; i++)
        {
            if (!TextPower._text[i].gameObject.activeSelf)
            {
                open = false;
                TextPower._text[i].Open(System.Convert.ToSingle(ChangePowers));
                break;
            }
        }
        if (open)
        {

            // No free popup is left, so a new one is made under TextParent at local (300, 0, 0)
            // with zero scale and added to the shared pool.
            GameObject go = GameObject.Instantiate(AddPower);
            go.transform.SetParent(TextParent);
            go.transform.localPosition = new Vector3(300, 0, 0);
            go.transform.localScale = Vector3.zero;
            TextPower._text.Add(go.GetComponent<TextPower>());
            go.GetComponent<TextPower>().Init(System.Convert.ToSingle(ChangePowers));
        }
        // The bars are re-initialised before RefreshUI so they read the new part level.
        levelup = 0;
        for (int i = 0; i < WeaponPro.Length; i++)
        {
            WeaponPro[i].init(WeaponDateID, null);
        }
        RefreshUI();
        // Both branches turn GunUpAni off, so AnimatorUP's SetActive(true) switches it on again
        // and restarts its animation.
        if(GunUpAni.activeSelf)
        {
            GunUpAni.SetActive(false);
        }
        else
        {
            GunUpAni.SetActive(false);
        }
        // Reloads the model with this part so the upgraded piece is shown.
        playershow.RefreshWeapon(_weaponData.weaponInfo.id, PartId);
        // Stopping by name first keeps repeated upgrades from running two AnimatorUP coroutines at
        // once.
        StopCoroutine("AnimatorUP");
        StartCoroutine("AnimatorUP");
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Weapon_Upgrade, true, 1f, false);
    }

   

    /// <summary>
    /// 进入界面是否有正在升级的部件
    /// </summary>
  public void IsHaveMsLevelupPart()
    {
        // The timer panel is hidden unless a queue entry exists. partinfo.id / 10 removes the
        // level digit, giving the same weapon-and-part key that RefreshUI uses.
        _TimeLevelUp.gameObject.SetActive(false);
        PartUpgradeItem info = WeaponPartUpgradeManager.Instance.GetInfo(partinfo.id/10);
        if(info!=null)
        {
            _TimeLevelUp.gameObject.SetActive(true);
            _TimeLevelUp.Reafash(info);
            // objs stay hidden while time remains or the timer has ended, unless the entry's state
            // is CompletedUpgrade.
            if(info.CureentTime()>0|| info.upgradeState == UpgradeState.TimeEnd)
            {
                if (info.upgradeState != UpgradeState.CompletedUpgrade)
                {
                    for (int i = 0; i < objs.Length; i++)
                    {
                        objs[i].SetActive(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 播放视频
    /// </summary>
    /// <param name="needcoin"></param>
    public void PlayVideo(int needcoin)
    {
        // The callback's amount is not used; the upgrade is retried through the normal gold check.
        AdvertisingManager.Instance.CoinNotEnoughVideoAdvertisiment(needcoin, (money) =>
        {
            OnUpgradeBtn(0);
        });
    }
    /// <summary>
    /// 升级表现效果
    /// </summary>
    /// <returns></returns>
    IEnumerator AnimatorUP()
    {
        // The short first wait gives GunUpAni at least one frame switched off before it is turned
        // on again.
        yield return new WaitForSeconds(0.01f);
        GunUpAni.SetActive(true);
        yield return new WaitForSeconds(WaitTime);
        if (_weaponData != null)
        {
            // After WaitTime, the part info is rebuilt from the weapon data and the show animation
            // and camera zoom are replayed.
            _weaponData.weaponDataPartInfo.GetWeaponPartInfo(_weaponData);
            PlayShowAni();
            playershow.ChangeCameraFov(65, -0.3f);
        }
        // The buttons become usable again only here, at the end of the instant-upgrade sequence.
        HudManager.Instance.HideWaitView();
        if (BuyBtn != null)
        {
            for (int i = 0; i < BuyBtn.Length; i++)
            {
                BuyBtn[i].interactable = true;
            }
        }
    }
    /// <summary>
    /// 武器部件说明
    /// </summary>
    public void partinfobtn(int lv)
    {
        // The level shown is the current level plus lv; for example, lv 1 opens the next level's
        // description.
        PageManager.Instance.PopPage("PartInfoPage", _weaponData, PartId, _weaponData.props.widgets[PartId]+lv);
    }
    /// <summary>
    /// 商店界面
    /// </summary>
    public void ShopPage()
    {
        PageManager.Instance.PopPage("StorePageLS",0);
    }

    public void ShopJewelPage()
    {
        PageManager.Instance.PopPage("StorePageLS", 1);
    }
    /// <summary>
    /// 切换部件界面
    /// </summary>
    /// <param name="partid"></param>
    public void ChangePartInfo(int partid)
    {
        // All highlights are cleared here, and RefreshUI later lights only the new part's one.
        if (HightLight != null)
        {
            for (int i = 0; i < HightLight.Length; i++)
            {
                HightLight[i].SetActive(false);
            }
        }
        for (int i = 0; i < _partNames.Length; i++)
        {
            // The name label is copied from the entry for the new part; the loop repeats the same
            // assignment.
            _PartName.text = _partNames[partid - 1].text;
        }
        for (int i = 0; i < LevelIcon.Length; i++)
        {
            LevelIcon[i] = PartLvPos[partid - 1].GetChild(i).GetComponent<Image>();

        }
        for (int i = 0; i < PartLvPos.Length; i++)
        {
            if (i == partid - 1)
            {
                PartLvPos[i].gameObject.SetActive(true);
            }
            else
            {
                PartLvPos[i].gameObject.SetActive(false);
            }
           
        }
        // PartId must change before RefreshUI, because FlushInfo, the highlight and the level
        // labels all key on it.
        this.PartId = partid;
        ClickID = WeaponDateID;
        RefreshUI();
        PlayShowAni();
    }
    /// <summary>
    /// 所有点击升级按钮的表现效果
    /// </summary>
    /// <param name="options"></param>
    private object[] PlayParticle(bool hasCallback, object[] options)
    {
        // Shakes Weaponparent through random offsets within 0.1 units in 0.05-second steps and
        // ends at local (0, 0, -0.3). This needs the Player3D hierarchy in the scene.
        Transform tf = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot/Weaponparent");
        tf.DOLocalMove(Random.insideUnitSphere* 0.1f, 0.05f).OnComplete(() =>{
            tf.DOLocalMove(Random.insideUnitSphere * 0.1f, 0.05f);
        }).OnComplete(()=> {
            tf.DOLocalMove(Random.insideUnitSphere * 0.1f, 0.05f).OnComplete(() => {
                tf.DOLocalMove(new Vector3(0, 0, -0.3f), 0.05f);
            });
        });
        // Type 0 (gold) plays the gold effect; type 1, type 2 and the initial -1 all play the
        // jewel effect.
        if(type==0)
        {
            Gold.gameObject.SetActive(true);
            Gold.Play();
        }
        else
        {
            Jewel.gameObject.SetActive(true);
            Jewel.Play();
        }
        return null;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="options"></param>
    private object[] Refresh(bool hasCallback, object[] options)
    {
        // Event handler: rebuilds the whole page whenever another page signals a change or a timed
        // upgrade completes.
        RefreshUI();
        return null;
    }
    /// <summary>
    /// 所有货币不够时的红色显示
    /// </summary>
    /// <param name="options"></param>
    private object[] RefreshRed(bool hasCallback, object[] options)
    {
        // Returns early before the first FlushInfo has set partinfo, or when the text is gone.
        if (partinfo == null)
        {
            return null;
        }
        if (MoneyText == null)
        {
            return null;
        }
        // Resets to the normal colour first, so a price turns red only while the player's balance
        // is below it.
        MoneyText.color = textcolor;
        if (partinfo.cost_type == 1)
        {
            if (partinfo.cost_gold > UserRoleManager.Instance.userRoleInfo.srvData.gold)
            {
                MoneyText.color = Color.red;
            }
        }
        else if (partinfo.cost_type == 2)
        {
            if (partinfo.cost_gem > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
            {
                MoneyText.color = Color.red;
            }
        }
        return null;
    }

    /// <summary>
    /// When the part is below max and the player cannot afford the next level, PushgitManager may
    /// take over the close. If it does, the page stays open and does not go back.
    /// </summary>
    public override void Close()
    {
        bool isPush = false;
        if (_weaponData.props.widgets[PartId] < MaxLv)
        {
            int needValue = 0;
            WeaponPartInfo part = DAO<WeaponPartInfo>.GetById(id + 1);//用于显示升级后需要的钱
            if (part.cost_type == 1)
            {// 1 金币 2 钻石
                if (part.cost_gold > UserRoleManager.Instance.userRoleInfo.srvData.gold)
                {
                    // The shortfall passed on is cost minus balance; for example, a 500-gold cost
                    // with 320 gold gives 180.
                    needValue = part.cost_gold - UserRoleManager.Instance.userRoleInfo.srvData.gold;
                    isPush = PushgitManager.Instance.OnQuitpartUpGradeMoney(needValue);
                }
            }
            else if (part.cost_gem > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
            {
                needValue = part.cost_gem - UserRoleManager.Instance.userRoleInfo.srvData.diamond;
                isPush = PushgitManager.Instance.OnQuitpartUpGradeDimond(needValue);
            }
            }
        // A successful push replaces the normal back navigation.
        if (isPush)
        {
            return;
        }
        PageManager.Instance.Back();
    }
    public void InfoClose()
    {

    }
    public void InfoOpen()
    {

    }
}
