/*
 * A purchase pop-up for one consumable item. Init takes the PurchaseItem from the first option and
 * calls RefreshUi, which creates one BuyPropValue row under objPrent for each underscore-separated
 * group_price entry and shows the item's icon and owned count. OnClickMinus and OnClickPlus step a
 * quantity read from takenumber within 1 to 99. At each limit they grey out and block the matching
 * button, and they turn the total red when the player's gold or diamonds fall short. OnBuyBtnClick
 * checks funds through StoreManager and offers the store page if they are short. Otherwise it
 * requests the purchase, and on success it refreshes the owned count, broadcasts change events and
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;


public class BagBuyPopPage : PopPageBase
{
	

	public Image Propimage;
	public Image MoneyImage;
	public Text Moneytext;
	public Text takenumber;
	private PurchaseItem item;
	private PurchaseItem prop;
	public Sprite coin;
	public Sprite jewel;
	string value;
	int Value;
	bool minus;
	bool plus;

	float m_Delay;
	float p_Delay;

	float lastInvokeTime;

	public Image Plus;
	public Image Minus;
	public Material BlackOrWhite;
	Material None;

    int Values;
    string values;
    private PurchaseItem _purchaseItem;
	private UserRoleInfo uri;
	public Image BG;
	public Sprite bg;
	public Image Low;
	public Sprite low;
	public Image MineImage;
	public Sprite minesprite;
	public Image PlusImage;
	public Sprite plussprite;
	public Image[] PropIcon;
	public Text OneText;
	public Text TenText;
	public Text TenTenText;
	public Text HaveCountText;
	float HaveCount;
	public GameObject obj; 
	public Transform objPrent;

	int _buyingCount = 1;
	public float interval = 0.5f;
	public float delay = 0.8f;



    public BagBuyPopPage():base(UIWinType.Pop)
	{
	}

	// Use this for initialization
	void Start () {
	}

	int refreshCount;

	
	public override void Init(params object[] options)
	{
		uri = UserRoleManager.Instance.userRoleInfo;
	
		base.Init(options);
		// options[0] must be a PurchaseItem; a missing or differently typed first option throws
		// here.
		item = (PurchaseItem)options[0];
		RefreshUi();
	}

	void RefreshImage()
	{
        refreshCount++;
        BG.sprite = bg;
        Low.sprite = low;

        MineImage.sprite = minesprite;
		PlusImage.sprite = plussprite;
	}

	public override void Close ()
	{
		base.Close ();
	}	




	public void RefreshUi()
	{
		string groupValue = item.group_price.ToString();
       // Splitting on '_' turns a value like "1:1_10:0.9" into two entries. Each entry goes to its
       // own BuyPropValue row, which splits it again on ':'.
       string[] groupPrice = groupValue.Split(new char[] { '_' });

		  
		// Each call instantiates new rows under objPrent and leaves any existing children in
		// place.
		for (int i = 0; i < groupPrice.Length; i++)
		{
            GameObject instance = GameObject.Instantiate(obj);
			instance.transform.SetParent(objPrent);
			instance.transform.localPosition = Vector3.zero;
            instance.transform.localScale = Vector3.one;
			instance.GetComponent<BuyPropValue>().init(groupPrice[i],item);
			
		}


		prop = item;

		for (int i = 0; i < PropIcon.Length; i++)
		{
			PropIcon[i].sprite = ResUtil.GetItemBigIconById(prop.icon);
		}
		PropInfo propinfp = new PropInfo();
		// TryGetValue sets propinfp to null when item1_id isn't stored, so the check below only
		// updates HaveCountText when the item is held; otherwise the text keeps its previous
		// value.
		StorageManager.Instance.consumableDict.TryGetValue(prop.item1_id, out propinfp);
		if (propinfp != null)
		{
            
			HaveCountText.text = propinfp.count.ToString();
		} 

	}
		

	public void OnClickMinus()
	{
		

		minus = false;

		value = takenumber.text;
		// Convert.ToInt32 throws FormatException if takenumber holds non-numeric text.
		Value = System.Convert.ToInt32 (value);
		// Decrements only within 2..99, so 5 becomes 4 while 1 stays 1.
		if (Value <= 99 && Value > 1)
		{
			Value--;
		}
		takenumber.text = Value.ToString();

		_buyingCount = Value;

		// At 1 the minus button gets the BlackOrWhite material and stops taking raycasts, so
		// further clicks are ignored. Plus is re-enabled after every decrement.
		if (Value <=1)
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
		

        // The total is unit price times quantity, with no per-row discount. For example, price 20
        // and quantity 3 shows 60, in red if the relevant balance is below 60.
        Moneytext.text = (prop.price * Value).ToString();
        if (item.price_type == (int)PriceType.Gold)
        {
            if (UserRoleManager.Instance.userRoleInfo.srvData.gold < prop.price * Value)
            {
                Moneytext.color = Color.red;
            }
            else
            {
                Moneytext.color = Color.black;
            }
        }
        else if (UserRoleManager.Instance.userRoleInfo.srvData.diamond < prop.price * Value)
        {
            Moneytext.color = Color.red;
        }
        else
        {
            Moneytext.color = Color.black;
        }
	}

	public void OnClickPlus()
	{
		
		
		plus = false;

		value = takenumber.text;
		Value = System.Convert.ToInt32 (value);

		// Increments only within 0..98, so the count caps at 99 and the plus button is then
		// disabled below.
		if (Value < 99 && Value >= 0)
		{
			Value++;
		}
		takenumber.text = Value.ToString();

		_buyingCount = Value;

		if (Value >= 99)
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

        Moneytext.text = (prop.price * Value).ToString();
        if (item.price_type == (int)PriceType.Gold)
        {
            if (UserRoleManager.Instance.userRoleInfo.srvData.gold < prop.price * Value)
            {
                Moneytext.color = Color.red;
            }
            else
            {
                Moneytext.color = Color.black;
            }
        }
        else if (UserRoleManager.Instance.userRoleInfo.srvData.diamond < prop.price * Value)
        {
            Moneytext.color = Color.red;

        }
        else
        {
            Moneytext.color = Color.black;
        }
		
		

	}
		

	public void OnMinusPress()
	{
		minus = true;
	} 

	public void OnPlusPress()
	{
		plus = true; 
	}

    /// <summary>
    /// The quantity comes from the caller's argument, not from _buyingCount.
    /// </summary>
    public void OnBuyBtnClick(int BuyCount)
    {
        if (!StoreManager.Instance.IsMoneyEnoughToPurchase(item.id, BuyCount))
        {
            SimplePopPage.Options options = new SimplePopPage.Options();
            options.style = SimplePopPage.Style.OneBtn;
            options.title = string.Empty;
            options.content = Localization.Instance.GetText("Equip009");
            options.tipMBtn = Localization.Instance.GetText("Equip008");
            options.actionMBtn = () => { PageManager.Instance.PopPage("StorePageLS"); };
            HudManager.Instance.PopSimplePopView(options);
            return;
        }

        // On success, the owned count is re-read and the item, diamond and gold change events are
        // broadcast before the page closes; the failure callback does nothing.
        StoreManager.Instance.ReqPurchaseGoodswithCount(item.id, BuyCount, false, item.price_type, (awards) =>
        {
            EventDispatcher.SendEvent("EquipItemChangeInfo");
            PropInfo propinfp = new PropInfo();
            StorageManager.Instance.consumableDict.TryGetValue(prop.item1_id, out propinfp);
            if (propinfp != null)
            {
                HaveCountText.text = propinfp.count.ToString();
            }

            EventDispatcher.SendEvent("BuyItemChangeInfo");
            EventDispatcher.SendEvent(DataEventDef.Data_DiamondChanged);
            EventDispatcher.SendEvent(DataEventDef.Data_GoldChanged);

            Close();

        }, (ec, em) =>
        {
        });
    }
}
