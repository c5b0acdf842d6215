/*
 * Tooltip that shows one prop's icon, colour, name, type and description at a given anchor;
 * Refresh positions and fills it, and Close hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignItemDetail : MonoBehaviour
{
	public Image propIcon;

	public Image colorTriangle;

	public Image propColorBg;

	public Label awardName;

	public Label awardType;

	public Label awardDesc;

	public Image fragSign;

	private Ixvovik.Props _awardInfo;

	public void Refresh(Ixvovik.Props awardInfo, Transform anchor)
	{
		// A null prop leaves the tooltip as it was.
		if (awardInfo == null)
		{
			return;
		}
		this.gameObject.SetActive(true);
		this._awardInfo = awardInfo;
		base.transform.position = anchor.position;
		this.RefreshUI();
	}

	private void RefreshUI()
	{
		// Props of type 4 show the fragSign marker.
		if (this._awardInfo.type == 4)
		{
			this.fragSign.enabled = true;
		}
		else
		{
			this.fragSign.enabled = false;
		}
		this.propIcon.overrideSprite = Ixvovik.ResUtil.GetSmallPropIconByProp(this._awardInfo);
		this.propColorBg.color = Ixvovik.ResUtil.GetColorByPropColor(this._awardInfo.color);
		// Name and description are set as localisation keys, while the type text is looked up
		// directly and left empty when tname is empty.
		this.awardName.Key = this._awardInfo.name;
		this.awardType.Text = ((!(this._awardInfo.tname == string.Empty)) ? Ixvovik.Localization.Instance.GetText(this._awardInfo.tname) : string.Empty);
		this.awardDesc.Key = this._awardInfo.desc;
	}

	public void Close()
	{
		if (this.gameObject != null)
		{
			this.gameObject.SetActive(false);
		}
	}
}
