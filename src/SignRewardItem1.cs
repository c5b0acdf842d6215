/*
 * One daily-sign reward cell. Init shows an optional VIP multiplier, the signed mark for flag 2
 * and the animation for flag 3. It then draws the item's colour, icon, count and a marker for type
 * 4 from its Props row. OnClick sends UI_DAILY_SIGN with the props and this transform, and OnExit
 * sends the same with an extra 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class SignRewardItem1 : MonoBehaviour
{
	public Image _itemFlag;
	public Image _signFlag;
	public Image _backGround;
	public Button _signButton;
	public Text _count;
	public Image _giftIcon;
	public Text _vipAward;
	public GameObject _vipRoot;
	public Image _imgAni;

	private int _id;
	private int _itemid;
	private Props _props;
	private bool _isClick;

	public void Init (int id, int itemid, int dayCount, int flag, int totalCount, int vipl, int vipt)
	{
		// The VIP label shows only when both values are nonzero, e.g. "VIP3X2".
		if (vipl != 0 && vipt != 0) {
			_vipRoot.SetActive (true);
			_vipAward.text = "VIP" + vipl + "X" + vipt;
		} else {
			_vipRoot.SetActive (false);
		}
		_isClick = false;
		_id = id;
		_itemid = itemid;
		if (flag != 2) {
			_signFlag.gameObject.SetActive (false);
		} else {
			_signFlag.gameObject.SetActive (true);
		}

		if (flag == 3) {
			_imgAni.gameObject.SetActive (true);
		} else {
			_imgAni.gameObject.SetActive (false);
		}

		// Clearing _props first means a missing row sends null on click. The colour, icon and
		// count then keep whatever they showed before.
		_props = null;
		var props = DAO<Props>.GetById (_itemid);
		if (props == null) {
			return;
		}
		_props = props;
		_backGround.color = ResUtil.GetColorByPropColor (_props.color);

		_giftIcon.overrideSprite = ResUtil.GetSmallPropIconByProp (_props);

		_count.text = "X" + totalCount.ToString ();

		if (props.type == 4) {
			_itemFlag.enabled = true;
		} else {
			_itemFlag.enabled = false;
		}
	}

	public void OnClick(){
		_isClick = true;
		EventDispatcher.SendEvent(UIEventKeyDef.UI_DAILY_SIGN,_props,base.transform);
	}

	public void OnExit  ()
	{
		EventDispatcher.SendEvent(UIEventKeyDef.UI_DAILY_SIGN,_props,base.transform,1);
	}


}
