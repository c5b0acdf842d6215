/*
 * Lists preview weapons for a chosen preview type in a table view. Init reads the type,
 * RefreshData builds the list and RefreshUI sets the title and binds the table.
 */
using System.Collections.Generic;
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;

public class StoreWeaponPreViewPopPage : PopPageBase
{
	public Label title;
	public UITableView weaponTableView;
	
	private WeaponPreviewType _previewType = WeaponPreviewType.Blue;
	private List<WeaponData> _showWeaponList = new List<WeaponData>();
	
	public override void Init (params object[] options)
	{
		base.Init (options);
		_previewType = (WeaponPreviewType)options[0];
		
		RefreshData();
		RefreshUI();
	}
	
	public override void Close ()
	{
		base.Close ();
	}
	
	public void CloseBtnClicked()
	{
		Close();
	}
	
	private void RefreshData()
	{
		_showWeaponList.Clear();
		// Blue selects color 3 and any other type selects color 6, used to filter
		// StoreWeaponPreview rows.
		int color = _previewType == WeaponPreviewType.Blue ? 3 : 6;
		List<StoreWeaponPreview> previewList = DAO<StoreWeaponPreview>.GetInfosWithCondition("StoreWeaponPreview", "color", color);
		for (int i = 0; i < previewList.Count; i++) 
		{
			// Each row becomes a local server record with id 0, level 1, star equal to the row
			// color, a fixed rev id and six widget values of 1, so WeaponData can compute its
			// display values.
			WeaponSrvData data = new WeaponSrvData();
			data.id = 0;
			data.weapon_id = previewList[i].weapon_id;
			data.lv = 1;
			data.star = previewList[i].color;
			data.rev_id = 1011;
			data.widgets = new int[]{1,1,1,1,1,1};
			
			WeaponData weaponData = new WeaponData();
			weaponData.Init(data);
			_showWeaponList.Add(weaponData);
		}
	}
	
	private void RefreshUI()
	{
		title.Key = _previewType == WeaponPreviewType.Blue ? "shop046" : "shop045";
		RefreshWeaponTableView();
	}
	
	private void RefreshWeaponTableView()
	{
		if(weaponTableView == null)
		{
			return;
		}
		// The table reads the count and cell data through these delegates, so later changes to
		// _showWeaponList appear on the next Reload.
		weaponTableView.CellTotalOfTable = () => { return _showWeaponList.Count; };
		weaponTableView.CellRefreshWithIndex = (cell, index) => { cell.Refresh(_showWeaponList[index]); };
		weaponTableView.Reload();
	}
}
