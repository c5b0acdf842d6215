/*
 * Shows the player's level, experience and energy on a Unity UI panel, reading every value from
 * UserRoleManager and redrawing everything in ShowUI. ShowUI runs on enable, on the "ShowLevelEP"
 * event, and in the first LateUpdate after OnDisable sets the dirty flag. Energy is drawn as pips,
 * using either the VIP or the non-VIP image set. Changes to the pips are animated with DOTween:
 * SetExp runs after a redraw, and EPAni runs after the "UserInforWidget_ShowEPAni" event. When
 * energy is zero, a coroutine counts down to the next refill and then raises "ShowLevelEP" again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UserInforWidget : MonoBehaviour
{
	[SerializeField]Text _lvLabel;
	[SerializeField]Text _nameLabel;
	[SerializeField]Text _battlePowerLabel;
	[SerializeField]Text _fireLabel;
	[SerializeField]Ixvovik.ProgressBar _lvProgress;
	public Text ExpText;
	public Text VitText;
	[SerializeField]PlayerIconWidget _playerIcon;

	private int _lansquenetId;

	private int _id;

	private WeaponData _weaponData;

	public bool _islansquenet1=false;
	public bool _islansquenet2=false;
	public bool _islansquenet3=false;
	/// <summary>
	/// Set in OnDisable and cleared by the next LateUpdate call, which redraws the panel once.
	/// </summary>
	bool _isDirty=false;

	public Text EpText;
	public Image[] EpImage;
	public Color HaveEp;
	public Color NoHaveEp;
	public Color VIPEP;
	/// <summary>
	/// Static, so it is shared by every instance. While true, ShowUI sets the pips directly instead
	/// of animating the difference.
	/// </summary>
	public static bool IsFirst=true;
	public Image UpEPIcon;

	public GameObject VipEpObj;
	public GameObject NoVipObj;
	public Image[] VipEpImage;
	public Image[] NoVipImage;

	public GameObject[] _wuxian;

	/// <summary>
	/// Element 0 is a direction flag (0 for a rise, 1 for a drop) and the rest are pip indices.
	/// ShowEPAni fills it and EPAni consumes it.
	/// </summary>
	List<int> Cur_ep=new List<int>();

	public GameObject[] NoHavaTili;
	public GameObject[] HaveTili;
	public Text[] EpTime;
	/// <summary>
	/// Seconds left until the refill, taken from willtime minus currnettime and counted down by
	/// TImeChange.
	/// </summary>
	int ClipTime; 

	/// <summary>
	/// Event handler that ignores its arguments, redraws the panel and returns null.
	/// </summary>
	object[] ShowLevelEP(bool hasCallback, params object[] options)
	{
		ShowUI ();
		return null;
	}
	public GameObject[] Effectobj;
	/// <summary>
	/// Redraws first, then subscribes to the same three sources that OnDisable unsubscribes from.
	/// </summary>
	public void OnEnable ()
	{
		ShowUI ();
		PushgitManager.Instance.EpInfinite+=ShowEpInfinite;
		EventDispatcher.RegEvent("ShowLevelEP",ShowLevelEP);
		EventDispatcher.RegEvent ("UserInforWidget_ShowEPAni", ShowEPAni);
	}
	/// <summary>
	/// Acts only when the flag turns false, resetting the manager with Write(0, 0f).
	/// </summary>
	public void ShowEpInfinite(bool value){
		if (!value) {
			PushgitManager.Instance.Write (0, 0f);
		}
	}
	/// <summary>
	/// Index 0 clears all three flags and 1 to 3 sets exactly one. Any other index leaves the flags
	/// as they were.
	/// </summary>
	public void Btn_ChangePower(int index){
		switch (index) {
		case 0:
			_islansquenet1=false;
			_islansquenet2=false;
			_islansquenet3=false;
			break;
		case 1:
			_islansquenet1=true;
			_islansquenet2=false;
			_islansquenet3=false;
			break;
		case 2:
			_islansquenet1=false;
			_islansquenet2=true;
			_islansquenet3=false;
			break;
		case 3:
			_islansquenet1=false;
			_islansquenet2=false;
			_islansquenet3=true;
			break;
		}
	}

	void ShowUI ()
	{
		// Effects are shown while energy is 1 or less.
		if (UserRoleManager.Instance.userRoleInfo.srvData.ep <= 1) {
			for (int i = 0; i < Effectobj.Length; i++) {
				Effectobj [i].SetActive (true);
			}
		} else {
			for (int i = 0; i < Effectobj.Length; i++) {
				Effectobj [i].SetActive (false);
			}
		}
		UserRoleInfo userInfo = UserRoleManager.Instance.userRoleInfo;

		_lvLabel.text = Ixvovik.Localization.Instance.GetText ("mp2") + string.Empty + userInfo.srvData.lv;


		_lvProgress.SetProgress (userInfo.GetLvProgress ());
		float currExp = UserRoleManager.Instance.userRoleInfo.srvData.exp;
		// Builds text such as "120/300" against the requirement for the next level.
		float necessaryExp = UserRoleInfo.GetNeedExpByLv (UserRoleManager.Instance.userRoleInfo.srvData.lv + 1);
		if (ExpText != null) {
			ExpText.text = currExp + "/" + necessaryExp;
		}
		float EP=UserRoleManager.Instance.userRoleInfo.srvData.ep;
		float MaxEp=UserRoleManager.Instance.userRoleInfo.GetMaxEp ();
		EpText.text = EP.ToString () + "/" + MaxEp.ToString ();
		// The clamp comes after the text, so energy 14 with a max of 10 still reads "14/10" while
		// at most 10 pips are filled.
		if (EP > 10) {
			EP = 10;
		}

		// EpImage is reassigned on every redraw, so SetExp and ShowEPAni work on whichever set was
		// chosen last.
		if (FrameWork.Commercialization.VipController.Instance.isVip) {
			EpImage = VipEpImage;
			VipEpObj.SetActive (true);
			NoVipObj.SetActive (false);
		} else {
			EpImage = NoVipImage;
			VipEpObj.SetActive (false);
			NoVipObj.SetActive (true);
		}

		if (EpImage.Length > 0) {
			// Hides every pip by scaling it to zero, then fills the first EP pips.
			if (IsFirst) {
				for (int i = 0; i < EpImage.Length; i++) {
					EpImage [i].color = NoHaveEp;
					EpImage [i].transform.localScale = new Vector3 (0f, 0f, 0f);
				}

				for (int i = 0; i < EP; i++) {
					if (EpImage.Length > 0) {
						EpImage [i].color = HaveEp;
						EpImage [i].transform.localScale = Vector3.one;
					}
				}
			} else {
				// Pips at full scale count as currently shown. With EP 7 and 4 full pips, value is
				// 3 and SetExp animates a rise; a negative value animates a drop.
				float clean=0;
				float have=0;
				for (int i = 0; i < EpImage.Length; i++) {
					if (EpImage [i].transform.localScale != Vector3.one) {
						clean++;
					} else {
						have++;
					}
				}
				float too=EP;
				float value = too - have;

				StartCoroutine (SetExp (value));
			}

		}


		for (int i = 0; i < EP; i++) {
			if (i >= 10 && EpImage.Length>0) {
				EpImage [i].color = VIPEP;
			}
		}
		EventDispatcher.SendEvent ("SurvivalModePage_Closetili");
		for (int i = 0; i < _wuxian.Length; i++) {
			_wuxian [i].SetActive (PushgitManager.Instance.IsMaxEp);
		}

		// Stopping by name halts any TImeChange started earlier by name, so at most one countdown
		// runs.
		if (HaveTili.Length > 0) {
			ClipTime = (int)(UserRoleManager.Instance.willtime - UserRoleManager.Instance.currnettime);
			StopCoroutine ("TImeChange");
			if (UserRoleManager.Instance.userRoleInfo.srvData.ep > 0) {
				for (int i = 0; i < HaveTili.Length; i++) {
					HaveTili [i].SetActive (true);

				}
				for (int i = 0; i < NoHavaTili.Length; i++) {
					NoHavaTili [i].SetActive (false);
				}
			} else {
				for (int i = 0; i < HaveTili.Length; i++) {
					HaveTili [i].SetActive (false);

				}
				for (int i = 0; i < NoHavaTili.Length; i++) {
					NoHavaTili [i].SetActive (true);
				}
				StartCoroutine ("TImeChange");
			}
		}
	}

	/// <summary>
	/// Each second writes mm:ss into every EpTime label (125 gives "02:05") and decrements,
	/// clamping at 0. Once 0 is reached after the wait, it sends "ShowLevelEP" so the panel
	/// redraws, and then ends.
	/// </summary>
	IEnumerator TImeChange(){
		while (true) {
			Debug.Log ("eptime is zero!!!!!");
			int minous = ClipTime / 60;
			int seconds = ClipTime % 60;
			for (int i = 0; i < EpTime.Length; i++) {
				EpTime [i].text = minous.ToString ().Length == 1 ? "0" + minous : minous.ToString ();
				EpTime [i].text += ":";
				EpTime [i].text += seconds.ToString ().Length == 1 ? "0" + seconds : seconds.ToString ();
			}

			ClipTime--;

			if (ClipTime < 0) {
				ClipTime = 0;
			}
			yield return new WaitForSeconds (1);
			if (ClipTime <= 0) {
				EventDispatcher.SendEvent ("ShowLevelEP");
				break;
			}
		}
	}

	/// <summary>
	/// Walks the pips from last to first and stops after |value| pips, whether or not each was
	/// animated. Only pips already at full scale are tweened: a rise pulses them to 1.2 and back, a
	/// drop shrinks them to zero.
	/// </summary>
	IEnumerator SetExp(float value){
		if (value > 0) {
			float clean = value;
			for (int i = EpImage.Length-1; i >=0; i--) {
				clean--;

				if (EpImage [i].transform.localScale == Vector3.one) {
					// Local copy so the completion callback captures this iteration's index.
					int index = i;
					EpImage [i].transform.DOScale (new Vector3 (1.2f, 1.2f, 1.2f), 1f).OnComplete (() => {
						EpImage [index].transform.DOScale (Vector3.one, 0.25f);
					});
				}

				if (clean <= 0) {
					break;
				}
			}
		}

		if (value < 0) {
			float clean = value;
			for (int i = EpImage.Length-1; i >=0; i--) {
				clean++;

				if (EpImage [i].transform.localScale == Vector3.one) {
					int index = i;
					EpImage [i].transform.DOScale (new Vector3 (0f, 0f, 0f), 1f).OnComplete (() => {
						EpImage [index].transform.DOScale (new Vector3 (0f, 0f, 0f), 0.25f);
					});
				}


				if (clean >= 0) {
					break;
				}
			}


		}
		// Yields once; the tweens keep running on their own.
		yield return null;
	}



	void OnDisable ()
	{
		EventDispatcher.UnRegEvent("ShowLevelEP",ShowLevelEP);
		EventDispatcher.UnRegEvent ("UserInforWidget_ShowEPAni", ShowEPAni);
		// Guarded because the manager instance may already be gone while objects are being torn
		// down.
		if (PushgitManager.Instance != null) {
			PushgitManager.Instance.EpInfinite -= ShowEpInfinite;
		}
		_isDirty = true;
	}


	void LateUpdate ()
	{
		if (_isDirty) {
			_isDirty = false;
			this.ShowUI ();
		}
	}

	public void OnEnterWeaponInfoPage ()
	{
		PageManager.Instance.GoPage ("WeaponInfoPage", _id, true);
	}

	/// <summary>
	/// Opens "VIPGameClubPage" when energy is at or above the max or the manager's max-energy flag
	/// is set; otherwise it pops "PopTiliPage".
	/// </summary>
	public void PopTili ()
	{
		if (UserRoleManager.Instance.userRoleInfo.srvData.ep >= UserRoleManager.Instance.userRoleInfo.GetMaxEp ()) {
			PageManager.Instance.PopPage ("VIPGameClubPage");
			return;
		}
		if (PushgitManager.Instance.IsMaxEp) {
			PageManager.Instance.PopPage ("VIPGameClubPage");
			return;
		}
		PageManager.Instance.PopPage ("PopTiliPage");
	}

	/// <summary>
	/// options[0] is the new energy and options[1] the old, both unboxed as int. A rise from 3 to 5
	/// builds [0,3,4] and hides pips 3 and 4. A drop from 5 to 2 builds [1,4,3,2].
	/// </summary>
	object[] ShowEPAni(bool hasCallback,params object[] options){
		Cur_ep.Clear ();
		// Stops any running EPAni so that only one coroutine consumes Cur_ep.
		StopCoroutine ("EPAni");
		int CurEP = (int)options [0];
		int LastEp = (int)options [1];
		// Energy can pass the pip count (bought energy goes over the cap); the pips show up to it.
		CurEP = Mathf.Min (CurEP, EpImage.Length);
		LastEp = Mathf.Min (LastEp, EpImage.Length);
		bool isDown = true;
		if (CurEP - LastEp > 0) {
			isDown = true;
		} else {
			isDown = false;
		}

		if (CurEP - LastEp != 0) {
			
			if (isDown) {
				Cur_ep.Add (0);
				for (int i = 0; i < CurEP - LastEp; i++) {
					int temp = LastEp;
					int Int = temp + i;
					Cur_ep.Add (Int);
					EpImage [Int].gameObject.SetActive (false);
				}
				StartCoroutine ("EPAni");
			} else {
				Cur_ep.Add (1);
				for (int i = 0; i < LastEp - CurEP; i++) {
					int temp = LastEp - 1;
					int Int = temp - i;
					Cur_ep.Add (Int);
					EpImage [Int].gameObject.SetActive (false);
				}
				StartCoroutine ("EPAni");

			}

		} 
		return null;
	}
	/// <summary>
	/// On a rise, flashes UpEPIcon to half alpha and back, then reveals the pips one every 0.2s
	/// with a pulse. On a drop, each pip is shown filled, then fades to NoHaveEp and shrinks to
	/// 0.75, one every 0.75s.
	/// </summary>
	IEnumerator EPAni(){
		int id = Cur_ep [0];
		Cur_ep.RemoveAt (0);
		if(id==0){
			if (UpEPIcon != null) {
				Color color = UpEPIcon.color;
				color.a = 0.5f;
				UpEPIcon.DOColor (color, 0.5f).OnComplete (() => {
					color.a = 0f;
					UpEPIcon.DOColor (color, 0.5f);
				});
			}
			for (int i = 0; i < Cur_ep.Count; i++) {
				int a = Cur_ep [i];
				EpImage [a].gameObject.SetActive (true);
				// a is declared inside the loop, so each callback keeps its own pip index.
				EpImage [a].transform.DOScale (new Vector3 (1.2f, 1.2f, 1.2f), 0.2f).OnComplete (() => {
					EpImage[a].transform.DOScale (Vector3.one,0.1f);
				});
				yield return new WaitForSeconds (0.2f);
			}
		}else{
			for (int i = 0; i < Cur_ep.Count; i++) {
				int a = Cur_ep [i];
				EpImage [a].gameObject.SetActive (true);
				EpImage [a].DOColor (HaveEp,0f);
				EpImage [a].transform.DOScale (1f, 0f).OnComplete (() => {
					EpImage[a].DOColor (NoHaveEp,0.75f);
					EpImage[a].transform.DOScale (new Vector3(0.75f, 0.75f,0.75f),1f).OnComplete (() => {
						EpImage[a].transform.DOScale(new Vector3(0.75f, 0.75f,0.75f),0.25f);
					});
				});
				yield return new WaitForSeconds (0.75f);
			}
		}
		yield return null;
	}
}
