/*
 * Shows one store goods entry for a weapon and buys it. Init takes the goods id and the count
 * already bought. RefreshData loads the purchase record, the prop, its rev record, the weapon info
 * and, when allowed, the max-level weapon data. RefreshUI draws the price, discount, count and
 * time limits and which buy button is shown from that loaded state. Buy checks money and the count
 * limit, then sends the purchase request. A UI_SP_BuyGoods event, registered in Start and removed
 * in OnDestroy, can also trigger it with a chosen count stored in _buyingCount.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;
using DG.Tweening;

public class StoreWeaponItem : WidgetBase
{
	[Header("----- Weapon Info -----")]
	public Image weaponIcon;
	public Image weaponSign;
	public Image weaponframe;
	public Label weaponSignName;
	public Label weaponRate;
	public Label weaponMaxFire;
	public Label weaponName;
	public Label maxStarTip;
	public Label WeaponLV;
	public StarLvWidget curStarLvWidget;
	public StarLvWidget maxStarLvWidget;
	public Text currrent;
	public Text max;
	public PropColorBgWidget propColorBg;
	[Header("----- Buy Info -----")]
	public GameObject timeLimitBuyObj;
	public GameObject saleLimitBuyObj;
	public GameObject rentTimeObj;
	public GameObject discount;
	public Label discountNum;
	public Label lastNum;
	public Label weaponUseType;
	public Label timeBuyTip;
	public Label saleBuyTip;			
	public Label rentTimeDesc;
	public Image priceIcon;
	public Label price;
	public GameObject buyBtn;
	public GameObject faceBookBtn;
	public GameObject GoogleBtn;

	private int _goodsId;
	private int _boughtCount;
	/// <summary>
	/// Set by each UI_SP_BuyGoods event; when it is still 0, Buy raises it to 1. It is not reset
	/// after a purchase, so a later click reuses the last count.
	/// </summary>
	private int _buyingCount;
	private PurchaseItem _purchaseItem;
	private Props _props;
	private PropsRev _propsRev;
	private WeaponInfo _weaponInfo;
	private WeaponData _maxLvWeaponData;
	private WeaponAppraise _weaponapprise;
	
	/// <summary>
	/// This is the undiscounted record price, not the discounted value shown in the price label.
	/// </summary>
	public int Price
	{
		get { return _purchaseItem.price; }
	}

	// Use this for initialization
	void Start () 
	{
		AttachEvent();
	}
	
	void OnDestroy()
	{
		DetachEvent();
	}

	public override void Init(params object[] options)
	{
		// options[0] must be the goods id and options[1] the bought count, both boxed ints, or the
		// casts throw.
		_goodsId = (int)options[0];
		_boughtCount = (int)options[1];

		RefreshData();
		RefreshUI();
	}

	public void BuyBtnClicked()
	{
		Buy();
	}

	public void ItemClicked()
	{
		PageManager.Instance.PopPage("StoreWeaponDetailPopPage",_goodsId);
	}
	
	private void RefreshData()
	{
		_purchaseItem = DAO<PurchaseItem>.GetById(_goodsId);

		_props = StorageManager.Instance.GetProps(_purchaseItem.item1_id);

		_propsRev = DAO<PropsRev>.GetById(_purchaseItem.item1_rev_id);

		_weaponInfo = DAO<WeaponInfo>.GetById(_props.id);

		// Max-level data is built only when a rev record exists and its shop flag is 0; otherwise
		// it is null, which hides the max-power tip and shows the rent-time object.
		if (null != _propsRev && _propsRev.bIsDisableMaxAttrInShop == 0)
		{
			_maxLvWeaponData = WeaponData.GetMaxLvWeaponDataWithId(_props.id, _propsRev.id, _propsRev.appraise);
		}
		else
		{
			_maxLvWeaponData = null;
		}
	}

	private void RefreshUI()
	{
		weaponIcon.overrideSprite = ResUtil.GetPropIconByIconName(_props.icon);

		// 最高等级武器相关
		if (null != _maxLvWeaponData)
		{
			weaponframe.color = ResUtil.GetWeaponColorByPropColor(_propsRev.appraise);

			maxStarTip.gameObject.SetActive(true);
			weaponMaxFire.gameObject.SetActive(true);
			rentTimeObj.SetActive(false);
			weaponMaxFire.Text = Ixvovik.Localization.Instance.GetText("shop019") + string.Format("\n<color=#E69800FF>{0}</color>", _maxLvWeaponData.power.Value);
		}
		else
		{
			maxStarTip.gameObject.SetActive(false);
			weaponMaxFire.gameObject.SetActive(false);
			rentTimeObj.SetActive(true);
		}

		// A discount of 0 means full price; otherwise discount is a price factor. With price 100
		// and discount 0.8, the label shows 20 through "shop011", the old price is 100 and the new
		// price is Ceil(80) = 80; price 99 gives Ceil(79.2) = 80.
		if (_purchaseItem.discount == 0.0f)
		{
			price.Text = "" + _purchaseItem.price;
		}
		else
		{
			discount.SetActive(true);
			discountNum.Text = string.Format(Localization.Instance.GetText("shop011"), ((1 - _purchaseItem.discount) * 100));
			lastNum.Text = "" + _purchaseItem.price;
			price.Text = "" + Mathf.Ceil(_purchaseItem.price * _purchaseItem.discount);
		}

		if (IsLimitBuyCount())
		{
			saleLimitBuyObj.SetActive(true);
			// Shows remaining over total, e.g. limit 5 with 2 bought gives "3/5".
			saleBuyTip.Text = string.Format("{0}\n{1}/{2}", Ixvovik.Localization.Instance.GetText("shop017"), _purchaseItem.limit - _boughtCount, _purchaseItem.limit);
		}
		else
		{
			saleLimitBuyObj.SetActive(false);
		}

		if (IsLimitBuyTime())
		{
			timeLimitBuyObj.SetActive(true);
			timeBuyTip.Text = string.Format("{0}\n{1}", Ixvovik.Localization.Instance.GetText("shop030"), GetRemainTimeDesc(_purchaseItem.end));
		}
		else
		{
			timeLimitBuyObj.SetActive(false);
		}
		
		// Reads back the price label just written, so a zero final price loads a fixed sprite
		// instead of the currency icon.
		if (int.Parse(price.Text) == 0)
		{
			priceIcon.overrideSprite = ResManager.GetInstance().Load("Textues/Common/MenuIcon/FaceBook") as Sprite;
		}
		else
		{
			priceIcon.overrideSprite = ResUtil.GetMoneyIconByType((PriceType)_purchaseItem.price_type);
		}

		// Two specific goods ids swap the buy button for one of two alternative buttons; other ids
		// leave the buttons as they are.
		if(_purchaseItem.id==30007)
		{
			faceBookBtn.gameObject.SetActive(true);
			GoogleBtn.gameObject.SetActive(false);
			buyBtn.gameObject.SetActive(false);
		}
		else if(_purchaseItem.id==30008)
		{
			faceBookBtn.gameObject.SetActive(false);
			GoogleBtn.gameObject.SetActive(true);
			buyBtn.gameObject.SetActive(false);
		}
	}

	private bool IsLimitBuyCount()
	{
		return _purchaseItem.limit != 0;
	}
	
	private bool IsLimitBuyTime()
	{
		return _purchaseItem.end != 0;
	}
	
	/// <summary>
	/// Remaining seconds are the end timestamp minus the local timestamp, shown in the largest
	/// whole unit. For example, 90000 s gives 1 day, 7200 s gives 2 hours and 59 s gives an empty
	/// string. An ended offer also gives an empty string.
	/// </summary>
	private string GetRemainTimeDesc(int since1970SecUtc)
	{
		int remainSec = (int)(since1970SecUtc - TimeUtil.GetLocalTS());
		int day = remainSec/(24 * 60 * 60);
		if(day > 0)
		{
			return string.Format(Localization.Instance.GetText("shop031"), day);
		}
		
		int hour = remainSec/(60 * 60);
		if(hour > 0)
		{
			return string.Format(Localization.Instance.GetText("shop032"), hour);
		}
		
		int min = remainSec/60;
		if(min > 0)
		{
			return string.Format(Localization.Instance.GetText("shop033"), min);
		}
		
		return string.Empty;
	}
	
	private void Buy()
	{
		//如果钻石不够买这个武器
		if (!StoreManager.Instance.IsMoneyEnoughToPurchase(_purchaseItem.id))
		{
			StoreManager.Instance.PopNotEnoughMoneyView((PriceType)_purchaseItem.price_type);
			return;
		}
		
		// A count-limited item that has reached its limit sends the sold-out event instead of
		// buying.
		if (_purchaseItem.limit != 0 && _boughtCount >= _purchaseItem.limit)
		{
			EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, _goodsId);
			return;
		}
		
		if(_buyingCount == 0)
		{
			_buyingCount ++;
		}

		// On success the money refresh event is sent and the get-weapon page opens with the item
		// and rev ids. The failure delegate does nothing.
		StoreManager.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, 1, (awards) =>
		                                                {
			EventDispatcher.SendEvent(UIEventKeyDef.UI_MONEY_REFRESH, _goodsId);

			// Only count-limited goods track purchases here: reaching the limit sends sold-out,
			// otherwise the limit text is redrawn with the new count.
			if (IsLimitBuyCount())
			{
				_boughtCount++;

				if(_boughtCount >= _purchaseItem.limit)
				{
					EventDispatcher.SendEvent(UIEventKeyDef.UI_SP_StoreItemSoldOut, _goodsId);
				}
				else
				{
					RefreshUI();
				}
				
			}
			
			PageManager.Instance.PopPage("StoreGetWeaponPopPage", _purchaseItem.item1_id, _purchaseItem.item1_rev_id);
		}, delegate(int ec, string em){});
	}

	/// <summary>
	/// Maps 1 through 10 to "G" up to "SSS"; any other value returns an empty string.
	/// </summary>
	private string SwitchStar(int startCount)
	{
		string countStar = string.Empty;		
		switch (startCount)
		{
		case 1:
			countStar = "G";
			break;
		case 2:
			countStar = "F";
			break;
		case 3:
			countStar = "E";
			break;
		case 4:
			countStar = "D";
			break;
		case 5:
			countStar = "C";
			break;
		case 6:
			countStar = "B";
			break;
		case 7:
			countStar = "A";
			break;
		case 8:
			countStar = "S";
			break;
		case 9:
			countStar = "SS";
			break;
		case 10:
			countStar = "SSS";
			break;
		}
		return countStar;
	}

	private void AttachEvent()
	{
		EventDispatcher.RegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyWeapon);
	}

	private void DetachEvent()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_SP_BuyGoods, OnBuyWeapon);
	}

	private object[] OnBuyWeapon(bool hasCallback, object[] options)
	{
		// Every registered item receives the event and stores the count, even when the goods id is
		// not its own; only the item with the matching id buys.
		int goodsId = (int)options[0];
		_buyingCount = (int)options[1];
		if (goodsId == _goodsId)
		{
			Buy();
		}
		return null;
	}

	public void shareFaceBook()
	{
		FBShare();
	}

	public void FBShare()
	{
	}

	public void GoogleComment()
	{
		string text = Localization.Instance.GetText ("warn078");
		// On confirm, an external store page opens and the purchase runs right after.
		HudManager.Instance.PopPromoteWarnTip(delegate
		{
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.bravelio.omg");
			Buy();
		}, text);
	}
}
