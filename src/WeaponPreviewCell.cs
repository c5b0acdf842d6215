/*
 * Table cell that shows one WeaponData: Refresh takes it from options[0] and RefreshUI writes
 * rate, power, level, name, icon, type sign and color background.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class WeaponPreviewCell : UITableCell
{
	public Text rate;
	public Label fire;
	public Label lv;
	/// <summary>
	/// "new" hides the inherited Object.name, so name here refers to this Label.
	/// </summary>
	public new Label name;
	public Image sign;
	public Image icon;
	public Image colorBg;

	private WeaponData _weaponData;

	public override void Init()
	{
		base.Init();
	}

	public override void Refresh(params object[] options)
	{
		base.Refresh(options);
		_weaponData = (WeaponData)options[0];

		RefreshData();
		RefreshUI();
	}

	private void RefreshData()
	{
	}

	private void RefreshUI()
	{
		// A null entry leaves the cell showing whatever it displayed before.
		if (_weaponData == null)
		{
			return;
		}

		rate.text = _weaponData.appraise;
		fire.Text = "<color=#0bda66>" + Localization.Instance.GetText("info017") + "</color> " + _weaponData.power.Value;
		lv.Text = Localization.Instance.GetText("info004") + " " + _weaponData.props.lv;
		name.Key = _weaponData.name;
		icon.sprite = ResUtil.GetPropIconByIconName(_weaponData.propsCfg.icon);
		sign.sprite = ResUtil.GetWeaponTypeSign(_weaponData.weaponInfo.type);
		colorBg.color = ResUtil.GetColorByPropColor(_weaponData.GetWeaponColor());
	}
}
