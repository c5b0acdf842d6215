/*
 * Drives a panel where the player picks a consumable for one of three slots, chosen by
 * SurvivalModePage.pos (0, 1 and 2 map to primarySkill, secondarySkill and tertiaryskill), and
 * sets how many to equip within the stage's weight limit. Events registered in OnEnable feed it:
 * "stageinfo" and "StageFlushWeight" supply the stage limit, "PropItem" reports a clicked list
 * entry, and "Survivalrefash" rebuilds the list through init and AddItems. Calcbearload fills the
 * three slot lookups and the shared num, bearload and weight fields, and flushtakenumber,
 * RefreshWeight and the plus/minus handlers then read them, so it runs first on each path. Count
 * changes go to the server through ReqItemSkillChange with a 1-based slot number, and the weight
 * display is refreshed in its success callback.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Diagnostics;
using Ixvovik;
using Debug = UnityEngine.Debug;
using DG.Tweening;


public class StagePropertyPage : MonoBehaviour
{

    /// <summary>
    /// Prefab cloned once per list entry by AddItems; each clone carries a Propshow component that
    /// the other methods read, light and flush.
    /// </summary>
    public GameObject Propshow;
    /// <summary>
    /// Parent of the cloned entries; a child index here is what changeinfo and RefreshWeight store
    /// in pos.
    /// </summary>
    public Transform Content;
    /// <summary>
    /// Static, so every instance shares it; -1 tells OnDisable to destroy the list entries, and
    /// infobtn sets it to 0 so the list survives the trip to PropPage. OnDisable puts it back to -1
    /// each time.
    /// </summary>
    static public int index = -1;
    /// <summary>
    /// Also replaced by RefreshWeight with the entry that holds the slot's equipped item; infobtn
    /// and Buybtn read it.
    /// </summary>
    PurchaseItem item;//点击的物品
    /// <summary>
    /// Lookup for the secondarySkill slot's item, written by Calcbearload and read by
    /// flushtakenumber when pos is 1. The out parameter overwrites this instance on the first call.
    /// </summary>
    PropInfo info = new PropInfo();
    /// <summary>
    /// Lookup for the primarySkill slot's item (pos 0), written by Calcbearload through an out
    /// parameter.
    /// </summary>
    PropInfo PropInfo = new PropInfo();
    /// <summary>
    /// Lookup for the tertiaryskill slot's item (pos 2), written by Calcbearload through an out
    /// parameter.
    /// </summary>
    PropInfo PropInfo3 = new PropInfo();
    public Text propname;
    public Text infotext;
    public GameObject nohaveprop;
    public GameObject haveprop;
    public GameObject low;
    public GameObject NoPropLow;
    /// <summary>
    /// Shows "weight/limit" and turns red once the total is above the limit.
    /// </summary>
    public Text BearLoadtext;
    public Text EquipedPropNum;
    /// <summary>
    /// Server entry for the current slot's item: init sets it from the slot's equipped id and
    /// changeinfo from the clicked entry. When the slot has nothing equipped it becomes a fresh
    /// PropInfo.
    /// </summary>
    PropInfo propinfo;
    private StageSelect _stageSelected;
    /// <summary>
    /// Supplies the stage weight limit. calc or FlushWeight sets it, and it is the divisor of every
    /// progress ratio, so one of those events must arrive before init or any weight change.
    /// </summary>
    private StageLevel _stageLevel;
    /// <summary>
    /// Mirrors the displayed count after each plus or minus step.
    /// </summary>
    private int _buyingCount = 1;
    /// <summary>
    /// The displayed count; the handlers parse it back with Convert.ToInt32, so it must always hold
    /// a plain integer.
    /// </summary>
    public Text takenumber;
    string value;
    /// <summary>
    /// Scratch copy of the displayed count, shared by Update, refash and the click handlers.
    /// </summary>
    int Value;
    /// <summary>
    /// Held flags: OnMinusPress and OnPlusPress set them, the matching click handler clears them,
    /// and Update polls them to repeat steps while a button is held.
    /// </summary>
    bool minus = false;
    bool plus = false;
    /// <summary>
    /// Most items the current slot can still take: the remaining capacity divided by the item's
    /// weight, capped at the owned count. Only Calcbearload sets it, and it bounds every plus step.
    /// </summary>
    int num;
    /// <summary>
    /// Stage limit minus the weight equipped in the other two slots.
    /// </summary>
    int bearload;
    /// <summary>
    /// Total weight equipped across all three slots, from the last Calcbearload call.
    /// </summary>
    int weight;



    float m_Delay; //初始延时   
    /// <summary>
    /// Countdown before a held plus starts repeating; refilled from delay on every frame plus is
    /// not held.
    /// </summary>
    float p_Delay;
    public float interval = 0.5f;//频率   
    /// <summary>
    /// Hold time before repeating starts, copied into both countdowns.
    /// </summary>
    public float delay = 0.8f;
    /// <summary>
    /// Time of the last repeated step. Plus and minus share it, so they keep one rhythm.
    /// </summary>
    float lastInvokeTime;
    /// <summary>
    /// While true, the next flushtakenumber seeds the count from the equipped amount. OnEnable and
    /// one server reply set it; changeinfo and flushtakenumber clear it.
    /// </summary>
    bool IsFirst = true;
    /// <summary>
    /// Chosen by flushtakenumber: true leaves both buttons usable, false greys Plus.
    /// </summary>
    bool IsFlushMaterial;
    public SurvivalLeftCtrl leftctrl;
    /// <summary>
    /// Child index of the highlighted entry in Content. The PropItem event or RefreshWeight sets
    /// it, and infobtn saves it to PlayerPrefs.
    /// </summary>
    int pos;
    bool IsClick;
    public Image CloseImage;
    public Sprite[] sprite;
    /// <summary>
    /// Supplies the off-screen X and the slide time used when the panel closes.
    /// </summary>
    public SurvivalModePage sm;
    public ProgressBar WeightPro;
    /// <summary>
    /// Transform that slides out when the panel closes.
    /// </summary>
    public Transform trans;
    /// <summary>
    /// Hidden while the panel is open and shown again on every close path.
    /// </summary>
    public GameObject rightbtn;
    /// <summary>
    /// Count that flushtakenumber picks to show and that changeinfo sends to the server.
    /// </summary>
    int defaultnum;
    /// <summary>
    /// Stage weight limit copied from _stageLevel.weight; Calcbearload subtracts the other slots'
    /// weight from it.
    /// </summary>
    int StageBearload;

    public Image Plus;
    public Image Minus;
    /// <summary>
    /// Grey material marking a disabled button; each assignment of it comes with raycastTarget =
    /// false.
    /// </summary>
    public Material BlackOrWhite;
    /// <summary>
    /// Not assigned in this class, so it holds null; assigning it to an Image puts back the
    /// graphic's default material and removes the grey look.
    /// </summary>
    Material None;
    # region 扩充化身重量添加
    int Values;
    string values;

    PurchaseItem _purchaseItem;
    #endregion
    UserRoleInfo uri;

    /// <summary>
    /// Handlers are registered here and removed in OnDisable, so the panel reacts only while
    /// active. The first Calcbearload uses whatever StageBearload holds at this point, and its
    /// weight is broadcast at once.
    /// </summary>
    void OnEnable()
    {
        EventDispatcher.RegEvent("StageFlushWeight", FlushWeight);
        EventDispatcher.RegEvent("StageCloseBtn", CloseBtn);
        EventDispatcher.RegEvent("PropItem", changeinfo);
        EventDispatcher.RegEvent("stageinfo", calc);
        EventDispatcher.RegEvent("Survivalrefash", refash);
        Calcbearload(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill);
        EventDispatcher.SendEvent("ChangeWeightInfo", weight);
        rightbtn.SetActive(false);
        // Makes the next flushtakenumber seed the count from the equipped amount.
        IsFirst = true;
    }

    /// <summary>
    /// Handles "Survivalrefash": rebuilds the list and slot details through init, then resyncs
    /// Value with the displayed count so the next step starts from it.
    /// </summary>
    object[] refash(bool hasCallback, params object[] options)
    {
        uri = UserRoleManager.Instance.userRoleInfo;
        init();
        Value = System.Convert.ToInt32(takenumber.text);
        rightbtn.SetActive(false);
        return null;
    }

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

        // Each frame this either steps a held button or refills its countdown. Update only changes
        // the text and _buyingCount; the server request comes from OnClickPlus or OnClickMinus,
        // which read takenumber.text.
        if (plus)
        { //当点击按钮后   
            // While the countdown is still positive the method returns, which also skips the minus
            // block for this frame. With delay 0.8 and interval 0.5, a held plus first steps after
            // about 0.8 s and then about every 0.5 s.
            if ((p_Delay -= Time.deltaTime) > 0) return; //初始延时设置   
            if (Time.time - lastInvokeTime > interval) //如果当前时间与上一次执行方法的时间大于频率则执行方法
            {
                lastInvokeTime = Time.time;
                value = takenumber.text;

                Value = System.Convert.ToInt32(value);
                // Steps only while below num, so a held plus stops at capacity: with num 3 and a
                // shown 3, the text stays 3.
                if (Value < num && Value >= 0)
                {
                    Value += 1;
                }
                takenumber.text = Value.ToString();
                _buyingCount = Value;

                #region 加減處理

                // Reaching num greys Plus; below it, Plus stays clickable.
                if (Value >= num)
                {
                    Plus.material = BlackOrWhite;
                    Plus.raycastTarget = false;
                }
                else
                {
                    Minus.material = None;
                    Plus.raycastTarget = true;
                }
                Minus.raycastTarget = true;
                #endregion
            }
        }
        else
        {
            // Not held: refill the countdown so the next hold waits the full delay again.
            p_Delay = delay;
        }
        if (minus)
        { //当点击按钮后   
            if ((m_Delay -= Time.deltaTime) > 0) return; //初始延时设置   
            if (Time.time - lastInvokeTime > interval) //如果当前时间与上一次执行方法的时间大于频率则执行方法
            {
                lastInvokeTime = Time.time;
                value = takenumber.text;
                Value = System.Convert.ToInt32(value);
                // Steps down only from values between 1 and num, so the count never goes below 0.
                if (Value <= num && Value > 0)
                {
                    Value -= 1;
                }
                takenumber.text = Value.ToString();
                _buyingCount = Value;

                #region 加減處理

                if (Value <= 0)
                {
                    Minus.material = BlackOrWhite;
                    Minus.raycastTarget = false;
                }
                else
                {
                    Plus.material = None;
                    Minus.raycastTarget = true;
                }
                Plus.raycastTarget = true;
                #endregion
            }
        }
        else
        {
            m_Delay = delay;
        }

    }

    /// <summary>
    /// Slides the panel out over sm.MoveTime and hides it when the tween ends. The left control
    /// gets -1 at once, before the slide finishes.
    /// </summary>
    public void Close()
    {

        trans.DOLocalMoveX(sm.MoveX, sm.MoveTime).OnComplete(delegate()
        {
            rightbtn.SetActive(true);
            // Child 0 is hidden as well as the panel itself.
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            gameObject.SetActive(false);
        });


        EventDispatcher.SendEvent("SurvivalLeftCtrl", -1);


    }


    /// <summary>
    /// Event form of Close: hides at once without a slide. Any option snaps trans to sm.MoveX with
    /// a zero-length tween.
    /// </summary>
    object[] CloseBtn(bool hasCallback, params object[] options)
    {
        rightbtn.SetActive(true);
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        gameObject.SetActive(false);
        EventDispatcher.SendEvent("SurvivalLeftCtrl", -1);
        if (options.Length > 0)
        {
            trans.DOLocalMoveX(sm.MoveX, 0);
        }
        return null;
    }

    /// <summary>
    /// Entries are destroyed only when index is -1. Unity destroys objects at the end of the frame,
    /// so childCount stays fixed while this loop runs.
    /// </summary>
    void OnDisable()
    {
        if (index == -1)
        {
            float sum = Content.transform.childCount;
            for (int i = 0; i < sum; i++)
            {
                Destroy(Content.GetChild(i).gameObject);
            }
        }
        // Back to -1, so a later disable clears the list unless infobtn sets it again.
        index = -1;

        EventDispatcher.UnRegEvent("PropItem", changeinfo);
        EventDispatcher.UnRegEvent("stageinfo", calc);
        EventDispatcher.UnRegEvent("Survivalrefash", refash);
        EventDispatcher.UnRegEvent("StageCloseBtn", CloseBtn);
        EventDispatcher.UnRegEvent("StageFlushWeight", FlushWeight);
    }
    //道具初始化
    public void init()
    {
        // Starts the shop request that fills Content through AddItems, then resolves the current
        // slot's equipped entry. init never clears Content, so repeated calls append entries
        // unless OnDisable removed them first.
        RefreshWeaponBottomData();
        //按键分类
        if (SurvivalModePage.pos == 0)
        {
            // pos 0, 1 and 2 select primarySkill, secondarySkill and tertiaryskill; any other pos
            // leaves propinfo unchanged.
            StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, out propinfo);

        }
        if (SurvivalModePage.pos == 1)
        {
            StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, out propinfo);

        }
        if (SurvivalModePage.pos == 2)
        {
            StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill, out propinfo);

        }

        // A missing entry or a zero equipped count shows the empty view, and propinfo becomes a
        // new object so the reads below find one.
        if (propinfo == null || propinfo.equipedCount == 0)
        {
            nohaveprop.SetActive(true);
            haveprop.SetActive(false);
            propinfo = new PropInfo();

        }
        else
        {
            nohaveprop.SetActive(false);
            haveprop.SetActive(true);
        }
        EventDispatcher.SendEvent("sendstage");
        // Name and description come from the PurchaseItem with the entry's id; when none matches,
        // the previous text stays.
        PurchaseItem instance = DAO<PurchaseItem>.GetById(propinfo.id);
        if (instance != null)
        {
            propname.text = Localization.Instance.GetText(instance.name);
            infotext.text = Localization.Instance.GetText(instance.desc);
        }



        // An owned count of 0 shows NoPropLow in place of low.
        if (propinfo.count == 0)
        {
            low.SetActive(false);
            NoPropLow.SetActive(true);
        }
        else
        {
            low.SetActive(true);
            NoPropLow.SetActive(false);
        }
        // Refreshes the entries that exist when this loop runs.
        for (int i = 0; i < Content.childCount; i++)
        {
            Content.GetChild(i).GetComponent<Propshow>().RefreshUi();

        }


        // Fill ratio of the weight bar, capped at 1: 120 equipped against a limit of 100 gives
        // 1.2, which is drawn as full.
        float tWeight = (float)weight / (float)_stageLevel.weight;
        if (tWeight > 1)
        {
            tWeight = 1;
        }
        WeightPro.SetProgress(tWeight);
    }
    void RefreshWeaponBottomData()
    {
        // Asks the shop for the Mall/Aide goods and passes them to AddItems; the failure callback
        // is empty, so on error the list stays as it was.
        StoreManager.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Aide, (List<int[]> goodsList) =>
        {
            AddItems(goodsList);
        }, (int ec, string em) =>
        {

        });
    }
    void AddItems(List<int[]> goodsList)
    {
        // The first element of each goods array is a PurchaseItem id, and only items with limit 0
        // are kept. This local list shadows the _purchaseItem field, which is not changed here.
        List<PurchaseItem> _purchaseItem = new List<PurchaseItem>();
        for (int i = 0; i < goodsList.Count; i++)
        {
            var goods =
                DAO<PurchaseItem>.GetById(goodsList[i][0]);
            if (goods.limit == 0)
            {
                _purchaseItem.Add(goods);
            }
        }

        // Bubble sort by order, ascending: orders 3, 1, 2 become 1, 2, 3. The >= test also swaps
        // equal orders, so tied items can trade places.
        for (int i = 0; i < _purchaseItem.Count; i++)
        {
            for (int j = 0; j < _purchaseItem.Count - 1 - i; j++)
            {
                if (_purchaseItem[j].order >= _purchaseItem[j + 1].order)
                {
                    PurchaseItem _nPurchaseItem = _purchaseItem[j + 1];
                    _purchaseItem[j + 1] = _purchaseItem[j];
                    _purchaseItem[j] = _nPurchaseItem;
                }
            }
        }
        for (int i = 0; i < _purchaseItem.Count; i++)
        {
            PurchaseItem item = _purchaseItem[i];
            if (item.limit == 0)
            {
                // Each clone is parented to Content, its scale is reset to one and its z is set to
                // 0.
                GameObject go = Instantiate(Propshow);
                go.transform.SetParent(Content);
                go.transform.localScale = Vector3.one;
                go.GetComponent<RectTransform>().localPosition = new Vector3(go.GetComponent<RectTransform>().localPosition.x, go.GetComponent<RectTransform>().localPosition.y, 0);

                // Flags entries whose item is equipped in one of the other two slots, using the
                // same pos-to-slot mapping as init. The current slot's own item is not flagged
                // here.
                if (SurvivalModePage.pos == 1)
                {
                    if (item.item1_id == UserRoleManager.Instance.userRoleInfo.srvData.primarySkill || item.item1_id == UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill)
                    {
                        PropInfo propInfo = new PropInfo();
                        StorageManager.Instance.consumableDict.TryGetValue(item.item1_id, out propInfo);
                        if (propInfo.equipedCount > 0)
                        {
                            go.GetComponent<Propshow>().IsEquip = true;
                        }

                    }
                }
                if (SurvivalModePage.pos == 0)
                {
                    if (item.item1_id == UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill || item.item1_id == UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill)
                    {
                        PropInfo propInfo = new PropInfo();
                        StorageManager.Instance.consumableDict.TryGetValue(item.item1_id, out propInfo);
                        if (propInfo.equipedCount > 0)
                        {
                            go.GetComponent<Propshow>().IsEquip = true;
                        }
                    }
                }
                if (SurvivalModePage.pos == 2)
                {
                    if (item.item1_id == UserRoleManager.Instance.userRoleInfo.srvData.primarySkill || item.item1_id == UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill)
                    {
                        PropInfo propInfo = new PropInfo();
                        StorageManager.Instance.consumableDict.TryGetValue(item.item1_id, out propInfo);
                        if (propInfo.equipedCount > 0)
                        {
                            go.GetComponent<Propshow>().IsEquip = true;
                        }
                    }
                }
                go.GetComponent<Propshow>().init(item.id);
            }
        }

    }
    public void CalcWeightOverlimit()
    {
        #region 扩充化身重量计算

        #endregion
    }



    /// <summary>
    /// Saves the highlighted child index and the item's id to PlayerPrefs for the prop page, then
    /// opens that page for the current slot. Setting index to 0 keeps the list when this panel is
    /// disabled.
    /// </summary>
    public void infobtn()
    {
        PlayerPrefs.SetInt("propageSelect", pos);
        PlayerPrefs.SetInt("PropID", item.id);

        PageManager.Instance.GoPage("PropPage", SurvivalModePage.pos);
        index = 0;

    }




    /// <summary>
    /// Handles "PropItem": options[0] is the clicked PurchaseItem, options[1] its child index in
    /// Content, and options[2] the player's PropInfo for it. An owned item is written into the
    /// current slot on the server with a count from flushtakenumber. The view switches to the item
    /// at once, without waiting for the reply.
    /// </summary>
    object[] changeinfo(bool hasCallback, params object[] options)
    {
        propinfo = (PropInfo)options[2];//服务端数据
        item = (PurchaseItem)options[0];
        // Clearing IsFirst keeps flushtakenumber from reseeding the count from the old equipped
        // amount.
        IsFirst = false;

        if (SurvivalModePage.pos == 0)
        {
            // Capacity is computed with the clicked item in this slot. Calcbearload returns at
            // least 1, so the test passes whenever count is positive; the call mainly sets num and
            // the slot lookups for flushtakenumber.
            if (propinfo.count > 0 && Calcbearload(item.item1_id, UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill) > 0)
            {
                flushtakenumber();
                // The server slot number is pos + 1, so pos 0 is sent as slot 1. defaultnum is
                // read now, so the value sent is the one flushtakenumber just chose.
                StorageManager.Instance.ReqItemSkillChange(propinfo.id, UserRoleManager.Instance.userRoleInfo.srvData.id, SurvivalModePage.pos + 1, defaultnum, () =>
                {

                    // Once the server accepts, the totals are recomputed, the highlight and load
                    // text refreshed, the count chosen again, and the new weight and limit
                    // broadcast.
                    Calcbearload(item.item1_id, UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill);
                    leftctrl.RefreshUI(false);
                    RefreshWeight();

                    flushtakenumber();
                    EventDispatcher.SendEvent("ChangeWeightInfo", weight, StageBearload);

                    float tWeight = (float)weight / (float)_stageLevel.weight;
                    if (tWeight > 1)
                    {
                        tWeight = 1;
                    }
                    WeightPro.SetProgress(tWeight);

                }, (int ec, string em) =>
                {

                });



            }
        }
        if (SurvivalModePage.pos == 1)
        {
            if (propinfo.count > 0 && Calcbearload(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, item.item1_id, UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill) > 0)
            {
                flushtakenumber();
                StorageManager.Instance.ReqItemSkillChange(propinfo.id, UserRoleManager.Instance.userRoleInfo.srvData.id, SurvivalModePage.pos + 1, defaultnum, () =>
                {

                    Calcbearload(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, item.item1_id, UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill);
                    leftctrl.RefreshUI(false);
                    RefreshWeight();

                    flushtakenumber();
                    EventDispatcher.SendEvent("ChangeWeightInfo", weight, StageBearload);

                    float tWeight = (float)weight / (float)_stageLevel.weight;
                    if (tWeight > 1)
                    {
                        tWeight = 1;
                    }
                    WeightPro.SetProgress(tWeight);

                }, (int ec, string em) =>
                {

                });
            }

        }
        if (SurvivalModePage.pos == 2)
        {
            if (propinfo.count > 0 && Calcbearload(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, item.item1_id) > 0)
            {
                flushtakenumber();
                StorageManager.Instance.ReqItemSkillChange(propinfo.id, UserRoleManager.Instance.userRoleInfo.srvData.id, SurvivalModePage.pos + 1, defaultnum, () =>
                {

                    Calcbearload(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, item.item1_id);
                    leftctrl.RefreshUI(false);
                    RefreshWeight();
                    flushtakenumber();
                    EventDispatcher.SendEvent("ChangeWeightInfo", weight, StageBearload);
                    float tWeight = (float)weight / (float)_stageLevel.weight;
                    if (tWeight > 1)
                    {
                        tWeight = 1;
                    }
                    WeightPro.SetProgress(tWeight);

                }, (int ec, string em) =>
                {

                });
            }



        }

        if (nohaveprop.activeSelf)
        {
            nohaveprop.SetActive(false);
            haveprop.SetActive(true);
        }
        if (propinfo.count == 0)
        {
            low.SetActive(false);
            NoPropLow.SetActive(true);
        }
        else
        {
            low.SetActive(true);
            NoPropLow.SetActive(false);

        }
        _purchaseItem = item;
        // pos is the clicked child index, so only that entry is lit below.
        pos = (int)options[1];
        propname.text = Localization.Instance.GetText(item.name);
        infotext.text = Localization.Instance.GetText(item.desc);

        int num = Content.transform.childCount;
        for (int i = 0; i < num; i++)
        {
            if (i == pos)
            {
                Content.transform.GetChild(i).GetComponent<Propshow>().IsLight = true;
            }
            else
            {
                Content.transform.GetChild(i).GetComponent<Propshow>().IsLight = false;
            }
            Content.transform.GetChild(i).GetComponent<Propshow>().flush();
        }

        IsClick = false;

        // Runs again after the display update; with IsFirst false, it uses the num and lookups
        // left by the Calcbearload above.
        flushtakenumber();
        return null;
    }
    void flushtakenumber()
    {
        // Picks defaultnum and the Plus/Minus states from num and the current slot's lookup (pos 0
        // uses PropInfo, pos 1 info and pos 2 PropInfo3). Later checks override earlier ones.
        // Example: num 3 with 5 owned gives defaultnum 3 and IsFlushMaterial false, so Plus is
        // greyed; with only 2 owned it gives 1 and keeps both buttons usable.
        if (SurvivalModePage.pos == 0)
        {
            for (int i = 0; i < Content.transform.childCount; i++)
            {
                if (Content.GetChild(i).GetComponent<Propshow>()._purchaseItem.item1_id == this.PropInfo.id)
                {
                    if (this.PropInfo.count < num)
                    {
                        defaultnum = 1;
                        IsFlushMaterial = true;
                    }
                    else
                    {
                        defaultnum = num;
                        IsFlushMaterial = false;

                    }
                }
            }
        }
        if (SurvivalModePage.pos == 1)
        {
            for (int i = 0; i < Content.transform.childCount; i++)
            {
                if (Content.GetChild(i).GetComponent<Propshow>()._purchaseItem.item1_id == info.id)
                {
                    if (info.count < num)
                    {
                        defaultnum = 1;
                        IsFlushMaterial = true;
                    }
                    else
                    {
                        defaultnum = num;
                        IsFlushMaterial = false;

                    }
                }
            }
        }
        if (SurvivalModePage.pos == 2)
        {
            for (int i = 0; i < Content.transform.childCount; i++)
            {
                if (Content.GetChild(i).GetComponent<Propshow>()._purchaseItem.item1_id == PropInfo3.id)
                {
                    if (PropInfo3.count < num)
                    {
                        defaultnum = 1;
                        IsFlushMaterial = true;
                    }
                    else
                    {
                        defaultnum = num;
                        IsFlushMaterial = false;

                    }
                }
            }

        }
        // More equipped than currently fits resets the count to 1. For example, 4 equipped with
        // num 3 gives 1, and since num is above 1, both buttons stay usable.
        if (propinfo.equipedCount > num)
        {
            defaultnum = 1;

            if (num > 1)
            {
                IsFlushMaterial = true;
            }
        }
        takenumber.text = defaultnum.ToString();

        if (IsFlushMaterial)
        {
            Minus.material = None;
            Minus.raycastTarget = true;
            Plus.material = None;
            Plus.raycastTarget = true;

        }
        else
        {
            Minus.material = None;
            Minus.raycastTarget = true;
            Plus.material = BlackOrWhite;
            Plus.raycastTarget = false;
        }
        // A count of zero greys Minus and leaves Plus usable.
        if (defaultnum == 0)
        {
            Minus.material = BlackOrWhite;
            Minus.raycastTarget = false;
            Plus.material = None;
            Plus.raycastTarget = true;

        }
        // No capacity outside the first pass: the count is forced to 0 and both buttons are
        // greyed.
        if (num <= 0 && !IsFirst)
        {

            Minus.material = BlackOrWhite;
            Minus.raycastTarget = false;
            defaultnum = 0;
            takenumber.text = 0.ToString();
            Plus.material = BlackOrWhite;
            Plus.raycastTarget = false;
        }
        // On the first pass after enable, the count starts from the equipped amount if that is not
        // above the owned count, and from 1 otherwise. Example: 2 equipped of 5 owned shows 2; 3
        // equipped of 1 owned shows 1.
        if (IsFirst)
        {
            if (propinfo.equipedCount <= propinfo.count)
            {
                defaultnum = propinfo.equipedCount;

            }
            else
            {
                defaultnum = 1;
            }

            // At or below the chosen count, num greys Plus; the Minus state is then set again from
            // the shown count.
            if (num <= defaultnum)
            {
                Minus.material = None;
                Minus.raycastTarget = true;
                Plus.material = BlackOrWhite;
                Plus.raycastTarget = false;
            }
            else
            {
                Minus.material = BlackOrWhite;
                Minus.raycastTarget = false;
                Plus.material = None;
                Plus.raycastTarget = true;
            }
            takenumber.text = defaultnum.ToString();
            IsFirst = false;
            if (System.Convert.ToInt32(takenumber.text) > 0)
            {
                Minus.material = None;
                Minus.raycastTarget = true;
            }

            else
            {
                Minus.material = BlackOrWhite;
                Minus.raycastTarget = false;
            }


            // If more are equipped than owned, the server is sent defaultnum for this slot. The
            // reply sets IsFirst again and reruns the whole chain, including flushtakenumber.
            if (propinfo.equipedCount > propinfo.count)
            {
                StorageManager.Instance.ReqItemSkillChange(propinfo.id, UserRoleManager.Instance.userRoleInfo.srvData.id, SurvivalModePage.pos + 1, defaultnum, () =>
                {
                    IsFirst = true;
                    // Recomputes from the three slot ids now held on the server.
                    Calcbearload(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill);
                    leftctrl.RefreshUI(false);
                    RefreshWeight();
                    flushtakenumber();
                    EventDispatcher.SendEvent("ChangeWeightInfo", weight, StageBearload);
                    float tWeight = (float)weight / (float)_stageLevel.weight;
                    if (tWeight > 1)
                    {
                        tWeight = 1;
                    }
                    WeightPro.SetProgress(tWeight);

                }, (int ec, string em) =>
                {

                });
            }
        }
    }


    /// <summary>
    /// Opens the purchase popup for the selected item and hides the panel. The zero-length tween
    /// snaps trans to the closed X and deactivates the panel when it completes.
    /// </summary>
    public void Buybtn()
    {

        PageManager.Instance.PopPage("BagBuyPoppage", item);
        trans.DOLocalMoveX(sm.MoveX, 0).OnComplete(delegate()
        {
            gameObject.SetActive(false);
        });
        EventDispatcher.SendEvent("SurvivalLeftCtrl", -1);
        rightbtn.SetActive(true);
    }


    //计算负重

    public int Calcbearload(int ID, int id, int id3)
    {
        // Takes the item ids in slots 1, 2 and 3 (ID, id, id3) and looks each up as Props for its
        // weight. Each mix of found and missing Props has its own block, and only a block whose
        // slot matches pos sets bearload and num. When the current slot's Props is missing, num
        // keeps its previous value. Returns num, or 1 when num is 0 or below.
        Props props = DAO<Props>.GetById(ID);
        Props props2 = DAO<Props>.GetById(id);
        Props props3 = DAO<Props>.GetById(id3);

        #region 扩充化身计算重量


        #endregion

        // All three slots filled. Example for pos 0 with a limit of 100: slot 2 weighs 10 with 2
        // equipped and slot 3 weighs 5 with 4 equipped, so bearload is 100 - 40 = 60. A slot 1
        // item of weight 15 then gives num 4, cut to 3 if only 3 are owned.
        if (props != null && props2 != null && props3 != null)
        {
            // These out lookups overwrite the shared fields on every call; the null checks below
            // cover ids with no entry.
            StorageManager.Instance.consumableDict.TryGetValue(props2.id, out info);
            StorageManager.Instance.consumableDict.TryGetValue(props.id, out PropInfo);
            StorageManager.Instance.consumableDict.TryGetValue(props3.id, out PropInfo3);
            if (SurvivalModePage.pos == 0)
            {
                bearload = StageBearload - (props2.weight * (info != null ? info.equipedCount : 0) + props3.weight * (PropInfo3 != null ? PropInfo3.equipedCount : 0));
                num = bearload / props.weight;
                // No entry for the slot means none are owned, so num is 0.
                if (PropInfo != null)
                {
                    if (num > PropInfo.count)
                    {
                        num = PropInfo.count;
                    }
                }
                else
                {
                    num = 0;
                }
            }
            if (SurvivalModePage.pos == 1)
            {
                bearload = StageBearload - (props.weight * (PropInfo != null ? PropInfo.equipedCount : 0) + props3.weight * (PropInfo3 != null ? PropInfo3.equipedCount : 0));
                num = bearload / props2.weight;
                if (info != null)
                {
                    if (num > info.count)
                    {
                        num = info.count;
                    }
                }
                else
                {
                    num = 0;
                }

            }
            if (SurvivalModePage.pos == 2)
            {
                bearload = StageBearload - (props.weight * (PropInfo != null ? PropInfo.equipedCount : 0) + props2.weight * (info != null ? info.equipedCount : 0));
                num = bearload / props3.weight;
                if (PropInfo3 != null)
                {
                    if (num > PropInfo3.count)
                    {
                        num = PropInfo3.count;
                    }
                }
                else
                {
                    num = 0;
                }
            }

            // The total counts the equipped amount of every slot, including the one being edited.
            weight = props2.weight * (info != null ? info.equipedCount : 0) + props.weight * (PropInfo != null ? PropInfo.equipedCount : 0) + props3.weight * (PropInfo3 != null ? PropInfo3.equipedCount : 0);
        }
        // Slot 2 empty: num is computed only for pos 0 or 2, and left as it was for pos 1.
        if (props != null && props2 == null && props3 != null)
        {
            StorageManager.Instance.consumableDict.TryGetValue(props.id, out PropInfo);
            StorageManager.Instance.consumableDict.TryGetValue(props3.id, out PropInfo3);
            if (SurvivalModePage.pos == 0)
            {
                bearload = StageBearload - (props3.weight * (PropInfo3 != null ? PropInfo3.equipedCount : 0));
                num = bearload / props.weight;
                if (PropInfo != null)
                {
                    if (num > PropInfo.count)
                    {
                        num = PropInfo.count;
                    }
                }
                else
                {
                    num = 0;
                }
            }
            if (SurvivalModePage.pos == 2)
            {
                bearload = StageBearload - (props.weight * (PropInfo != null ? PropInfo.equipedCount : 0));
                num = bearload / props3.weight;
                if (PropInfo3 != null)
                {
                    if (num > PropInfo3.count)
                    {
                        num = PropInfo3.count;
                    }
                }
                else
                {
                    num = 0;
                }
            }
            weight = props.weight * (PropInfo != null ? PropInfo.equipedCount : 0) + props3.weight * (PropInfo3 != null ? PropInfo3.equipedCount : 0);
        }
        // Slot 1 empty: num is computed only for pos 1 or 2.
        if (props == null && props2 != null && props3 != null)
        {
            StorageManager.Instance.consumableDict.TryGetValue(props2.id, out info);
            StorageManager.Instance.consumableDict.TryGetValue(props3.id, out PropInfo3);
            if (SurvivalModePage.pos == 2)
            {
                bearload = StageBearload - ((info != null ? info.equipedCount : 0) * props2.weight);
                num = bearload / props3.weight;
                if (PropInfo3 != null)
                {
                    if (num > PropInfo3.count)
                    {
                        num = PropInfo3.count;
                    }
                }
                else
                {
                    num = 0;
                }
            }
            if (SurvivalModePage.pos == 1)
            {
                bearload = StageBearload - ((PropInfo3 != null ? PropInfo3.equipedCount : 0) * props3.weight);
                num = bearload / props2.weight;
                if (info != null)
                {
                    if (num > info.count)
                    {
                        num = info.count;
                    }
                }
                else
                {
                    num = 0;
                }
            }
            weight = props2.weight * (info != null ? info.equipedCount : 0) + props3.weight * (PropInfo3 != null ? PropInfo3.equipedCount : 0);
        }
        // Slot 3 empty: num is computed only for pos 0 or 1.
        if (props != null && props2 != null && props3 == null)
        {
            StorageManager.Instance.consumableDict.TryGetValue(props2.id, out info);
            StorageManager.Instance.consumableDict.TryGetValue(props.id, out PropInfo);
            if (SurvivalModePage.pos == 1)
            {
                bearload = StageBearload - ((PropInfo != null ? PropInfo.equipedCount : 0) * props.weight);
                num = bearload / props2.weight;
                if (info != null)
                {
                    if (num > info.count)
                    {
                        num = info.count;
                    }
                }
                else
                {
                    num = 0;
                }



            }
            if (SurvivalModePage.pos == 0)
            {
                bearload = StageBearload - ((info != null ? info.equipedCount : 0) * props2.weight);
                num = bearload / props.weight;
                if (PropInfo != null)
                {
                    if (num > PropInfo.count)
                    {
                        num = PropInfo.count;
                    }
                }
                else
                {
                    num = 0;
                }
            }

            weight = props2.weight * (info != null ? info.equipedCount : 0) + props.weight * (PropInfo != null ? PropInfo.equipedCount : 0);
        }
        // Only slot 1 has an item: the whole limit is free for it when pos is 0.
        if (props != null && props2 == null && props3 == null)
        {
            StorageManager.Instance.consumableDict.TryGetValue(props.id, out PropInfo);
            if (SurvivalModePage.pos == 0)
            {
                bearload = StageBearload;
                num = bearload / props.weight;
                if (PropInfo != null)
                {
                    if (num > PropInfo.count)
                    {
                        num = PropInfo.count;
                    }
                }
                else
                {
                    num = 0;
                }

            }

            weight = props.weight * (PropInfo != null ? PropInfo.equipedCount : 0);
        }
        // Only slot 2 has an item: the whole limit is free for it when pos is 1.
        if (props == null && props2 != null && props3 == null)
        {
            StorageManager.Instance.consumableDict.TryGetValue(props2.id, out info);
            if (SurvivalModePage.pos == 1)
            {
                bearload = StageBearload;
                num = bearload / props2.weight;
                if (info != null)
                {
                    if (num > info.count)
                    {
                        num = info.count;
                    }
                }
                else
                {
                    num = 0;
                }
            }
            weight = props2.weight * (info != null ? info.equipedCount : 0);
        }
        // Only slot 3 has an item: the whole limit is free for it when pos is 2.
        if (props == null && props2 == null && props3 != null)
        {
            StorageManager.Instance.consumableDict.TryGetValue(props3.id, out PropInfo3);
            if (SurvivalModePage.pos == 2)
            {
                bearload = StageBearload;
                num = bearload / props3.weight;
                if (PropInfo3 != null)
                {
                    if (num > PropInfo3.count)
                    {
                        num = PropInfo3.count;
                    }
                }
                else
                {
                    num = 0;
                }
            }
            weight = props3.weight * (PropInfo3 != null ? PropInfo3.equipedCount : 0);
        }
        // No slot filled: weight drops to 0 while num keeps its old value.
        if (props == null && props2 == null && props3 == null)
        {

            weight = 0;
        }
        if (num > 0)
        {
            return num;
        }
        else
        {
            return 1;
        }


    }

    /// <summary>
    /// Handles "StageFlushWeight": a single option is taken as the new StageLevel and becomes the
    /// limit, and any other option count keeps the current stage. Totals are then recomputed and
    /// shown as "weight/limit". Example: 80 of 100 shows white with Plus usable; 100 of 100 stays
    /// white but greys Plus, which needs the limit to be strictly above the total.
    /// </summary>
    object[] FlushWeight(bool hasCallback, params object[] options)
    {
        if (options.Length == 1)
        {
            _stageLevel = (StageLevel)options[0];
            StageBearload = _stageLevel.weight;
        }
        Calcbearload(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill);
        BearLoadtext.text = weight.ToString() + "/" + _stageLevel.weight.ToString();
        if (weight > _stageLevel.weight)
        {
            BearLoadtext.color = Color.red;
        }
        else
        {
            BearLoadtext.color = Color.white;
        }

        if (_stageLevel.weight > weight)
        {
            Plus.material = None;
            Plus.raycastTarget = true;
        }
        else
        {
            Plus.material = BlackOrWhite;
            Plus.raycastTarget = false;

        }


        return null;
    }

    public void RefreshWeight()
    {
        // Lights the entry that holds the current slot's equipped item and makes it the selected
        // item; every other entry is unlit, and each one is flushed. Weight is not recomputed
        // here, so callers run Calcbearload first.
        if (SurvivalModePage.pos == 0)
        {
            for (int i = 0; i < Content.transform.childCount; i++)
            {
                // The matching entry becomes item even when none is equipped; it is lit and stored
                // in pos only when its equipped count is above 0.
                if (Content.GetChild(i).GetComponent<Propshow>()._purchaseItem.item1_id == UserRoleManager.Instance.userRoleInfo.srvData.primarySkill)
                {
                    PropInfo propInfo = new PropInfo();
                    StorageManager.Instance.consumableDict.TryGetValue(Content.GetChild(i).GetComponent<Propshow>()._purchaseItem.item1_id, out propInfo);
                    if (propInfo.equipedCount > 0)
                    {
                        Content.GetChild(i).GetComponent<Propshow>().IsLight = true;
                        pos = i;
                    }
                    else
                    {
                        Content.GetChild(i).GetComponent<Propshow>().IsLight = false;
                    }
                    item = Content.GetChild(i).GetComponent<Propshow>()._purchaseItem;
                }
                else
                {
                    Content.GetChild(i).GetComponent<Propshow>().IsLight = false;
                }
                Content.GetChild(i).GetComponent<Propshow>().flush();
            }
        }
        if (SurvivalModePage.pos == 1)
        {
            for (int i = 0; i < Content.transform.childCount; i++)
            {
                if (Content.GetChild(i).GetComponent<Propshow>()._purchaseItem.item1_id == UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill)
                {
                    PropInfo propInfo = new PropInfo();
                    StorageManager.Instance.consumableDict.TryGetValue(Content.GetChild(i).GetComponent<Propshow>()._purchaseItem.item1_id, out propInfo);
                    if (propInfo.equipedCount > 0)
                    {
                        Content.GetChild(i).GetComponent<Propshow>().IsLight = true;
                        pos = i;
                    }
                    else
                    {
                        Content.GetChild(i).GetComponent<Propshow>().IsLight = false;
                    }
                    item = Content.GetChild(i).GetComponent<Propshow>()._purchaseItem;
                }
                else
                {
                    Content.GetChild(i).GetComponent<Propshow>().IsLight = false;
                }
                Content.GetChild(i).GetComponent<Propshow>().flush();
            }
        }
        if (SurvivalModePage.pos == 2)
        {
            for (int i = 0; i < Content.transform.childCount; i++)
            {
                if (Content.GetChild(i).GetComponent<Propshow>()._purchaseItem.item1_id == UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill)
                {
                    PropInfo propInfo = new PropInfo();
                    StorageManager.Instance.consumableDict.TryGetValue(Content.GetChild(i).GetComponent<Propshow>()._purchaseItem.item1_id, out propInfo);
                    if (propInfo.equipedCount > 0)
                    {
                        Content.GetChild(i).GetComponent<Propshow>().IsLight = true;
                        pos = i;
                    }
                    else
                    {
                        Content.GetChild(i).GetComponent<Propshow>().IsLight = false;
                    }
                    item = Content.GetChild(i).GetComponent<Propshow>()._purchaseItem;
                }
                else
                {
                    Content.GetChild(i).GetComponent<Propshow>().IsLight = false;
                }
                Content.GetChild(i).GetComponent<Propshow>().flush();
            }
        }
        // Indices above 4 are shifted down by 4: index 6 becomes 2 and index 9 becomes 5.
        if (pos > 4)
        {
            pos = pos - 4;
        }
        BearLoadtext.text = weight.ToString() + "/" + _stageLevel.weight.ToString();
        if (weight > _stageLevel.weight)
        {
            BearLoadtext.color = Color.red;
        }
        else
        {
            BearLoadtext.color = Color.white;
        }


    }

    /// <summary>
    /// Handles "stageinfo": options[0] is the StageSelect whose StageLevel sets the limit. Order
    /// matters: Calcbearload fills weight, num and the slot lookups, RefreshWeight shows the total
    /// and the selection, and flushtakenumber picks the count from those values.
    /// </summary>
    object[] calc(bool hasCallback, params object[] options)
    {
        _stageSelected = (StageSelect)options[0];
        _stageLevel = StageManager.Instance.GetStageLevelWithStageSelect(_stageSelected);
        StageBearload = _stageLevel.weight;

        Calcbearload(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill);
        RefreshWeight();
        flushtakenumber();

        return null;
    }
    /// <summary>
    /// Stops the held repeat and lowers the count by one, down to 0. When propinfo has a nonzero
    /// id, it sends the shown count for this slot to the server, and the load text, broadcast and
    /// bar update wait for the reply.
    /// </summary>
    public void OnClickMinus()
    {
        minus = false;
        value = takenumber.text;
        Value = System.Convert.ToInt32(value);
        if (Value > 0)
        {
            Value -= 1;
            if (Value <= 0)
            {
                Value = 0;
            }
            IsClick = true;
        }
        takenumber.text = Value.ToString();
        _buyingCount = Value;

        #region 加減處理

        if (Value <= 0)
        {
            Minus.material = BlackOrWhite;
            Minus.raycastTarget = false;
            // At 0, Plus becomes usable again only while num is positive.
            if (num > Value)
            {
                Plus.material = None;
                Plus.raycastTarget = true;
            }
        }
        else
        {
            Minus.raycastTarget = true;
            Plus.material = None;
        }
        Plus.raycastTarget = true;
        #endregion
        if (propinfo.id != 0)
        {
            StorageManager.Instance.ReqItemSkillChange(
                propinfo.id,UserRoleManager.Instance.userRoleInfo.srvData.id,SurvivalModePage.pos + 1, System.Convert.ToInt32(takenumber.text), () =>
                {
                    Calcbearload(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill);
                    leftctrl.RefreshUI(false);


                    BearLoadtext.text = weight.ToString() + "/" + _stageLevel.weight.ToString();
                    if (weight > _stageLevel.weight)
                    {
                        BearLoadtext.color = Color.red;
                    }
                    else
                    {
                        BearLoadtext.color = Color.white;
                    }

                    EventDispatcher.SendEvent("ChangeWeightInfo", weight, StageBearload);

                    // At or over the limit, Plus is greyed.
                    if (StageBearload <= weight)
                    {
                        Plus.material = BlackOrWhite;
                        Plus.raycastTarget = false;
                    }

                    float tWeight = (float)weight / (float)_stageLevel.weight;
                    if (tWeight > 1)
                    {
                        tWeight = 1;
                    }
                    WeightPro.SetProgress(tWeight);



                }, (int ec, string em) =>
                {

                });
        }

    }
    /// <summary>
    /// Stops the held repeat and raises the count by one while it is below num, then sends it to
    /// the server as OnClickMinus does. On success, RefreshWeight redraws the load text.
    /// </summary>
    public void OnClickPlus()
    {
        plus = false;
        value = takenumber.text;

        Value = System.Convert.ToInt32(value);
        if (Value < num && Value >= 0)
        {
            Value += 1;
            if (num <= 0)
            {
                Value = 0;
            }
            IsClick = true;
        }
        takenumber.text = Value.ToString();
        _buyingCount = Value;

        #region 加減處理

        // At num, Plus is greyed; Minus becomes usable when num is positive.
        if (Value >= num)
        {
            Plus.material = BlackOrWhite;
            Plus.raycastTarget = false;
            if (num > 0)
            {
                Minus.material = None;
                Minus.raycastTarget = true;
            }
        }
        else
        {
            Minus.material = None;
            Plus.raycastTarget = true;
        }
        Minus.raycastTarget = true;
        #endregion

        if (propinfo.id != 0)
        {
            StorageManager.Instance.ReqItemSkillChange(
                propinfo.id, UserRoleManager.Instance.userRoleInfo.srvData.id, SurvivalModePage.pos + 1, System.Convert.ToInt32(takenumber.text), () =>
                {
                    Calcbearload(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill);
                    leftctrl.RefreshUI(false);
                    RefreshWeight();
                    EventDispatcher.SendEvent("ChangeWeightInfo", weight, StageBearload);
                    float tWeight = (float)weight / (float)_stageLevel.weight;
                    if (tWeight > 1)
                    {
                        tWeight = 1;
                    }
                    WeightPro.SetProgress(tWeight);

                }, (int ec, string em) =>
                {

                });
        }
    }




    /// <summary>
    /// Starts the repeat in Update; the matching OnClick handler ends it.
    /// </summary>
    public void OnMinusPress()
    {
        minus = true;
    }

    public void OnPlusPress()
    {
        plus = true;
    }
}
