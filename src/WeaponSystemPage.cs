/*
 * Runs the weapon armory page, which lists the weapons, shows one weapon as a 3D model and lets
 * the player buy, equip, unlock or upgrade it. Init picks the weapon to show: the equipped
 * primary, a WeaponData passed in options, or the one recorded in the static _WeaponID/_WeaponPos
 * by CalcWeaponinfo. It then asks the shop for its weapon goods, builds one WeaponCell per item
 * sorted by order, and scrolls to the chosen cell. A cell click arrives as the
 * UI_WeaponSystem_OnWeaponbtnClick event, which refreshes the property panels, the
 * equip/buy/unlock panels, the model and the highlight. With hot update on, models not yet on disk
 * are downloaded, and Update applies each finished download.
 */
using UnityEngine;
using System.Collections;
using Ixvovik;
using System.Collections.Generic;
using UnityEngine.UI;
using FrameWork.Commercialization;
using System;
using DG.Tweening;

public class WeaponSystemPage : PageBase
{
    //weapon 武器类型选择
    #region weapontype

    public int ShowWeaponId = 0;
    private int goodsid = 0;
    private float con01H = 0;
    private float con02H = 0;
    private float t01h = 0;
    public Image LeftBtn;
    public Image RightBtn;
    [Header("Handle Weapon Store ")]
    public GameObject weaponItemPrefabs;
    public GameObject weaponConten;
    /// <summary>
    /// Property panels; each is re-initialised with a weapon id and a WeaponData whenever the shown
    /// weapon changes, and the data may be null when only the primary id is passed.
    /// </summary>
    public WeaponSystemPro[] WeaponPro;
    /// <summary>
    /// Shop entry of the weapon last clicked in the list; OnBuyBtnClick buys it, so it must be set
    /// before the buy button is used.
    /// </summary>
    private PurchaseItem _purchaseItem;
    private int _goodsId;
    private WeaponInfo _weaponInfo;
    private Props _props;
    [Header("Handle Weapon details information control ")]
    private bool isUpopen = true;
    private bool isDoopen = true;
    //需要刷新的sv列数
    public int CellCount = 4;
    //控制left right 的移动
    [Header("Under sv Cell count")]
    public ScrollRect sc;
    /// <summary>
    /// Its padding and spacing feed the scroll-position formulas in Init and Move.
    /// </summary>
    public GridLayoutGroup glp;
    /// <summary>
    /// Kept true while a scroll arrow is held; Update moves the list by 0.01 of its normalized
    /// range each frame until the flag is cleared.
    /// </summary>
    private bool MoveLeft = false;
    private bool MoveRight = false;
    /// <summary>
    /// Normal price colour, reset to white in OnEnable; price text returns to it whenever the
    /// player can afford the item.
    /// </summary>
    private Color textcolor;
    //返回的界面
    private int BackPos = -1;
    //每个Cell的相对位置
    private float Celln;
    //sv的移动总时间
    public float MoveTime = 0.5f;
    public float MoveInfoTime = 0.5f;
    /// <summary>
    /// Number of goods the server returned, counted before zero-limit items are dropped; Move
    /// divides by it to get the per-cell scroll step.
    /// </summary>
    private int Count;
    //3Dmodel
    public Player3DShow playershow;
    public RawImage _3Dshow;
    public RenderTexture _3DTexture;
    private bool isShowWeapon = true;
    public GameObject Equipped;
    public GameObject Unfitted;
    public GameObject NoBuy;
    public GameObject NoUnLock;
    public Image MoneyImage;
    public Text MoneyText;
    public Text Locktext;
    public Image EquippedImage;
    public Image UnfittedImage;
    public Image NoBuyImage;
    public Image NoUnLockImage;
    /// <summary>
    /// Set by flushequip to the props.id of the owned weapon whose weaponInfo.id matches the shown
    /// one; partbtn and ReplaceBtnClicked pass it on.
    /// </summary>
    private int clicknumber = 0;
    /// <summary>
    /// Weapon id of the last clicked shop item; WeaponInfoBtn sends it, and RefreshUi falls back to
    /// it when ShowWeaponId is still 0.
    /// </summary>
    public int ClickWDID = 0;
    /// <summary>
    /// Action buttons that are shown only when the weapon is owned and hidden in every buy or
    /// unlock state.
    /// </summary>
    public Button[] btn;
    //property
    private int ID = 0;
    /// <summary>
    /// One red-dot image per weapon part; part numbers start at 1, so part p uses partred[p - 1].
    /// </summary>
    public Image[] partred;
    /// <summary>
    /// True when the shown weapon is not owned or not unlocked; FlushPartRed then hides every part
    /// red dot.
    /// </summary>
    bool IsLock = false;
    public GameObject[] obj;
    //coin jewel color
    public Color CoinColor;
    public Color JewelColor;
    //vip
    public Image Vip_BG;
    /// <summary>
    /// 热更相关
    /// </summary>
    public GameObject DownLoading;
    public Slider _slider;
    public Text progress;
    public GameObject _VIPBTN;
    public Text HaveLeveup;
    /// <summary>
    /// Ids and file names of finished downloads; OnDownloadComplete fills both, and Update handles
    /// the first entry of each and then clears the list.
    /// </summary>
    private List<string> completeList = new List<string>();
    private List<string> completeNameList = new List<string>();
    /// <summary>
    /// List index of the selected cell, passed to the description popup and the part page.
    /// </summary>
    private int weaponpos = 0;
    /// <summary>
    /// Last id given to ShowWeapon; _ShowWeapon shows it again once its download has finished.
    /// </summary>
    private int _RecordID;
    /// <summary>
    /// Buttons that LoadHeatRenewal hid during a download, so that OnComplete can show exactly
    /// those again.
    /// </summary>
    private List<GameObject> jilubtn = new List<GameObject>();
    /// <summary>
    /// Lets RefreshUi record weaponpos from the equipped cell only on its first pass.
    /// </summary>
    private bool first = true;
    #endregion

    #region other Object
    public GameObject gantanhao;
    public GameObject Xue;
    public GameObject yanhuo;
    //equip text
    public Text EquippedText;
    public Text UnfittedText;
    public Vector3 LockV3;
    public Vector3 UnLockV3;
    /// <summary>
    /// Shop entry of a weapon shown as not yet bought; flushequip sets it and RefreshRed uses it to
    /// recolour the price.
    /// </summary>
    private PurchaseItem PI;
    /// <summary>
    /// Two highlight patterns: when the weapon's isbolt is 1 only the first image is white,
    /// otherwise every image except the first is white, and the rest get _BoltColor.
    /// </summary>
    public Image[] _Bolt;
    public Color _BoltColor;
    public GameObject[] BtnList;
    public Label WeaponName;
    #endregion

    /// <summary>
    /// Purchase quantity; raised from 0 to 1 on the first buy and never changed after that, so each
    /// request buys one.
    /// </summary>
    private int _buyingCount = 0;
    /// <summary>
    /// Price type of the last successful purchase, read by AnimatorUP to choose the gold or jewel
    /// effect.
    /// </summary>
    int type=0;
    public GameObject GunUpAni;
    public ParticleSystem Gold;
    public ParticleSystem Jewel;
    /// <summary>
    /// Zero-based list position to preselect, or -1 for none; Init, Move and RefreshUi read it, and
    /// the code that acts on it resets it to -1.
    /// </summary>
    public int ShowWeaponNum = -1;
    public int showid = -1;

    /// <summary>
    /// Static, so the recorded weapon key and list position survive page instances until OnDisable
    /// resets them to 0 and -1; CalcWeaponinfo writes both.
    /// </summary>
    private static int _WeaponID;
    private static int _WeaponPos = -1;

