/*
 * Buys the purchase item with id 70002 from a popup. Init loads that item, and ClickBuy branches
 * on its price type. Types 3 and 4 send a plain one-unit request that refreshes money on success.
 * Types 1 and 2 also check the purchase limit, and on success they count the purchase, show the
 * obtained weapon, store a flag in PlayerPrefs, broadcast an event and close the popup. Other
 * price types do nothing.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class DisCountWeaponPopPage : PopPageBase
{
    PurchaseItem _purchaseItem;
    /// <summary>
    /// Purchases completed by this popup instance; it starts at 0 and only grows in the success
    /// callback when a limit is set.
    /// </summary>
    int _boughtCount;
    /// <summary>
    /// Quantity requested; it is raised from 0 to 1 on the first click and stays at 1 after that.
    /// </summary>
    int _buyingCount;

    public override void Init(params object[] options)
    {
        // Data is loaded before base.Init so the item is present before any click.
        RefreshData();
        base.Init(options);
    }

    void RefreshData()
    {
        _purchaseItem = DAO<PurchaseItem>.GetById(70002);
    }

    public void ClickBuy()
    {
        if (_purchaseItem.price_type == 3 || _purchaseItem.price_type == 4)
        {
            // In both branches a shortage shows the not-enough-money view and returns before any
            // request is sent.
            if (!StoreManager.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
            {
                StoreManager.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
                return;
            }

            System.Action<List<AwardData>> callBack = (awards) =>
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, _purchaseItem.id);
            };

            System.Action<int, string> actionErr = (int ec, string em) =>
            {
            };

            StoreManager.Instance.ReqPurchaseGoods(_purchaseItem.id, false, 1, callBack, actionErr);
            Debug.Log("ShopClick===================");
        }
        else if (_purchaseItem.price_type == 1 || _purchaseItem.price_type == 2)
        {
            if (!StoreManager.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
            {
                StoreManager.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
                return;
            }

            if (_purchaseItem.limit != 0 && _boughtCount > _purchaseItem.limit)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, 70002);
                return;
            }

            if (_buyingCount == 0)
            {
                _buyingCount++;
            }

            System.Action<List<AwardData>> callBack = (awards) =>
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, 70002);
                if (IsLimitBuyCount())
                {
                    _boughtCount++;
                    // Example: with limit 1, the first success makes _boughtCount 1, which meets
                    // the limit and sends the sold-out event.
                    if (_boughtCount >= _purchaseItem.limit)
                    {
                        EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, 70002);
                    }
                    else
                    {

                    }
                }
				PageManager.Instance.PopPage("StoreGetWeaponPopPage",_purchaseItem.item1_id,_purchaseItem.item1_rev_id);
				// Records the purchase in PlayerPrefs and broadcasts DiscountWeaponBtn before the
				// popup closes.
				PlayerPrefs.SetInt("isDiscountWeapon",1);
				EventDispatcher.SendEvent("DiscountWeaponBtn");
				Close();
            };

            System.Action<int, string> actionErr = (int ec, string em) =>
            {
            };

            StoreManager.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, 1, callBack, actionErr);

        }
    }

    /// <summary>
    /// A limit of 0 means no limit is tracked, so the success callback leaves _boughtCount
    /// unchanged.
    /// </summary>
    bool IsLimitBuyCount()
    {
        return _purchaseItem.limit != 0;
    }
}
