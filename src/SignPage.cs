/*
 * Monthly daily sign-in page with cumulative rewards. RefreshUI rebuilds every widget from the
 * single player_signed row and the SignAward and SignAccAward tables. Each sign action posts to
 * the server and calls RefreshUI from its callback. The UI_DAILY_SIGN and UI_TOTAL_SIGN events
 * open the SignItemDetail tooltip or the SignAwardDetail panel, and OnSignAcc then claims the
 * reward whose id OnTotalSign stored.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;
using UnityEngine.UI;

public class SignPage : PopPageBase
{
	public GameObject _dailySignItem;

	public GameObject _totalSignItem;

	private List<SignRewardItem1> _dailyRewards = new List<SignRewardItem1>();

	private List<SignRewardItem0> _totalRewards = new List<SignRewardItem0>();

	public Button _buttonSign;

	public Button _buttonDiamondSign;

	public Text _timesCanDiamondSign;

	public RectTransform _dailyRoot;

	public Transform _totalRoot;

	public SignAwardDetail _signAwardDetail;

	private int _lastSignday;

	private int _signTimes;

	private int _canSignTimes;

	private bool _alreadySign;

	private int _signDays;

	public Text _signTitles;

	public Text _signCounts;

	public Image signBlackNormal;

	public Image signBlackDiamond;

	private List<Ixvovik.SignAward> _signList;

	private List<Ixvovik.SignAccAward> _signAccList;

	public SignItemDetail _itemDetails;

	private int _currAwardID;

	public override void Init(params object[] options)
	{
		base.Init(options);
		base.GetComponent<RectTransform>().SetSiblingIndex(10001);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_DAILY_SIGN, new EventDispatcher.OnEvent(this.OnDailySign));
		EventDispatcher.RegEvent(UIEventKeyDef.UI_TOTAL_SIGN, new EventDispatcher.OnEvent(this.OnTotalSign));
		this.RefreshUI();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Returns true at most once while Booter._isSign stays set. After stage 11060 is won it sets
	/// that flag, then returns true unless the stored day equals today's day of year and is
	/// positive. Every later call returns false.
	/// </summary>
	public static bool CanSign()
	{
		if (StageManager.Instance.IsStageLevelWin(11060) && !Booter._isSign)
		{
			Booter._isSign = true;
			List<Dictionary<string, object>> list = DataStore.Instance.Query("select * from player_signed", new object[0]);
			if (list == null || list.Count == 0)
			{
				return true;
			}
			int num = (int)list[0]["day"];
			if (TimeUtil.GetDayOfYear() == num && num > 0)
			{
				return false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// With no player_signed row, uses the current month and zero counts. Otherwise the row
	/// supplies the last sign day, the month, the sign count (days), the used re-signs and the acc
	/// bitmask.
	/// </summary>
	private void RefreshUI()
	{
		List<Dictionary<string, object>> list = DataStore.Instance.Query("select * from player_signed", new object[0]);
		int num = 0;
		int num2 = 0;
		int month = 9;
		if (list == null || list.Count == 0)
		{
			this._alreadySign = false;
			this._canSignTimes = 0;
			month = TimeUtil.GetMonth();
			this._signList = Ixvovik.DAO<Ixvovik.SignAward>.GetInfosWithSql(string.Format("select * from SignAward where month = {0}", month));
			this._signDays = 0;
		}
		else
		{
			num = (int)list[0]["day"];
			month = (int)list[0]["month"];
			num2 = (int)list[0]["days"];
			// Re-signs left are 10 minus those used, clamped to 0 to 10; resig 3 gives 7 and resig
			// 12 gives 0.
			this._canSignTimes = Mathf.Clamp(10 - (int)list[0]["resig"], 0, 10);
			this._signList = Ixvovik.DAO<Ixvovik.SignAward>.GetInfosWithSql(string.Format("select * from SignAward where month = {0}", month));
			this._signDays = (int)list[0]["acc"];
		}
		this._signAccList = Ixvovik.DAO<Ixvovik.SignAccAward>.GetAllInfos("SignAccAward");
		this._signTimes = num2;
		this._lastSignday = num;
		// Widgets are created only when the list is shorter than the table, so refreshes reuse
		// them.
		for (int i = 0; i < this._signAccList.Count; i++)
		{
			if (this._totalRewards.Count <= i)
			{
				GameObject gameObject = Object.Instantiate(this._totalSignItem);
				gameObject.transform.SetParent(this._totalRoot, false);
				this._totalRewards.Add(gameObject.GetComponent<SignRewardItem0>());
			}
			// Bit i of acc sets reward i to state 2; otherwise enough sign days gives state 1, and
			// fewer gives 0. Example: acc 5 (binary 101) puts rewards 0 and 2 in state 2.
			if ((this._signDays & 1 << i) > 0)
			{
				this._totalRewards[i].Init(this._signAccList[i], this._signAccList[i].days, 2);
			}
			else if (this._signTimes >= this._signAccList[i].days)
			{
				this._totalRewards[i].Init(this._signAccList[i], this._signAccList[i].days, 1);
			}
			else
			{
				this._totalRewards[i].Init(this._signAccList[i], this._signAccList[i].days, 0);
			}
		}
		if (TimeUtil.GetDayOfYear() == this._lastSignday && this._signTimes > 0)
		{
			this._alreadySign = true;
		}
		if (this._alreadySign)
		{
			this._buttonSign.interactable = false;
			this.signBlackNormal.gameObject.SetActive(true);
		}
		// Rows before the sign count get state 2, the row at the count gets 3 while today is
		// unsigned and 1 once signed, and later rows get 1.
		for (int j = 0; j < this._signList.Count; j++)
		{
			if (this._dailyRewards.Count <= j)
			{
				GameObject gameObject2 = Object.Instantiate(this._dailySignItem);
				gameObject2.transform.SetParent(this._dailyRoot, false);
				this._dailyRewards.Add(gameObject2.GetComponent<SignRewardItem1>());
			}
			if (j < num2)
			{
				this._dailyRewards[j].Init(this._signList[j].id, this._signList[j].item_id, this._signList[j].days, 2, this._signList[j].item_num, this._signList[j].vip, this._signList[j].x);
			}
			else if (j == num2)
			{
				if (!this._alreadySign)
				{
					this._dailyRewards[j].Init(this._signList[j].id, this._signList[j].item_id, this._signList[j].days, 3, this._signList[j].item_num, this._signList[j].vip, this._signList[j].x);
				}
				else
				{
					this._dailyRewards[j].Init(this._signList[j].id, this._signList[j].item_id, this._signList[j].days, 1, this._signList[j].item_num, this._signList[j].vip, this._signList[j].x);
				}
			}
			else
			{
				this._dailyRewards[j].Init(this._signList[j].id, this._signList[j].item_id, this._signList[j].days, 1, this._signList[j].item_num, this._signList[j].vip, this._signList[j].x);
			}
		}
		// Scrolls by whole rows of six: a count of 13 gives 13 / 6 = 2, so an offset of 270.
		int num3 = num2 / 6;
		this._dailyRoot.anchoredPosition = new Vector3(0f, num3 * 135f);
		// The diamond re-sign is disabled when no re-signs are left or when the count equals the
		// day of the month.
		if (this._canSignTimes <= 0 || (this._signTimes == TimeUtil.GetDayOfMonth() && this._signTimes > 0))
		{
			this._buttonDiamondSign.interactable = false;
			this.signBlackDiamond.gameObject.SetActive(true);
		}
		this._timesCanDiamondSign.text = string.Format("{0} <color=#00FF80FF>{1}</color>", Ixvovik.Localization.Instance.GetText("sign004"), this._canSignTimes.ToString());
		// The key is "month0" plus the two-digit month, so month 9 gives "month009".
		this._signTitles.text = Ixvovik.Localization.Instance.GetText(string.Format("month0{0:D2}", month));
		this._signCounts.text = string.Format(Ixvovik.Localization.Instance.GetText("sign003"), this._signTimes);
	}

	public void OnClickSign()
	{
		if (this._alreadySign)
		{
			return;
		}
		Ixvovik.HttpManager.Instance.SendPopError(UIURLDefs.DailySign, "post", null, delegate(LitJson.JsonData data)
		{
			this.RefreshUI();
		}, null, null);
	}

	/// <summary>
	/// A re-sign needs today's normal sign-in done, more than 50 diamonds, a count different from
	/// the last sign day, and re-signs left.
	/// </summary>
	public void OnClickDiamondSign()
	{
		if (!this._alreadySign)
		{
			return;
		}
		if (UserRoleManager.Instance.userRoleInfo.srvData.diamond <= 50)
		{
			return;
		}
		if (this._signTimes == this._lastSignday)
		{
			return;
		}
		if (this._canSignTimes <= 0)
		{
			return;
		}
		Ixvovik.HttpManager.Instance.SendPopError(UIURLDefs.DailyResig, "post", null, delegate(LitJson.JsonData data)
		{
			this.RefreshUI();
		}, null, null);
	}

	/// <summary>
	/// Removes the handlers registered in Init.
	/// </summary>
	protected override void OnDestroy()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_DAILY_SIGN, new EventDispatcher.OnEvent(this.OnDailySign));
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_TOTAL_SIGN, new EventDispatcher.OnEvent(this.OnTotalSign));
	}

	public void OnClose()
	{
		this.Close();
	}

	/// <summary>
	/// Exactly two options, a Props and an anchor Transform, show the tooltip; any other count
	/// hides it.
	/// </summary>
	private object[] OnDailySign(bool needCallBack, object[] options)
	{
		if (options.Length == 2)
		{
			this._itemDetails.gameObject.SetActive(true);
			this._itemDetails.Refresh((Ixvovik.Props)options[0], (Transform)options[1]);
		}
		else
		{
			this._itemDetails.gameObject.SetActive(false);
			this._itemDetails.Close();
		}
		return null;
	}

	/// <summary>
	/// Remembers the reward id for OnSignAcc; other option counts are ignored.
	/// </summary>
	private object[] OnTotalSign(bool needCallBack, object[] options)
	{
		if (options.Length == 2)
		{
			this._signAwardDetail.gameObject.SetActive(true);
			this._currAwardID = ((Ixvovik.SignAccAward)options[0]).id;
			this._signAwardDetail.Refresh((Ixvovik.SignAccAward)options[0], (int)options[1]);
		}
		return null;
	}

	/// <summary>
	/// Posts the id stored by the last OnTotalSign, which is 0 if none has run.
	/// </summary>
	public void OnSignAcc()
	{
		this._signAwardDetail.gameObject.SetActive(false);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("id", this._currAwardID.ToString());
		Ixvovik.HttpManager.Instance.SendPopError(UIURLDefs.DailySignAcc, "post", dictionary, delegate(LitJson.JsonData data)
		{
			this.RefreshUI();
		}, null, null);
	}
}
