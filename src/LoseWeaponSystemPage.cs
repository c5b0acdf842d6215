/*
 * Runs a purchase page for one weapon, sold at a price multiplier Dis. A Refresh event, registered
 * by Init, supplies the WeaponInfo and Dis. Start then fills in the names, the chapter text, the
 * weapon-type objects, the discount percentage, and the old and discounted diamond prices from the
 * PurchaseItem looked up by the weapon id. BuyClick charges the chosen PriceType's price times Dis
 * through StoreManager. On success it announces the purchase, shows the Sur panel with the weapon
 * model and hides this page. The success and fit buttons both leave for WeaponSystemPage in
 * UIScene, carrying the same WeaponInfo.
 */
using UnityEngine;
using Ixvovik;
using System;

public class LoseWeaponSystemPage : MonoBehaviour {

	public Label WeaponName;
	public GameObject Snipe;
	public GameObject ShotGun;
	public Player3DShow     player3DShow;
	public UnityEngine.UI.Button GoldBuyBtn;
	public UnityEngine.UI.Button JewelBuyBtn;
	public UnityEngine.UI.Button BothGoldBuyBtn;
	public UnityEngine.UI.Button BothJewelBuyBtn;
	public GameObject DisIcon;
	public UnityEngine.UI.Text DisText;

	public UnityEngine.UI.Text WeaponCellDisText;
	public GameObject WeaponCellDisIcon;

	public UnityEngine.UI.Text GoldLastPrice;
	public UnityEngine.UI.Text JewelLastPrice;
	public UnityEngine.UI.Text BothGoldLastPrice;
	public UnityEngine.UI.Text BothJewelLastPrice;
	public UnityEngine.UI.Text GoldPrice;
	public UnityEngine.UI.Text JewelPrice;
	public UnityEngine.UI.Text BothJewelPrice;
	public UnityEngine.UI.Text BothGoldPrice;

	public Label WeaponCellName;
	public Label WeaponCellChapter;
	/// <summary>
	/// Set only by Refresh. Start reads both this and Dis, so a Refresh carrying data must arrive
	/// before Start runs.
	/// </summary>
	WeaponInfo weaponInfo;
	public WeaponSystemPro [] _weaponpro;
	/// <summary>
	/// Price multiplier: 1 means full price and 0.5 means half price.
	/// </summary>
	private float Dis;
	private Ixvovik.PurchaseItem PI;

	public UnityEngine.GameObject Sur;


	public Player3DShow SucPlayer3DShow;

	private CanvasGroup cg;
	/// <summary>
	/// Purchase quantity passed to StoreManager. It rises from 0 to 1 on the first affordable click
	/// and never changes after that, so every request asks for 1.
	/// </summary>
	private int _buyingCount;

	void  OnEnable()
	{
		// Repeats the top-menu setup from Awake so that the menu is restored each time the page is
		// re-enabled.
		FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(true);
		FrameWork.Singleton<PageManager>.Instance.topMenu.LosePageTopMenu();
	}

