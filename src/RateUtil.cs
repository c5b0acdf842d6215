/*
 * Shows a two-button rating prompt through HudManager and records the player's answer in
 * PlayerPrefs. CheckNeedShowRateInPVP reads those records and reports true only while rateFlag is
 * set and hasRate has not been stored as 1.
 */
using UnityEngine;

public class RateUtil : MonoBehaviour
{
	public enum RateType
	{
		PVP,
		CHALLENGE
	}

	private static RateUtil _instance;

	//CALL ONLY WHEN IN HOME PAGE FIRST TIME
	public static bool rateFlag = false;

	private static readonly string packageName = "com.torberix.herofire";

	/// <summary>
	/// The right button opens the store page and then stores hasRate. Only the challenge variant
	/// attaches a left-button handler, which stores a key holding today's date.
	/// </summary>
	public static void ShowRateView(RateType type)
	{
		var opt = new SimplePopPage.Options();
		opt.style = SimplePopPage.Style.TwoBtn;
		opt.title = Ixvovik.Localization.Instance.GetText("warn079");
		switch (type)
		{
			case RateType.PVP:
				opt.content = Ixvovik.Localization.Instance.GetText("warn077");
				break;
			case RateType.CHALLENGE:
				opt.content = Ixvovik.Localization.Instance.GetText("warn078");
				opt.actionLBtn = () => { OnCancleInChallenge(); };
				break;
		}
		opt.tipLBtn = Ixvovik.Localization.Instance.GetText("button127");
		opt.tipRBtn = Ixvovik.Localization.Instance.GetText("button128");
		opt.actionRBtn = () =>
		{
			//go to market review
			Application.OpenURL("market://details?id=" + packageName);
			OnRateClick();
		};
		HudManager.Instance.PopSimplePopView(opt);
	}

	public static void OnRateClick()
	{
		PlayerPrefs.SetInt("hasRate", 1);
	}

	public static void OnCancleInChallenge()
	{
		PlayerPrefs.SetInt("rate_" + System.DateTime.Now.ToString("yyyyMMdd"), 1);
	}

	public static bool CheckNeedShowRateInPVP()
	{
		if (!rateFlag)
		{
			return false;
		}
		if (PlayerPrefs.GetInt("hasRate") == 1)
		{
			return false;
		}
		return true;
	}
}
