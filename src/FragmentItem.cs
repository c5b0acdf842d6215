/*
 * Shows one fragment from StorageManager's fragmentDict. Init loads its PropInfo and the
 * FragmentCompose row whose source_id is this id. Start draws the icon, sign, name, stars, colour
 * and an owned/needed count. A click opens SellPropPopPage with the PropInfo. Drawing happens only
 * in Start, so Init must come before it.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class FragmentItem : WidgetBase
{
	public Image icon;
	public Image sign;
	public Label numLabel;
	public Label name;
	public StarLvWidget starLvWidget;
	public PropColorBgWidget colorBg;

	public Sprite[] signSprites;

	private int _id;
	private PropInfo _propInfo;
	private FragmentCompose _fragmentCompose;

	private void Start()
	{
		RefreshUI ();
	}

	public override void Init(params object[] options)
	{
		_id = (int)options [0];
		StorageManager.Instance.fragmentDict.TryGetValue (_id, out _propInfo);
		// The compose row supplies the needed count shown next to the owned count.
		_fragmentCompose = DAO<FragmentCompose>.GetInfoWithCondition ("FragmentCompose", "source_id", _id);
	}

	public void ItemClicked()
	{
		PageManager.Instance.PopPage("SellPropPopPage",_propInfo);
	}

	private void RefreshUI()
	{
		if (_propInfo != null) {
			icon.overrideSprite = ResUtil.GetPropIconByIconName (_propInfo.propCfg.icon, true);
			// Here sub_type 1 uses signSprites[0].
			sign.overrideSprite = signSprites [_propInfo.propCfg.sub_type-1];
			// Reads owned/needed, e.g. "3/10" when 3 are held and the compose row's count is 10.
			numLabel.Text = Localization.Instance.GetText ("depot031") + " " + _propInfo.count + "/" + _fragmentCompose.count;
			name.Key = _propInfo.propCfg.name;
			starLvWidget.SetShowLv (_propInfo.propCfg.color);
			colorBg.SetColor ((PropColor)_propInfo.propCfg.color);
		}
	}
}
