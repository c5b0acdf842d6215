/*
 * Drives the seven-day newcomer sign-in popup. Sign-in progress lives in player module status 100,
 * which holds the year, month and day of the last sign-in plus a running count in int1 to int4.
 * Read flattens that status to a "y/m/d/n" string, and Write sends it back through module_state. A
 * second status, type 1, packs two numbers into int3, split with / 100 and % 100. Init seeds a
 * record if none exists and calls RefreshUI, which works out from the stored date whether a claim
 * is open and lays out the current week. OnClickOk sends the claim, and its reply callback runs
 * RefreshUI and AwardShow again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;

public class Sign7PopPage : PopPageBase
{
	public Sign7ItemWidget[] _sign7items;

	public Label _lbTime;

	public Label _lbRemark;

	public Button _btnOk;

	public Button _btnClose;

	public GameObject obj;

	public Text TimeText;

	public GameObject[] SevenDay;

	public Button btn;

	public Image FK;

	private Sign7Mode signMode = Sign7Mode.cliam;

	/// <summary>
	/// Award rows for the week on screen; RefreshUI reloads the whole NewbieSignAward table and
	/// trims it to one week, and AwardShow reuses the trimmed list.
	/// </summary>
	private List<NewbieSignAward> list = new List<NewbieSignAward>();

	/// <summary>
	/// Row for the claim on offer, or the last claimed row when no claim is open; its id is sent as
	/// the day in OnClickOk.
	/// </summary>
	private NewbieSignAward _award;

	public Material blackorwhite;

	public GameObject Light;

	/// <summary>
	/// True when Init received any options; OnClickClose then also calls PushgitManager.FirstLogin.
	/// </summary>
	private bool IsPopLibao;

	public RectTransform content;

	public Text[] Daytext;

	/// <summary>
	/// True when the stored sign-in date is earlier than today's, meaning a claim is open; only
	/// RefreshUI sets it.
	/// </summary>
	private bool IsQianDao;

	/// <summary>
	/// Seconds left until the next midnight, counted down by TimeCtrl.
	/// </summary>
	private double time;

	public override void Init(params object[] options)
	{
		base.Init(options);
		// Only the number of options matters here; their values are not read.
		if (options.Length > 0)
		{
			IsPopLibao = true;
		}
		else
		{
			IsPopLibao = false;
		}
		// Seeds a 1970-01-01 record with count 0, so the first RefreshUI sees a date before today
		// and offers a claim.
		if (Sign7PopPage.Read() == null)
		{
			Sign7PopPage.Write(new DateTime(1970, 1, 1), 0);
		}
		RefreshUI();
	}

	public void GoShop()
	{
		PageManager.Instance.GoPage("WeaponSystemPage", new object[0]);
		this.Close();
	}

	/// <summary>
	/// Records today as the last sign-in date and raises the count taken from the fourth field of
	/// the stored string. With no stored record the count starts at 0, so the first claim writes 1.
	/// Example: a stored "y/m/d/2" becomes today's date with count 3.
	/// </summary>
	public void TimeToJson()
	{
		DateTime dateTime = PushgitManager.Instance._dateTime;
		string str = dateTime.ToString("yyyy") + "/" + dateTime.ToString("MM") + "/" + dateTime.ToString("dd");
		int num = 0;
		string text = Sign7PopPage.Read();
		if (text != null)
		{
			string[] array = text.Split('/');
			int num2 = Convert.ToInt32(array[3]);
			num = num2;
		}
		num++;
		Sign7PopPage.Write(dateTime, num);
	}

	/// <summary>
	/// Sends status type 100 with the date split into Int_1 to Int_3 and the count in Int_4. It
	/// copies int5 and int6 from the current status, or 0 when there is none, so those slots keep
	/// their values. The reply callback is empty, so callers cannot wait for the save.
	/// </summary>
	public static void Write(DateTime dt, int daynum)
	{
		PlayerModuleStatus playerModuleStatus = UserRoleManager.Instance.GetPlayerModuleStatus(100);
		int num = 0;
		int num2 = 0;
		if (playerModuleStatus != null)
		{
			num = playerModuleStatus.int6;
			num2 = playerModuleStatus.int5;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
		dictionary.Add("type", "100");
		dictionary.Add("Int_1", dt.ToString("yyyy"));
		dictionary.Add("Int_2", dt.ToString("MM"));
		dictionary.Add("Int_3", dt.ToString("dd"));
		dictionary.Add("Int_4", daynum.ToString());
		dictionary.Add("Int_5", num2.ToString());
		dictionary.Add("Int_6", num.ToString());
		module_state.Instance.UpdateModule_State(dictionary, delegate(JsonData date)
		{
		}, null, null);
	}

	/// <summary>
	/// Returns "year/month/day/count" from status 100. When the local table row or the status is
	/// missing, it first writes a 1970-01-01 record with count 0. After writing it retries the
	/// status lookup once and returns null if the status is still absent, which callers treat as no
	/// record.
	/// </summary>
	public static string Read()
	{
		if (DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, new object[]
		{
			"player_id",
			39,
			"type",
			100
		}) == null)
		{
			PlayerPrefs.DeleteKey("FirseWin100103");
			Sign7PopPage.Write(new DateTime(1970, 1, 1), 0);
		}
		PlayerModuleStatus playerModuleStatus = UserRoleManager.Instance.GetPlayerModuleStatus(100);
		if (playerModuleStatus == null)
		{
			Sign7PopPage.Write(new DateTime(1970, 1, 1), 0);
			playerModuleStatus = UserRoleManager.Instance.GetPlayerModuleStatus(100);
			if (playerModuleStatus == null)
			{
				return null;
			}
		}
		return playerModuleStatus.int1.ToString() + "/" + playerModuleStatus.int2.ToString() + "/" + playerModuleStatus.int3.ToString() + "/" + playerModuleStatus.int4.ToString();
	}

	/// <summary>
	/// Only claims when RefreshUI found a claim open; otherwise it shows a one-button notice whose
	/// button closes the page.
	/// </summary>
	public void OnClickOk()
	{
		if (IsQianDao)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
			dictionary.Add("day", this._award.id.ToString());
			// The two paths differ. The HTTP path only refreshes. The service path first calls
			// TimeToJson, so the new date and count are recorded before RefreshUI reads them back.
			if (GameRoot.netStatVersion == 1)
			{
				HttpManager.Instance.SendPopError(UIURLDefs.PlayerN7Sign, "post", dictionary, delegate(JsonData data)
				{
					this.RefreshUI();
					this.AwardShow();
				}, null, null);
			}
			else
			{
				NewBieSignAwardService.Instance.newBieSignAward(dictionary, delegate(JsonData data)
				{
					this.TimeToJson();
					this.RefreshUI();
					this.AwardShow();
					EventDispatcher.SendEvent("OnRefreshAchievementRed", new object[0]);
				}, null, null);
			}
			// These steps run as soon as the request is sent, not in its callback, so the claim
			// marker hides before any reply arrives.
			EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI, new object[0]);
			this.FK.gameObject.SetActive(false);
			// Claiming id 7 also reports Sign7DayMax to analytics.
			if (this._award.id == 7)
			{
				SDK.SniperSDKMgr.GetInstance().gaManager.Sign7DayMax(this._award.id);
			}
		}
		else
		{
			SimplePopPage.Options options = new SimplePopPage.Options();
			options.style = SimplePopPage.Style.OneBtn;
			options.title = string.Empty;
			options.content = Localization.Instance.GetText("sign2");
			options.tipMBtn = Localization.Instance.GetText("Equip014");
			options.actionMBtn = delegate
			{
				this.OnClickClose();
			};
			HudManager.Instance.PopSimplePopView(options);
		}
	}

	/// <summary>
	/// After a claim, re-inits the item widgets from status 1, where count = int3 % 100. Slots
	/// below that count are passed as claimed, and the row at count - 1 also opens
	/// ActivityAwardShowPage. Example: int3 = 12503 gives count 3, so slots 0 to 2 show as claimed
	/// and the award in slot 2 is displayed.
	/// </summary>
	private void AwardShow()
	{
		int num = 0;
		int num2 = 0;
		int dayOfYear = PushgitManager.Instance._dateTime.DayOfYear;
		PlayerModuleStatus playerModuleStatus = UserRoleManager.Instance.GetPlayerModuleStatus(1);
		if (playerModuleStatus != null)
		{
			int.TryParse((playerModuleStatus.int3 / 100).ToString(), out num2);
			int.TryParse((playerModuleStatus.int3 % 100).ToString(), out num);
		}
		for (int i = 0; i < this.list.Count; i++)
		{
			NewbieSignAward newbieSignAward = this.list[i];
			if (i < this._sign7items.Length)
			{
				this._sign7items[i].gameObject.SetActive(true);
				this._sign7items[i].Init(newbieSignAward.item1_id, newbieSignAward.item1_rev_id, newbieSignAward.item1_num, i < num);
				if (i == num - 1)
				{
					PageManager.Instance.PopPage("ActivityAwardShowPage", new object[]
					{
						newbieSignAward
					});
				}
			}
			else
			{
				this._sign7items[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Lets other code close this page by sending Sign7PopPage_ClosePage; OnDestroy removes the
	/// handler.
	/// </summary>
	private void OnEnable()
	{
		EventDispatcher.RegEvent("Sign7PopPage_ClosePage", new EventDispatcher.OnEvent(this.ClosePage));
	}

	/// <summary>
	/// Refreshes the main page before closing.
	/// </summary>
	public void OnClickClose()
	{
		EventDispatcher.SendEvent(UIEventKeyDef.UI_GameMianPage_RefreshUI, new object[0]);
		if (this.IsPopLibao)
		{
			PushgitManager.Instance.FirstLogin();
		}
		this.Close();
	}

	private void OnDestroy()
	{
		EventDispatcher.UnRegEvent("Sign7PopPage_ClosePage", new EventDispatcher.OnEvent(this.ClosePage));
	}

	/// <summary>
	/// Event handler that closes through OnClickClose, so the same refresh and FirstLogin steps
	/// run; it returns null as its result.
	/// </summary>
	private object[] ClosePage(bool hasCallback, object[] options)
	{
		this.OnClickClose();
		print("  private object[] ClosePage(bool hasCallback, object[] options)");
		return null;
	}

	/// <summary>
	/// Offers the popup only from the UTC midnight of the account's creation day through eight days
	/// later, and only when status 1's stored day (int3 / 100) differs from today's day of year.
	/// Example: int3 = 12503 on day 125 returns false. With no status 1 the stored day stays 0,
	/// which never equals a DayOfYear, so the method returns true inside the window.
	/// </summary>
	public static bool CanPop()
	{
		DateTime serverTS = TimeUtil.GetServerTS(UserRoleManager.Instance.userRoleInfo.srvData.create_time);
		DateTime dateTime = new DateTime(serverTS.Year, serverTS.Month, serverTS.Day, 0, 0, 0, DateTimeKind.Utc);
		DateTime dateTime2 = dateTime.AddDays(8.0);
		DateTime utcTimeNow = TimeUtil.GetUtcTimeNow();
		if (utcTimeNow >= dateTime && utcTimeNow <= dateTime2)
		{
			int num = 0;
			int num2 = 0;
			PlayerModuleStatus playerModuleStatus = UserRoleManager.Instance.GetPlayerModuleStatus(1);
			if (playerModuleStatus != null)
			{
				int.TryParse((playerModuleStatus.int3 / 100).ToString(), out num2);
				int.TryParse((playerModuleStatus.int3 % 100).ToString(), out num);
			}
			int dayOfYear = PushgitManager.Instance._dateTime.DayOfYear;
			return num2 != dayOfYear;
		}
		return false;
	}

	/// <summary>
	/// True exactly outside the window CanPop checks: before the creation day's UTC midnight or
	/// more than eight days after it.
	/// </summary>
	public static bool deadline()
	{
		DateTime serverTS = TimeUtil.GetServerTS(UserRoleManager.Instance.userRoleInfo.srvData.create_time);
		DateTime dateTime = new DateTime(serverTS.Year, serverTS.Month, serverTS.Day, 0, 0, 0, DateTimeKind.Utc);
		DateTime dateTime2 = dateTime.AddDays(8.0);
		DateTime utcTimeNow = TimeUtil.GetUtcTimeNow();
		return utcTimeNow < dateTime || utcTimeNow > dateTime2;
	}

	/// <summary>
	/// Keeps the label's starting text as a prefix. Once a second it subtracts one from time and
	/// rewrites the label as that prefix plus a zero-padded clock. Example: when time reaches 3725
	/// the label ends in "01: 02: 05"; under an hour the hour part is a fixed "00:".
	/// </summary>
	private IEnumerator TimeCtrl()
	{
		string s = TimeText.text;
		while (true)
		{
			time -= 1.0;
			TimeText.text = s;
			TimeSpan ts = new TimeSpan(0, 0, Convert.ToInt32(time));
			string tm = string.Empty;
			if (ts.Hours > 0)
			{
				string h = (ts.Hours.ToString().Length != 1) ? ts.Hours.ToString() : ("0" + ts.Hours);
				string m = (ts.Minutes.ToString().Length != 1) ? ts.Minutes.ToString() : ("0" + ts.Minutes);
				string s2 = (ts.Seconds.ToString().Length != 1) ? ts.Seconds.ToString() : ("0" + ts.Seconds);
				tm = h + ": " + m + ": " + s2;
			}
			if (ts.Hours == 0 && ts.Minutes > 0)
			{
				string m2 = (ts.Minutes.ToString().Length != 1) ? ts.Minutes.ToString() : ("0" + ts.Minutes);
				string s3 = (ts.Seconds.ToString().Length != 1) ? ts.Seconds.ToString() : ("0" + ts.Seconds);
				tm = "00:" + m2 + ": " + s3;
			}
			if (ts.Hours == 0 && ts.Minutes == 0)
			{
				string s4 = (ts.Seconds.ToString().Length != 1) ? ts.Seconds.ToString() : ("0" + ts.Seconds);
				tm = "00:00:" + s4;
			}
			Text text = TimeText;
			text.text += tm;
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Recomputes everything from stored state: whether a claim is open, the countdown, which week
	/// of awards to show, the marked slot, _award, the date range and the day labels. OnClickOk
	/// relies on IsQianDao and _award as set here.
	/// </summary>
	private void RefreshUI()
	{
		// Stops any countdown left from an earlier refresh. This stop by name matches the start by
		// name below, so only one TimeCtrl runs.
		base.StopCoroutine("TimeCtrl");
		string text = Sign7PopPage.Read();
		if (text != null)
		{
			string[] array = text.Split('/');
			DateTime dateTime = PushgitManager.Instance._dateTime;
			int num = Convert.ToInt32(dateTime.ToString("yyyy"));
			int num2 = Convert.ToInt32(dateTime.ToString("MM"));
			int num3 = Convert.ToInt32(dateTime.ToString("dd"));
			int num4 = Convert.ToInt32(array[0]);
			int num5 = Convert.ToInt32(array[1]);
			int num6 = Convert.ToInt32(array[2]);
			// A claim is open when the year, month or day is larger than the stored one; the
			// seeded 1970 record always passes on the year.
			if (num - num4 > 0 || num2 - num5 > 0 || num3 - num6 > 0)
			{
				this.IsQianDao = true;
				this.obj.SetActive(false);
			}
			else
			{
				this.IsQianDao = false;
				this.obj.SetActive(true);
			}
		}
		if (!this.IsQianDao)
		{
			this.TimeText.enabled = true;
			// Formatting with "d" and parsing back drops the time of day, so dateTime3 is the next
			// midnight and time is the number of seconds until then.
			DateTime dateTime2 = PushgitManager.Instance._dateTime;
			DateTime dateTime3 = dateTime2.AddDays(1.0);
			string s = dateTime3.ToString("d");
			dateTime3 = DateTime.Parse(s);
			TimeSpan timeSpan = new TimeSpan(dateTime3.Ticks - dateTime2.Ticks);
			this.time = timeSpan.TotalSeconds;
			base.StartCoroutine("TimeCtrl");
			this.btn.GetComponent<Image>().material = this.blackorwhite;
		}
		else
		{
			this.btn.GetComponent<Image>().material = null;
			this.TimeText.enabled = false;
		}
		this.btn.interactable = this.IsQianDao;
		this.FK.gameObject.SetActive(this.IsQianDao);
		this.list = DAO<NewbieSignAward>.GetInfosWithSqlPrepare("select * from NewbieSignAward", new object[0]);
		PlayerModuleStatus playerModuleStatus = UserRoleManager.Instance.GetPlayerModuleStatus(100);
		// int4 is the stored sign-in count; Light shows only while it is below 2.
		int num7 = playerModuleStatus.int4;
		if (num7 >= 2)
		{
			this.Light.SetActive(false);
		}
		else
		{
			this.Light.SetActive(true);
		}
		// When no claim is open, one is taken off the count before the week and wrap arithmetic
		// below.
		if (!this.IsQianDao)
		{
			num7--;
		}
		int num8 = 0;
		int num9 = 0;
		PlayerModuleStatus playerModuleStatus2 = UserRoleManager.Instance.GetPlayerModuleStatus(1);
		int num10 = num7;
		// From 7 up, the count is folded back toward a position within the week. For example, 14
		// gives 14 - 7 = 7 and 9 stays 9. A multiple of 7 with no claim open is first raised by
		// one, so 21 gives 21 + 1 - 14 = 8.
		if (num10 >= 7)
		{
			int num11 = 0;
			if (!this.IsQianDao && num10 % 7 == 0)
			{
				num11 = 1;
			}
			num10 = num10 + num11 - (num10 / 7 - 1) * 7;
			if (num10 == 0)
			{
				num10 = 7;
			}
		}
		// A folded value of exactly 7 writes status 1 with Int_3 = 8000 and every other field 0;
		// the reply is not awaited.
		if (num10 % 7 == 0 && num10 != 0)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
			dictionary.Add("type", "1");
			dictionary.Add("Int_1", "0");
			dictionary.Add("Int_2", "0");
			dictionary.Add("Int_3", "8000");
			dictionary.Add("Int_4", "0");
			dictionary.Add("Int_5", "0");
			dictionary.Add("Int_6", "0");
			module_state.Instance.UpdateModule_State(dictionary, delegate(JsonData date)
			{
			}, null, null);
		}
		// Status 1's int3 holds two numbers split by / 100 and % 100; for example, 12503 gives 125
		// and 3.
		if (playerModuleStatus2 != null)
		{
			num8 = playerModuleStatus2.int3 / 100;
			num9 = playerModuleStatus2.int3 % 100;
		}
		int index = 0;
		if (this.IsQianDao)
		{
			index = num9;
		}
		else
		{
			index = num9 - 1;
		}
		// index + num13 equals num9 in both cases: num9 + 0 when a claim is open, num9 - 1 + 1
		// when not. The marker therefore sits on slot num9, and only the choice between child 1
		// and child 2 changes.
		int num13 = 0;
		if (this.IsQianDao)
		{
			num13 = 0;
		}
		else
		{
			num13 = 1;
		}
		for (int i = 0; i < this.SevenDay.Length; i++)
		{
			if (i == index + num13)
			{
				if (this.IsQianDao)
				{
					this.SevenDay[i].transform.GetChild(1).gameObject.SetActive(true);
					this.SevenDay[i].transform.GetChild(2).gameObject.SetActive(false);
				}
				else
				{
					this.SevenDay[i].transform.GetChild(1).gameObject.SetActive(false);
					this.SevenDay[i].transform.GetChild(2).gameObject.SetActive(true);
				}
				this.SevenDay[i].SetActive(true);
			}
			else
			{
				this.SevenDay[i].SetActive(false);
			}
		}
		// Keeps one week of rows by id. Quotient 0 keeps ids up to 7, 1 keeps 8 to 14, 2 keeps 15
		// to 21, and 3 or more keeps ids above 21. Example: count 10 gives 10 / 7 = 1, so ids 8 to
		// 14.
		switch (num7 / 7)
		{
		case 0:
			this.list.RemoveAll((NewbieSignAward p) => p.id > 7);
			break;
		case 1:
			this.list.RemoveAll((NewbieSignAward p) => p.id <= 7 || p.id > 14);
			break;
		case 2:
			this.list.RemoveAll((NewbieSignAward p) => p.id <= 14 || p.id > 21);
			break;
		case 3:
			this.list.RemoveAll((NewbieSignAward p) => p.id <= 21);
			break;
		default:
			this.list.RemoveAll((NewbieSignAward p) => p.id <= 21);
			break;
		}
		for (int j = 0; j < this.list.Count; j++)
		{
			NewbieSignAward newbieSignAward = this.list[j];
			if (j < this._sign7items.Length)
			{
				this._sign7items[j].gameObject.SetActive(true);
				// Slots before num9 are passed as claimed. _award becomes the row at num9 when a
				// claim is open, or the row at num9 - 1 when not.
				this._sign7items[j].Init(newbieSignAward.item1_id, newbieSignAward.item1_rev_id, newbieSignAward.item1_num, j < num9);
				int num14 = 0;
				if (this.IsQianDao)
				{
					num14 = num9;
				}
				else
				{
					num14 = num9 - 1;
				}
				if (j == num14)
				{
					this._award = newbieSignAward;
				}
			}
			else
			{
				this._sign7items[j].gameObject.SetActive(false);
			}
		}
		// The label spans from the creation day's UTC midnight to seven days later, both shown in
		// local time.
		DateTime serverTS = TimeUtil.GetServerTS(UserRoleManager.Instance.userRoleInfo.srvData.create_time);
		DateTime dateTime4 = new DateTime(serverTS.Year, serverTS.Month, serverTS.Day, 0, 0, 0, DateTimeKind.Utc);
		DateTime dateTime5 = dateTime4.AddDays(7.0);
		dateTime4 = dateTime4.ToLocalTime();
		dateTime5 = dateTime5.ToLocalTime();
		this._lbTime.Text = string.Format("{0} {1} - {2}", new object[]
		{
			Localization.Instance.GetText("sign009"),
			dateTime4.ToString("MM/dd/yyyy"),
			dateTime5.ToString("MM/dd/yyyy")
		});
		for (int k = 0; k < this.Daytext.Length; k++)
		{
			// Day labels are numbered from 1 through the sign3 format.
			this.Daytext[k].text = string.Format(Localization.Instance.GetText("sign3"), k + 1);
		}
		// Reports the current award id to analytics on every refresh.
		SDK.SniperSDKMgr.GetInstance().gaManager.Sign7Day(this._award.id);
	}
}
