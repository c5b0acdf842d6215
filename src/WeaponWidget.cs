/*
 * Shows the primary or secondary weapon slot and routes clicks to weapon selection or weapon info,
 * with Booter unlock checks guarding each path. Init and OnChangeId set the owner and the slot
 * type. RefreshData resolves the weapon id from the user's server data and looks it up in
 * StorageManager. RefreshUI then shows either the empty-slot tip or the weapon's icon, name,
 * level, power and color.
 */
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;


public class WeaponWidget : WidgetBase {
	public Label weaponNameLabel;
	public Label weaponLvLabel;
	public Label weaponFireLabel;
	public Image weaponIcon;
	public Image weaponColorBg;
	public Label noWeaponTip; 
	public GameObject weaponObj; 
	public Image redImg;
	private WeaponData _weaponData;
	private int _id;
	private int _who;//0:自己,1:好友
	private WeaponPosType _weaponPosType = WeaponPosType.Primary;


	public override void Init (params object[] options)
	{
		_who = (int)options[0];
		_weaponPosType = (WeaponPosType)options[1];
		RefreshData ();
		RefreshUI();
	}

	public void OnChangeId(int who, WeaponPosType type)
	{
		_who = who;
		_weaponPosType = type;
		RefreshData ();
		RefreshUI();
	}

	/// <summary>
	/// An empty slot opens replacement; a filled slot goes through the upgrade path.
	/// </summary>
	public void ItemClicked()
	{
		if(null == _weaponData)
		{
			ReplaceBtnClicked();
		}
		else
		{
			UpgradeBtnClicked();
		}
	}

	public void ReplaceBtnClicked()
	{
		if (_weaponPosType == WeaponPosType.Primary)
		{
			if(!Booter.IsMainWeaponReplaceUnlocked)
			{
				Booter.OnLockClick("mainWeaponReplace");
				return;
			}
		}
		else if (_weaponPosType == WeaponPosType.Secondary)
		{
			if(!Booter.IsSecondWeaponUnlocked)
			{
				Booter.OnLockClick("secondWeapon");
				return;
			}
		}
		
		PageManager.Instance.GoPage("SelectWeaponPage", _who, _weaponPosType);
	}
	
	public void UpgradeBtnClicked()
	{
		// Primary, or the enum's zero value, is gated by the gun-upgrade unlock.
		if (_weaponPosType == WeaponPosType.Primary || _weaponPosType == 0)
		{
			if(!Booter.IsGunUpgradeUnlocked)
			{
				Booter.OnLockClick("gunUpgrade");
				return;
			}
		}
		else if (_weaponPosType == WeaponPosType.Secondary)
		{
			if(!Booter.IsSecondWeaponUnlocked)
			{
				Booter.OnLockClick("secondWeapon");
				return;
			}
		}

		// An empty slot that passes the gate falls back to ReplaceBtnClicked, which applies its
		// own unlock check.
		if(null == _weaponData)
		{
			ReplaceBtnClicked();
		}
		else
		{
			// The info page receives the weapon id read from server data, not the slot type.
			PageManager.Instance.GoPage("WeaponInfoPage", _id, false);
		}
	}
	
	public void Refresh()
	{
		RefreshData ();
		RefreshUI();
	}
	
	private void RefreshData()
	{
		// Data is loaded only when _who is 0; for any other value the slot is cleared, so it
		// shows empty and a click opens replacement for that who.
		if (_who == 0)
		{
			if (_weaponPosType == WeaponPosType.Primary)
			{
				_id = UserRoleManager.Instance.userRoleInfo.srvData.primary;	
				// TryGetValue leaves _weaponData null when the id is not stored, so the slot then
				// shows as empty.
				StorageManager.Instance.weaponDict.TryGetValue(_id,out _weaponData);
			}
			else
			{
				// Any type other than Primary reads the secondary id.
				_id = UserRoleManager.Instance.userRoleInfo.srvData.secondary;
				StorageManager.Instance.weaponDict.TryGetValue(_id,out _weaponData);
			}
		}
		else
		{
			_id = 0;
			_weaponData = null;
		}
	}
	
	private void RefreshUI()
	{
		// The red marker is cleared first, so it never stays on after switching to another owner
		// or to an empty slot.
		if (redImg != null)
		{
			redImg.gameObject.SetActive(false);
		}
		if (_weaponData == null)
		{
			noWeaponTip.gameObject.SetActive(true);
			weaponObj.SetActive(false);
			// An empty slot still fills the power label, with a white 0.
			weaponFireLabel.Text = string.Format("{0} <color=#FFFFFFFF>{1}</color>", Localization.Instance.GetText("info017"), "0");
			return;
		}
		Debug.Log("Name ===== " + _weaponData.name);
		noWeaponTip.gameObject.SetActive(false);
		weaponObj.SetActive(true);
		weaponIcon.overrideSprite = ResUtil.GetPropIconByIconName(_weaponData.propsCfg.icon);
		weaponNameLabel.Key = _weaponData.name;
		weaponLvLabel.Text = Localization.Instance.GetText("info004") + " " + _weaponData.Level;
		weaponFireLabel.Text = string.Format("{0} <color=#FFFFFFFF>{1}</color>", Localization.Instance.GetText("info017"), _weaponData.power.Value);
		weaponColorBg.color = ResUtil.GetLineColorByPropColor(_weaponData.GetWeaponColor());
		// The red marker shows only for the player's own weapon and only when redImg is assigned.
		if (_who == 0 && redImg != null)
		{
			redImg.gameObject.SetActive(true);
		}
	}
}
