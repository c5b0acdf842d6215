/*
 * Drives a panel of three consumable slots, the equipped primary weapon icon and a row of
 * highlight images. Each slot's item id comes from the player's primarySkill, secondarySkill or
 * tertiaryskill. A slot shows its icon and equipped count when that count is above zero, otherwise
 * its NoStage object. Handlers registered while enabled let other code redraw the slots or the
 * weapon icon, or move the highlight. Start draws both once.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;


public class SurvivalLeftCtrl : MonoBehaviour {

	public Image prop1;
	public Text propnum1;
	public GameObject stage1;
	public GameObject NoStage1;
	public Image prop2;
	public Text propnum2;
	public GameObject stage2;
	public GameObject NoStage2;
	public Image prop3;
	public Text propnum3;
	public GameObject stage3;
	public GameObject NoStage3;
	private PropInfo PropInfo1 = new PropInfo();
	private PropInfo PropInfo2 = new PropInfo();	
	private PropInfo PropInfo3 = new PropInfo();	
	public Image[] Light;
	public Image WeaponSprite;
	void Start () {
		// Start runs after the first OnEnable, so the handlers are already registered when this
		// first draw happens.
		RefreshUI (false, null);
		RefreshWeapon (false, null);
	}
	
	void OnEnable(){
		EventDispatcher.RegEvent ("SurvivalLeftCtrl", Hightlight);
		// RefreshUI and RefreshWeapon double as event handlers, which is why they take (bool,
		// object[]) and return null.
		EventDispatcher.RegEvent ("SurvivalLeftRefreshUI", RefreshUI);
		EventDispatcher.RegEvent ("SurvivalLeftRefreshWeapon", RefreshWeapon);
	}

	void OnDisable(){
		EventDispatcher.UnRegEvent ("SurvivalLeftCtrl", Hightlight);
		EventDispatcher.UnRegEvent ("SurvivalLeftRefreshUI", RefreshUI);
		EventDispatcher.UnRegEvent ("SurvivalLeftRefreshWeapon", RefreshWeapon);
	}

	void Update () {
	}

	public object[] RefreshUI (bool hasCallback, object[] options = null)
	{

		PurchaseItem purchaseInfo01 = DAO<PurchaseItem>.GetById (UserRoleManager.Instance.userRoleInfo.srvData.primarySkill);
		PurchaseItem purchaseInfo02 = DAO<PurchaseItem>.GetById (UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill);
		PurchaseItem purchaseInfo03 = DAO<PurchaseItem>.GetById (UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill);
		
		if (purchaseInfo03 != null) {
			// The bool result is ignored. On a missing id the out argument still replaces the
			// field, with the type's default value.
			StorageManager.Instance.consumableDict.TryGetValue (purchaseInfo03.id, out PropInfo3);			
			if(PropInfo3.equipedCount > 0){
				stage3.SetActive (true);
				NoStage3.SetActive (false);
				prop3.sprite = ResUtil.GetItemBigIconById (purchaseInfo03.icon);
				propnum3.text = PropInfo3.equipedCount.ToString ();
			}else{
				stage3.SetActive (false);
				NoStage3.SetActive (true);
			}
		}
		if (purchaseInfo03 == null) {
			stage3.SetActive (false);
			NoStage3.SetActive (true);
		}

		// Four mutually exclusive branches handle slots 1 and 2, one for each null combination of
		// the two lookups, so each slot is set exactly once per call.
		if (purchaseInfo01 != null && purchaseInfo02 != null) {	
			StorageManager.Instance.consumableDict.TryGetValue (purchaseInfo02.id, out PropInfo2);	
			StorageManager.Instance.consumableDict.TryGetValue (purchaseInfo01.id, out PropInfo1);
			if(PropInfo1.equipedCount > 0){
				stage1.SetActive (true);
				NoStage1.SetActive (false);
				prop1.sprite = ResUtil.GetItemBigIconById (purchaseInfo01.icon);
				propnum1.text = PropInfo1.equipedCount.ToString ();
			}else{
				stage1.SetActive (false);
				NoStage1.SetActive (true);
			}

			if(PropInfo2.equipedCount > 0){
				stage2.SetActive (true);
				NoStage2.SetActive (false);
				prop2.sprite = ResUtil.GetItemBigIconById (purchaseInfo02.icon);
				propnum2.text = PropInfo2.equipedCount.ToString ();
			}else{
				stage2.SetActive (false);
				NoStage2.SetActive (true);
			}
		} 
		if (purchaseInfo01 != null && purchaseInfo02 == null) {	
			StorageManager.Instance.consumableDict.TryGetValue (purchaseInfo01.id, out PropInfo1);
			if(PropInfo1.equipedCount > 0){
				stage1.SetActive (true);
				NoStage1.SetActive (false);
				prop1.sprite = ResUtil.GetItemBigIconById (purchaseInfo01.icon);
				propnum1.text = PropInfo1.equipedCount.ToString ();
			}else{
				stage1.SetActive (false);
				NoStage1.SetActive (true);
			}
			stage2.SetActive (false);
			NoStage2.SetActive (true);					
		} 
		if (purchaseInfo01 == null && purchaseInfo02 != null) {	
			StorageManager.Instance.consumableDict.TryGetValue (purchaseInfo02.id, out PropInfo2);			
			if(PropInfo2.equipedCount > 0){
				stage2.SetActive (true);
				NoStage2.SetActive (false);
				prop2.sprite = ResUtil.GetItemBigIconById (purchaseInfo02.icon);
				propnum2.text = PropInfo2.equipedCount.ToString ();
			}else{
				stage2.SetActive (false);
				NoStage2.SetActive (true);
			}
			stage1.SetActive (false);
			NoStage1.SetActive (true);		
		} 
		if (purchaseInfo01 == null && purchaseInfo02 == null) {	
			stage1.SetActive (false);
			stage2.SetActive (false);	
			NoStage1.SetActive (true);
			NoStage2.SetActive (true);	
		} 
		return null;
	}

	object[] RefreshWeapon (bool hasCallback, object[] options)
	{
		WeaponData wd = StorageManager.Instance.GetWeaponData (UserRoleManager.Instance.userRoleInfo.srvData.primary);
		Props props= StorageManager.Instance.GetProps (wd.weaponInfo.id);
		// The icon is resolved through a chain: the primary weapon id gives WeaponData, its weapon
		// info id gives Props, and the Props id gives the PurchaseItem holding the icon name.
		PurchaseItem pd = DAO<PurchaseItem>.GetById (props.id);
		WeaponSprite.sprite = ResUtil.GetPropIconByIconName (pd.icon, true, false);
		return null;
	}

	object[] Hightlight (bool hasCallback, object[] options)
	{
		for (int i=0; i<Light.Length; i++) {
			// options[0] must be a boxed int, and only Light[index] is enabled. With index 1 and
			// three lights, only the middle one turns on. An index outside the array leaves all of
			// them off.
			if((int)options[0]==i){
				Light[i].enabled = true;
			}else{
				Light[i].enabled = false;
			}
		}
		return null;
	}

}