	void OnDestroy()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_LosePage_RefreshLoseWeaponSystemPage, Refresh);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_TopMenu_LosePageBackBtnClick, LosePageBackBtnClick);

		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_LosePage_RefreshLoseWeaponSystemPageUnRegEvent, UnEvent);

	}
	/// <summary>
	/// Must be called from outside. Refresh events do not reach the page until it is, and UnEvent
	/// or OnDestroy undo it.
	/// </summary>
	public void Init()
	{
		EventDispatcher.RegEvent(UIEventKeyDef.UI_LosePage_RefreshLoseWeaponSystemPage, Refresh);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_TopMenu_LosePageBackBtnClick, LosePageBackBtnClick);

		EventDispatcher.RegEvent(UIEventKeyDef.UI_LosePage_RefreshLoseWeaponSystemPageUnRegEvent, UnEvent);

	}

	/// <summary>
	/// Removes all three registrations, including its own, so later refresh and back-button events
	/// stop reaching this page while it still exists.
	/// </summary>
	object[] UnEvent(bool hasCallBack, object[] options)
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_LosePage_RefreshLoseWeaponSystemPage, Refresh);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_TopMenu_LosePageBackBtnClick, LosePageBackBtnClick);
		
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_LosePage_RefreshLoseWeaponSystemPageUnRegEvent, UnEvent);

		return null;
	}

	void Awake()
	{
		FrameWork.Singleton<PageManager>.Instance.topMenu.gameObject.SetActive(true);
		FrameWork.Singleton<PageManager>.Instance.topMenu.LosePageTopMenu();

		GameObject.Find("BattleUI/TopMenu/TopMenu(Clone)/Setting").SetActive (false);

		cg = GetComponent<CanvasGroup> ();
	}
	object[] LosePageBackBtnClick(bool hasCallBack, object[] options)
	{
		this.gameObject.SetActive (false);
		return null;
	}
	object[] Refresh(bool hasCallBack, object[] options)
	{
		// When options are given, both index 0 (a WeaponInfo) and index 1 (a float Dis) are read.
		// With an empty array the previous weapon is kept and only its model is shown again.
		if (options.Length>0)
		{
			weaponInfo = (WeaponInfo)options[0];
			Dis = (float)options[1];

		}


		// The callback makes the diamond buy button interactable once the model display invokes
		// it.
		player3DShow.ShowWeaponWichCheck(weaponInfo.id,()=>{JewelBuyBtn.interactable = true;});

		return null;
	}
	// Use this for initialization
	void Start () {
		for (int i = 0; i < _weaponpro.Length; i++) 
		{
			_weaponpro[i].init(weaponInfo.id,null);
		
		}
		player3DShow.ShowWeaponWichCheck(weaponInfo.id,()=>{JewelBuyBtn.interactable = true;});
		WeaponCellName.Text = Localization.Instance.GetText (weaponInfo.name);
		WeaponName.Text = Localization.Instance.GetText (weaponInfo.name);
		WeaponCellChapter.Text =  String.Format (Localization.Instance.GetText ("Equip033"), weaponInfo.chaptershow);
		// With no discount, the discount icons and the old diamond price label are hidden. DisText
		// still receives "0%" below.
		if (Dis == 1) {
			DisIcon.SetActive(false);
			JewelLastPrice.gameObject.SetActive(false);
			WeaponCellDisIcon.gameObject.SetActive(false);
		}

		// Types 2 and 6 show Snipe and type 5 shows ShotGun. Any other type leaves both objects as
		// they were.
		if (weaponInfo.type == 2)
		{
			Snipe.SetActive (true);
			ShotGun.SetActive (false);
		}
		else if (weaponInfo.type == 5)
		{
			Snipe.SetActive (false);
			ShotGun.SetActive (true);
		}
		else if (weaponInfo.type == 6)
		{
			Snipe.SetActive (true);
			ShotGun.SetActive (false);
		}
		// Shown as a percentage off: Dis 0.5 gives (1 − 0.5) × 100 = 50, so the text is "50%".
		WeaponCellDisText.text = (1 - Dis) * 100 + "%";
		DisText.text = (1 - Dis) * 100 + "%";
		PI = DAO<PurchaseItem>.GetById (weaponInfo.id);

		JewelLastPrice.text = PI.price_all[PriceType.Diamond].ToString();
		// Casting to int truncates: a diamond price of 301 at Dis 0.5 gives 150.5, which is shown
		// as 150.
		JewelPrice.text = (int)(PI.price_all [PriceType.Diamond]*Dis)+"";

	}
	public void BuyClick(int clickType)
	{

		// clickType is cast straight to PriceType, so button bindings must pass that enum's
		// integer values.
		PriceType PTtype = (PriceType)clickType;

		Currency cur = new Currency ();
		cur.PriceType = PTtype;
		// Convert.ToInt32 rounds to the nearest integer, with ties going to even. So 301 × 0.5 =
		// 150.5 becomes 150, and 303 × 0.5 = 151.5 becomes 152.
		cur.Price = Convert.ToInt32(PI.price_all [PTtype] * Dis);

		// The purchase request is sent only when PopNotEnoughMoneyView returns true for this
		// currency and amount.
		if (FrameWork.Singleton<StoreManager>.Instance.PopNotEnoughMoneyView(cur))
		{
			if (this._buyingCount == 0)
			{
				this._buyingCount++;
			}
			FrameWork.Singleton<StoreManager>.Instance.ReqPurchaseGoodswithCount(PI.id, this._buyingCount,false,clickType,Dis, (awards) =>
			                                                                     {
				SDK.SniperSDKMgr.GetInstance().gaManager.WeaponBuy(PI.id);
			                      FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Pay_success);
				                  EventDispatcher.SendEvent(UIEventKeyDef.UI_BUY_WEAPON_SUCCESS, new object[] { PI });
				                  EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponHave, new object[] {});
				// On success, Sur is shown with the purchased weapon's model before this page is
				// hidden.
				Sur.SetActive(true);
				SucPlayer3DShow.ShowWeaponWichCheck(weaponInfo.id, null, false);
					this.gameObject.SetActive(false);
			                                                                 },
			                                                                     (ec, em) =>
			                                                                     {

			});
		}
	}


	/// <summary>
	/// SucCloseClick and FitBtnClick behave the same: each hides the page and opens
	/// WeaponSystemPage in UIScene for the same weapon.
	/// </summary>
	public void SucCloseClick()
	{
		this.gameObject.SetActive(false);
		FrameWork.Singleton<PageManager>.Instance.GoScene ("UIScene", new object[]{"WeaponSystemPage",weaponInfo});

		
	}

	public void FitBtnClick()
	{
		this.gameObject.SetActive(false);
		FrameWork.Singleton<PageManager>.Instance.GoScene ("UIScene", new object[]{"WeaponSystemPage",weaponInfo});
		
	}
}
