/*
 * Success popup for a weapon exchange. Init reads the weapon's server id from options[0] and
 * fetches its WeaponData, then shows its type, its name colored by appraise, and its star level;
 * nothing is filled in when no data is found.
 */
using UnityEngine;

public class ExchangeWeaponSuccPopPage : PopPageBase
{
    public Label congraturationWord;
    public Label weaponTypeName;
    public Label weaponName;
    public StarLvWidget _starLvWidget;

    private int _weaponSrvId;
    private WeaponData _weaponData;

    public override void Init(params object[] options)
    {
        base.Init(options);
        _weaponSrvId = (int)options[0];
        RefreshData();
        RefreshUI();
    }

    /// <summary>
    /// Left empty, so the generic close path does nothing here; OKBtnClicked calls the base Close
    /// directly.
    /// </summary>
    public override void Close()
    {
    }

    public void OKBtnClicked()
    {
        base.Close();
    }

    private void RefreshData()
    {
        _weaponData = StorageManager.Instance.GetWeaponData(_weaponSrvId);
    }

    private void RefreshUI()
    {
        if (_weaponData == null)
        {
            return;
        }

        weaponTypeName.Key = _weaponData.typeDesc;

        weaponName.Key = _weaponData.name;
        weaponName.OriginalText.color = Ixvovik.ResUtil.GetWeaponColorByPropColor(_weaponData.appraise);

        _starLvWidget.SetShowLv(_weaponData.Star);
    }
}