    private void OnEnable()
    {
        // Every enable restarts with white as the affordable price colour.
        textcolor = Color.white;

        AttachEvent();
    }
    private void OnDisable()
    {
        //right
        _Right.transform.localPosition = _RightV3;
        _TopMonneu.transform.localPosition = _TopMonneuV3;
        _WeaponShow.transform.localPosition = _WeaponShowV3;
        //weapon
        EnterModebtn.gameObject.SetActive(true);
        _3Dshow.transform.GetComponent<Button>().interactable = false;
        IsClick = false;
        playershow.IsRotate = false;
        ModelTs.enabled = false;
        //text
        Color color = Color.white;
        color.a = 0f;
        ModelTs.color = color;

        DetachEvent();


        // Clears the recorded weapon so the next Init falls back to the equipped primary.
        _WeaponID = 0;
        _WeaponPos = -1;

    }
    private void OnDestroy()
    {
        // Also detaches here because the page may be destroyed without OnDisable having removed
        // the handlers.
        DetachEvent();
    }
    /// <summary>
    /// Registers the five page handlers; DetachEvent removes the same five, so the two lists must
    /// be kept in step.
    /// </summary>
    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, OnWeaponBtnClick);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_WeaponPartInfoUpgrade, OnPartUpGrade);
        EventDispatcher.RegEvent("WeaponSystem_RefreshRed", RefreshRed);
        EventDispatcher.RegEvent("WeaponSystem_ShowWeapon", _ShowWeapon);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);

    }

    private void Start()
    {
        // Registered once for the component's lifetime and absent from DetachEvent, so the static
        // weapon record keeps updating while the page is disabled.
        EventDispatcher.RegEvent("WeaponSystem_CalcWeaponinfo", CalcWeaponinfo);
    }

    private object[] changevalue(bool hasCallback, object[] options)
    {
        // Stores a list position to preselect; expects options[0] to be an int.
        ShowWeaponNum = (int)options[0];
        return null;
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, OnWeaponBtnClick);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_WeaponPartInfoUpgrade, OnPartUpGrade);
        EventDispatcher.UnRegEvent("WeaponSystem_RefreshRed", RefreshRed);
        EventDispatcher.UnRegEvent("WeaponSystem_ShowWeapon", _ShowWeapon);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, RefashHavelevelUp);
    }

    private object[] RefashHavelevelUp(bool b, params object[] obj)
    {
        // Shows the HaveLeveup marker whenever WeaponPartUpgradeManager reports a finished
        // level-up.
        if (WeaponPartUpgradeManager.Instance.IsHaveLevelUp)
        {
            HaveLeveup.gameObject.SetActive(true);
        }
        else
        {
            HaveLeveup.gameObject.SetActive(false);
        }
        return null;
    }


    /// <summary>
    /// options holds 0 to 3 items: a list position, then a WeaponData to show, then a back position
    /// for StageWeaponPage. With no options the static record or the primary weapon is used.
    /// </summary>
    public override void Init(params object[] options)
    {
        //3dbtn
        EnterModebtn.gameObject.SetActive(false);
        // 3D view is closed at first; CalcPos shows the enter button again 0.5 s later and records
        // the panel positions.
        _3Dshow.transform.GetComponent<Button>().interactable = false;
        Invoke("CalcPos", 0.5f);
        playershow.IsRotate = false;
        _Right.gameObject.SetActive(true);
        Rotate();


        // Stores 1 under "ShowRed"; a successful purchase deletes this key.
        PlayerPrefs.SetInt("ShowRed", 1);
        base.Init(options);

        ///只显示上阵的枪械
        WeaponData weaponDate = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        // When there is no equipped primary weaponDate stays null, and the popup check and initial
        // ShowWeapon are skipped.
        if (weaponDate != null)
        {
            EnterWeaponSysTemPage(weaponDate);
            ClickWDID = weaponDate.weaponInfo.id;
        }
        /*
         *  历史武器库选零件传入不同的参数
         */
        if (options.Length == 1)
        {
            // Only the list position is taken; the panels are initialised later by the event or
            // RefreshUi path.
            this.ShowWeaponNum = (int)options[0];

        }
        else if (options.Length == 2)
        {
            // options[1] is cast to WeaponData, so passing any other type throws; showid is that
            // weapon's props.id, which RefreshUi looks up.
            this.ShowWeaponNum = (int)options[0];
            this.showid = ((WeaponData)options[1]).props.id;
            for (int i = 0; i < WeaponPro.Length; i++)
            {
                WeaponPro[i].init(((WeaponData)options[1]).weaponInfo.id, ((WeaponData)options[1]));
            }
            ShowWeapon(((WeaponData)options[1]).weaponInfo.id);
        }
        else if (options.Length == 3)
        {
            // Same as the two-option case, and options[2] also sets the position that backbtn
            // passes to StageWeaponPage.
            this.ShowWeaponNum = (int)options[0];
            this.showid = ((WeaponData)options[1]).props.id;
            for (int i = 0; i < WeaponPro.Length; i++)
            {
                WeaponPro[i].init(((WeaponData)options[1]).weaponInfo.id, ((WeaponData)options[1]));
            }
            ShowWeapon(((WeaponData)options[1]).weaponInfo.id);
            BackPos = (int)options[2];
        }
        else
        {
            // With a recorded weapon from CalcWeaponinfo, the panels show that instance; otherwise
            // they get the primary id and null data.
            if (_WeaponID != 0)
            {
                for (int i = 0; i < WeaponPro.Length; i++)
                {
                    WeaponPro[i].init(StorageManager.Instance.GetWeaponData(_WeaponID).weaponInfo.id, StorageManager.Instance.GetWeaponData(_WeaponID));
                }
            }
            else
            {
                for (int i = 0; i < WeaponPro.Length; i++)
                {
                    WeaponPro[i].init(UserRoleManager.Instance.userRoleInfo.srvData.primary, null);
                }
            }
            if (weaponDate != null)
            {
                ShowWeapon(weaponDate.weaponInfo.id);
            }
        }
        // Moves Xuetransform to its resting position, the place ExitWeaponmodel tweens it back to.
        Xuetransform.position = xueenterpos.position;
        //计算相对位置
        Celln = (1 + glp.padding.left * 0.0075f + glp.spacing.x * 0.0075f) / CellCount;
        // A primary of 0 means nothing is equipped: the obj group is hidden and a click on the
        // item with id 101021, at position 0, is simulated.
        if (UserRoleManager.Instance.userRoleInfo.srvData.primary == 0)
        {
            for (int i = 0; i < obj.Length; i++)
            {
                obj[i].SetActive(false);
            }
            Refresh();
            RefreshWeaponBottomData();
            EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, 101021, 0, DAO<PurchaseItem>.GetById(101021));

        }
        else
        {
            for (int i = 0; i < obj.Length; i++)
            {
                obj[i].SetActive(true);
            }
            Refresh();
            RefreshWeaponBottomData();
            // Shop order is 1-based and the sorted list is 0-based, so an item with order 3
            // scrolls to position 2; Move may still prefer ShowWeaponNum or _WeaponPos.
            Move(DAO<PurchaseItem>.GetById(weaponDate.weaponInfo.id).order - 1);
            if (ShowWeaponNum != -1)
            {
                // Finds the weapon-shop item whose order is ShowWeaponNum + 1 and simulates a
                // click on it; list[0] must exist, so an out-of-range position throws.
                List<PurchaseItem> list = new List<PurchaseItem>();
                list = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
                list.RemoveAll(p => p.shop_type != (int)MallShopType.Weapon);
                list.RemoveAll(p => p.order != (ShowWeaponNum + 1));
                EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponbtnClick, list[0].id, list[0].order - 1, list[0]);
                ShowWeaponNum = -1;
            }
            else
            {
                RefreshData();
                RefreshUi();
                FlushPartRed();
            }
        }
        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIEnter;
        // Rebinds _TopMonneu to _topmenu; CalcPos runs 0.5 s later and records the position of the
        // rebound transform.
        _TopMonneu = _topmenu;

        if (WeaponPartUpgradeManager.Instance.IsHaveLevelUp)
        {
            HaveLeveup.gameObject.SetActive(true);
        }
        else
        {
            HaveLeveup.gameObject.SetActive(false);
        }
    }
    Vector3 _RightV3;
    Vector3 _TopMonneuV3;
    Vector3 _WeaponShowV3;
    public Transform _Right;
    public Transform _TopMonneu;
    public Transform _WeaponShow;
    private float ScVn;

    /// <summary>
    /// Records the three panel positions that ExitWeaponmodel tweens back to and OnDisable
    /// restores; Init calls it through Invoke after a delay.
    /// </summary>
    public void CalcPos()
    {
        //3dbtn
        EnterModebtn.gameObject.SetActive(true);
        _3Dshow.transform.GetComponent<Button>().interactable = false;
        _RightV3 = _Right.transform.localPosition;
        _TopMonneuV3 = _TopMonneu.transform.localPosition;
        _WeaponShowV3 = _WeaponShow.transform.localPosition;
    }

    public void OpenBtn(int index)
    {
        // Any index other than 0 or 1 changes nothing.
        if (index == 0)
        {
            isUpopen = true;
        }
        if (index == 1)
        {
            isDoopen = true;
        }

    }
    public void CloseBtn(int index)
    {
        if (index == 0)
        {
            isUpopen = false;
        }
        if (index == 1)
        {
            isDoopen = false;
        }

    }

    private void Refresh()
    {
    }

    private void RefreshContent()
    {
    }

    void RefreshWeaponBottomData()
    {
        // The cells are built only in the success callback, so code that walks weaponConten's
        // children sees them only after it has run; errors are ignored and leave the list empty.
        StoreManager.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Weapon
           , (List<int[]> goodsList) =>
           {
               AddItems(goodsList);
           }, (ec, em) =>
           {
           });
    }

    private void AddItems(List<int[]> goodsList)
    {
        // Sizes the scroll content from the item count. The result is written as the negated
        // distance, so changing the 6800 base changes the scroll length of every list.
        GridLayoutGroup grid = weaponConten.GetComponent<GridLayoutGroup>();
        float cellWidth = weaponItemPrefabs.GetComponent<RectTransform>().rect.width;
        // With 10 goods, cellSize.x 300, prefab width 300, padding.left 20 and spacing 10: 6800 -
        // 3000 - (20 + 100 + 3000) = 680, so sizeDelta becomes (-680, 0).
        float distance = 6800 - grid.cellSize.x * (goodsList.Count)
            - (grid.padding.left + goodsList.Count * grid.spacing.x + goodsList.Count * cellWidth);
        weaponConten.GetComponent<RectTransform>().sizeDelta = new Vector2(-distance, 0f);
        this.Count = goodsList.Count;
        float width = 0;
        List<PurchaseItem> newGoodsList = new List<PurchaseItem>();
        for (int i = 0; i < goodsList.Count; i++)
        {
            PurchaseItem goodsitemp = DAO<PurchaseItem>.GetById(goodsList[i][0]);
            // Items with limit 0 get no cell, so cell positions count only the items that have a
            // limit.
            if (goodsitemp.limit != 0)
            {
                newGoodsList.Add(goodsitemp);
            }
        }
        // Bubble sort ascending by order, so cell position follows shop order.
        for (int i = 0; i < newGoodsList.Count; i++)
        {
            for (int j = 0; j < newGoodsList.Count - 1 - i; j++)
            {
                if (newGoodsList[j].order >= newGoodsList[j + 1].order)
                {
                    PurchaseItem temp = newGoodsList[j + 1];
                    newGoodsList[j + 1] = newGoodsList[j];
                    newGoodsList[j] = temp;
                }
            }
        }
        for (int i = 0; i < newGoodsList.Count; i++)
        {
            PurchaseItem goodsitemp = newGoodsList[i];
            if (goodsitemp.limit != 0)
            {
                // Each cell is created under the content and told its position in the sorted,
                // filtered list.
                GameObject itg = GameObject.Instantiate(weaponItemPrefabs);
                itg.transform.SetParent(weaponConten.transform, false);
                itg.GetComponent<WeaponCell>().Init(goodsitemp, i);
                width++;
                itg.transform.localScale = Vector3.one;
            }
        }
        // ShowWeaponNum indexes the sorted, filtered list, so it must be below the number of
        // cells.
        if (ShowWeaponNum >= 0)
        {
            _purchaseItem = newGoodsList[ShowWeaponNum];
        }
    }

    private object[] OnPartUpGrade(bool hasCallback, object[] options)
    {
        // A part upgrade event redraws the whole list and the equip state.
        RefreshUi();
        return null;
    }

    private object[] RefreshRed(bool hasCallback, object[] options)
    {
        // PI is set only when flushequip shows a weapon that has not been bought; without it, or
        // without a price text, nothing is recoloured.
        if (PI == null)
        {
            return null;
        }
        if (MoneyText == null)
        {
            return null;
        }
        // The price turns red while the matching balance is lower than the price, for example 900
        // gold against a price of 1000.
        if (PI.price_type == (int)PayType.Gold)
        {
            if (UserRoleManager.Instance.userRoleInfo.srvData.gold < PI.price)
            {
                MoneyText.color = Color.red;
            }
            else
            {
                MoneyText.color = textcolor;
            }
        }
        else if (PI.price_type == (int)PayType.Diamond)
        {
            if (UserRoleManager.Instance.userRoleInfo.srvData.diamond < PI.price)
            {

                MoneyText.color = Color.red;
            }
            else
            {
                MoneyText.color = textcolor;
            }
        }
        return null;
    }

    private object[] OnWeaponBtnClick(bool hasCallback, object[] options)
    {
        // options are the weapon id, the cell position and the PurchaseItem, in that order.
        jilubtn.Clear();
        ShowWeaponId = (int)options[0];
        int index = (int)options[1];
        _purchaseItem = (PurchaseItem)options[2];

        int all = weaponConten.transform.childCount;
        ClickWDID = _purchaseItem.id;
        // FlushInfo and flushequip run before ShowWeapon, so the panels, IsLock, ID and
        // clicknumber already match the new weapon when the model changes.
        FlushInfo();
        flushequip(ShowWeaponId);
        RefreshselectUi();
        ShowWeapon(ShowWeaponId);
        // Exactly one cell, the clicked position, ends up selected, and weaponpos records it.
        for (int i = 0; i < all; i++)
        {
            if (i == index)
            {
                GetWeaponCellByIndex(i).isSelect = true;
                GetWeaponCellByIndex(i).RefreshSelect();
                weaponpos = i;
            }
            else
            {
                GetWeaponCellByIndex(i).isSelect = false;
                GetWeaponCellByIndex(i).RefreshSelect();
            }
        }
        // Sends 0 and -1 to CalcWeaponinfo, which clears the static record, so a later Init or
        // Move uses the clicked weapon instead of the old one.
        EventDispatcher.SendEvent("WeaponSystem_CalcWeaponinfo", 0, -1);
        flushnew();
        return null;
    }
    private object[] _ShowWeapon(bool hasCallback, object[] options)
    {
        ShowWeapon(_RecordID);
        return null;
    }
    /// <summary>
    /// A weapon counts as downloaded when PlayerPrefs holds 1 under its id string, which Update
    /// writes once a download finishes.
    /// </summary>
    public void ShowWeapon(int id)
    {
        currentClickWeaponID = id;
        _RecordID = id;
        WeaponInfo weapon = DAO<WeaponInfo>.GetById(id);
        string gunName = weapon.prefab_name;
        bool isDownLoaded = PlayerPrefs.GetInt(id.ToString()) == 1;
        // With hot update on, a weapon not yet downloaded, other than id 101021, hides the model
        // and starts a download instead of showing it.
        if (!isDownLoaded && CommonConstants.isHotUpdata && id != 101021)
        {
            isShowWeapon = false;
            playershow._weaponParent.SetActive(false);
            if (DownLoading != null)
            {
                DownLoading.SetActive(true);
            }
            // The download name is lowercased because OnComplete compares the finished file name
            // against the lowercased name.
            string weaponUIName = "weapon_" + gunName.ToLower();
            LoadHeatRenewal(weaponUIName, id);
        }
        else//已经下载过
        {
            DownLoading.SetActive(false);
            playershow._weaponParent.SetActive(true);
            playershow.RefeshWeaponModel(_Postation, _Rotate);
            GameObject pre;
            // Loads the UI prefab by path first and, under hot update, falls back to the
            // lowercased bundle name; the render texture is attached only when a prefab was found.
            string path = Constant.UIGunPreViewPath + "weapon_" + gunName + "_UI";
            string bundleName = "weapon_" + gunName + "_UI";
            pre = ResManager.GetInstance().Load(path) as GameObject;
            if (pre == null)
            {
                if (CommonConstants.isHotUpdata)
                {
                    pre = ResManager.GetInstance().LoadGunsUIByName(bundleName.ToLower()) as GameObject;
                }
            }
            if (pre != null)
            {
                playershow.RefreshWeapon(id);

                _3Dshow.texture = _3DTexture;
            }
            bool IsViGuns = false;
            //VIP 武器
            if (id == 102522 || id == 103522)
            {
                // These two ids turn on the VIP background and are passed to startRote as VIP.
                IsViGuns = true;
                Vip_BG.enabled = true;
            }
            else
            {
                Vip_BG.enabled = false;
            }
            playershow.startRote(IsViGuns);
            // Looks up the model's first child under Player3D/WeaponModel/RotateRoot by name and
            // switches its animator to the "WeaponPartShow" state at once, with zero transition
            // time.
            Transform tf = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").GetChild(0);
            Animator animator = tf.GetComponentInChildren<Animator>();
            animator.CrossFadeInFixedTime("WeaponPartShow",0);
        }

        if (Xue != null)
        {
            // Xue and yanhuo are each switched on for one specific weapon id, in both branches
            // above.
            if (id == 102322)
            {
                Xue.SetActive(true);
            }
            else
            {
                Xue.SetActive(false);
            }
        }
        if (yanhuo != null)
        {
            if (id == 103024)
            {
                yanhuo.SetActive(true);
            }
            else
            {
                yanhuo.SetActive(false);
            }
        }
    }

    private WeaponCell GetWeaponCellByIndex(int index)
    {
        // Child index equals list position, so this works only while weaponConten holds nothing
        // but the cells AddItems created.
        return weaponConten.transform.GetChild(index).GetComponent<WeaponCell>();
    }

    /// <summary>
    /// 武器库移动
    /// </summary>
    /// <param name="clicknumint"></param>
    void Move(float clicknumint)
    {
        // Normalized scroll = step × position, capped at 1, with ShowWeaponNum first, then
        // _WeaponPos, then the argument. With padding 20, spacing 10 and 10 goods the step is (1 +
        // 0.2 + 0.1) / 10 = 0.13: position 5 gives 0.65, and position 8 gives 1.04, capped at 1.
        if (ShowWeaponNum != -1)
        {
            float n = (1 + glp.padding.left * 0.01f + glp.spacing.x * 0.01f) / (this.Count);
            sc.horizontalNormalizedPosition = (n * (ShowWeaponNum)) > 1f ? 1f : (n * ShowWeaponNum);
        }
        else if (_WeaponPos != -1)
        {
            float n = (1 + glp.padding.left * 0.01f + glp.spacing.x * 0.01f) / (this.Count);
            sc.horizontalNormalizedPosition = (n * (_WeaponPos)) > 1f ? 1f : (n * _WeaponPos);
        }
        else
        {
            float n = (1 + glp.padding.left * 0.01f + glp.spacing.x * 0.01f) / (this.Count);
            sc.horizontalNormalizedPosition = (n * (clicknumint)) > 1f ? 1f : (n * clicknumint);
        }
    }

    /// <summary>
    /// 刷新使用过，没有刷新的cell
    /// </summary>
    void flushnew()
    {
        // Asks every cell to redraw its own flags.
        int all = weaponConten.transform.childCount;
        for (int i = 0; i < all; i++)
        {
            GetWeaponCellByIndex(i).flush();
        }
    }

    public void FlushPartRed()
    {
        // Part numbers run from 1 to partred.Length; with IsLock every dot is off, otherwise
        // StorageManager decides each part for weaponDict key ID.
        for (int i = 1; i <= partred.Length; i++)
        {

            if (IsLock)
            {
                partred[i - 1].enabled = false;
            }
            else
            {

                bool b = StorageManager.Instance.PartRed(ID, i);
                if (b)
                {
                    partred[i - 1].enabled = true;
                }
                else
                {
                    partred[i - 1].enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// 	刷新装配状态
    /// </summary>
    /// <param name="id"></param>
    void flushequip(int id)
    {
        // Draws the bolt highlight, the gantanhao marker, and one of four panels: equipped, not
        // equipped, buy, or unlock requirement. It also records ID and clicknumber for the owned
        // instance, if one exists.
        WeaponInfo wif = DAO<WeaponInfo>.GetById(id);
        if (wif.isbolt == 1)
        {
            for (int p = 0; p < _Bolt.Length; p++)
            {
                if (p == 0)
                {
                    _Bolt[p].color = Color.white;
                }
                else
                {
                    _Bolt[p].color = _BoltColor;
                }
            }
        }
        else
        {
            for (int p = 0; p < _Bolt.Length; p++)
            {
                if (p != 0)
                {
                    _Bolt[p].color = Color.white;
                }
                else
                {
                    _Bolt[p].color = _BoltColor;
                }
            }
        }
        if (StorageManager.Instance.WeaponShowRedNum(id) > 0)
        {
            gantanhao.SetActive(true);
        }
        else
        {
            gantanhao.SetActive(false);
        }
        bool isJilu = false;
        WeaponData wdate = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        // Scans every owned weapon, so when several instances share this weapon id, the last one
        // enumerated sets clicknumber and ID.
        foreach (KeyValuePair<int, WeaponData> kv in StorageManager.Instance.weaponDict)
        {
            if (kv.Value.weaponInfo.id == id)
            {
                isJilu = true;
                clicknumber = kv.Value.props.id;
                ID = kv.Key;
            }
        }
        PurchaseLock pl = StoreManager.Instance.IsLockPurchase(id);
        // Runs when pl.islock is true or the unlock type is 0; every other case goes to the
        // unlock-requirement panel below.
        if (pl.islock || ((int)pl.UnlockType == 0))
        {
            _VIPBTN.SetActive(false);
            if (isJilu)
            {
                // Without a primary, a blank WeaponData stands in, so the comparison below uses a
                // default WeaponInfo id.
                WeaponData wdatejilu = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
                if (wdatejilu == null)
                {
                    wdatejilu = new WeaponData();
                    wdatejilu.weaponInfo = new WeaponInfo();
                }
                if (id == wdatejilu.weaponInfo.id)
                {
                    IsLock = false;
                    Equipped.SetActive(true);
                    EquippedText.text = Localization.Instance.GetText("Equip005");
                    Unfitted.SetActive(false);
                    NoBuy.SetActive(false);
                    NoUnLock.SetActive(false);
                    for (int i = 0; i < btn.Length; i++)
                    {
                        btn[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    IsLock = false;
                    Equipped.SetActive(false);
                    Unfitted.SetActive(true);
                    UnfittedText.text = Localization.Instance.GetText("Equip004");
                    NoBuy.SetActive(false);
                    NoUnLock.SetActive(false);
                    for (int i = 0; i < btn.Length; i++)
                    {
                        btn[i].gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                IsLock = true;
                Equipped.SetActive(false);
                Unfitted.SetActive(false);
                NoBuy.SetActive(true);
                NoUnLock.SetActive(false);
                // Not owned: shows the buy panel with the price icon and amount, red when the
                // balance is short, and keeps PI so RefreshRed can recolour it later.
                PI = DAO<PurchaseItem>.GetById(id);
                MoneyText.color = this.textcolor;
                // Price type 1 uses the gold icon and 2 the gem icon; any other value keeps the
                // current icon and colour.
                switch (PI.price_type)
                {
                    case 1:
                        MoneyImage.sprite = ResUtil.GetEquipIcon("icon_gold");
                        MoneyImage.color = CoinColor;
                        if (UserRoleManager.Instance.userRoleInfo.srvData.gold < PI.price)
                        {
                            MoneyText.color = Color.red;
                        }
                        break;
                    case 2:
                        MoneyImage.sprite = ResUtil.GetEquipIcon("icon_gem");
                        MoneyImage.color = JewelColor;
                        if (UserRoleManager.Instance.userRoleInfo.srvData.diamond < PI.price)
                        {
                            MoneyText.color = Color.red;
                        }
                        break;
                    default:
                        break;
                }
                MoneyText.text = PI.price.ToString();
                for (int i = 0; i < btn.Length; i++)
                {
                    btn[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            IsLock = true;
            Equipped.SetActive(false);
            Unfitted.SetActive(false);
            NoBuy.SetActive(false);
            NoUnLock.SetActive(true);
            NoUnLockImage.sprite = ResUtil.GetEquipIcon("4");
            WeaponName.Text = Localization.Instance.GetText(DAO<WeaponInfo>.GetById(id).name);
            // Fills the lock text by unlock type; only the stage, task and VIP cases change the
            // button under NoUnLock.
            switch (pl.UnlockType)
            {
                case UnLockType.LockType_Achievement:
                    Achivement _aci = DAO<Achivement>.GetById(pl.num);
                    Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), Localization.Instance.GetText(_aci.title));
                    _VIPBTN.SetActive(false);
                    break;
                case UnLockType.LockType_Stage:
                    StageLevel _sta = DAO<StageLevel>.GetById(pl.num);
                    int open;
                    int now;
                    if (_sta != null)
                    {
                        // The chapter shown comes from NextLevelID in both cases; whether the
                        // stage is still locked only decides if the image on NoUnLock's first
                        // child is shown.
                        if (StageManager.Instance.IsStageLevelLocked(_sta.id, out open, out now))
                        {
                            NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = true;
                            NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = true;
                            StageLevel newLev = StageManager.Instance.NextLevelID(_sta.id);
                            Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), newLev.chapter_id);

                        }
                        else
                        {
                            NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = true;
                            NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = false;
                            StageLevel newLev = StageManager.Instance.NextLevelID(_sta.id);
                            Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), newLev.chapter_id);
                        }
                    }
                    else
                    {
                        // A stage id with no table row shows "??" as the chapter.
                        Locktext.text = string.Format(Localization.Instance.GetText("Equip007"), "??");
                    }
                    _VIPBTN.SetActive(false);
                    break;
                case UnLockType.LockType_Task:
                    Locktext.text = Localization.Instance.GetText("mp30");
                    NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = false;
                    NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    // Task-locked weapons also hide their name.
                    WeaponName.Text = "???";
                    _VIPBTN.SetActive(false);
                    break;
                case UnLockType.LockType_VIP:
                    NoUnLock.transform.GetChild(0).parent.GetComponent<Button>().interactable = true;
                    NoUnLock.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    Locktext.text = string.Format(Localization.Instance.GetText("Member23"));
                    // The VIP button appears only for players without VIP.
                    if (VipController.Instance.isVip)
                    {
                        _VIPBTN.SetActive(false);
                    }
                    else
                    {
                        _VIPBTN.SetActive(true);
                    }
                    break;
            }
            for (int i = 0; i < btn.Length; i++)
            {
                btn[i].gameObject.SetActive(false);
            }
        }
    }

    public void GoVip()
    {
        PageManager.Instance.PopPage("VIPGameClubPage");
    }

    public void Unlockbtn()
    {
        // Acts on the lock of ShowWeaponId. Only the stage and VIP cases leave the page;
        // achievement and task locks do nothing further.
        PurchaseLock pl = StoreManager.Instance.IsLockPurchase(ShowWeaponId);
        switch (pl.UnlockType)
        {
            case UnLockType.LockType_Stage:
                // Finds the stage whose req_stage_level_id equals the lock number and opens
                // SurvivalModePage at its chapter and stage.
                StageLevel _sta = DAO<StageLevel>.GetInfoWithSql(string.Format("select * from StageLevel where req_stage_level_id={0}", pl.num));
                StageSelect st = new StageSelect();
                st.cIndex = _sta.chapter_id;
                st.lIndex = _sta.stage_no;
                PageManager.Instance.GoPage("SurvivalModePage", st);
                break;
            case UnLockType.LockType_Achievement:
                Achivement _aci = DAO<Achivement>.GetById(pl.num);
                break;
            case UnLockType.LockType_Task:
                break;
            case UnLockType.LockType_VIP:
                PageManager.Instance.PopPage("VIPGameClubPage");
                break;
        }
    }
    private void RefreshData()
    {

    }

    /// <summary>
    /// Marks the equipped cell and moves the selection to ShowWeaponNum, or else to the recorded
    /// _WeaponPos. It then sets the name and equip state for the weapon that ends up in weaponData.
    /// Requires an equipped primary, because weaponData.props is read without a check.
    /// </summary>
    private void RefreshUi()
    {
        //下阵
        WeaponData weaponData = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        for (int i = 0; i < weaponConten.transform.childCount; i++)
        {
            // A cell is the equipped one when its WeaponId matches the primary's props.weapon_id;
            // every other cell has IsEquip cleared.
            if (weaponData.props.weapon_id == GetWeaponCellByIndex(i).WeaponId)
            {
                weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().isSelect = true;
                weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().IsEquip = true;
                weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().RefreshSelect();
                if (first)
                {
                    weaponpos = i;
                    first = false;
                }
                int a = -1;
                // A pending list position wins: its cell is selected and shown, using showid's
                // data or, when none exists, fresh level-1 data, and the position is then
                // consumed.
                if (ShowWeaponNum != -1)
                {
                    weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().isSelect = false;
                    weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().IsEquip = true;
                    weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().RefreshSelect();
                    weaponConten.transform.GetChild(ShowWeaponNum).GetComponent<WeaponCell>().isSelect = true;
                    weaponConten.transform.GetChild(ShowWeaponNum).GetComponent<WeaponCell>().RefreshSelect();
                    weaponData = StorageManager.Instance.GetWeaponData(showid);

                    if (weaponData == null)
                    {
                        // Default data for an unowned weapon: level 1, star 1 and every one of the
                        // six part slots at 1, the same defaults FlushInfo and RefreshselectUi
                        // build.
                        WeaponSrvData d = new WeaponSrvData();
                        d.id = 0;
                        d.weapon_id = weaponConten.transform.GetChild(ShowWeaponNum).GetComponent<WeaponCell>().WeaponId;
                        d.lv = 1;
                        d.star = 1;
                        d.rev_id = 1101;
                        d.widgets = new int[] { 1, 1, 1, 1, 1, 1 };
                        weaponData = new WeaponData();
                        weaponData.Init(d);
                        for (int j = 0; j < WeaponPro.Length; j++)
                        {
                            WeaponPro[j].init(weaponData.weaponInfo.id, weaponData);
                        }
                    }
                    a = ShowWeaponNum;
                    ShowWeapon(weaponData.weaponInfo.id);
                    ShowWeaponNum = -1;
                }
                else if (_WeaponPos != -1)
                {
                    weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().isSelect = false;
                    weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().IsEquip = true;
                    weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().RefreshSelect();


                    if (a != -1)
                    {
                        weaponConten.transform.GetChild(a).GetComponent<WeaponCell>().isSelect = false;
                        weaponConten.transform.GetChild(a).GetComponent<WeaponCell>().RefreshSelect();
                    }

                    // Selects the recorded position and shows the weapon stored under _WeaponID;
                    // that key must exist in storage.
                    weaponConten.transform.GetChild(_WeaponPos).GetComponent<WeaponCell>().isSelect = true;
                    weaponConten.transform.GetChild(_WeaponPos).GetComponent<WeaponCell>().RefreshSelect();
                    weaponData = StorageManager.Instance.GetWeaponData(_WeaponID);
                    ShowWeapon(weaponData.weaponInfo.id);
                    weaponpos = _WeaponPos;
                }
            }
            else//以前的上阵的刷新 当前未刷新
            {
                weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().IsEquip = false;
                weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().RefreshSelect();
            }
            weaponConten.transform.GetChild(i).GetComponent<WeaponCell>().flush();

        }
        WeaponData weaponDate = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (weaponDate == null)
        {
            weaponDate = new WeaponData();
            weaponDate.weaponInfo = new WeaponInfo();
        }
        if (weaponData != null)
        {
            weaponDate = weaponData;
        }
        WeaponName.Text = Localization.Instance.GetText(weaponDate.weaponInfo.name);
        // When nothing has been clicked yet, the shown id falls back to the last clicked item and
        // then to the recorded weapon.
        if (ShowWeaponId == 0)
        {
            ShowWeaponId = ClickWDID;
            if (_WeaponID != 0)
            {
                ShowWeaponId = StorageManager.Instance.GetWeaponData(_WeaponID).weaponInfo.id;
            }
        }
        PurchaseLock pl = StoreManager.Instance.IsLockPurchase(ShowWeaponId);
        bool isJilu = false;
        if (!pl.islock && ((int)pl.UnlockType == 0))
        {
            foreach (KeyValuePair<int, WeaponData> kv in StorageManager.Instance.weaponDict)
            {
                if (kv.Value.weaponInfo.id == ShowWeaponId)
                {
                    weaponDate = StorageManager.Instance.GetWeaponData(kv.Key);
                }
            }
        }
        foreach (KeyValuePair<int, WeaponData> kv in StorageManager.Instance.weaponDict)
        {
            if (kv.Value.weaponInfo.id == ShowWeaponId)
            {
                isJilu = true;
                weaponDate = StorageManager.Instance.GetWeaponData(kv.Key);
            }
        }
        // weaponData is still the primary's data unless a pending list position or recorded weapon
        // replaced it above; that weapon decides the panels.
        flushequip(weaponData.weaponInfo.id);
    }
    void RefreshselectUi()
    {
        // Builds default level-1 data for ShowWeaponId so the part stats can be summed without
        // owning the weapon.
        WeaponSrvData d = new WeaponSrvData();
        d.id = 0;
        d.weapon_id = ShowWeaponId;
        d.lv = 1;
        d.star = 1;
        d.rev_id = 1101;
        d.widgets = new int[] { 1, 1, 1, 1, 1, 1 };
        WeaponData weaponData = new WeaponData();
        weaponData.Init(d);
        float gunLength = 0;
        float barrelLength = 0;
        float weight = 0;
        float caliber = 0;
        float range = 0;
        float velocity = 0;
        // Walks part slots 1 to 5, skipping slot 0, and levels 1 to widgets[i]; caliber keeps the
        // last part's value while the other stats are summed.
        for (int i = 1; i < 6; i++)
        {
            for (int j = 1; j <= weaponData.props.widgets[i]; j++)
            {
                // Part id = weaponId × 100 + slot × 10 + level; for weapon 7, slot 3 and level 2
                // that is 700 + 30 + 2 = 732. It assumes slots and levels stay below 10.
                int partId = weaponData.weaponInfo.id * 100 + i * 10 + j;
                WeaponPartInfo partInfo = DAO<WeaponPartInfo>.GetById(partId);
                gunLength += partInfo.gun_length;
                barrelLength += partInfo.gunbarrel_length;
                weight += partInfo.gun_weight;
                caliber = partInfo.gunbarrel_caliber;
                range += partInfo.effective_range;
                velocity += partInfo.muzzle_velocity;
            }
        }
        // Task-locked weapons keep the "???" name that flushequip set.
        if (DAO<PurchaseItem>.GetById(weaponData.weaponInfo.id).unlock_type != (int)UnLockType.LockType_Task)
        {
            WeaponName.Text = Localization.Instance.GetText(weaponData.weaponInfo.name);
        }

        WeaponData weaponDate = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (weaponDate == null)
        {
            weaponDate = new WeaponData();
            weaponDate.weaponInfo = new WeaponInfo();
        }
        PurchaseLock pl = StoreManager.Instance.IsLockPurchase(ShowWeaponId);
        bool isJilu = false;
        if (!pl.islock && ((int)pl.UnlockType == 0))
        {
            foreach (KeyValuePair<int, WeaponData> kv in StorageManager.Instance.weaponDict)
            {
                if (kv.Value.weaponInfo.id == ShowWeaponId)
                {
                    weaponDate = StorageManager.Instance.GetWeaponData(kv.Key);
                }
            }
        }
        foreach (KeyValuePair<int, WeaponData> kv in StorageManager.Instance.weaponDict)
        {
            if (kv.Value.weaponInfo.id == ShowWeaponId)
            {
                isJilu = true;
                weaponDate = StorageManager.Instance.GetWeaponData(kv.Key);
            }
        }
    }
    public void FlushInfo()
    {
        // Initialises the panels with the owned instance of ShowWeaponId, the last match in
        // weaponDict, or with default level-1 data when the weapon is not owned.
        WeaponSrvData d = new WeaponSrvData();
        d.id = 0;
        d.weapon_id = ShowWeaponId;
        d.lv = 1;
        d.star = 1;
        d.rev_id = 1101;
        d.widgets = new int[] { 1, 1, 1, 1, 1, 1 };
        WeaponData weaponData = null;
        foreach (KeyValuePair<int, WeaponData> kv in StorageManager.Instance.weaponDict)
        {
            if (kv.Value.weaponInfo.id == ShowWeaponId)
            {
                weaponData = StorageManager.Instance.GetWeaponData(kv.Key);
            }
        }
        if (weaponData == null)
        {
            weaponData = new WeaponData();
            weaponData.Init(d);
        }

        for (int i = 0; i < WeaponPro.Length; i++)
        {
            WeaponPro[i].init(ShowWeaponId, weaponData);
        }

    }

    #region backbtn
    /// <summary>
    /// Cleared after a successful purchase, which already sent IssHOWRed true, so backing out does
    /// not send false afterwards.
    /// </summary>
    private bool IsSend = true;
    public void backbtn()
    {
        // Removes the 3D model and tells StageWeaponPage that the weapon may have changed and
        // where to return to before going back.
        playershow.Deletemodel();
        if (IsSend)
        {
            EventDispatcher.SendEvent("IssHOWRed", false);
        }
        StageWeaponPage.IsChangeWeapon = true;
        StageWeaponPage.pos = BackPos;
        PageManager.Instance.Back();
    }


    #endregion



    #region wepatinfobtnclick
    public void WeaponInfoBtn()
    {
        // Opens the description popup for the last clicked weapon id and the selected list
        // position.
        PageManager.Instance.PopPage("WeaponDescPopPage", new System.Object[] { ClickWDID, weaponpos });
    }
    #endregion






    public void OnBuyBtnClick()
    {
        // When the player cannot afford the item, a one-button popup links to the store: tab 0 for
        // gold prices, tab 1 for any other price type.
        if (!StoreManager.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
        {
            string text = string.Empty;
            int canshu = 0;
            if (_purchaseItem.price_type == (int)PayType.Gold)
            {
                text = "Equip009";
                canshu = 0;
            }
            else
            {
                text = "Equip010";
                canshu = 1;
            }
            SimplePopPage.Options options = new SimplePopPage.Options();
            options.style = SimplePopPage.Style.OneBtn;
            options.title = string.Empty;
            options.content = Localization.Instance.GetText(text);
            options.tipMBtn = Localization.Instance.GetText("Equip008");
            options.actionMBtn = () =>
            {
                PageManager.Instance.GoPage("StorePageLS", new object[] { canshu });
            };
            HudManager.Instance.PopSimplePopView(options);
            return;
        }

        if (_buyingCount == 0)
        {
            _buyingCount++;
        }
        // Buys one unit. The success callback runs flushequip first, so ID already names the new
        // instance when it becomes the PlayerPrefs key; failures are ignored.
        StoreManager.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, _purchaseItem.price_type,
            (List<AwardData> awards) =>
            {
                flushequip(ShowWeaponId);
                FlushPartRed();
                EventDispatcher.SendEvent("IssHOWRed", true);
                IsSend = false;
                flushnew();
                PlayerPrefs.SetInt(ID.ToString(), 1);
                PlayerPrefs.DeleteKey("ShowRed");
                type = _purchaseItem.price_type;
                // Stopping before starting restarts the effect coroutine when two purchases finish
                // close together.
                StopCoroutine("AnimatorUP");
                StartCoroutine("AnimatorUP");
                UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Pay_success, true, 1);
            }
            , (ec, em) =>
            {
            });
    }

    IEnumerator AnimatorUP()
    {
        // After a short wait, plays the gold particles for gold purchases and the jewel particles
        // for every other price type.
        yield return new WaitForSeconds(0.01f);
        if (type == (int)PayType.Gold)
        {
            Gold.gameObject.SetActive(true);
            Gold.Play();
        }
        else
        {
            Jewel.gameObject.SetActive(true);
            Jewel.Play();
        }
    }
    private bool IsLimitBuyCount()
    {
        // True when the item has a purchase limit other than zero.
        return !(_purchaseItem.limit == 0);
    }

    public void partbtn(int partid)
    {
        // During the part-upgrade tutorial every part button opens part 3.
        if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialUpgradeWeaponPart)
        {
            partid = 3;
        }
        playershow.Deletemodel();
        PageManager.Instance.GoPage("Weaponpartinfopage", partid, clicknumber, weaponpos);
    }
    private object[] CalcWeaponinfo(bool flag, params object[] obj)
    {
        // obj[0] is the weapon key and obj[1] the list position; both are ints and are stored
        // statically for the next Init, Move and RefreshUi.
        _WeaponID = (int)obj[0];
        _WeaponPos = (int)obj[1];
        return null;
    }
    /// <summary>
    /// Equips the owned weapon under clicknumber as primary; on success the list, model and panels
    /// are refreshed for the new primary, and failures are ignored.
    /// </summary>
    public void ReplaceBtnClicked()
    {
        // clicknumber is the owned weapon's player_weapon id; its weapon id is the PurchaseItem id.
        // Equipping is refused until stage unlock_num has been won.
        PurchaseItem PI = DAO<PurchaseItem>.GetById(StorageManager.Instance.GetWeaponData(clicknumber).weaponInfo.id);
        if (!StageManager.Instance.IsStageLevelWin(PI.unlock_num))
        {
            StageLevel stagel = DAO<StageLevel>.GetById(PI.unlock_num);
            SimplePopPage.Options options1 = new SimplePopPage.Options();
            options1.style = SimplePopPage.Style.OneBtn;
            options1.title = string.Empty;
            options1.content = string.Format(Localization.Instance.GetText("Weapon040"), stagel.chapter_id);
            options1.tipMBtn = Localization.Instance.GetText("Equip014");
            // The popup's button does nothing further.
            options1.actionMBtn = () =>
            {
                return;
            };
            HudManager.Instance.PopSimplePopView(options1);
        }
        else
        {
            StorageManager.Instance.ReqEquipWeaponChange(0, WeaponPosType.Primary, clicknumber, ()=>{
                EventDispatcher.SendEvent("Weaponmcell_PlayEffect");
                playershow.ModelDoudong();
                RefreshUi();
                for (int i = 0; i < WeaponPro.Length; i++)
                {
                    WeaponPro[i].init(UserRoleManager.Instance.userRoleInfo.srvData.primary, null);
                }
                UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Equip, true);
            }, (obj, str) =>
            {
            });
        }
        
    }
    #region left / right btn
    public void OnLeftBtnClick()
    {
        // OnLeftPress starts the scrolling that Update performs each frame, and this method stops
        // it; the right arrow works the same way.
        MoveLeft = false;
    }
    public void OnRightBtnClick()
    {
        MoveRight = false;
    }

    public void OnLeftPress()
    {
        MoveLeft = true;
    }
    public void OnRightPress()
    {
        MoveRight = true;
    }

    #endregion
    public void ChangedScrollbar()
    {
    }

    public void ShopPage()
    {
        // Opens the store popup on tab 0; ShopJewelPage opens tab 1, the same tab numbers
        // OnBuyBtnClick uses.
        PageManager.Instance.PopPage("StorePageLS", new object[] { 0 });
    }
    public void ShopJewelPage()
    {
        PageManager.Instance.PopPage("StorePageLS", new object[] { 1 });
    }
    #region 3D Weaponmodel
    public Text ModelTs;
    public Button EnterModebtn;
    public Transform Xuetransform;
    public Transform xueenterpos;
    public Transform xueexitpos;
    public Transform[] _rotate;
    private bool IsClick;
    private bool IsShowNoUnlock;

    public void EnterWeaponSysTemPage(WeaponData info)
    {
        // Once stage 100104 is won and a VIP popup is due, players without VIP or a test VIP get
        // the free-VIP popup and a 600 s cooldown; otherwise, with a primary, its maximum power is
        // reported.
        if (StageManager.Instance.IsStageLevelWin(100104) && PushgitManager.Instance.IsPopVip &&
            !VipController.Instance.hasSubTestVip && !VipController.Instance.isVip)
        {
            PageManager.Instance.PopPage("FreeVipPopPage_One");
            PushgitManager.Instance.SetVipTimeCD(600f);
        }
        else
        {
            if (info != null)
                PushgitManager.Instance.OnEnterWeaponSystemPage(info.CalcWeaponMaxPower(info.weaponInfo));
        }
    }

    bool IsDoubleClick = false;
    /// <summary>
    /// Length of the double-click window in seconds; Update counts it down and resets it.
    /// </summary>
    float doubletime = 0.25f;
    public void ClickWeaponModel()
    {
        // A second click within 0.25 s sets IsClick if it was clear, and leaves 3D view if it was
        // already set; a single click only opens the window.
        if (IsDoubleClick)
        {
            if (!IsClick)
            {
                IsClick = true;
            }
            else
            {
                ExitWeaponmodel();
            }
        }
        IsDoubleClick = true;
    }
    private void ExitWeaponmodel()
    {
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click);
        // Slides the panels back over 0.5 s to the positions CalcPos recorded, brings back the
        // NoUnLock panel if entering hid it, and turns the model back to _Rotate.
        Transform tf = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").GetChild(0);
        tf.parent.GetComponent<ItemAutoRotate>()._beRotate = true;
        HudManager.Instance.HideWaitViewDelay(0.6f);
        _Right.transform.DOLocalMoveX(_RightV3.x, 0.5f);
        _TopMonneu.transform.DOLocalMoveY(_TopMonneuV3.y, 0.5f);
        _WeaponShow.transform.DOLocalMoveY(_WeaponShowV3.y, 0.5f).OnComplete(() =>
        {
            EnterModebtn.gameObject.SetActive(true);
            HudManager.Instance.HideWaitViewFull();
            Xuetransform.DOMove(xueenterpos.position, 0.25f);

        });
        if (IsShowNoUnlock)
        {
            NoUnLock.SetActive(true);
            IsShowNoUnlock = false;
        }
        // Tweening the page to its own position is used as a 2 s timer, after which auto-rotation
        // is switched on again.
        transform.DOMove(transform.position, 2).OnComplete(() =>
        {
            tf.parent.GetComponent<ItemAutoRotate>()._beRotate = true;
        });
        if (tf != null)
        {
            playershow.KillDo();
            tf.DOLocalRotate(_Rotate, 0.25f).OnComplete(() =>
            {
                tf.DOKill();
            });
            float num = tf.parent.transform.localPosition.z;
            // Removes the WeaponshowVecto offset that EnterWeaponModel added, only if the view was
            // entered.
            if (IsClick)
            {
                tf.parent.DOLocalMove(tf.parent.transform.localPosition - WeaponshowVecto, 0.1f);
            }
        }
        _3Dshow.transform.GetComponent<Button>().interactable = false;
        IsClick = false;
        playershow.IsRotate = false;
        ModelTs.enabled = false;
        Color color = Color.white;
        color.a = 0f;
        ModelTs.color = color;
    }
    public void EnterWeaponModel()
    {
        // Entering is blocked while a model download is shown.
        if (DownLoading.activeSelf)
        {
            return;
        }
        if (!IsClick)
        {
            // Moves the panels out of view (right panel +2000 on x, top menu +200 on y, weapon
            // panel -300 on y) and shifts the model by WeaponshowVecto. The model is clickable
            // only after the hint text has faded in.
            Xuetransform.position = xueexitpos.position;
            HudManager.Instance.HideWaitViewDelay(0.6f);
            Transform tr = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot");
            tr.DOLocalMove(tr.transform.localPosition + WeaponshowVecto, 0.75f);
            tr.GetChild(0).DOLocalRotate(Vector3.zero, 1);
            tr.GetComponent<ItemAutoRotate>()._beRotate = true;
            _Right.transform.DOLocalMoveX(_RightV3.x + 2000f, 0.5f);
            _TopMonneu.transform.DOLocalMoveY(_TopMonneuV3.y + 200f, 0.5f);
            if (NoUnLock.gameObject.activeSelf)
            {
                NoUnLock.SetActive(false);
                IsShowNoUnlock = true;
            }
            UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click);
            _WeaponShow.transform.DOLocalMoveY(_WeaponShowV3.y - 300f, 0.5f).OnComplete(() =>
            {
                HudManager.Instance.HideWaitViewFull();
                ModelTs.enabled = true;
                ModelTs.DOColor(Color.white, 0.5f).OnComplete(() =>
                {
                    _3Dshow.transform.GetComponent<Button>().interactable = true;
                });
            });
            playershow.IsRotate = true;
            IsClick = true;
            EnterModebtn.gameObject.SetActive(false);
        }
    }
    int a = 0;
    private void Update()
    {
        // Counts down the double-click window and closes it at 0.25 s; while no window is open the
        // timer stays at 0.25.
        if (IsDoubleClick)
        {
            doubletime -= Time.deltaTime;
            if (doubletime <= 0)
            {
                doubletime = 0.25f;
                IsDoubleClick = false;
            }
        }
        else
        {
            doubletime = 0.25f;
        }
        if (MoveLeft)
        {
            // Steps of 0.01 per frame, kept within 0 to 1, so the scroll speed depends on frame
            // rate.
            sc.horizontalNormalizedPosition -= 0.01f;
            if (sc.horizontalNormalizedPosition <= 0)
            {
                sc.horizontalNormalizedPosition = 0;
            }
        }
        if (MoveRight)
        {
            sc.horizontalNormalizedPosition += 0.01f;
            if (sc.horizontalNormalizedPosition >= 1)
            {
                sc.horizontalNormalizedPosition = 1;
            }
        }

        if (!CommonConstants.isHotUpdata)
        {
            return;
        }
        // Shows the download progress of the last shown weapon; for example, 0.4567 is shown as
        // "45.67%".
        if (HotUpdate.DownLoadManager.Instance.weaponDownloadList.ContainsKey(currentClickWeaponID.ToString()))
        {
            _slider.value = HotUpdate.DownLoadManager.Instance.weaponDownloadList[currentClickWeaponID.ToString()].progress;
            progress.text = (_slider.value * 100f).ToString("0.00") + "%";
        }
        if (completeList.Count > 0)
        {
            // Loads the parts and model of the first finished download and writes the PlayerPrefs
            // flag that ShowWeapon checks; only the first entry is handled before the list is
            // cleared.
            ResManager.GetInstance().LoadWeaponUIPartByID(completeList[0] + ".ab");
            ResManager.GetInstance().LoadWeaponPartByID(completeList[0] + ".ab");
            StorageManager.Instance.weaponModleController.SelectWeaponModleLoad(Convert.ToInt32(completeList[0]));
            PlayerPrefs.SetInt(completeList[0], 1);
            completeList.Clear();
        }
        if (completeNameList.Count > 0)
        {
            OnComplete(completeNameList[0]);
            completeNameList.Clear();
        }
    }
    /// <summary>
    /// Rest rotation of the model, used when the model is refreshed and restored when 3D view
    /// closes.
    /// </summary>
    public Vector3 _Rotate = new Vector3(340, 8.4f, 19.6f);
    public Vector3 _Postation = new Vector3(-0.24f, -0.04f, -1.04f);
    /// <summary>
    /// Model offset added on entering 3D view and removed on leaving it.
    /// </summary>
    public Vector3 WeaponshowVecto = new Vector3(0.5f, 0.5f, 0.5f);
    //Weapon3Dmodel
    public void LoadHeatRenewal(string weaponName, int id)
    {
        // Hides the active buttons in BtnList and remembers them, so OnComplete shows only those
        // again.
        jilubtn.Clear();
        for (int i = 0; i < BtnList.Length; i++)
        {
            if (BtnList[i].activeSelf)
            {
                BtnList[i].SetActive(false);
                jilubtn.Add(BtnList[i]);
            }
        }
        // Stored so that OnComplete ignores downloads that finish after the player has moved to
        // another weapon.
        curDownloadWeaponName = weaponName;
        if (DownLoading != null)
        {
            DownLoading.SetActive(true);
        }
        // A download object is created, with OnDownloadComplete subscribed, only when none is
        // listed for this id.
        if (!HotUpdate.DownLoadManager.Instance.weaponDownloadList.ContainsKey(id.ToString()))
        {
            playershow._weaponParent.SetActive(false);
            HotUpdate.WeaponDownloadObject weapon = new HotUpdate.WeaponDownloadObject(id.ToString(), weaponName);
            weapon.OnComplete += OnDownloadComplete;
        }
    }
    //Weaponmodel
    private float angles = 720f;
    private float time = 1f;
    private float WaiteTime = 1f;
    private string curDownloadWeaponName;
    /// <summary>
    /// Id last given to ShowWeapon, used to look up download progress in Update.
    /// </summary>
    private int currentClickWeaponID;

    private void OnDownloadComplete(string id, string fileName)
    {
        // Removes the finished id from the download list and queues it for Update to load.
        if (HotUpdate.DownLoadManager.Instance.weaponDownloadList.ContainsKey(id))
        {
            HotUpdate.DownLoadManager.Instance.weaponDownloadList.Remove(id);
        }
        completeList.Add(id);
        completeNameList.Add(fileName);
    }

    private void OnComplete(string fileName)
    {
        // Only the download of the current weapon finishes the UI work; its name is compared in
        // lowercase.
        if (fileName != curDownloadWeaponName.ToLower())
        {
            return;
        }
        if (DownLoading != null && progress != null && _slider != null)
        {
            // Loads the downloaded UI and model assets, resets the progress display, and sends
            // WeaponSystem_ShowWeapon so _ShowWeapon shows _RecordID again.
            ResManager.GetInstance().LoadGunsUIByName(fileName);
            ResManager.GetInstance().LoadGunsByNameAfterDownload(fileName);
            _slider.value = 0;
            progress.text = "0";
            DownLoading.SetActive(false);
            EventDispatcher.SendEvent("WeaponSystem_ShowWeapon");
        }
        // Model input and the hidden buttons come back even when the progress widgets are missing.
        _3Dshow.transform.GetComponent<Button>().interactable = true;
        playershow._weaponParent.SetActive(true);
        for (int i = 0; i < jilubtn.Count; i++)
        {
            jilubtn[i].SetActive(true);
        }

        jilubtn.Clear();
    }

    #region Rotate
    //weapon rotate
    public void Rotate()
    {
    }
    #endregion
    #endregion
}
