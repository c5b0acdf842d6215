/*
 * Table cell for a medal. Refresh takes a player id and an Achivement, and RefreshUI shows the
 * medal's title key and icon.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Ixvovik;

public class MedalHallItem : UITableCell {

	public Image _icon;

	public Label _lbName;

	public Image _imgNew;

	public Label _lbNew;

	private int _playerId;

	private Achivement _data;

	public override void Init ()
	{
	}

	public override void Refresh (params object[] options)
	{
		_playerId = (int)options [0];
		_data = (Achivement)options [1];
		RefreshUI ();
	}
	private void RefreshUI()
	{
		if (_data != null) {
			_lbName.Key = _data.title;
			_icon.overrideSprite = ResUtil.GetAchievementIcon (_data.icon);
			// The new marker is hidden first. It is shown only when IsPlayerId accepts _playerId
			// and NewMedallArray holds this achievement id.
			_imgNew.gameObject.SetActive (false);
			if (UserRoleManager.Instance.IsPlayerId (_playerId)) {
				Dictionary<int,int> _dic = UserRoleManager.Instance.userRoleInfo.NewMedallArray;
				if (_dic.ContainsKey (_data.id)) {
					_imgNew.gameObject.SetActive (true);
				}
			}
		}
	}
}
