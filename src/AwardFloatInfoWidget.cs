/*
 * Fills a floating award panel: Refresh stores the given item and RefreshUI copies its icon,
 * color, name, type and description into the bound UI elements.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class AwardFloatInfoWidget: WidgetBase
{
    public Image propIcon;
    public Image colorTriangle;
    public Image propColorBg;
    public Label awardName;
    public Label awardType;
    public Label awardDesc;

    private Props _awardInfo;

    public void Refresh(Props awardInfo)
    {
        if (awardInfo == null)
        {
            return;
        }
        _awardInfo = awardInfo;
        RefreshUI();
    }
    private void RefreshUI()
    {
        // Type 1 selects the special icon name and flags the loader; every other type uses the
        // ordinary icon.
        propIcon.overrideSprite = ResUtil.GetPropIconByIconName(_awardInfo.type == 1 ? _awardInfo.icon_special : _awardInfo.icon, _awardInfo.type == 1, false);
        propIcon.SetNativeSize();
        propColorBg.color = ResUtil.GetColorByPropColor(_awardInfo.color); 
        awardName.Key = _awardInfo.name;
        awardName.OriginalText.color = ResUtil.GetColorByPropColor(_awardInfo.color);
        // An empty tname clears the label rather than looking up an empty localization key.
        awardType.Text = _awardInfo.tname == string.Empty ? string.Empty : Localization.Instance.GetText(_awardInfo.tname);
        awardDesc.Key = _awardInfo.desc;
        
    }
}
