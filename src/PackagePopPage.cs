/*
 * Gift-pack popup. Init takes a pack id and optional flags, loads the promotion row and picks a
 * weapon for the pack. It then shows or closes itself, activates one of several layouts and starts
 * the countdown. The weapon is chosen by filtering WeaponInfo rows by the pack's weapon rule,
 * sorting them by fire and taking the last. The panel can collapse to a small icon (CloseBtn) and
 * reopen (ClickInfo or the PackagePopPage_OpenInfo event), while two coroutines show the remaining
 * time and close the page when it runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Ixvovik;
using SDK;

public class PackagePopPage : PopPageBase
{
	public GameObject InfoObj,BigBg;
	bool IsClose = false;//点击关闭
	float Opentime = 0.25f;
	public float MoveSpeed = 0.5f;
	promotion pt;//礼包表
	WeaponInfo wi;

	Vector3 V3 = new Vector3 (-626f, 480f, 0);
	float CloseTime;//倒计时时间
	public GameObject tubiao;//小icon

	public float MinScale = 0.25f;//最小的缩放比

	public GameObject five;
	public GameObject One;
	public GameObject two_4;
	public GameObject Six;
	public GameObject Seven;

	public Text time;//倒计时
	public Image timeicon;//小icon倒计时时间
	public Text time2;
	public GameObject twicetip;
	public GameObject GiftPop;
	void Start () {
	}

	void OnEnable()
	{
		// While enabled, the page listens for external requests to reopen or close. Moving it to
		// last sibling makes it draw above its sibling UI.
		EventDispatcher.RegEvent("PackagePopPage_OpenInfo", OpenInfo);
		EventDispatcher.RegEvent("PackagePopPage_ClosePageFunction", ClosePageFunction);
		transform.SetAsLastSibling ();
	}

	void OnDisable()
	{
		EventDispatcher.UnRegEvent("PackagePopPage_OpenInfo", OpenInfo);
		EventDispatcher.UnRegEvent("PackagePopPage_ClosePageFunction", ClosePageFunction);
	}
	
	void Update ()
	{}

	object[] ClosePageFunction (bool hasCallback, object[] options)
	{
		Close ();
		return null;
	}
	bool TwiceSure = true;
	public override void Init(params object[] options)
	{
		if (options.Length > 0) {
			int packID = (int)options [0];//礼包表ID
			pt = DAO<promotion>.GetById (packID);
			CloseTime = pt.countdown;//默认为常驻两次购买
			int wid = 0;
			List<WeaponInfo> wString = new List<WeaponInfo> ();
			wString = DAO<WeaponInfo>.GetInfosWithSql ("select * from WeaponInfo where type_desc=" + 0);
			List<PurchaseItem> bString = new List<PurchaseItem> ();
			bString = DAO<PurchaseItem>.GetAllInfos ("PurchaseItem");
			bString.RemoveAll (p => p.shop_type!=1);

			// Trims the weapon list to as many entries as there are shop_type 1 purchase items;
			// e.g. 40 weapons and 25 such items leave the first 25 weapons.
			wString.RemoveRange (bString.Count, wString.Count - bString.Count);


			if (pt.weapon == 1) {//根据当前进度刷新1次
				int chapetid = StageManager.Instance.GetNewestChapterUnLocked ();
				wString.RemoveAll (p => DAO<PurchaseItem>.GetById (p.id).price_type == 1);
				// Keeps weapons whose purchase item is not price_type 1 and whose id has a
				// thousands digit equal to the newest unlocked chapter; e.g. 102522 gives 2522 /
				// 1000 = 2.
				wString.RemoveAll (p => DAO<PurchaseItem>.GetById (p.id).id % 10000 / 1000 != chapetid);
				wString.RemoveAll (p => p.s_type == 3);
				wString.RemoveAll (p=>p.id == 102522);//好枪刷新 剔除 自动狙击
				wString.RemoveAll (p=>p.id == 103024);//好枪刷新 剔除 纳米六管枪
			} else if (pt.weapon == 2) {//2次常驻
				// Drops weapons reported as unlocked that have an unlock type other than NoType.
				wString.RemoveAll (p => StoreManager.Instance.IsLockPurchase (p.id).islock == false&&StoreManager.Instance.IsLockPurchase (p.id).UnlockType!=UnLockType.NoType);
				wString.RemoveAll (p=>p.id == 102322);//好枪2 剔除 自动狙击
				wString.RemoveAll (p=>p.id == 103024);//好枪2 剔除 纳米六管枪
			} else if (pt.weapon != 0) {//直接赠送的枪
				wString.Clear ();
				wString.Add (DAO<WeaponInfo>.GetById (pt.weapon));
			}

			// Bubble sort ascending by fire, so the last entry has the highest fire and is the one
			// picked below.
			for (int i = 0; i < wString.Count; i++) {//把直接赠送的武器排除掉之后重新排序
				for (int j = 0; j < wString.Count - i - 1; j++) {
					if (wString [j].fire >= wString [j + 1].fire) {
						WeaponInfo temp = wString [j + 1];
						wString [j + 1] = wString [j];
						wString [j] = temp;
					}
				}
			}

			if (packID == 9) {//限时礼包
				wString.Clear ();
				wString.Add (DAO<WeaponInfo>.GetById (102322));
			}

			// An empty list gives weapon id 0.
			if (wString.Count != 0) {
				wid = wString [wString.Count - 1].id;
			} else {
				wid = 0;
			}

			// Both branches behave the same. A pack with weapon 0 shows the page with no weapon.
			// Otherwise the page closes if the player already holds the chosen weapon, and shows
			// if not.
			if (options.Length > 1) {
				if (pt.weapon == 0) {
					wid = 0;
					gameObject.SetActive (true);
				} else {
					WeaponData wd = StorageManager.Instance.GetWeaponData (wid);
					if (wd != null) {
						base.Close ();
					} else {
						gameObject.SetActive (true);
					}
				}
			} else {
				if (pt.weapon == 0) {
					wid = 0;
					gameObject.SetActive (true);
				} else {
					WeaponData wd = StorageManager.Instance.GetWeaponData (wid);
					if (wd != null) {
						base.Close ();
					} else {
						gameObject.SetActive (true);
					}
				}
			}
			if (!gameObject.activeSelf) {
				PushgitManager.Instance.CleverCD ();
			}
			
			wi = DAO<WeaponInfo> .GetById (wid);
			// packID picks the layout. Ids 1, 5, 6 and 8 have their own objects, and all others
			// use two_4. The chosen layout's Packagelweight receives the pack and weapon ids. Six
			// is null-checked because it may be unassigned.
			if (packID == 1) {
				if (Six != null)
					Six.SetActive (false);
				One.SetActive (true);
				five.SetActive (false);
				two_4.SetActive (false);
				Seven.SetActive (false);
				One.GetComponent<Packagelweight> ().Init (packID, wid);

			} else if (packID == 5) {
				if (Six != null)
					Six.SetActive (false);
				One.SetActive (false);
				five.SetActive (true);
				two_4.SetActive (false);
				Seven.SetActive (false);
				five.GetComponent<Packagelweight> ().Init (packID, wid);
			} else if (packID == 6) {
				if (Six != null) {
					Six.SetActive (true);
					Six.GetComponent<Packagelweight> ().Init (packID, wid);
				}
				One.SetActive (false);
				five.SetActive (false);
				two_4.SetActive (false);
				Seven.SetActive (false);
			} else if (packID == 8) {
				if (Six != null)
					Six.SetActive (false);
				One.SetActive (false);
				five.SetActive (false);
				two_4.SetActive (false);
				Seven.SetActive (true);
				Seven.GetComponent<Packagelweight> ().Init (packID, wid);
			}else {
				if (Six != null)
					Six.SetActive (false);
				One.SetActive (false);
				five.SetActive (false);
				two_4.SetActive (true);
				Seven.SetActive (false);
				two_4.GetComponent<Packagelweight> ().Init (packID, wid);
			}

			// An open pack with a countdown is recorded in PushgitManager; Close clears that
			// record.
			if (pt.countdown != 0 && gameObject.activeSelf) {
				PushgitManager.Instance.IsHaveLibao = true;
				PushgitManager.Instance.LibaoId = packID;
			}
		}

		// CloseTime stays 0 when no options are passed, so no countdown starts then.
		if (CloseTime > 0) {
			StartCoroutine ("ChangeTime");//开始中改中小倒计时
			StartCoroutine ("ChangePro");
		}

		// TwiceSure stays true unless a third option is given, and it decides whether the back
		// button asks for confirmation first.
		if (options.Length == 3)
			TwiceSure = (bool)options [2];//返回menu是否判断 购买成功

		SniperSDKMgr.GetInstance ().gaManager.GiftShow (pt.name);
	}

	public void RefreshUI()
	{//刷新礼包内容
		// A pack with no gold, diamond, weapon or prop makes this return early.
		if (pt.gold == 0 && pt.diamond == 0 && pt.weapon == 0 && pt.prop == 0) {
			return;
		}
		CurlanguageS curL = Localization.Instance._curl;
	}

	public void CloseBtn()
	{//点击叉号
		// On the first press, the Animator is removed and the panel shrinks instantly (zero-length
		// tweens) to the small icon. With no countdown, the page closes instead. A press while
		// collapsed closes the page.
		if (IsClose==false) {
			Destroy (InfoObj.GetComponent<Animator> ());
			IsClose = true;
			BigBg.SetActive(false);
			twicetip.gameObject.SetActive (false);
			GiftPop.gameObject.SetActive (true);
			InfoObj.transform.DOScale (new Vector3 (0, 0), 0).OnComplete (() => {
				if (CloseTime == 0f) {
					Close ();
				}
				tubiao.SetActive (true);
			});
			InfoObj.transform.DOMove (transform.position, 0);
		} else {
			Close ();
		}
	}

	IEnumerator ChangeTime()
	{//倒计时
		// Runs CloseTime+1 passes; e.g. CloseTime 30 gives 31. Each pass shows CloseTime minus
		// PushgitManager's cdtimer in both labels. Passes wait 1 s, or 0.1 s once the remainder is
		// 0 or less, and then the page closes.
		float lengh = CloseTime + 1f;
		time.transform.gameObject.SetActive (true);
		for (int i = 0; i < lengh; i++) {//当前时间有没有小于零
			float remain = CloseTime - PushgitManager.Instance.cdtimer;

			time.text = remain+"s";
			time2.text = remain+"s";
			if (remain<=0) {
				yield return new WaitForSeconds(.1f);
			}else{
				yield return new WaitForSeconds (1f);
			}
		}
		Close ();
		yield return null;
	}

	IEnumerator ChangePro()
	{//小倒计时
		// Drains timeicon from full to empty over CloseTime seconds of frame time; e.g. with 30 s,
		// the fill is 0.5 after 15 s. The loop never ends on its own, and Close stops it.
		float _time = CloseTime;
		float lengh = _time;
		while(true)
		{
			timeicon.fillAmount = _time / lengh;
			_time -= Time.deltaTime ;
			yield return new WaitForEndOfFrame ();
		}
	}

	public override void Close()
	{
		// Both coroutines were started by name, so stopping them by the same strings ends them
		// before the pack record is cleared.
		StopCoroutine ("ChangeTime");//关闭中改和小倒计时
		StopCoroutine ("ChangePro");
		PushgitManager.Instance.IsHaveLibao = false;
		PushgitManager.Instance.LibaoId = -1;
		base.Close ();
	}

	public void ClickInfo()
	{//小icon打开
		// Reopens a collapsed panel by tweening it back to full scale at the centre over MoveSpeed
		// seconds. The call is ignored when the panel is not collapsed.
		if (IsClose==true) {
			BigBg.SetActive (true);
			tubiao.SetActive (false);
			time.transform.gameObject.SetActive (true);
			IsClose = false;
			InfoObj.transform.DOScale (1, MoveSpeed);
			InfoObj.transform.DOLocalMove (Vector3.zero, MoveSpeed);
		}
	}

	public void OnCancleClick()
	{//点击返回按钮 （判断是否关闭）
		// With TwiceSure, GiftPop is swapped for the confirmation tip, and NotSure swaps it back.
		// Without it, this behaves like the close button.
		if (TwiceSure) {
			GiftPop.gameObject.SetActive (false);
			twicetip.gameObject.SetActive (true);
		} else {
			CloseBtn ();
		}
	}

	object[] OpenInfo (bool hasCallback, object[] options)
	{
		ClickInfo ();
		return null;
	}

	public void NotSure()
	{
		twicetip.gameObject.SetActive (false);
		GiftPop.gameObject.SetActive (true);
	}
}
