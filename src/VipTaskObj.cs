/*
 * Shows progress toward a free weapon reward and handles claiming it. On every enable, ReafashUI
 * fills the slider from chapter-one stage progress, capped at ten, and shows the weapon's fire
 * value and purchase price. It greys out and disables the button until progress reaches ten. Buy
 * hides this object and tells the weapon page to close. VIP players then get a one-button popup,
 * players without a test VIP subscription start one, and everyone else gets the task button
 * hidden, a PlayerPrefs flag stored and the popup.
 */
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;
using FrameWork.Commercialization;

public class VipTaskObj : MonoBehaviour
{
    public Image _WeaponIcon;
    public Slider ProValue;
    public Button OverBtn;
    public Text SliderValueText;
    public Material borw;
    public GameObject Viptaskbtn;
    public Text PowerValue;
    public Text Yuanjia;

    /// <summary>
    /// The weapon is looked up in WeaponInfo, and its price comes from the PurchaseItem with that
    /// weapon's id.
    /// </summary>
    int weapondata = 101023;
    // Use this for initialization

    void OnEnable()
    {
        ReafashUI();
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ReafashUI()
    {
        WeaponInfo wef = DAO<WeaponInfo>.GetById(weapondata);
        // Progress is the last unlocked normal stage of chapter 1 minus one, clamped to 0..10;
        // e.g. stage 7 gives "6 / 10" and a greyed, non-interactable button.
        int progress = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(1, ChapterType.Normal).stage_no - 1;
        progress = progress < 0 ? 0 : progress;
        progress = progress > 10 ? 10 : progress;
        int slidecount = 10;
        ProValue.maxValue = slidecount;
        ProValue.value = progress;
        if (progress < slidecount)
        {
            OverBtn.GetComponent<Image>().material = borw;
            OverBtn.interactable = false;
        }
        else
        {
            OverBtn.GetComponent<Image>().material = null;
            OverBtn.interactable = true;
        }
        SliderValueText.text = progress + " / " + slidecount;
        PowerValue.text = wef.fire.ToString();
        Yuanjia.text = DAO<PurchaseItem>.GetById(wef.id).price.ToString();
    }
    public void Buy()
    {
        gameObject.SetActive(false);
        EventDispatcher.SendEvent("WeaponDisplayPage_CloseFreeVipWeapon");
        if (VipController.Instance.isVip)
        {
            SimplePopPage.Options info = new SimplePopPage.Options();
            info.style = SimplePopPage.Style.OneBtn;
            info.title = string.Empty;
            info.content = Localization.Instance.GetText("promname24");
            info.tipMBtn = Localization.Instance.GetText("Equip014");
            info.actionMBtn = () => { };
            HudManager.Instance.PopSimplePopView(info);
            return;
        }
        if (!VipController.Instance.hasSubTestVip)
        {
            VipController.Instance.Subscribe(VipType.Test);
            SDK.SniperSDKMgr.GetInstance().gaManager.VipGiftClick();
            EventDispatcher.SendEvent("ShowLevelEP");
        }
        else
        {

            SimplePopPage.Options info = new SimplePopPage.Options();
            info.style = SimplePopPage.Style.OneBtn;
            info.title = string.Empty;
            info.content = Localization.Instance.GetText("promname24");
            info.tipMBtn = Localization.Instance.GetText("Equip014");
            info.actionMBtn = () => { };
            Viptaskbtn.SetActive(false);
            PlayerPrefs.SetFloat("IsBuyStageLevel10", 10);

            HudManager.Instance.PopSimplePopView(info);


        }
    }
}
