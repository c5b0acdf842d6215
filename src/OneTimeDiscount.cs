/*
 * A discount offer popup for a single weapon, with a close confirmation step, a detail view and a
 * success panel. Init takes the weapon and a price multiplier, looks up the purchase item by the
 * weapon id, and shows the discount percentage with the original and multiplied diamond prices.
 * The buy button is enabled once the 3D preview has loaded. BuyClick checks funds through the
 * store manager and requests the purchase with the same multiplier. On success it fires purchase
 * events and shows the success panel with its own preview, and both exits from that panel go to
 * the weapon system page with the weapon.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;
using System;
using System.Collections.Generic;

public class OneTimeDiscount : PopPageBase
{
    public Button CloseBtn;
    public GameObject img_bg;
    public Player3DShow player3DShow;
    public Text Dis;
    public GameObject DisIcon;
    public Label WeaponName;
    public Button Detail;
    public Button JewelBuyBtn;
    public Text JewelLastPrice;
    public Text JewelPrice;
    public Text BtnDis;
    public GameObject Suc;
    public Label SucWeaponName;
    public Player3DShow SucPlayer3DShow;
    public Button FitBtn;
    public Button SucClose;
    public GameObject ClosePage;
    public Button ClosePageClose;
    public Button ClosePageEnter;
    public LoseWeaponSystemPage LoseWeaponSystemPage;

    WeaponInfo weaponInfo;
    float DisNum;
    PurchaseItem PI;
    private int _buyingCount;
    private static Action<int, string> are;

    private bool isLoseWeaponSystem = true;

    public override void Init(params object[] options)
    {
        CloseBtn.onClick.AddListener(CloseBtnClick);
        Detail.onClick.AddListener(DetailClick);
        FitBtn.onClick.AddListener(FitBtnClick);
        SucClose.onClick.AddListener(SucCloseClick);
        if (options.Length > 0)
        {
            weaponInfo = (WeaponInfo)options[0];
            // DisNum is the fraction of the full price to pay: 0.8 shows "20%" off, and a price of
            // 1000 diamonds becomes 800.
            DisNum =(float)options[1];
            PI = DAO<PurchaseItem>.GetById(weaponInfo.id);
        }

        Dis.text = ((1f - DisNum) * 100) + "%";
        BtnDis.text = ((1f - DisNum) * 100) + "%";

        // A multiplier of exactly 1 gives 0 here and hides all three discount indicators.
        if (((1f - DisNum) * 100) == 0)
        {
            Dis.gameObject.SetActive(false);
            BtnDis.gameObject.SetActive(false);
            DisIcon.SetActive(false);
        }

        string WeaponTypeName = string.Empty;

        // Chooses a localization key for the weapon category suffix; types other than 2, 5 and 6
        // leave WeaponTypeName at its initial value.
        if (weaponInfo.type == 2)
            WeaponTypeName = "Weapon046";

        else if (weaponInfo.type == 5)
            WeaponTypeName = "Weapon047";
        else if (weaponInfo.type == 6)
            WeaponTypeName = "Weapon049";

        WeaponName.Text = Localization.Instance.GetText(weaponInfo.name)+" "+ Localization.Instance.GetText(WeaponTypeName);



                JewelBuyBtn.gameObject.SetActive(true);
                JewelLastPrice.text = PI.price_all[PriceType.Diamond].ToString();
                // The displayed price is truncated by the int cast, while BuyClick rounds with
                // Convert.ToInt32 to the nearest even value. For example, 999 × 0.5 = 499.5 shows
                // 499 here, but the request uses 500.
                JewelPrice.text =(int)(PI.price_all[PriceType.Diamond] * DisNum)+"";
        
        player3DShow.ShowWeaponWichCheck(weaponInfo.id, OnLoadPlayer3dShowComplete, false, true, true);
    }

    void OnLoadPlayer3dShowComplete()
    {
            JewelBuyBtn.interactable = true;
    }

    private void SucCloseClick()
    {
        Close();
        PageManager.Instance.GoScene("UIScene", "WeaponSystemPage", weaponInfo);
    }

    private void FitBtnClick()
    {
        Close();  
        PageManager.Instance.GoScene("UIScene", "WeaponSystemPage", weaponInfo);
    }

    /// <summary>
    /// clickType is cast straight to PriceType, so the button must pass the enum's numeric value,
    /// and price_all must hold that type.
    /// </summary>
    public void BuyClick(int clickType)
    {
        PriceType type =(PriceType)clickType;

        Currency cu = new Currency();
        cu.PriceType = type;
        cu.Price = Convert.ToInt32(PI.price_all[type] * DisNum);
        // Continues only when PopNotEnoughMoneyView returns true for the discounted price.
        if (StoreManager.Instance.PopNotEnoughMoneyView(cu))
        {
            // The count goes from 0 to 1 once and is never reset in this class, so each request
            // asks for one item.
            if (_buyingCount == 0)
            {
                _buyingCount++;
            }

            StoreManager.Instance.ReqPurchaseGoodswithCount(PI.id, _buyingCount, false, (int)type, DisNum, delegate (List<AwardData> awards)
            {
                SDK.SniperSDKMgr.GetInstance().gaManager.WeaponBuy(PI.id);
                FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Pay_success);
                EventDispatcher.SendEvent(UIEventKeyDef.UI_BUY_WEAPON_SUCCESS, new object[] { PI });
                EventDispatcher.SendEvent(UIEventKeyDef.UI_WeaponSystem_OnWeaponHave);
                Suc.SetActive(true);
                SucPlayer3DShow.ShowWeaponWichCheck(weaponInfo.id, null, false, true, true);
            }, delegate (int ec, string em)
            {
            });
        }
    }

    private void DetailClick()
    {
        // The lose weapon system page is initialized only on the first detail click. Every click
        // then refreshes it through the event, passing the weapon and multiplier, and shows it.
        if (isLoseWeaponSystem)
        {
            isLoseWeaponSystem = false;
            LoseWeaponSystemPage.Init();
        }

        EventDispatcher.SendEvent(UIEventKeyDef.UI_LosePage_RefreshLoseWeaponSystemPage, weaponInfo,DisNum);
        LoseWeaponSystemPage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closing takes two steps: this hides the background and shows the confirmation, which
    /// TwiceTipClose reverts and TwiceTipEnter confirms.
    /// </summary>
    private void CloseBtnClick()
    {
        img_bg.SetActive(false);
        ClosePage.SetActive(true);

    }

    public void TwiceTipClose()
    {
        img_bg.SetActive(true);
        ClosePage.SetActive(false);
    }

        public void TwiceTipEnter()
        {
        // After closing, hides the objects named "LosePagebtn_back" and "btn_back" when they exist
        // in the scene.
        Close ();
        if (GameObject.Find ("LosePagebtn_back") != null) {
            GameObject.Find ("LosePagebtn_back").SetActive (false);
        }

        if (GameObject.Find ("btn_back") != null) {
            GameObject.Find ("btn_back").SetActive (false);
         }

    }
}
