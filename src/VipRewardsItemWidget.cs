/*
 * Shows one reward item. Init stores the item id, optional rev id and count, and fetches the prop.
 * For a rev id above zero it also fetches its PropsRev, then fills the count label and icon.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class VipRewardsItemWidget : MonoBehaviour {

	public Image _imgIcon;

	public Image _imgColorBg;

	public Label _lbNum;

	public Image _imgBg;

	public Image _frag;

	public Image _countBG;

	private int _id;

	private int _revId;

	private int _num;

	private Props _prop;

	private PropsRev _propRev;

	public void Init(int id,int revId, int num)
	{
		_id = id;
		_revId = revId;
		_num = num;
		_prop = StorageManager.Instance.GetProps(_id);
		if (_revId > 0) {
			_propRev = DAO<PropsRev>.GetById (_revId);
		} else {
			_propRev = null;
		}

		RefreshUI ();
	}

	private void RefreshUI()
	{
		if (_id == 900001) {
			// Item 900001 amounts pass through StaticVoidCtrl.MaxChapterAwardInt before display,
			// and _num keeps the result.
			_num = StaticVoidCtrl.MaxChapterAwardInt (_num);
		}

		_lbNum.Text = _num.ToString();
		
		// An id found in WeaponInfo is treated as a weapon when the icon is picked.
		bool isWeapon = DAO<WeaponInfo>.GetById(_id) == null ? false : true;
		if (_propRev != null) {
			_imgIcon.overrideSprite = ResUtil.GetBigPropIconByProp(_prop,isWeapon);
		} else {
			_imgIcon.overrideSprite = ResUtil.GetBigPropIconByProp(_prop,isWeapon);
		}
	}
}
