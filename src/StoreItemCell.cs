/*
 * Drives one cell of the shop. Init takes a Recharge record, shows its localized price and then,
 * by the cell's configured type, a gold amount, a diamond amount or a gift pack built from
 * promotion data. RefreshUi fills the name and the first-purchase double badge. OnClick runs
 * Google billing and then a server purchase call before broadcasting refresh events, while gift
 * cells buy through BuyLibao using the promotion, weapon id and prop counts that Init stored.
 * Video cells are set by RefashVideo and grant an advertisement reward.
 */
using LitJson;
using Ixvovik;
using SDK;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class StoreItemCell : MonoBehaviour
{

	/// <summary>
	/// Set per cell in the Inspector; Init and OnClick both branch on it.
	/// </summary>
	public StoreItemTypeNew _thistype = StoreItemTypeNew.Gold;
	public Text _Price_Us;
	public Text _Price_Cn;
	public Text _Reward;
	public Image _ShowImage;
	public Text _Discount;
    private int id;
    private int country;
    private Recharge r;

    public int GiftID;

    public PackagePopPage Pack;

    #region GiftPack
    public Text _Name;
    public Text WeaponName;
    public Text CoinText;
    public Text JewelText;
    public Image WeaponIcon;
    public Text[] PropText;
    public GameObject WeaponObj;
    public GameObject PropObj;
    public List<GameObject> PropList = new List<GameObject>();
    private promotion promotion ;
    private int weaponid;
    /// <summary>
    /// Prop counts rolled in Init, keyed by the item id parsed from the matching child's name;
    /// BuyLibao reads them back.
    /// </summary>
    private Dictionary<int, int> canshu = new Dictionary<int, int>();
    public Sprite[] sprite;
    public Image image;
    #endregion


    public GameObject _Double;
   

    public Image _PropIcon;

   /// <summary>
   /// 视频
   /// </summary>
    public GameObject CoinObj;
    public GameObject VideoObj;
    public Text _VideoMoneyText;
    public Text Name;

    /// <summary>
    /// Expects options[0] to be a Recharge. Simplified Chinese shows the yuan price and the listed
    /// languages show the dollar price, both in _Price_Cn; any other language leaves that text
    /// unchanged.
    /// </summary>
    public void Init(params object[] options)
	{
		r = (Recharge)options[0];
		switch (Localization.Instance._curl)
		{
			case CurlanguageS.ch_s:
                _Price_Cn.text = "¥"+r.price_cn;
				break;
			case CurlanguageS.en:
            case CurlanguageS.ch_t:
            case CurlanguageS.fr:
            case CurlanguageS.de:
            case CurlanguageS.jp:
            case CurlanguageS.es:
            case CurlanguageS.pt:
            case CurlanguageS.be:
                _Price_Cn.text = "$"+ r.price_us;
                break;
            default:
				break;
		}
		switch (_thistype)
		{
    
			case StoreItemTypeNew.Gold:
				{
					_ShowImage.sprite = ResUtil.Store_GetIconByGroup("coin" + r.group);
                    // Gold passes through MaxChapterAwardInt first. Results of 10000 or more go
                    // through TopMenu's conversion for a shortened label, and smaller ones print
                    // as plain digits.
                    int Ca = StaticVoidCtrl.MaxChapterAwardInt(r.gold);
                    if (Ca >= 10000)
                    {
                        string SA = TopMenu.ConvertInt(Ca);
                        _Reward.text = TopMenu.ConverInfo(SA);
                    }
                    else
                    {
                        _Reward.text = Ca.ToString();
                    }
				}
				break;
			case StoreItemTypeNew.Dimond:
				{
					_ShowImage.sprite = ResUtil.Store_GetIconByGroup("jewel" + r.group);
					_Reward.text = r.diamond.ToString();
                }
				break;
			case StoreItemTypeNew.Gift:
                {



                    promotion Pro = DAO<promotion>.GetById(r.promotion);

                    promotion = Pro;

                    WeaponInfo info2 = CalcWeapon(r.promotion);

                    // A prop value of 0 means a weapon pack with coin and diamond lines. A zero
                    // amount hides its line, and when both amounts are zero the shared prop icon
                    // is disabled too.
                    if (Pro.prop == 0)
                    {
                        WeaponObj.SetActive(true);
                        PropObj.SetActive(false);
                        WeaponName.text = Localization.Instance.GetText(info2.name)+"X1";
                        int Ca =StaticVoidCtrl.MaxChapterAwardInt(Pro.gold);
                        CoinText.text = "X" + Ca;
                        JewelText.text = "X" + Pro.diamond;
                        if (Ca == 0)
                            CoinText.transform.parent.gameObject.SetActive(false);
                        if (Pro.diamond == 0)
                            JewelText.transform.parent.gameObject.SetActive(false);
                        if (Pro.diamond == 0 && Ca == 0)
                            _PropIcon.enabled = false;
                        WeaponIcon.sprite = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(info2.id).icon + "UINew", true, true);
                        weaponid = info2.id;
                      // A pack whose weapon the player already owns hides its whole cell.
                      WeaponData data=  StorageManager.Instance.GetWeaponData(weaponid);
                        if (data != null)
                        {
                            gameObject.SetActive(false);
                        }
                        else {
                            gameObject.SetActive(true);
                        }
                      
                    }

                    else
                    {

                        WeaponObj.SetActive(false);
                        PropObj.SetActive(true);
                        if (Pro.prop > 0)
                        {
                            
                            // Keeps the loot rows whose pkg_id matches the pack; each row
                            // activates the child named after its item_id.
                            List<LootItem> itemlist = DAO<LootItem>.GetAllInfos("LootItem");
                            itemlist.RemoveAll(p => p.pkg_id != Pro.prop);
                            
                            for (int i = 0; i < itemlist.Count; i++)
                            {
                                GameObject prop = PropList.Find(p => p.transform.name == itemlist[i].item_id.ToString());

                                prop.SetActive(true);
                                int min = itemlist[i].min;
                                int max = itemlist[i].max;
                                // Unity's integer Random.Range excludes max, so a row with min 1
                                // and max 5 rolls 1 to 4. A roll of 0 or less hides that child but
                                // is still recorded.
                                int propnum = UnityEngine.Random.Range(min, max);
                                prop.transform.GetComponent<Text>().text = "X " + propnum;
                                if (propnum <= 0)
                                {
                                    prop.SetActive(false);
                                }
                                canshu.Add(Convert.ToInt32(prop.transform.name), propnum);

                                
                            }
                        }
                    }

                    // Promotion ids 6, 4 and 2 select the first, second and third banner sprite;
                    // any other id keeps the sprite already set.
                    if (r.promotion == 6)
                    { image.sprite = sprite[0]; }
                    if (r.promotion == 4)
                    { image.sprite = sprite[1]; }
                    if (r.promotion == 2)
                    { image.sprite = sprite[2]; }
                    _Name.text = Localization.Instance.GetText(Pro.name);
                }
				break;
			default:
				break;
		}
        id = r.id;
        RefreshUi();
	}

    /// <summary>
    /// Builds a candidate list, filters it by the promotion's weapon mode, sorts it by fire and
    /// returns the weapon with the highest fire.
    /// </summary>
    public WeaponInfo CalcWeapon(int ID)
    {
        int Id = ID;
        promotion pro = DAO<Ixvovik.promotion>.GetById(Id);
        List<WeaponInfo> weaponId =new List<WeaponInfo>();
        weaponId = DAO<WeaponInfo>.GetInfosWithSql(string.Format("select * from WeaponInfo where type_desc={0}", 0));
        List<PurchaseItem> p1 = new List<PurchaseItem>();
            p1 = DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
            p1.RemoveAll(p => p.shop_type != 1);
        // Keeps only the first N rows, where N is the number of shop_type 1 purchase items. With
        // 30 rows and 20 such items, rows 20 to 29 are dropped.
        weaponId.RemoveRange(p1.Count, weaponId.Count - p1.Count);
        // Mode 1 keeps weapons for the newest unlocked chapter that are not price_type 1 and not
        // s_type 3, then removes two ids outright.
        if(pro.weapon==1)
        {
            int ChapterID = StageManager.Instance.GetNewestChapterUnLocked();

            weaponId.RemoveAll(p => DAO<PurchaseItem>.GetById(p.id).price_type == 1);

            // The chapter is the thousands digit of the id: 103024 gives 3024 after % 10000 and 3
            // after / 1000.
            weaponId.RemoveAll(p => !(DAO<PurchaseItem>.GetById(p.id).id % 10000 / 1000 == ChapterID));
            weaponId.RemoveAll(p => p.s_type == 3);

            weaponId.RemoveAll(p => p.id == 102522);
            weaponId.RemoveAll(p => p.id == 102322);
        }
        else if (pro.weapon == 2)
        {
            // Mode 2 drops weapons that are unlocked yet have an unlock type, plus two fixed ids.
            // Any other non-zero mode names the single weapon id to use.
            weaponId.RemoveAll(p => (!StoreManager.Instance.IsLockPurchase(p.id).islock) && (StoreManager.Instance.IsLockPurchase(p.id).UnlockType != UnLockType.NoType));
            weaponId.RemoveAll(p => p.id == 102322);
            weaponId.RemoveAll(p => p.id == 103024);
        }
        else if (pro.weapon != 0)
        {
            weaponId.Clear();
            weaponId.Add(DAO<WeaponInfo>.GetById(pro.weapon));
        }
        // Bubble sort by fire, ascending. Because equal values also swap, the earliest entry
        // holding the greatest fire ends last and is the one returned.
        for (int WeaponLoop = 0; WeaponLoop < weaponId.Count;WeaponLoop++)
        {
            for (int i=0;i<weaponId.Count-WeaponLoop-1;i++)
            {
                if(weaponId[i].fire>=weaponId[i+1].fire)
                {
                    WeaponInfo wa= weaponId[i + 1];
                    weaponId[i + 1] = weaponId[i];
                    weaponId[i]=wa;
                }
            }
        }
        return weaponId[weaponId.Count - 1];
    }

    /// <summary>
    /// Type 1 items use key mall plus 13 plus group and type 2 items use mall plus 6 plus group, so
    /// a type 1 item in group 2 reads mall15. The badge shows only while GetFirstSku is true for
    /// the item's Google Play SKU.
    /// </summary>
    public void RefreshUi()
    {
        string text = "mall";

        int num = 0;
        if (r.type == 1)
        {
            num = 13;
            num += r.group;
            string textnum = text+num;

            _Name.text = Localization.Instance.GetText(textnum);
            
        }
        if (r.type == 2)
        {
            num = 6;
            num += r.group;
            string textnum = text + num;

            _Name.text = Localization.Instance.GetText(textnum);
        }
        if (_Double != null)
        {
            if (!module_state.Instance.GetFirstSku(r.google_play))
            {
                _Double.SetActive(false);
            }
            else { _Double.SetActive(true); }
        }
}

    public void OnClick()
    {
        // Gift packs are bought through BuyLibao instead.
        if (_thistype == StoreItemTypeNew.Gift)
        {
            return;
        }


        Dictionary<string, string> paramDict = new Dictionary<string, string>();
        paramDict.Add("gp", id.ToString());
        paramDict.Add("playerId", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
       bool IsDouble = false;
        // A first purchase of this SKU is flagged to the server and passed as IsDouble to the
        // store pop-up.
        if (module_state.Instance.GetFirstSku(r.google_play))
        {
            paramDict.Add("isFirstTime", "1");
            IsDouble = true;
        }
        else
        {
            paramDict.Add("isFirstTime", "0");
        }

        // The server call runs only after the Google billing callback fires; a server failure does
        // nothing.
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(r.google_play, () =>
        {
            DBuyService.Instance.dBuy(paramDict, succ =>
            {
                    // Records the SKU with module_state and in PlayerPrefs before RefreshUi
                    // re-reads GetFirstSku for the badge.
                    module_state.Instance.RecordSku(r.google_play);

                PlayerPrefs.SetString(r.google_play, "1");

                switch (_thistype)
                {
                    case StoreItemTypeNew.Gold:
                        EventDispatcher.SendEvent("StorePageLS_OpenPopPage", r, IsDouble);
                        EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                        EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                        RefreshUi();
                        break;
                    case StoreItemTypeNew.Dimond:
                        EventDispatcher.SendEvent("StorePageLS_OpenPopPage", r, IsDouble);
                        EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                        EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                        RefreshUi();
                        break;
                    case StoreItemTypeNew.Gift:
                        break;
                    default:
                        break;
                }


            }, (fail) => {
                return;
            }, null);
        });
    }

    /// <summary>
    /// GiftPackBuyMethods
    /// </summary>
    public void BuyLibao()
    {
        // Requires Init to have run on a Gift cell, because the request uses the stored promotion
        // and weapon id.
        SniperSDKMgr.GetInstance().MyGoogleBillingSDK.Buy(r.google_play, () =>
        {
            Dictionary<string, string> paramDict = new Dictionary<string, string>();
            paramDict.Add("playerId", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());

            paramDict.Add("diamond", promotion.diamond.ToString());
            paramDict.Add("gold", promotion.gold.ToString());
            paramDict.Add("weapon", weaponid.ToString());
            paramDict.Add("prop", promotion.prop.ToString());

            // Once the server accepts, the pack page is closed. A weapon pack refreshes weapon and
            // gold views, shows its diamond, gold and weapon rewards and hides this cell. A prop
            // pack shows the rolled counts instead.
            PromotionService.Instance.PromotionPurchase(paramDict, data =>
            {
                //update user data and gui
                EventDispatcher.SendEvent("PackagePopPage_ClosePageFunction");

                    if (promotion.prop == 0)
                    {
                        EventDispatcher.SendEvent("WeaponPartInfo_Refresh");
                        EventDispatcher.SendEvent("WeaponSystem_RefreshRed");
                        EventDispatcher.SendEvent(DataEventDef.Data_GoldChanged);
                        PageManager.Instance.PopPage("NewAchievementsPopPage", true, promotion.diamond, promotion.gold, weaponid);
                        gameObject.SetActive(false);

                    }
                    else
                    {
                        // These four item ids must have been added to canshu by Init; the
                        // dictionary indexer throws KeyNotFoundException for a missing key.
                        int propDimond = canshu[200001];
                        int propGold = canshu[200002];
                        int propApBox = canshu[200003];
                        int propApSupper = canshu[200004];
                        PageManager.Instance.PopPage("NewAchievementsPopPage", false, propDimond, propGold, propApBox, propApSupper);
                    }

            }, null, null);

        });
    }

    /// <summary>
    /// VideoMethods
    /// </summary>
    public void RefashVideo(int num,bool bl)

    {
        

        // Swaps the coin view for the video view. When bl is false, the amount goes through
        // MaxChapterAwardInt and is labelled Free001; when bl is true, it is shown as given and
        // labelled Free002. In both cases, amounts of 10000 or more use TopMenu's shortened form.
        CoinObj.SetActive(false);
        VideoObj.SetActive(true);
        if(!bl)
        num = StaticVoidCtrl.MaxChapterAwardInt(num);
        if (num >= 10000)
        {
            string SA = TopMenu.ConvertInt(num);
            _VideoMoneyText.text = TopMenu.ConverInfo(SA);
        }
        else
        {
            _VideoMoneyText.text = num.ToString();
        }

        if (bl)
        {
            Name.text = Localization.Instance.GetText("Free002");
        }
        else
        {
            Name.text = Localization.Instance.GetText("Free001");
        }
    }

    public void PlayCoinVideo()
    {


        // The callback receives the ad reward, shows its gold and gem amounts and hides this cell.
        // It then narrows the parent by 350 units and tells the store page a video slot is gone.
        AdvertisingManager.Instance.PlayVideoAdvertisiment(AdvertisementType.StoreExcitationGold, money =>
        {
            AddMoney tmpMoney = money;
            PageManager.Instance.PopPage("NewAchievementsPopPage", tmpMoney.Gold, tmpMoney.Gem);
            EventDispatcher.SendEvent(DataEventDef.Data_DiamondChanged);
            gameObject.SetActive(false);
            RectTransform father = transform.parent.GetComponent<RectTransform>();
			father.sizeDelta = new Vector2(father.sizeDelta.x - 350, father.sizeDelta.y);
			EventDispatcher.SendEvent("StorePageLS_FalseVideo");
        }
        );
    }

    public void PlayDimVideo()
    {


        AdvertisingManager.Instance.PlayVideoAdvertisiment(AdvertisementType.StoreExcitationGem, money =>
        {
            AddMoney tmpMoney = money;
            PageManager.Instance.PopPage("NewAchievementsPopPage", tmpMoney.Gold, tmpMoney.Gem);
            EventDispatcher.SendEvent(DataEventDef.Data_DiamondChanged);
            gameObject.SetActive(false);//每次领取完视频之后都要给按钮禁用
            RectTransform father = transform.parent.GetComponent<RectTransform>();//每领取一次视频按钮数量-1
            father.sizeDelta = new Vector2(father.sizeDelta.x - 350, father.sizeDelta.y);
			EventDispatcher.SendEvent("StorePageLS_FalseVideo");
        }
        );
    }
}
