/*
 * A popup that presents either a currency bundle or a weapon, depending on the type of its first
 * option. A promotion shows the gold and jewel panel and the buy button, and takes the Recharge
 * from option 1. A WeaponInfo shows the weapon panel, a 3D preview and the view button. Buying
 * goes through the SDK's billing helper; its callback then reports the purchase to the promotion
 * service with the player id and bundle amounts.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;
using LitJson;
using System.Collections.Generic;
public class RestartBag : PopPageBase
{
    public GameObject GoldJewel;
    public GameObject Weapon;

    public GameObject BuyBtn;
    public GameObject LookBtn;

    public Label Title;
    public Image Bg;
    public GameObject TitleBG;
    public GameObject TitleWeaponBG;

    public Color BgColor;
    public Color BgWeaponColor;

    promotion promotion;
    WeaponInfo weaponInfo;
    Recharge recharge;

    public Player3DShow player3DShow;
    public override void Init(params object[] options)
    {
        if (options.Length > 0)
        {
            object t = options[0];
            // An empty array, or a first option of any other type, leaves every panel as it was
            // set in the scene.
            if (t is promotion)
            {
                Weapon.SetActive(false);
                GoldJewel.SetActive(true);
                promotion = t as promotion;
                BuyBtn.SetActive(true);
                Title.Text = Localization.Instance.GetText(promotion.name);
                // OnClickBuy reads the billing product id from this Recharge.
                recharge = options[1] as Recharge;

            }else if (t is WeaponInfo)
            {
                Weapon.SetActive(true);
                weaponInfo = t as WeaponInfo;
                LookBtn.SetActive(true);
                player3DShow.ShowWeaponWichCheck(weaponInfo.id, null, false,false,false);
                Title.Text = Localization.Instance.GetText(weaponInfo.name);
            }
        }
    }

    public void OnClickClose()
    {
        Close();
    }

    /// <summary>
    /// Passes the weapon stored by Init to the weapon system page; after a promotion Init, this
    /// class has set no weapon.
    /// </summary>
    public void OnClickEnetr()
    {
        FrameWork.Singleton<PageManager>.Instance.GoPage("WeaponSystemPage", weaponInfo);
        Close();
    }

    public void OnClickBuy()
    {
        SDK.SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(recharge.google_play,delegate
        {
            Dictionary<string, string> requestDic = new Dictionary<string, string>();
            // Every value is sent as a string under the key names used by the promotion purchase
            // request.
            requestDic.Add("playerId", FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id.ToString());
            requestDic.Add("diamond", promotion.diamond.ToString());
            requestDic.Add("gold", promotion.gold.ToString());
            requestDic.Add("prop", promotion.prop.ToString());

            PromotionService.Instance.PromotionPurchase(requestDic, delegate (JsonData data)
            {
                // The reply is handled only for bundles whose prop is 0. Refresh events fire, the
                // achievements popup opens with the diamond and gold amounts, and this object is
                // deactivated rather than closed.
                if(promotion.prop == 0)
                {
                    EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                    EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                    FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage",true, promotion.diamond, promotion.gold);
                    gameObject.SetActive(false);
                }
            }, null, null);
        });
    }
}
