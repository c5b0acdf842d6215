/*
 * Shows one reward slot. Init stores the item id, optional rev id, count and finished flag, loads
 * the prop from StorageManager and the PropsRev record when one applies, then calls RefreshUI.
 * RefreshUI fills in the icon, count, name and finished marker. When ImgPropIcon is assigned,
 * weapons show the big icon and the enter button with no count, while other items use ImgPropIcon
 * and show the count.
 */
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;



public class Sign7ItemWidget : MonoBehaviour
{
    public Image _imgIcon = null;
   public Image ImgPropIcon;
    public Label _lbNum = null;
    public Image _imgBg = null;
    public Image _imgFinish = null;
    public Text _Name;

    int _id = 0;
    int _revId = 0;
    int _num = 0;

    Ixvovik.Props _prop;
    Ixvovik.PropsRev _propRev;
    bool _isFinish;

    public GameObject enterbtn;


    public void Init(int id, int revId, int num,bool isFinish)
    {
        _id = id;
        _revId = revId;
        _num = num;
        _isFinish = isFinish;
        _prop = StorageManager.Instance.GetProps(_id);
        // A revId of 0 or less means there is no rev record, and _propRev is cleared.
        if (_revId > 0)
        {
            _propRev = Ixvovik.DAO<Ixvovik.PropsRev>.GetById(_revId);
        }
        else {
            _propRev = null;
        }
        RefreshUI();
    }


    void RefreshUI()
    {
        _lbNum.Text = _num.ToString();

        if (_propRev != null)
        {
           _imgIcon.sprite = ResUtil.GetBigPropIconByProp(DAO<Props>.GetById(_id));

            int bgIndex = WeaponData.GetWeaponColorWithStarLv(_propRev.star);
        }
        else
        {
            _imgIcon.sprite = ResUtil.GetBigPropIconByProp(DAO<Props>.GetById(_id));

            int iconColor = _prop.color;
        }

        // ImgPropIcon is optional. An id counts as a weapon when WeaponInfo has a record for it.
        if (ImgPropIcon != null) {
            if (DAO<Ixvovik.WeaponInfo>.GetById(_id) != null)
            {
                enterbtn.SetActive(true);
                _imgIcon.enabled = true;
              ImgPropIcon.enabled = false;
                _lbNum.Text = string.Empty;
                _imgIcon.sprite = ResUtil.GetBigPropIconByProp(DAO<Props>.GetById(_id));
            }
            else {
                enterbtn.SetActive(false);
                _imgIcon.enabled = false;
                ImgPropIcon.enabled = true;
                _lbNum.Text = _num.ToString();
                ImgPropIcon.sprite = ResUtil.GetBigPropIconByPropId(_id);
            }

        }


        // The finished marker appears only when the item is finished and the third child of _imgBg
        // is inactive, so _imgBg needs at least three children.
        if (_isFinish==true)
        {
            if(!_imgBg.transform.GetChild(2).gameObject.activeSelf)
           _imgFinish.gameObject.SetActive(true);
            else  _imgFinish.gameObject.SetActive(false);
        }
        else
        {
            _imgFinish.gameObject.SetActive(false);
        }

        string name = string.Empty;
        // Type 0 props use their own name key. Any other type reads the name from the PurchaseItem
        // record with the same id.
        if (_prop.type == 0)
        {
            name = Localization.Instance.GetText(_prop.name);
        }
        else
        {
            Ixvovik.PurchaseItem purchaseItem = DAO<Ixvovik.PurchaseItem>.GetById(_prop.id);
            name = Localization.Instance.GetText(purchaseItem.name);
        }
        _Name.text = name;
        // WeaponIcon is optional. Its icon name is the PurchaseItem icon with "UINew" appended,
        // and it is set only when that record exists.
        if (WeaponIcon != null) {
            Ixvovik.PurchaseItem purchase = DAO<Ixvovik.PurchaseItem>.GetById(_id);
            if (purchase != null)
            {
                WeaponIcon.sprite = ResUtil.GetPropIconByIconName(DAO<Ixvovik.PurchaseItem>.GetById(_id).icon + "UINew", true);
            }
        }        
    }

    public Image WeaponIcon;
}
