/*
 * Shows one weapon card and its equip state. init fills the icon, localized name and power from a
 * WeaponData. RefreshUi then compares that weapon with the player's primary and, together with
 * IsPitchOn, picks which of the highlight, info image, equipped label and equip button show.
 * Equipbtn asks storage to equip the weapon as primary. On success it broadcasts events that
 * refresh other panels, then redraws the card.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class Weaponshow : MonoBehaviour {

	public Text WeaponName;
	public Image WeaponSprite;
	public Text WeaponPower;
	public Image EquipButton;
	public Text Equippedtext;
	private WeaponData data;
	public Image InfoImage;
	public Image Yellow;
	public Sprite yellow;
	public Image BG;
	public Sprite bg;
	public Image EquipBtn;
	public Sprite equipbtn;
	int i =0;
	bool IsEquipped;
	public Image HightLight;
	
	bool first = true;
	public bool IsPitchOn;
	
	void Start () {
	}
	
	public void init(params object[] options)
	{
		// RefreshImage bumps this counter, so the sprite swap runs only on the first init of this
		// instance.
		if (i==0) {
			RefreshImage ();
		}	
		data = (WeaponData)options [0];
		Props props= StorageManager.Instance.GetProps (data.weaponInfo.id);
		PurchaseItem pd = DAO<PurchaseItem>.GetById (props.id);
		WeaponSprite.sprite = ResUtil.GetPropIconByIconName (pd.icon, true, false);
		WeaponName.text = Localization.Instance.GetText (data.weaponInfo.name);
		WeaponPower.text = data.power.Value.ToString ();
		RefreshUi ();
	}

	void RefreshImage(){
		i ++;
		Yellow.sprite = yellow;
		BG.sprite = bg;
		EquipBtn.sprite = equipbtn;
	}
	
	void Update () {
		
	}
	
	public void RefreshUi() {
		WeaponData wd = StorageManager.Instance.GetWeaponData (UserRoleManager.Instance.userRoleInfo.srvData.primary);
		
		if (data.weaponInfo.id == wd.weaponInfo.id) {
			IsEquipped = true;
		}else {
			IsEquipped = false;
		}
		if (IsEquipped) {
			if (IsPitchOn)
			{
				HightLight.enabled = true;
				InfoImage.enabled = true;
				Equippedtext.enabled = true;
				EquipButton.enabled = false;
			}
			else{
				HightLight.enabled = false;
				InfoImage.enabled = false;
				Equippedtext.enabled = false;
				EquipButton.enabled = false;
				
			}
			// The first refresh that finds this weapon equipped forces the highlighted state once,
			// even when IsPitchOn is false.
			if (first) {
				HightLight.enabled = true;
				InfoImage.enabled = true;
				Equippedtext.enabled = true;
				EquipButton.enabled = false;
				first = false;
			}
			// Whatever the branches above chose, an equipped weapon always shows its equipped
			// label.
			Equippedtext.enabled = true;
		}
		else if (IsPitchOn)
		{
			HightLight.enabled = true;
			InfoImage.enabled = true;
			Equippedtext.enabled = false;
			EquipButton.enabled = true;
		}	
		else{
			HightLight.enabled = false;
			InfoImage.enabled = false;
			Equippedtext.enabled = false;
			EquipButton.enabled = false;
			
		}
		
	}
	
	public void weaponinfobtn()	{
		int A1 = data.weaponInfo.id;
		string A2 = A1.ToString();
		
		// Replaces the id with the PurchaseItem order minus one, so order 3 is passed to the page
		// as 2.
		A1= DAO<PurchaseItem>.GetById(data.weaponInfo.id).order-1;
		PageManager.Instance.GoPage("WeaponSystemPage",new object[] {A1,data,transform.GetSiblingIndex()});
	}
	public void click(){
		EventDispatcher.SendEvent ("clickweapon", new object[]{transform.GetSiblingIndex()});
	}
	public void Equipbtn(){
		StorageManager.Instance.ReqEquipWeaponChange (0, WeaponPosType.Primary, data.props.id, 
		                                              () => { EventDispatcher.SendEvent ("clickweapon", new object[]{transform.GetSiblingIndex ()}); 
			// Runs only in the request's success callback. The error callback is empty, so a
			// failure leaves this card unchanged.
			EventDispatcher.SendEvent ("SurvivalLeftRefreshWeapon");EventDispatcher.SendEvent ("WeaponEquipChangeStageInfo");RefreshUi ();},(int ec, string em) =>{}
		                                              );
	}
}
