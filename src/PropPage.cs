/*
 * Runs a shop page for consumable props: it lists the mall's aide goods in a sliding bar, shows
 * the selected goods' price, icons, stock and 3D model, and lets the player buy it and fit it into
 * a primary or secondary skill slot. Init registers the event handlers, requests the goods list
 * (AddItems builds one widget per goods) and restores the last selection from PlayerPrefs. Item
 * clicks reach OnItemClick through the dispatcher, and every purchase or slot request refreshes
 * the view from its success callback through RefreshUi and each widget's RefreshData.
 * _purchaseItem holds the current goods and is read by every button handler. The "PropID" and
 * "propageSelect" PlayerPrefs keys carry the selection from one page instance to the next.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;
using Ixvovik;

public class PropPage : PageBase
{
    private List<ItemWeight> widgets = new List<ItemWeight>();
    /// <summary>
    /// Quantity that OnBuyBtnClick sends; OnItemClick and OnBuyBtnClick both set it back to 1
    /// through the number text.
    /// </summary>
    private int _buyingCount = 1;
    public int ShowWeaponNum = -1;

    public Text price2;
    public Image itemShow;
    public Image PropImage;
    private PurchaseItem _purchaseItem;
    public Label desc;
    public Text Itemname;
    public Text ItemNum;
    public Text Function;
    public Text PropType;
    public Text Introduced;


    /// <summary>
    /// Stock entry for the current goods' item1_id, copied in by RefreshDataUi; it keeps its last
    /// value when that item is not in stock.
    /// </summary>
    private PropInfo _propindo = new PropInfo();
    private int _itemId;
    //装备位置id
    private int _equipIdx;
    public SlidingBox _sbox;
    public GameObject itemPrefab;
    public GameObject BuyMoney;
    public Text number;
    public string value;
    public string values;
    public Image Plus;
    public Image Minus;
    public Sprite JewelBtn;
    public Sprite CoinBtn;
    public ScrollRect sc;
    private int Value;
    private int Values;
    private string money;
    private int moneyItem;
    private int PropId;
    private int PropPageID;
    private int PropNmb;
    private int BuyInCount;
    private UserRoleInfo uri;

    public float interval = 0.5f;
    public float delay = 0.8f;

    private bool isShow;
    private bool minus;
    private bool plus;
    private bool Click;

    public Material BlackOrWhite;
    private Material None;
    private float m_Delay;
    private float p_Delay;
    private float lastInvokeTime;

    public Image PlusImage;
    public Image MinuImage;

    /// <summary>
    /// Both press delays start from the inspector value of delay.
    /// </summary>
    void Start()
    {
        m_Delay = delay;
        p_Delay = delay;
    }


    /// <summary>
    /// Each entry into this page marks the survival mode page as entered from the UI.
    /// </summary>
    protected override void OnEnter()
    {
        base.OnEnter();
        SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIEnter;
    }


    void OnEnable()
    {
    }
    /// <summary>
    /// Hides the prop model on the shared 3D player, saves the goods id and the bar index for the
    /// next Init, then unregisters the handlers.
    /// </summary>
    protected override void OnDestroy()
    {
        // The model is only hidden when an object named Player3D exists in the scene.
        GameObject Player = GameObject.Find("Player3D");
        if (Player != null)
        {
            Player.transform.Find("PropModel").gameObject.SetActive(false);
        }
        PlayerPrefs.SetInt("PropID", PropId);
        PlayerPrefs.SetInt("propageSelect", PropPageID);
        base.OnDestroy();
        DetachEvent();
    }
    /// <summary>
    /// Saved goods id ("PropID"); it is also the id OnBuyBtnClick refreshes when no item has been
    /// clicked yet.
    /// </summary>
    private int lastselect;
    /// <summary>
    /// Saved bar child index ("propageSelect"), kept apart from lastselect, which is a goods id.
    /// </summary>
    private int LastSelect;
    /// <summary>
    /// Goods from the list reply with limit 0, sorted by order; AddItems rebuilds it on each call.
    /// </summary>
    private List<PurchaseItem> pitem = new List<PurchaseItem>();
    /// <summary>
    /// Sets up the page: optional tertiary slot request, static index from options, event handlers,
    /// goods list request, then restoration of the shown goods and of the highlighted bar child.
    /// </summary>
    public override void Init(params object[] options)
    {
        base.Init();

        PropInfo pdetail = new PropInfo();
        // When the lookup misses, pdetail ends up as whatever the out parameter returns, so the
        // request below is only sent when the tertiary skill id has a stock entry.
        StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill, out pdetail);
        if (pdetail != null)
        {
            // Sends slot argument 3 with count 0 for that id; both callbacks are empty, so the
            // reply is ignored.
            StorageManager.Instance.ReqItemSkillChange(UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill, UserRoleManager.Instance.userRoleInfo.srvData.id, 3, 0, () => { }, (ec, em) => { });
        }
        uri = UserRoleManager.Instance.userRoleInfo;
        if (options.Length > 0)
        {
            // options[0] must be a boxed int, or the cast throws; with no options the static index
            // keeps its value.
            index = (int)options[0];
        }

        AttachEvent();
        RefreshWeaponBottomData();
        // A stored value of 0 is read as no saved selection for both keys.
        lastselect = PlayerPrefs.GetInt("PropID", 0);
        LastSelect = PlayerPrefs.GetInt("propageSelect", 0);
        if (lastselect != 0)
        {
            PropId = lastselect;
            RefreshUi(lastselect);
        }
        else
        {
            // The default item stands as the restored selection, which a purchase refreshes.
            lastselect = 200001;
            RefreshUi(lastselect);
        }

        // The bar child index is restored separately from the goods id, so the two can point at
        // different goods if the bar order has changed.
        if (LastSelect != 0)
        {
            PropPageID = LastSelect;
            SelectWhichOne(LastSelect);
        }
        else
        {
            SelectWhichOne(0);
        }
		PushgitManager.Instance.EnterPropPage ();
    }




    /// <summary>
    /// Widgets added here are the ones InitItem and ChangSelect work on; they are separate from the
    /// bar widgets in iw.
    /// </summary>
    public void Addsss(ItemWeight _it)
    {
        widgets.Add(_it);
    }

    /// <summary>
    /// Gives each widget its list position as its id and routes its clicks to OnClickByItem, which
    /// stores that id.
    /// </summary>
    public void InitItem()
    {
        for (int i = 0; i < widgets.Count; i++)
        {
            widgets[i].InitId(i, new ItemWeightClick(OnClickByItem));
        }
    }

    void OnClickByItem(int id)
    {
        _equipIdx = id;
    }
    /// <summary>
    /// Reassigns the click callbacks, then switches on only the widget whose position equals
    /// _equipIdx and switches off the rest.
    /// </summary>
    public void ChangSelect()
    {
        InitItem();
        for (int i = 0; i < widgets.Count; i++)
        {
            if (_equipIdx != i)
                widgets[i].SwitchState(false);
            else
                widgets[i].SwitchState(true);
        }
    }
    public void OnValueChange()
    {
    }

    public void OnUpBtn()
    {
    }

    public void OnDownBtn()
    {
    }

    /// <summary>
    /// Each key maps to one handler on this instance; DetachEvent removes the same four, and
    /// OnDestroy calls it.
    /// </summary>
    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Item_Click, new EventDispatcher.OnEvent(OnItemClick));
        EventDispatcher.RegEvent("BuyItemChangeInfo", new EventDispatcher.OnEvent(BuyItemChangeInfo));
        EventDispatcher.RegEvent("EquipItemChangeInfo", new EventDispatcher.OnEvent(EquipItemChangeInfo));
        EventDispatcher.RegEvent("EquipPopPage_ClickItem", new EventDispatcher.OnEvent(EquipPopPage_ClickItem));
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Item_Click, new EventDispatcher.OnEvent(OnItemClick));
        EventDispatcher.UnRegEvent("BuyItemChangeInfo", new EventDispatcher.OnEvent(BuyItemChangeInfo));
        EventDispatcher.UnRegEvent("EquipItemChangeInfo", new EventDispatcher.OnEvent(EquipItemChangeInfo));
        EventDispatcher.UnRegEvent("EquipPopPage_ClickItem", new EventDispatcher.OnEvent(EquipPopPage_ClickItem));
    }

    /// <summary>
    /// Dispatcher handler for an item click: options[0] is read as the goods id and options[1] as
    /// the bar child index.
    /// </summary>
    public object[] OnItemClick(bool hasCallback, params object[] options)
    {
        // Marks that a goods has been picked in this session, so OnBuyBtnClick refreshes PropId
        // instead of lastselect.
        Click = true;
        // Every new pick starts the quantity at 1.
        number.text = "1";
        value = number.text;
        Value = Convert.ToInt32(value);
        _buyingCount = Value;
        int id = 0;
        id = (int)options[1];
        PropPageID = id;
        // The index is saved at once rather than only in OnDestroy.
        PlayerPrefs.SetInt("propageSelect", PropPageID);
        // Only the child at the clicked index is selected and scrolled to; every other child is
        // deselected, so one highlight remains.
        for (int i = 0; i < _sbox.slidBoxContent.transform.childCount; i++)
        {
            if (i == id)
            {
                _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().isSelect = true;
                _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().RefreshSelect();
                _sbox.GetComponent<SlidingBox>().Move(i);
            }
            else
            {
                _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().isSelect = false;
                _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().RefreshSelect();
            }
        }
        PropId = (int)options[0];
        PlayerPrefs.SetInt("PropID", PropId);
        RefreshUi((int)options[0]);
        // Also switches the widget highlight in the widgets list by _equipIdx, which is set
        // separately by OnClickByItem.
        ChangSelect();
        return null;

    }

    /// <summary>
    /// Selects the given bar child and scrolls to it; other children are not deselected here.
    /// </summary>
    private void SelectWhichOne(int item)
    {

        _sbox.slidBoxContent.transform.GetChild(item).GetComponent<ItemWeight>().isSelect = true;
        _sbox.slidBoxContent.transform.GetChild(item).GetComponent<ItemWeight>().RefreshSelect();
        // Each index moves the scroll by a quarter of the range: index 2 gives 0.5, index 4 gives
        // 1.0, the right end.
        sc.horizontalNormalizedPosition = item * 0.25f;
    }



    private List<ItemWeight> iw = new List<ItemWeight>();
    private List<PurchaseItem> pcitem = new List<PurchaseItem>();
    /// <summary>
    /// Requests the aide goods of the mall; AddItems runs in the success callback, and the empty
    /// error callback leaves the bar without widgets.
    /// </summary>
    void RefreshWeaponBottomData()
    {
        StoreManager.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Aide, goodsList =>
        {
            AddItems(goodsList);
        }, (ec, em) => { });
    }

    private void AddItems(List<int[]> goodsList)
    {
        var gridLayout = _sbox.slidBoxContent.GetComponent<GridLayoutGroup>();

        var itemSize = this.itemPrefab.GetComponent<RectTransform>().rect.width;
        // Uses the unfiltered goods count. With 5 goods, cell width 200, padding 20, spacing 10
        // and prefab width 200: 1670 − 1000 − (20 + 50 + 1000) = −400, so the content gets a width
        // delta of 400.
        var extraWidth = (1670) - gridLayout.cellSize.x * goodsList.Count - (gridLayout.padding.left + gridLayout.spacing.x * goodsList.Count + goodsList.Count * itemSize);
        _sbox.slidBoxContent.GetComponent<RectTransform>().sizeDelta = new Vector2(-extraWidth, 0);
        pitem = new List<PurchaseItem>();
        for (int i = 0; i < goodsList.Count; i++)
        {
            // goodsList[i][0] is the goods id looked up in the PurchaseItem table.
            PurchaseItem pitems = DAO<PurchaseItem>.GetById(goodsList[i][0]);
            if (pitems.limit == 0)
            {
                pitem.Add(pitems);
            }
        }
        // Bubble sort by ascending order; because >= also swaps equal values, goods with the same
        // order do not keep their list order.
        for (int i = 0; i < pitem.Count; i++)
        {
            for (int j = 0; j < pitem.Count - 1 - i; j++)
            {
                if (pitem[j].order >= pitem[j + 1].order)
                {
                    PurchaseItem Tamp = pitem[j + 1];
                    pitem[j + 1] = pitem[j];
                    pitem[j] = Tamp;
                }
            }
        }
        for (int i = 0; i < pitem.Count; i++)
        {
            var pitems = pitem[i];
            if (pitems.limit == 0)
            {
                // Widgets are built from _sbox.prefabs; itemPrefab is only read for its width
                // above.
                GameObject itemgo = Instantiate<GameObject>(_sbox.prefabs);
                itemgo.transform.SetParent(_sbox.slidBoxContent.transform, false);
                itemgo.GetComponent<ItemWeight>().Init(pitems.id, i);
                // pcitem and iw grow in step, so iw[i] is the widget for pcitem[i] and was given
                // position i.
                pcitem.Add(pitems);
                iw.Add(itemgo.GetComponent<ItemWeight>());
            }
        }
    }

    /// <summary>
    /// After a purchase, re-inits every bar widget with its paired goods id and position, then
    /// refreshes the stock text.
    /// </summary>
    public object[] BuyItemChangeInfo(bool hasCallback, params object[] options)
    {
        for (int i = 0; i < iw.Count; i++)
        {
            iw[i].Init(pcitem[i].id, i);
        }
        RefreshDataUi();
        return null;
    }
    /// <summary>
    /// Fills the whole detail view for a goods id: price and its color, icons, description, stock,
    /// 3D model, slot buttons, money icon and the two slot displays.
    /// </summary>
    public void RefreshUi(int _goodid)
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodid);
        // The price text is parsed back into moneyItem, so moneyItem equals the integer price.
        price2.text = _purchaseItem.price.ToString();
        money = price2.text;
        moneyItem = Convert.ToInt32(money);
        // price_type 1 is checked against gold and 2 against diamonds; any other type leaves the
        // price color as it was.
        if (_purchaseItem.price_type == 1)
        {
            if (uri.srvData.gold < moneyItem)
            {
                price2.color = Color.red;
            }
            else
            {
                price2.color = Color.black;
            }
        }
        if (_purchaseItem.price_type == 2)
        {
            if (uri.srvData.diamond < moneyItem)
            {
                price2.color = Color.red;
            }
            else
            {
                price2.color = Color.black;
            }
        }
        itemShow.sprite = ResUtil.GetItemBigIconById(_purchaseItem.icon);
        PropImage.sprite = ResUtil.GetItemBigIconById(_purchaseItem.icon);
        // NewIcon is optional; when it is set, its icon is looked up by the goods id, not by the
        // icon field.
        if (NewIcon != null)
        {
            NewIcon.sprite = ResUtil.GetItemBigIconById(_purchaseItem.id.ToString());
        }
        desc.Text = Ixvovik.Localization.Instance.GetText (_purchaseItem.desc);
        RefreshDataUi();
        ShowBuyBtn();
        Prop3D.gameObject.SetActive(true);
        Prop3D.PropShow(_goodid.ToString());
        ShowEquipBtn(_purchaseItem);
        // Only type 1 takes the coin sprite; any other type takes CoinOrJewel[1], so the array
        // needs two entries.
        if (_purchaseItem.price_type == 1)
        {
            PropMoneyIcon.sprite = CoinOrJewel[0];
            if (UserRoleManager.Instance.userRoleInfo.srvData.gold < _purchaseItem.price)
            {
                MoneyText.color = Color.red;
            }
            else
            {
                MoneyText.color = Color.white;
            }
        }
        else
        {
            PropMoneyIcon.sprite = CoinOrJewel[1];
            if (UserRoleManager.Instance.userRoleInfo.srvData.diamond < _purchaseItem.price)
            {
                MoneyText.color = Color.red;
            }
            else
            {
                MoneyText.color = Color.white;
            }
        }
        MoneyText.text = _purchaseItem.price.ToString();
        // Slot displays: images[0] and PropNum[0] show the primary skill, images[1] and PropNum[1]
        // the secondary; a slot id of 0 hides both.
        if (UserRoleManager.Instance.userRoleInfo.srvData.primarySkill != 0)
        {
            images[0].sprite = ResUtil.GetItemBigIconById(DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill).icon);
            images[0].enabled = true;
            PropInfo Pi = new PropInfo();
            StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, out Pi);
            PropNum[0].enabled = true;
            // The shown count is capped at 999: a stock of 1200 shows "999".
            PropNum[0].text = (Pi.count > 999 ? 999 : Pi.count).ToString();
        }
        else
        {
            PropNum[0].enabled = false;
            images[0].enabled = false;
        }
        if (UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill != 0)
        {
            images[1].sprite = ResUtil.GetItemBigIconById(DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill).icon);
            images[1].enabled = true;
            PropInfo Pi = new PropInfo();
            StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, out Pi);
            PropNum[1].enabled = true;
            PropNum[1].text =( Pi.count > 999 ? 999 : Pi.count).ToString();
        }
        else
        {
            images[1].enabled = false;
            PropNum[1].enabled = false;
        }
    }

    /// <summary>
    /// 装备装备、更新、已装备状态的状态
    /// </summary>
    /// <param name="pi">Pi.</param>
    public void ShowEquipBtn(PurchaseItem pi)
    {
        // If the lookup leaves Pi null, an empty PropInfo takes its place, and its count goes
        // through the check below.
        PropInfo Pi = new PropInfo();
        StorageManager.Instance.consumableDict.TryGetValue(pi.id, out Pi);
        if (Pi == null)
        {
            Pi = new PropInfo();
        }
        // With no stock, only the buy button shows.
        if (Pi.count == 0)
        {
            DeleteBtn.gameObject.SetActive(false);
            EquipEdBtn.gameObject.SetActive(false);
            Equipbtn.gameObject.SetActive(false);
            ShowLanWei.gameObject.SetActive(false);
            BuyBtn.SetActive(true);
        }
        else
        {
            // A fitted goods offers the remove button; an owned but unfitted one offers the equip
            // button.
            if (Pi.equiped > 0)
            {
                DeleteBtn.gameObject.SetActive(true);
                EquipEdBtn.gameObject.SetActive(false);
                Equipbtn.gameObject.SetActive(false);
                ShowLanWei.gameObject.SetActive(false);
            }
            else
            {
                ShowLanWei.gameObject.SetActive(false);
                DeleteBtn.gameObject.SetActive(false);
                EquipEdBtn.gameObject.SetActive(false);
                Equipbtn.gameObject.SetActive(true);
            }
            // Buying is hidden once the stock reaches 999, the same limit the slot displays cap
            // at.
            if (Pi.count >= 999)
            {
                BuyBtn.SetActive(false);
            }
            else
            {
                BuyBtn.SetActive(true);
            }

        }
        // Every branch above deactivates ShowLanWei, so when called from here ShowLanWeiBtn
        // returns at its first check.
        ShowLanWeiBtn();
    }

    /// <summary>
    /// Empties each slot that holds the current goods by sending its slot number with count 0; the
    /// two checks are independent, so the goods is removed from both slots when it sits in both.
    /// </summary>
    public void DeleteBtnClicked()
    {
        if (_purchaseItem.id == UserRoleManager.Instance.userRoleInfo.srvData.primarySkill)
        {
            StorageManager.Instance.ReqItemSkillChange(_purchaseItem.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, 0, () =>
            {
                RefreshUi(_purchaseItem.id);
                for (int i = 0; i < _sbox.slidBoxContent.transform.childCount; i++)
                {
                    _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().RefreshData();
                }
            }, (ec, em) => { });
        }
        if (_purchaseItem.id == UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill)
        {
            StorageManager.Instance.ReqItemSkillChange(_purchaseItem.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, 0, () =>
            {
                RefreshUi(_purchaseItem.id);
                for (int i = 0; i < _sbox.slidBoxContent.transform.childCount; i++)
                {
                    _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().RefreshData();
                }
            }, (ec, em) => { });
        }
    }
    /// <summary>
    /// Swaps the current goods into slot a (0 means primary, any other value secondary) after a
    /// one-button confirmation naming the old and the new goods.
    /// </summary>
    public void ChangeBtnclick(int a)
    {
        int Id = 0;
        if (a == 0)
        {
            Id = UserRoleManager.Instance.userRoleInfo.srvData.primarySkill;
        }
        else
        {
            Id = UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill;
        }
        PurchaseItem sItem = DAO<PurchaseItem>.GetById(Id);
        string des1 = Localization.Instance.GetText(sItem.name);
        PurchaseItem Item = DAO<PurchaseItem>.GetById(_purchaseItem.id);
        string des2 = Localization.Instance.GetText(Item.name);

        SimplePopPage.Options op = new SimplePopPage.Options();
        op.style = SimplePopPage.Style.OneBtn;
        op.title = string.Empty;
        // Equip032 gets the slot's current goods name as {0} and the current goods name as {1}.
        op.content = string.Format(Localization.Instance.GetText("Equip032"), des1, des2);
        op.tipMBtn = Localization.Instance.GetText("Equip014");
        op.actionMBtn = () =>
        {
            if (a == 0)
            {
                // Empties the primary slot first, then sends the current goods with its stock; the
                // second request is sent right after the first, not from its callback, and only
                // its reply refreshes the view.
                StorageManager.Instance.ReqItemSkillChange(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, 0, () =>
                {
                }, (ec, em) => { });

                PropInfo Pi1 = new PropInfo();

                StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.id, out Pi1);
                // At most 99 go into a slot: a stock of 150 sends 99.
                int t1 = Pi1.count;
                if (t1 > 99)
                {
                    t1 = 99;
                }
                StorageManager.Instance.ReqItemSkillChange(_purchaseItem.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, t1, () =>
                {
                    RefreshUi(_purchaseItem.id);
                    for (int i = 0; i < _sbox.slidBoxContent.transform.childCount; i++)
                    {
                        _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().RefreshData();
                    }
                }, (ec, em) => { });
            }

            else
            {
                // Same two requests for the secondary slot.
                StorageManager.Instance.ReqItemSkillChange(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, 0, () =>
                {
                }, (ec, em) => { });

                PropInfo Pi = new PropInfo();

                StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.id, out Pi);
                int t = Pi.count;
                if (t > 99)
                {
                    t = 99;
                }
                StorageManager.Instance.ReqItemSkillChange(_purchaseItem.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, t, () =>
                {
                    RefreshUi(_purchaseItem.id);
                    for (int i = 0; i < _sbox.slidBoxContent.transform.childCount; i++)
                    {
                        _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().RefreshData();
                    }
                }, (ec, em) => { });
            }
        };
        HudManager.Instance.PopSimplePopView(op);
    }
    /// <summary>
    /// Fits the current goods into the first empty slot, primary before secondary, with its stock
    /// capped at 99; when both slots are taken no request is sent.
    /// </summary>
    public void EquipedBtnClick()
    {
        PropInfo Pi = new PropInfo();

        StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.id, out Pi);
        int t = Pi.count;
        if (t > 99)
        {
            t = 99;
        }
        if (UserRoleManager.Instance.userRoleInfo.srvData.primarySkill == 0)
        {
            StorageManager.Instance.ReqItemSkillChange(_purchaseItem.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, t, () =>
            {
                RefreshUi(_purchaseItem.id);
                for (int i = 0; i < _sbox.slidBoxContent.transform.childCount; i++)
                {
                    _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().RefreshData();
                }
            }, (ec, em) => { });

        }
        else if (UserRoleManager.Instance.userRoleInfo.srvData.primarySkill != 0 && UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill == 0)
        {
            // Reached only when primary is taken and secondary is empty.
            StorageManager.Instance.ReqItemSkillChange(_purchaseItem.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, t, () =>
            {
                RefreshUi(_purchaseItem.id);
                for (int i = 0; i < _sbox.slidBoxContent.transform.childCount; i++)
                {
                    _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().RefreshData();
                }
            }, (ec, em) => { });
        }

    }
    /// <summary>
    /// When the current goods already sits in a slot, resends that slot with the current stock
    /// (capped at 99) so the fitted count follows the stock; otherwise tries to fit it into a free
    /// slot.
    /// </summary>
    public void bayitemchangeinfo()
    {
        if (_purchaseItem.id == UserRoleManager.Instance.userRoleInfo.srvData.primarySkill)
        {
            PropInfo Pi = new PropInfo();
            StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.id, out Pi);
            int t = Pi.count;
            if (t > 99)
            {
                t = 99;
            }
            StorageManager.Instance.ReqItemSkillChange(_purchaseItem.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 1, t, () =>
            {
                RefreshUi(_purchaseItem.id);
                for (int i = 0; i < _sbox.slidBoxContent.transform.childCount; i++)
                {
                    _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().RefreshData();
                }

            }, (ec, em) => { });
        }
        else if (_purchaseItem.id == UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill)
        {
            PropInfo Pi = new PropInfo();
            StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.id, out Pi);
            int t = Pi.count;
            if (t > 99)
            {
                t = 99;
            }
            StorageManager.Instance.ReqItemSkillChange(_purchaseItem.id, UserRoleManager.Instance.userRoleInfo.srvData.id, 2, t, () =>
            {
                RefreshUi(_purchaseItem.id);
                for (int i = 0; i < _sbox.slidBoxContent.transform.childCount; i++)
                {
                    _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().RefreshData();
                }
            }, (ec, em) => { });
        }
        else
        {
            // A goods in no slot is fitted into a free one, so a purchase reaching this handler
            // can fit the goods by itself.
            EquipedBtnClick();

        }
    }


    /// <summary>
    /// Handler for the "EquipItemChangeInfo" event that PopBuyProp sends after a purchase.
    /// </summary>
    public object[] EquipItemChangeInfo(bool hasCallback, params object[] options)
    {
        bayitemchangeinfo();

        return null;
    }

    /// <summary>
    /// Handler for "EquipPopPage_ClickItem": redraws the current goods and every bar widget.
    /// </summary>
    private object[] EquipPopPage_ClickItem(bool hasCallback, params object[] options)
    {
        RefreshUi(_purchaseItem.id);
        for (int i = 0; i < _sbox.slidBoxContent.transform.childCount; i++)
        {
            _sbox.slidBoxContent.transform.GetChild(i).GetComponent<ItemWeight>().RefreshData();
        }
        return null;
    }
    public Player3DShow Prop3D;
    public GameObject EquipEdBtn;
    public GameObject Equipbtn;
    public GameObject DeleteBtn;
    public GameObject ShowLanWei;
    public Image EquipEdPropOneIcon;
    public Text EquipEdProppOneText;
    public Image EquipEdPropTwoIcon;
    public Text EquipEdProppTwoText;
    public Image NewIcon;
    public Image[] images;
    public Text[] PropNum;
    public GameObject BuyBtn;

    /// <summary>
    /// Fills the fitted icons and counts for both slots, but only while ShowLanWei is active; a
    /// slot without a stock entry keeps its old display.
    /// </summary>
    public void ShowLanWeiBtn()
    {
        if (!ShowLanWei.activeSelf)
        {
            return;
        }
        PropInfo Pi1 = new PropInfo();
        StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, out Pi1);
        if (Pi1 != null)
        {
            EquipEdProppOneText.text = Pi1.equipedCount.ToString();
            PurchaseItem sItem = DAO<PurchaseItem>.GetById(Pi1.id);
            EquipEdPropOneIcon.sprite = ResUtil.GetItemBigIconById(sItem.icon);
        }
        PropInfo Pi2 = new PropInfo();
        StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, out Pi2);
        if (Pi2 != null)
        {
            EquipEdProppTwoText.text = Pi2.equipedCount.ToString();
            PurchaseItem Item = DAO<PurchaseItem>.GetById(Pi2.id);
            EquipEdPropTwoIcon.sprite = ResUtil.GetItemBigIconById(Item.icon);
        }
    }
    private int a;
    public ParticleSystem Gold;
    public ParticleSystem Jewel;
    public Text MoneyText;
    public Image PropMoneyIcon;
    public Sprite[] CoinOrJewel;
    /// <summary>
    /// Writes the name, effect text and stock of the current goods; the name is wrapped in a red
    /// rich-text color tag.
    /// </summary>
    public void RefreshDataUi()
    {
        // Stock is looked up by item1_id of the goods, not by the goods id.
        if (StorageManager.Instance.consumableDict.ContainsKey(_purchaseItem.item1_id))
        {
            StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.item1_id, out _propindo);
            Itemname.text = "<color=#FF0000FF>" + Ixvovik.Localization.Instance.GetText(_purchaseItem.name) + "</color>";
            Function.text = Ixvovik.Localization.Instance.GetText(_purchaseItem.effectdesc);
            // Once isShow is set by a purchase, this branch stops updating the stock text.
            if (!isShow)
                ItemNum.text = _propindo.count.ToString();

            // _itemId is what PopReplacePage passes on; it keeps its old value when the item is
            // not in stock.
            _itemId = _propindo.id;
        }
        else
        {
            Itemname.text = "<color=#FF0000FF>" + Ixvovik.Localization.Instance.GetText(_purchaseItem.name) + "</color>";
            Function.text = Ixvovik.Localization.Instance.GetText(_purchaseItem.effectdesc);
            // An item without a stock entry shows 0.
            ItemNum.text = 0.ToString();
        }
    }


    public void PopReplacePage()
    {
		// Opens the replace page with the item id from the last stock lookup and the argument 1.
		PageManager.Instance.PopPage("ReplacePage", _itemId, 1);
    }


    public void ShowBuyBtn()
    {
    }

    /// <summary>
    /// Buys _buyingCount of the current goods; when StoreManager reports too little money, shows a
    /// prompt whose button opens the store tab for the missing currency.
    /// </summary>
    public void OnBuyBtnClick()
    {
        if (!StoreManager.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
        {
            string popText = string.Empty;
            int canshu=0;
           
            // Coin goods (type 1) show Equip009 and open tab 0; any other type shows Equip010 and
            // opens tab 1.
            if (_purchaseItem.price_type == 1)
            {
                popText = "Equip009";
                canshu = 0;
            }
            else
            {
                popText = "Equip010";
                canshu = 1;
           
            }
            SimplePopPage.Options op = new SimplePopPage.Options();
            op.style = SimplePopPage.Style.OneBtn;
            op.title = string.Empty;
            op.content = Localization.Instance.GetText(popText);
            op.tipMBtn = Localization.Instance.GetText("Equip008");
            op.actionMBtn = () =>
            {
				PageManager.Instance.GoPage("StorePageLS",canshu);
            };
            HudManager.Instance.PopSimplePopView(op);
            return;
        }

        // The stock before the purchase is taken from the last RefreshDataUi lookup.
        PropNmb = _propindo.count;
        StoreManager.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, _purchaseItem.price_type, awards =>
            {
                BuyInCount = _buyingCount;
                // Expected stock after the purchase, for example 3 held plus 1 bought gives 4.
                a = PropNmb + BuyInCount;
                // Refreshes the clicked goods if one was picked in this session, otherwise the
                // restored id.
                if (Click)
                {
                    RefreshUi(PropId);
                }
                else
                {
                    RefreshUi(lastselect);
                }
                isShow = true;
                EventDispatcher.SendEvent(DataEventDef.Data_DiamondChanged);
                EventDispatcher.SendEvent(DataEventDef.Data_GoldChanged);
            }, (ec, em) => { });


        // The quantity goes back to 1 right after the request is sent, without waiting for its
        // reply.
        number.text = "1";
        value = number.text;
        Value = Convert.ToInt32(value);
        _buyingCount = Value;
    }
    public void OnClickMinus()
    {
    }

    public void OnClickPlus()
    {
    }
    /// <summary>
    /// Sets the minus flag and shrinks the minus image to 0.8 of its size.
    /// </summary>
    public void OnMinusPress()
    {
        minus = true;
        MinuImage.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    /// <summary>
    /// Sets the plus flag and shrinks the plus image to 0.8 of its size.
    /// </summary>
    public void OnPlusPress()
    {
        plus = true;
        PlusImage.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

    }

    /// <summary>
    /// Opens the store tab 0; ShopJewelPage opens tab 1, the same values OnBuyBtnClick uses for
    /// coins and diamonds.
    /// </summary>
    public void ShopPage()
    {
		PageManager.Instance.PopPage("StorePageLS",0);
    }
    public void ShopJewelPage()
    {
		PageManager.Instance.PopPage("StorePageLS",1);
    }

    /// <summary>
    /// Buys one of the current goods after its own balance check; on success it sends the page
    /// events and plays the effect and sound for the currency spent.
    /// </summary>
    public void PopBuyProp()
    {
        // Type 1 is checked against gold and type 2 against diamonds; any other type skips the
        // check and goes straight to the purchase.
        if (_purchaseItem.price_type == 1)
        {
            if (UserRoleManager.Instance.userRoleInfo.srvData.gold < _purchaseItem.price)
            {
                SimplePopPage.Options op = new SimplePopPage.Options();
                op.style = SimplePopPage.Style.OneBtn;
                op.title = string.Empty;
                op.content = Localization.Instance.GetText("Equip009");
                op.tipMBtn = Localization.Instance.GetText("Equip008");
                op.actionMBtn = () =>
                {
					// This prompt opens the store without a tab argument, unlike OnBuyBtnClick.
					PageManager.Instance.GoPage("StorePageLS");
                };
                HudManager.Instance.PopSimplePopView(op);
                return;
            }
        }
        else if (_purchaseItem.price_type == 2 && UserRoleManager.Instance.userRoleInfo.srvData.diamond < _purchaseItem.price)
        {
            SimplePopPage.Options op = new SimplePopPage.Options();
            op.style = SimplePopPage.Style.OneBtn;
            op.title = string.Empty;
            op.content = Localization.Instance.GetText("Equip010");
            op.tipMBtn = Localization.Instance.GetText("Equip008");
            op.actionMBtn = () =>
            {
				PageManager.Instance.GoPage("StorePageLS");
            };
            HudManager.Instance.PopSimplePopView(op);
            return;
        }
        StoreManager.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, 1, false, _purchaseItem.price_type, 1f, awards =>
            {
                // Sent in this order: slot counts are resent or the goods is fitted first, then
                // the bar widgets and stock text refresh, then the whole detail view redraws.
                EventDispatcher.SendEvent("EquipItemChangeInfo");

                EventDispatcher.SendEvent("BuyItemChangeInfo");
                EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                EventDispatcher.SendEvent(DataEventDef.Data_DiamondChanged);
                EventDispatcher.SendEvent(DataEventDef.Data_GoldChanged);
                // Type 1 plays the gold particles; any other type plays the jewel particles.
                if (_purchaseItem.price_type == 1)
                {
                    
                Gold.gameObject.SetActive(true);
                Gold.Play();
                }
                else
                {
                      Jewel.gameObject.SetActive(true);
                Jewel.Play();
                }
                UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Pay_success);

            }, (ec, em) => { });
    }
    public void PopEquipPage()
    {
		// Opens the equip popup with the current goods record.
		PageManager.Instance.PopPage("EquipPopPage",_purchaseItem);
    }

    /// <summary>
    /// Static, so the value from the last Init's options[0] is shared by every instance; -1 until
    /// one is given.
    /// </summary>
    public static int index = -1;
}
