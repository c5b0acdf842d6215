/*
 * Shows one award entry. init stores the item id, an optional rev id and a count, loads the prop,
 * and loads the PropsRev row only when the rev id is positive; RefreshUI then picks one of two
 * panels. When the id has no WeaponInfo row, the prop panel shows the count and the big icon, and
 * a PropsRev row adds a color, a -36 degree tilt and a 0.2 scale to the icon. Otherwise the weapon
 * panel shows an icon and the localized weapon name.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class AllGameAwardItemWidgets : MonoBehaviour
{
    public Image ItemIcon;
    public Image ItemIconColor;
    public Label Num;

    private int _id;
    private int _revId;
    private int _num;
    private Props _prop;
    private PropsRev _propRev;

    //世界boss
    public Image WeaponIcon;
    public Text WeaponText;
    public GameObject Propobj;
    public GameObject Weaponobj;

	public void init(int id, int revId, int num)
    {
        _id = id;
        _revId = revId;
        _num = num;

        _prop = StorageManager.Instance.GetProps(_id);

        // A rev id of zero or less sets _propRev to null, so a reused widget does not keep the
        // previous entry's color and tilt.
        if (_revId > 0)
        {
            _propRev = DAO<PropsRev>.GetById(_revId);
        }
        else
        {
            _propRev = null;
        }

        RefreshUI();
    }
    void RefreshUI()
    {
        WeaponInfo wd= DAO<WeaponInfo>.GetById(_id);

        if (wd==null)
        {
            Propobj.SetActive(true);
            Weaponobj.SetActive(false);
            Num.Text = _num.ToString();
            if (_propRev != null)
            {
                ItemIcon.overrideSprite = ResUtil.GetBigPropIconByPropId(_id);

                // The PropsRev appraise value goes through GetWeaponColorWithStarLv before the
                // outline color is picked from it.
                int accurateAppraise = WeaponData.GetWeaponColorWithStarLv(_propRev.appraise);
                ItemIconColor.color = ResUtil.GetLineColorByPropColor(accurateAppraise);

                ItemIcon.rectTransform.rotation = Quaternion.Euler(0, 0, -36);              //转
                ItemIcon.rectTransform.localScale = new Vector3(0.2f, 0.2f, 1);             //缩小
            }
            else
            {
                ItemIcon.overrideSprite = ResUtil.GetBigPropIconByPropId(_id);
            }
        }
        else
        {
            Propobj.SetActive(false);
            Weaponobj.SetActive(true);
            Sprite sprite = null;
            sprite = ResUtil.GetPropIconByIconName(DAO<Props>.GetById(_id).icon_special, true, true);
            // When the Props special icon yields no sprite, the PurchaseItem icon is loaded
            // instead, with the last loader flag set to false.
            if (sprite == null)
            {
                sprite = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(_id).icon, true, false);
            }

            WeaponIcon.sprite = sprite;         //武器图标
            WeaponText.text = Localization.Instance.GetText(wd.name);           //武器文字
        }
    }
}
