/*
 * Shows the reward popup for a claimed achievement, daily task, main task or recharge, or for a
 * raw payout given as bools and ints. Init clears the previous source and decides what options[0]
 * is. It then either adds reward rows at once or stores the source for RefreshUI to expand. Each
 * row is a copy of _objItem under _rtItems, filled by VipRewardsItemWidget. CoinAni and JewelAni
 * keep only their first child visible while the popup is open, and OnClickOk restores all children
 * before hiding or closing the page.
 */
using UnityEngine;
using Ixvovik;
using DG.Tweening;

public class AchivementAwardData
{
	public int id;
	public int count;
	public int rev;
}

public class AchievementsPopPage : PopPageBase {

	public UnityEngine.UI.Image _imgIcon;

	public Label _lbName;

	public UnityEngine.RectTransform _rtItems;

	public UnityEngine.GameObject _objItem;


	private Achivement _data;
	private DailyTask _DailyData;
	private MainTask _MainTask;
	private Recharge _Recharge;

	public UnityEngine.UI.Text lb_Text;

	public GameObject CoinAni;
	public GameObject JewelAni;
	private	bool	IsDouble;

	public GameObject Deletevideo;

	public override void  Init(params object[] options)
	{
		base.Init(options);
		// All sources are reset first, so a reused page does not draw the previous reward again in
		// RefreshUI.
		_data = null;
		_DailyData = null;
		_MainTask = null;
		_Recharge = null;
		IsDouble = false;
		if(options[0] is Achivement){
			_data = (Achivement)options [0];
		}else if(options[0] is DailyTask){
			_DailyData = (DailyTask)options [0];
		}else if(options[0] is Recharge){
			_Recharge = (Recharge)options[0];
			// A second option, when present, is a bool that doubles the recharge amount in
			// RefreshUI.
			if(options.Length == 2){
				IsDouble = (bool)options[1];
			}
		} else if (options[0] is MainTask) {
			_MainTask = (MainTask)options[0];
		} else if(options[0] is bool){
			if ((bool)options [0]) {
				int crystal = (int)options [1];
				int gold = (int)options [2];
				// When this lookup returns null, no weapon row is added.
				WeaponInfo winfo = DAO<WeaponInfo>.GetById ((int)options [3]);

				if (crystal > 0) {
					Add (900002, 0, crystal);
				}

				if (gold > 0) {
					Add (900001, 0, gold);
				}

				if (winfo != null) {
					Add (winfo.id, 0, 1);
				}

				// Child 0 is skipped so it stays as it was. Every later child is hidden before the
				// animation root is activated.
				for (int i = 0; i < CoinAni.transform.childCount; i++) {
					if(i == 0){
						continue;
					}
					CoinAni.transform.GetChild (i).gameObject.SetActive (false);
				}
				for (int i = 0; i < JewelAni.transform.childCount; i++) {
					if(i == 0){
						continue;
					}
					JewelAni.transform.GetChild (i).gameObject.SetActive (false);
				}

				JewelAni.gameObject.SetActive (true);
				CoinAni.gameObject.SetActive (true);
			} else {
				int gold = (int)options [1];
				int material = (int)options [2];
				int fruit = (int)options [3];
				int restore = (int)options [4];
				if (gold > 0) {
					Add (200001, 0, gold);
				}

				if (material > 0) {
					Add (200002, 0, material);
				}

				if (fruit > 0) {
					Add (200003, 0, fruit);
				}

				if (restore > 0) {
					Add (200004, 0, restore);
				}
			}

		}else if(options.Length == 1){
			// A single int option is a jewel amount, shown as item 900002 with only the jewel
			// animation.
			Add(900002 , 0 , (int)options[0]);
			for (int i = 0; i < JewelAni.transform.childCount; i++) {
				if(i == 0){
					continue;
				}
				JewelAni.transform.GetChild (i).gameObject.SetActive (false);
			}

			JewelAni.gameObject.SetActive (true);
		}else{
			// Otherwise the options are gold then jewel. Each nonzero amount adds a row and turns
			// on its own animation.
			int gold = (int)options [0];
			int jewel = (int)options [1];
			if(gold != 0){
				Add(900001 , 0 , gold);
			}
			if(jewel != 0){
				Add(900002 , 0 , jewel);
			}
			for (int i = 0; i < CoinAni.transform.childCount; i++) {
				if(i == 0){
					continue;
				}
				CoinAni.transform.GetChild (i).gameObject.SetActive (false);
			}
			for (int i = 0; i < JewelAni.transform.childCount; i++) {
				if(i == 0){
					continue;
				}
				JewelAni.transform.GetChild (i).gameObject.SetActive (false);
			}
			if(gold != 0){
				CoinAni.gameObject.SetActive (true);
			}
			if(jewel != 0){
				JewelAni.gameObject.SetActive (true);
			}
		}

		// For the bool and plain int payouts every source field is null, so RefreshUI adds nothing
		// more.
		RefreshUI ();
		UIAudioManager.Instance.PlayEffect(UIAudioDefs.Ef_Task_Receive);
	}

