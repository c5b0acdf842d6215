/*
 * Discount popup for a trial weapon. Init reads the current stage's three headshot tiers and their
 * discounts, fills in the tier texts, and picks one tier from the player's headshot count. It then
 * prices the weapon and clears the temporary weapon data. Buy uses the price and weapon stored by
 * Init: it either sends the player to the diamond store or sends a promotion purchase and then
 * shows the award popup.
 */
using Ixvovik;
using SDK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 武器折扣弹板
/// </summary>
public class WeaponDescountPopPage : PopPageBase
{
    public GameObject AwardObj;
    public Image WeaponIcon;
    public Text WeaponName;
    public Text LibaoName;
    public Text Yuanjia;
    public Text Xianjia;
    public Text Zhnekou;

    /// <summary>
    /// Set in Init and read by Buy, so Init must run before Buy.
    /// </summary>
    WeaponInfo weaponInfo;
    /// <summary>
    /// Discounted diamond price computed in Init.
    /// </summary>
    int money;

    //爆头数量
    public Text HitNumber;

    //一级折扣显示
    public Text Level1;
    public Text Level1_1;

    //二级折扣显示
    public Text Level2;
    public Text Level2_1;

    //三级折扣显示
    public Text Level3;
    public Text Level3_1;

    public Image image1;
    public Image image2;
    public Image image3;

    public GameObject StorePage;
    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        // Moves the popup to the end of its parent's children, so it renders above its siblings.
        transform.SetAsLastSibling();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Init(params object[] options)
    {
        // options[0] carries the trial weapon and the headshot count.
        TempWeaponData temp = (TempWeaponData)options[0];
        StageLevel sl = DAO<StageLevel>.GetById(SectionManager.Instance.CurLevelId);
        List<int> data = new List<int>();
        // Each hitheadnum field is parsed into a list of ints. Level1 reads index 1, Level3 reads
        // index 0 and Level2 reads both.
        data=StaticVoidCtrl.GetIntBuyStr(sl.hitheadnum1);

           Level1.text = string.Format(Localization.Instance.GetText("task10"), data[1]);
        data = StaticVoidCtrl.GetIntBuyStr(sl.hitheadnum3);
        Level3.text = string.Format(Localization.Instance.GetText("task9"), data[0]);
        // Parsed last, so data still holds the hitheadnum2 values when the tier is chosen below.
        data = StaticVoidCtrl.GetIntBuyStr(sl.hitheadnum2);
        Level2.text = string.Format(Localization.Instance.GetText("task7"), data[0], data[1]);


        Level1_1.text = string.Format(Localization.Instance.GetText("task11"), StaticVoidCtrl.GetDiscountByFloat(sl.discount1));
        Level2_1.text = string.Format(Localization.Instance.GetText("task11"), StaticVoidCtrl.GetDiscountByFloat(sl.discount2));
        Level3_1.text = string.Format(Localization.Instance.GetText("task11"), StaticVoidCtrl.GetDiscountByFloat(sl.discount3));


        int wid = temp.TempWeapondata.weaponInfo.id;


        // Stored discounts are divided by 10, so a value of 8 gives 0.8, meaning 80% of the price;
        // the middle tier is the default.
        float discount = sl.discount2 / 10f;
        // Fewer than data[0] headshots picks tier 1 and more than data[1] picks tier 3; a count
        // inside that range keeps tier 2. The chosen tier's texts turn green and its image is
        // shown.
        if (temp.Headshot < data[0])
        {
            discount = sl.discount1 / 10f;
            Level1_1.color = Color.green;
            Level1.color = Color.green;
            image1.gameObject.SetActive(true);
        }

        else if (temp.Headshot > data[1])
        {
            discount = sl.discount3 / 10f;
            Level3_1.color = Color.green;
            Level3.color = Color.green;
            image3.gameObject.SetActive(true);
        }
        else
        {

            Level2_1.color = Color.green;
            Level2.color = Color.green;
            image2.gameObject.SetActive(true);
        }
        weaponInfo = DAO<WeaponInfo>.GetById(wid);


        WeaponIcon.sprite = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(weaponInfo.id).icon+"UINew");

        WeaponName.text = Localization.Instance.GetText(weaponInfo.name);
        int tmpYuanjia = DAO<PurchaseItem>.GetById(weaponInfo.id).price;

        Yuanjia.text = tmpYuanjia.ToString();

        // The cast truncates: a price of 500 at 0.8 gives 400, and Zhnekou shows (1 - 0.8) * 100,
        // about 20, followed by a percent sign.
        Xianjia.text = ((int)((tmpYuanjia) * discount)).ToString();
        money = ((int)((tmpYuanjia) * discount));
        float tempNum = (1f - discount) * 100;
        Zhnekou.text = string.Format(Localization.Instance.GetText("Equip024"),(tempNum+"%"));
        HitNumber.text= string.Format(Localization.Instance.GetText("task8"),(temp.Headshot));

        // Temporary weapon data is cleared once this popup has read it.
        UserRoleManager.Instance.userRoleInfo.ClearTempWeapon();
    }

    /// <summary>
    /// 购买
    /// </summary>
    public void Buy()
    {
        //先看看玩家钱够不够买，不够的话弹钻石购买面板
        if (UserRoleManager.Instance.userRoleInfo.srvData.diamond < money)
        {
            // Not enough diamonds: a one-button popup offers the store, and no purchase is sent.
            SimplePopPage.Options options1 = new SimplePopPage.Options();
            options1.style = SimplePopPage.Style.OneBtn;
            options1.title = string.Empty;
            options1.content = Localization.Instance.GetText("Equip010");
            options1.tipMBtn = Localization.Instance.GetText("Equip008");
            options1.actionMBtn = delegate ()
            {
                // A StorePage assigned on this popup is opened in place; otherwise the page
                // manager opens the store page, with 1 passed in either case.
                if (StorePage != null)
                {
                    StorePage.SetActive(true);
                    StorePage.GetComponent<StorePageLS>().Init(1);
                    StorePage.transform.SetAsLastSibling();
                    return;
                }
             
                PageManager.Instance.GoPage("StorePageLS", 1);
            };
            HudManager.Instance.PopSimplePopView(options1);
            return;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("playerId", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        // The diamond change is sent as the negative price, and gold is left unchanged.
        param.Add("diamond", (-money).ToString());
        param.Add("gold", 0.ToString());
        param.Add("weapon", weaponInfo.id.ToString());

        // Only a success callback is given. It reports the weapon to the analytics manager and
        // opens the award popup for it.
        PromotionService.Instance.PromotionPurchase(param, delegate (LitJson.JsonData d)
        {
            SniperSDKMgr.GetInstance().gaManager.TryWeapon(weaponInfo.id.ToString());
            AwardObj.SetActive(true);
            AwardObj.transform.SetAsLastSibling();
            AwardObj.GetComponent<AchievementsPopPage>().Init(true, 0, 0, weaponInfo.id);
        }, null, null);
        // The popup closes right after the request is sent, without waiting for the reply.
        CloseThis();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void CloseThis()
    {
        Close();
    }
}
