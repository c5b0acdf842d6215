/*
 * Runs a Unity UI page: on start it marks survival mode as entered from the UI and shows the video
 * button only if the advertising manager allows the advertising record looked up by id. The shop
 * methods open the store page with argument 0 or 1, and PlayVideo pops a reward page with the gold
 * and gems the ad returns. Buy adds one advertising record's gem and gold to the player's money
 * row and sends that row as a sync update through DataManager, calling BuyCallBack on success.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using Ixvovik;

public class NewMissionPage : PageBase {
	public GameObject _button;
	static Action<AddMoney> ask;
	// Use this for initialization
	void Start () {
		SurvivalModePage.enterMode = SurvivalModePage.EnterMode.UIEnter;
		// Visibility is decided once, at start.
		if(AdvertisingManager.Instance.IsPlayVideo (DAO<Advertising>.GetById (7))){
			_button.SetActive (true);
		}
		else{
			_button.SetActive (false);
		}
	}
	// Update is called once per frame
	void Update () {
	}

	public override void Close ()
	{
		base.Close ();
	}

	public void ShopPage()
	{
		PageManager.Instance.PopPage("StorePageLS", new object[]{0});
	}

	public void ShopJewelPage()
	{
		PageManager.Instance.PopPage("StorePageLS", new object[]{1});
	}

	public void PlayVideo()
	{
		AdvertisingManager.Instance.PlayVideoAdvertisiment(AdvertisementType.TaskPageExcitation,value => {
			AddMoney money = value;
			PageManager.Instance.PopPage("NewAchievementsPopPage",new object[]{money.Gold,money.Gem});
		});
	}

	public void Buy()
	{
		JsonData param = new JsonData ();
		T_Player player = DAO<T_Player>.GetInfoWithCondition ("player", new object[]{"id",UserRoleManager.Instance.userRoleInfo.srvData.id});
		Advertising ad = DAO<Advertising>.GetById (6);
		int gemNum = ad.gem;
		int goldNum = ad.gold;

		T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithCondition (Constant.tbl_player_money, new object[]{"player_id",UserRoleManager.Instance.userRoleInfo.srvData.id});
		// The row is changed in memory first, so the sync carries the new totals.
		money.Diamond += gemNum;
		money.Gold += goldNum;
		JsonData syncMap = new JsonData ();
		syncMap = getDiamondInfoSyncMap (money);
		param ["sync"] = syncMap;
		param ["ec"] = 0;
		DataManager.Instance.handleData (param, true, false, succ => {
			BuyCallBack ();
		}, null);
	}

	public JsonData getDiamondInfoSyncMap(T_PlayerMoney pme)
	{
		JsonData syncMap = new JsonData ();
		JsonData updates = new JsonData ();
		JsonData bagInfos = new JsonData ();
		bagInfos ["tbl"] = Constant.tbl_player_money;
		// The row is sent as its ToString text.
		bagInfos ["data"] = pme.ToString();
		// Add makes updates a one-entry array, giving {"update":[{"tbl":…,"data":…}]}.
		updates.Add (bagInfos);
		syncMap ["update"]=updates;
		return syncMap;
	}

	public void BuyCallBack()
	{

	}
}
