/*
 * Shows one component entry. Init stores the id, loads its Props row and looks up the owned
 * PropInfo in StorageManager's fragmentDict. Start or OnRefresh then draws the icon, sign, name,
 * star level, colour background and count. A click opens ComponentExchangePopPage with the row's
 * sub_type and color. If Init has not run by Start, nothing is drawn until OnRefresh.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class ComponentItem : WidgetBase
{
	public Image componentIcon;
	public Image componentSign;
	public Label numLabel;
	public Label componentName;
	public StarLvWidget starLvWidget;
	public PropColorBgWidget colorBg;

	public Sprite[] signSprites;

	private int _componentId;
	private Props _propCfg;
	private PropInfo _propInfo;

	private void Start ()
	{
		// With _propCfg still null the draw is skipped, so the first draw depends on Init having
		// come earlier.
		RefreshUI ();
	}

	public override void Init (params object[] options)
	{
		_componentId = (int)options [0];
		RefreshData ();
	}
	
	public void ItemClicked()
	{
		PageManager.Instance.PopPage ("ComponentExchangePopPage", _propCfg.sub_type, _propCfg.color);
	}

	public void OnRefresh()
	{
		RefreshData ();
		RefreshUI ();
	}

	private void RefreshData()
	{
		_propCfg = DAO<Props>.GetById (_componentId);
		StorageManager.Instance.fragmentDict.TryGetValue (_componentId, out _propInfo);
	}

	private void RefreshUI()
	{
		if (_propCfg != null) {
			componentIcon.overrideSprite = ResUtil.GetPropIconByIconName (_propCfg.icon);
			// signSprites is indexed from sub_type 5, so sub_type 5 uses element 0 and sub_type 7
			// uses element 2.
			componentSign.overrideSprite = signSprites [_propCfg.sub_type - 5];
			componentName.Key = _propCfg.name;
			starLvWidget.SetShowLv (_propCfg.color);
			colorBg.SetColor ((PropColor)_propCfg.color);

			// A missing fragmentDict entry leaves _propInfo null, and the label then reads "X 0".
			int count = 0;
			if (_propInfo != null)
				count = _propInfo.count;
			numLabel.Text = "X " + count;
		}
	}
}
