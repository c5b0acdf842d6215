/*
 * Shows one avatar goods entry in the store and buys it. Init loads the goods record, the avatar
 * prop it grants and that prop's revision, then fills in the icon, name, colour, a permanent or
 * time-limited label, and either the buy button with its price or an equip-state label. A purchase
 * starts from the button or from a UI_SP_BuyGoods event naming this goods id. The event is
 * registered in Start and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店 - 角色形象 - 某角色形象项
/// </summary>
public class StoreAvatarItem : WidgetBase
{
    public Image avatarIcon;
    public Label avatarName;
    public PropColorBgWidget propColorBg;
    public Label avatarUseType;
    public Button buyBtn;
    public Image priceIcon;
    public Label price;
    public Label equipState;

    private int _goodsId = 0;
    private int _boughtCount = 0;
    private PurchaseItem _purchaseItem;
    private Props _props;
    private PropsRev _propsRev;
    
    void Start()
    {
        AttachEvent();
    }

    void OnDestroy()
    {
        DetachEvent();
    }

    public override void Init(params object[] options)
    {
        // options must hold two boxed ints in this order: goods id, then bought count. Any other
        // type makes the cast throw.
        _goodsId = (int)options[0];
        _boughtCount = (int)options[1];
        // RefreshUI reads the three records cached here, so RefreshData has to run first.
        RefreshData();
        RefreshUI();
    }

    /// <summary>
    /// 点击购买
    /// </summary>
    public void BuyBtnClicked()
    {
        Buy();
    }
    
    public void ItemClicked()
    {
        PageManager.Instance.GoPage("MainRoleAvatarPage", true, _goodsId);
    }

    private void RefreshData()
    {
        // item1_id names the avatar prop and item1_rev_id its revision. All three stay cached
        // until the next Init.
        _purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);
        _props = StorageManager.Instance.GetProps(_purchaseItem.item1_id);
        _propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);
    }

    private void RefreshUI()
    {
        avatarIcon.overrideSprite = ResUtil.GetAvatarLargeById(_purchaseItem.item1_id);
        avatarName.Key = _props.name;
        propColorBg.SetColor((PropColor) _props.color);
        
        // A lease of 0 marks a permanent avatar, and any other value a time-limited one.
        if (_propsRev.lease == 0)
        {
            // 没有时效的是永久形象
            avatarUseType.Key = "shop016";
        }
        else
        {
            // 有时效的是限时形象
            avatarUseType.Key = "shop037";
        }

        // Any state outside these three cases leaves the button and label as they were.
        switch (StorageManager.Instance.GetStateByAvatarId(_purchaseItem.item1_id))
        {
            case AvatarState.NotOwn:
                buyBtn.gameObject.SetActive(true);
                equipState.gameObject.SetActive(false);

                priceIcon.overrideSprite = ResUtil.GetMoneyIconByType(_purchaseItem.price_type);
                price.Text = "" + _purchaseItem.price;
                equipState.Key = "p019";
                break;
            case AvatarState.Own:
                buyBtn.gameObject.SetActive(false);
                equipState.gameObject.SetActive(true);
                equipState.Key = "p018";
                break;
            case AvatarState.InUse:
                buyBtn.gameObject.SetActive(false);
                equipState.gameObject.SetActive(true);
                equipState.Key = "p017";
                break;
        }
    }

    private void Buy()
    {
        // 检测货币是否足够
        if (!StoreManager.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
        {
            StoreManager.Instance.PopNotEnoughMoneyView((PriceType) _purchaseItem.price_type);
            return;
        }
        // On success only the UI is redrawn from the cached records. The error callback is empty,
        // so a failed purchase leaves the item unchanged.
        StoreManager.Instance.ReqPurchaseGoods(_purchaseItem.id, false, 1, (List<AwardData> awards) =>
        {
            RefreshUI();
        }, (int ec, string em) =>
        {
            
        });
    }
    
    #region EventHandler

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyAvatar);
    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyAvatar);
    }

    private object[] OnBuyAvatar(bool hasCallback, object[] options)
    {
        // Every item receives this event, and only the one whose goods id matches buys.
        int goodsId = (int) options[0];

        if (goodsId == _goodsId)
        {
            Buy();
        }

        return null;
    }

    #endregion
}