	void OnEnable()
	{
		// The event only reaches this page while it is active. Disabling the page also hides
		// Deletevideo again.
		EventDispatcher.RegEvent("AchievementsPopPage_ShowDeleteVideoAward", ShowDeleteVideoAward);
	}

	void OnDisable()
	{
		if (Deletevideo != null) {
			Deletevideo.SetActive (false);
		}
		EventDispatcher.UnRegEvent("AchievementsPopPage_ShowDeleteVideoAward", ShowDeleteVideoAward);

	}

	object[] ShowDeleteVideoAward(bool b , params object[] obj){
		if (Deletevideo != null) {
			Deletevideo.SetActive (true);
		}
		return null;
	}


	public void OnClickOk(){
		// Under these three parents the popup is hidden rather than closed. Its reward rows are
		// deactivated, and every animation child, including the ones Init hid, is switched back
		// on.
		if (transform.parent.name == "StorePageLS" || transform.parent.name == "winPage(Clone)" || transform.parent.name == "BattleUI") {
			this.gameObject.SetActive (false);
			int num = _rtItems.childCount;
			for (int i = 0; i < num; i++) {
				_rtItems.GetChild (i).gameObject.SetActive (false);
			}
			for (int i = 0; i < JewelAni.transform.childCount; i++) {
				JewelAni.transform.GetChild (i).gameObject.SetActive (true);
			}
			for (int i = 0; i < CoinAni.transform.childCount; i++) {
				CoinAni.transform.GetChild (i).gameObject.SetActive (true);
			}
		} else {
			Close ();
		}
	}

