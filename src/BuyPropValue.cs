/*
 * One purchase-option row. init parses a "count:multiplier" string, computes the discounted cost
 * and styles it for gold or diamonds, and it shows the original price only when the multiplier
 * isn't 1. Buyprop compares the player's currency against that cost and offers the store page when
 * short. Otherwise it requests the purchase with the count and multiplier, fires refresh events,
 * plays a gold or jewel particle effect and a success sound. init must run before Buyprop, since
 * it sets p, BuyCount, NeedMoney and dazhe.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;
using System;

public class BuyPropValue : MonoBehaviour {

	public Text PropCount;
	public Text PropMoney;
	public Sprite Coin;
	public Sprite Jweel;
	public Image MoneyIcon;
	public Color CoinColor;
	public Color JweelColor;
	public Text ZheKouText;
	public string ZheKou;
	public PurchaseItem p;
	int BuyCount;
	float NeedMoney;

	float dazhe;
	public ParticleSystem Gold;
	public ParticleSystem Jewel;
	public GameObject yuanjia;
	public Text yuantext;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void init(string str,PurchaseItem item)
	{
		p = item;
		// stryan[0] is the count and stryan[1] the price multiplier; a string without ':' throws
		// at stryan[1].
		string[] stryan = str.Split (new char[]{ ':' });
		int BCount = System.Convert.ToInt32(stryan[0]);
		// Convert.ToSingle parses with the invariant culture's decimal separator.
		float zhekou = System.Convert.ToSingle(stryan[1], System.Globalization.CultureInfo.InvariantCulture);
		dazhe = zhekou;
		float Count = BCount;
		// For example, price 20, count 10 and multiplier 0.9 give 20*10*0.9 = 180.
		float needMoney = item.price * BCount * zhekou;

		NeedMoney = needMoney;
		BuyCount = (int)Count;

		PropCount.text = "+" + Count.ToString();
	
		PropMoney.text = needMoney.ToString();
		if (item.price_type == (int)PriceType.Gold)
		{
			MoneyIcon.sprite = Coin;
			MoneyIcon.color = CoinColor;
			PropMoney.color = CoinColor;
		}
		if (item.price_type == (int)PriceType.Diamond)
		{
			MoneyIcon.sprite = Jweel;
			MoneyIcon.color = JweelColor;
			PropMoney.color = JweelColor;
		}
        // The localized ZheKou text is formatted with the multiplier times 10, so 0.9 is shown as
        // 9.
        ZheKouText.text = string.Format(Localization.Instance.GetText(ZheKou), zhekou * 10f);
		// Exact float comparison: only a multiplier of exactly 1 hides the discount label and
		// original price.
		if (zhekou == 1)
		{
			ZheKouText.transform.parent.gameObject.SetActive(false);
			yuanjia.SetActive(false);
		}
		else
		{
			ZheKouText.transform.parent.gameObject.SetActive(true);
            yuanjia.SetActive(true);
            // The original price is price times count, for example 20*10 = 200.
            yuantext.text = string.Empty + (item.price) * BCount;
		}

		Vector3 postion =  Gold.transform.localPosition;
		// Particles shift 250 units left per sibling index: the first row sits at 500, the second
		// at 250 and the third at 0.
		postion.x = 500 - transform.GetSiblingIndex() * 250;
		Gold.transform.localPosition = postion;

		Vector3 postion1 = Jewel.transform.localPosition;
		postion1.x = 500 - transform.GetSiblingIndex() * 250;
		Jewel.transform.localPosition = postion1;
	}

	public void Buyprop()
	{
        // NeedMoney is the discounted float cost. A price type that is neither gold nor diamond
        // skips both checks.
        if (p.price_type == (int)PriceType.Gold && UserRoleManager.Instance.userRoleInfo.srvData.gold < NeedMoney)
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
        else if (p.price_type == (int)PriceType.Diamond && UserRoleManager.Instance.userRoleInfo.srvData.diamond < NeedMoney)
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
        // The request carries dazhe, the same multiplier used to compute NeedMoney.
        StoreManager.Instance.ReqPurchaseGoodswithCount(p.id, BuyCount, false, p.price_type, dazhe, (awards) =>
        {
            {
                EventDispatcher.SendEvent("EquipItemChangeInfo");
                PropInfo propinfp = new PropInfo();
                StorageManager.Instance.consumableDict.TryGetValue(p.item1_id, out propinfp);
                if (propinfp != null)
                {
                }

                EventDispatcher.SendEvent("BuyItemChangeInfo");
                EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                EventDispatcher.SendEvent(DataEventDef.Data_DiamondChanged);
                EventDispatcher.SendEvent(DataEventDef.Data_GoldChanged);

                // Any non-gold purchase plays the Jewel effect.
                if (p.price_type == (int)PriceType.Gold)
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
            }
        },
         (ec, em) =>
         {
         });

	}
}
