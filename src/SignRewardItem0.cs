/*
 * One cumulative-sign reward cell. Init sets the day caption and one of three looks from flag. A
 * click sends UI_TOTAL_SIGN with the award and that flag, leaving the listener to act on them.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class SignRewardItem0 : MonoBehaviour {

	public Label _reawrdTime;
	public Text _day;
	public Image _signFlag;
	public Image _backGround;
	public Button _signButton;
	public Sprite _highLight;
	public Image _imgAni;

	private int _id;
	private int _flag;//0:unsigned 1:signable 2:signed
	private SignAccAward _award;


	public void Init(SignAccAward saa,int dayCount,int flag){
		_imgAni.gameObject.SetActive(false);
		_award = saa;
		_day.text = string.Format(Localization.Instance.GetText("shop031"),dayCount);
		// Flag 0 shows the mark holder with the mark hidden. Flag 1 hides it and highlights the
		// background with the animation. Any other value shows the mark.
		if (flag == 0) {//未签到
			_signFlag.transform.parent.gameObject.SetActive(true);
			_signFlag.enabled = false;
			_backGround.overrideSprite = null;
		}else if(flag == 1){//可签到
			_signFlag.transform.parent.gameObject.SetActive(false);
			_backGround.overrideSprite = _highLight;
			_imgAni.gameObject.SetActive(true);
		}else{//已签到
			_signFlag.transform.parent.gameObject.SetActive(true);
			_signFlag.enabled = true;
			_backGround.overrideSprite = null;
		}
		// The stored flag travels with the click, so it must match what was drawn.
		_flag = flag;
	}

	public void OnClick(){
		EventDispatcher.SendEvent(UIEventKeyDef.UI_TOTAL_SIGN,_award,_flag);
	}

}