	private void RefreshUI()
	{
		if (_data != null) {
			_imgIcon.overrideSprite = ResUtil.GetAchievementIcon (_data.icon);
			if (_data.item1_id > 0) {
				Add (_data.item1_id, _data.item1_rev_id, _data.item1_num);
			}
			if (_data.item2_id > 0) {
				Add (_data.item2_id, _data.item2_rev_id, _data.item2_num);
			}
			if (_data.item3_id > 0) {
				Add (_data.item3_id, _data.item3_rev_id, _data.item3_num);
			}
			lb_Text.text = Localization.Instance.GetText ("task3");

		}
		if (_DailyData != null) {
			bool gold = false;
			bool jewel = false;
			_imgIcon.overrideSprite = ResUtil.GetAchievementIcon (_DailyData.icon);
			// Rewards are doubled when the player's daily task record has a nonzero Param3, so an
			// item1_num of 50 is added as 100.
			T_PlayerDailyTask pd = DAO<T_PlayerDailyTask>.GetInfoWithCondition ("player_daily_task", "task_id", _DailyData.id);
			int Times = 1;
			if(pd.Param3 != 0){
				Times = 2;
			}
			if (_DailyData.item1_id > 0) {
				if (_DailyData.item1_id == 900001) {
					gold = true;
				}
				if (_DailyData.item1_id == 900002) {
					jewel = true;
				}

				Add (_DailyData.item1_id, _DailyData.item1_rev_id, _DailyData.item1_num * Times);
			}
			if (_DailyData.item2_id > 0) {
				if (_DailyData.item2_id == 900001) {
					gold = true;
				}
				if (_DailyData.item2_id == 900002) {
					jewel = true;
				}
				Add (_DailyData.item2_id, _DailyData.item2_rev_id, _DailyData.item2_num * Times);
			}
			if (_DailyData.item3_id > 0) {
				if (_DailyData.item3_id == 900001) {
					gold = true;
				}
				if (_DailyData.item3_id == 900002) {
					jewel = true;
				}
				Add (_DailyData.item3_id, _DailyData.item3_rev_id, _DailyData.item3_num * Times);
			}
			for (int i = 0; i < CoinAni.transform.childCount; i++) {
				if(i == 0){
					continue;
				}
				CoinAni.transform.GetChild (i).gameObject.SetActive (false);
			}
			for (int i = 0; i < JewelAni.transform.childCount; i++) {
				if(i == 0){
					continue;
				}
				JewelAni.transform.GetChild (i).gameObject.SetActive (false);
			}
			// With both coin and jewel rewards, coins start now and jewels 0.1 s later. The tween
			// moves the page to its own position, so it only serves as a timer.
			if (jewel && gold) {
				CoinAni.gameObject.SetActive (true);
				transform.DOLocalMove(transform.localPosition , 0.1f , false).OnComplete(() => {
					JewelAni.gameObject.SetActive (true);
				});
			} else {
				if(jewel){
					JewelAni.gameObject.SetActive (true);
				}
				if(gold){
					CoinAni.gameObject.SetActive (true);
				}
			}

			lb_Text.text = Localization.Instance.GetText ("task3");
		}
		if(_MainTask != null){
			_imgIcon.overrideSprite = ResUtil.GetAchievementIcon (_MainTask.icon);
			if (_MainTask.item1_id > 0) {
				Add (_MainTask.item1_id, _MainTask.item1_rev_id, _MainTask.item1_num);
			}
			if (_MainTask.item2_id > 0) {
				Add (_MainTask.item2_id, _MainTask.item2_rev_id, _MainTask.item2_num);
			}
			if (_MainTask.item3_id > 0) {
				Add (_MainTask.item3_id, _MainTask.item3_rev_id, _MainTask.item3_num);
			}
			lb_Text.text = Localization.Instance.GetText ("task3");
		}

		if (_Recharge != null) {
			int Times = 1;
			if(IsDouble){
				Times = 2;
			}
			// Diamond takes precedence over gold, so a recharge yields one row. Diamond 60 with
			// IsDouble gives 120 of item 900002, and the gold is not shown.
			if (_Recharge.diamond > 0) {
				Add (900002, 0, _Recharge.diamond * Times);
				JewelAni.gameObject.SetActive (true);
			} else if (_Recharge.gold > 0) {
				Add (900001, 0, _Recharge.gold * Times);
				CoinAni.gameObject.SetActive (true);
			}

			lb_Text.text = Localization.Instance.GetText ("float041");
		}
	}

	private void Add(int id , int revId, int num)
	{
		GameObject go = GameObject.Instantiate(_objItem);
		RectTransform rt = go.GetComponent<RectTransform>();
		// False keeps the prefab's local layout instead of preserving its world position, so the
		// row lays out inside _rtItems.
		rt.SetParent(_rtItems,false);
		go.SetActive(true);

		VipRewardsItemWidget itemWidget = go.GetComponent<VipRewardsItemWidget>();
		itemWidget.Init(id,revId,num);
	}
}
