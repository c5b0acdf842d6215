/*
 * Renders one secondary-weapon cell in the bag from a WeaponSkillData and a selected flag, and
 * reports clicks through events. Every confirm sends the weapon-change event. A first selection
 * also sends this cell, so the list can clear the previous cell's marker.
 */
using UnityEngine;
using Ixvovik;
using UnityEngine.UI;

public class SubWeaponInBag : WidgetBase {
	public Image s_qualty_fram;//星星
	public Label s_fire_value;//火力值
	public Label s_weapon_name;//武器名称				
	public Image s_gun_img;	//枪的图片
	
	public	Image s_gun_type_img;//枪的类型图片
	public	Label s_Grad_value;	//枪的等级
	public	Label s_weapon_lv;	//枪的打开等级
	public	Image s_weapon_selected;//枪的展示选择
	private WeaponSkillData weaponskill;		
	private bool IsSelected;	
	SubWeaponInBag subweib;
	public override void Init (params object[] options)
	{
		weaponskill = (WeaponSkillData)options [0];	
		IsSelected = (bool)options [1];	
		// Kept so the selection event can carry this cell to the listener, which later calls
		// subCancleSelected on it.
		subweib = this;
		RefreshUI ();
	}

	void RefreshUI ()
	{

		s_fire_value.Text =""+ weaponskill.power.Desc(true);
		s_weapon_lv.Text = "LV." + weaponskill.Level;
		s_weapon_name.Key = weaponskill.weaponInfo.name;
		s_gun_img.overrideSprite = ResUtil.GetWeaponSmallIconById(weaponskill.weaponInfo.id);
		s_gun_img.rectTransform.localScale = new Vector3(0.7f,0.7f,1f);
		s_qualty_fram.color = ResUtil.GetWeaponColorByPropColor(weaponskill.appraise);
		s_weapon_selected.gameObject.SetActive(IsSelected);
		s_gun_type_img.overrideSprite = ResUtil.GetWeaponPropIconByWeaponSubType(weaponskill, false);
		// Native size is applied before the 0.6 scale, so the icon ends at 60% of its sprite's
		// pixel size.
		s_gun_type_img.SetNativeSize();
		s_gun_type_img.rectTransform.localScale = new Vector3(0.6f,0.6f,1f);
	}
	public void WeaponChangeOKClick()
	{		
		EventDispatcher.SendEvent (UIEventKeyDef.UI_CWE_ChangeSecondWeapon, new object[]{weaponskill});
		if (!IsSelected) {
			IsSelected=true;
			EventDispatcher.SendEvent (UIEventKeyDef.UI_CWE_SubWeaponSelected, new object[]{subweib});
			RefreshUI ();
		}
	}
	public void subCancleSelected ()
	{
		IsSelected = false;
		s_weapon_selected.gameObject.SetActive (IsSelected);
	}
}
