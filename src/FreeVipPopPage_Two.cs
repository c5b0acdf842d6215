/*
 * Second page of the VIP offer, where the player picks one of three plans. The page highlights the
 * chosen plan, shows its price for the current language, and on purchase subscribes through the
 * VIP controller and then closes. Index carries the selection from SelectVip to BuyVip: 0 takes
 * the week or test path, 1 takes month, and any other value takes year. Every Subscribe call is
 * followed by a ShowLevelEP event.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork.Commercialization;
using Ixvovik;

public class FreeVipPopPage_Two : PopPageBase
{
	public Text Info;
	public Image[] _Select;
	int Index = 0;
	public Text FreeText;
	public GameObject FreeObj;

	void Start(){
		SelectVip(0);
	}

	void Update()
	{
		transform.SetAsLastSibling();
	}

	/// <summary>
	/// The first loop clears every highlight and the second enables only the matching one, so an
	/// out-of-range index leaves no plan highlighted.
	/// </summary>
	public void SelectVip(int index){
		for (int i = 0; i < _Select.Length; i++) {
			_Select [i].enabled = false;
		}
		for (int i = 0; i < _Select.Length; i++) {
			if (i == index) {
				_Select [i].enabled = true;
			}
		}
		Index = index;
		float value1 = 0;
		string value2 = string.Empty;
		// Plan rows are read as 401 plus the index, so index 1 reads Recharge row 402.
		int id = 401 + index;
		// A language not listed here leaves the price at 0 and the symbol empty.
		switch (Ixvovik.Localization.Instance._curl) {
		case CurlanguageS.ch_s:
			{
				value1 = DAO<Recharge>.GetById(id).price_cn;
				value2 = "¥";
			}
			break;
		case CurlanguageS.en:
		case CurlanguageS.ch_t:
		case CurlanguageS.fr:
		case CurlanguageS.de:
		case CurlanguageS.jp:
		case CurlanguageS.es:
		case CurlanguageS.pt:
		case CurlanguageS.be:
			{
				value2 = "$";
				value1 = DAO<Recharge>.GetById(id).price_us;
			}
			break;
		default:
			break;
		}
		// Plan 0 shows the "Member20" template with its price in both texts and reveals FreeObj;
		// other plans show the price followed by the symbol, e.g. "9.99$".
		if (index == 0) {
			Info.text = string.Format (Ixvovik.Localization.Instance.GetText ("Member20"), value1);
			FreeText.text = string.Format (Ixvovik.Localization.Instance.GetText ("Member20"), value1);
			FreeObj.SetActive (true);
		} else {
			Info.text = value1 + value2;
			FreeObj.SetActive (false);
		}
	}
	public void YearBtn(){
		VipController.Instance.Subscribe(VipType.Year);
		EventDispatcher.SendEvent ("ShowLevelEP");
	}
	public void MonthBtn(){
		VipController.Instance.Subscribe(VipType.Month);
		EventDispatcher.SendEvent ("ShowLevelEP");
	}
	public void WeekBtn(){
		// An existing VIP gets a one-button notice and no subscription. Others get the Test plan
		// while hasSubTestVip is false, and the Week plan after that.
		if (VipController.Instance.isVip) {
			SimplePopPage.Options options = new SimplePopPage.Options ();
			options.style = SimplePopPage.Style.OneBtn;
			options.title = string.Empty;
			options.content = Localization.Instance.GetText ("promname24");
			options.tipMBtn = Localization.Instance.GetText ("Equip014");
			options.actionMBtn = () => {
				return;
			};
			HudManager.Instance.PopSimplePopView (options);
		} else if(!VipController.Instance.hasSubTestVip){
            VipController.Instance.Subscribe(VipType.Test);
            EventDispatcher.SendEvent ("ShowLevelEP");
        }else{
			VipController.Instance.Subscribe (VipType.Week);
			EventDispatcher.SendEvent ("ShowLevelEP");
		}
	}
	public void BuyVip(){
		if (Index == 0) {
			WeekBtn();
		} else if (Index == 1) {
			MonthBtn();
		} else {
			YearBtn();
		}
		// The page closes as soon as the subscribe call returns, whatever its outcome.
		Close ();
	}
	public void Close(){
		base.Close ();
	}
}
