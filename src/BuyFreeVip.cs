/*
 * Starts a VIP subscription from a popup. An existing VIP only gets a one-button notice, and the
 * page closes.
 */
using UnityEngine;
using Ixvovik;
using FrameWork.Commercialization;

public class BuyFreeVip : PopPageBase {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnSubscriptionComplete(string obj)
	{

	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void Buy()
	{
		if(VipController.Instance.isVip)
		{
			SimplePopPage.Options option = new SimplePopPage.Options();

			option.style = SimplePopPage.Style.OneBtn;
			option.title = string.Empty;
			option.content = Localization.Instance.GetText("promname24");
			option.tipMBtn = Localization.Instance.GetText("Equip014");
			option.actionMBtn = () => 
			{
				
			};
			HudManager.Instance.PopSimplePopView(option);
			
			Close();
			return;
		}
		// A player who has never taken the Test subscription gets Test; any later buy subscribes
		// Week.
		if(!VipController.Instance.hasSubTestVip)
		{
			VipController.Instance.Subscribe(VipType.Test);
			EventDispatcher.SendEvent("ShowLevelEP");
		}else
		{

			VipController.Instance.Subscribe(VipType.Week);
			EventDispatcher.SendEvent("ShowLevelEP");
		}
		Close();
	}
}
