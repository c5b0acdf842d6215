/*
 * Fills a prop icon and its detail panel from a Props record, then shows the panel while it is
 * pressed. Init by id looks the record up and does nothing when none is found. Init by record sets
 * the icon, the count, the colour taken from prop.color and the localized texts. The pointer
 * handlers show the panel on press and hide it on release or exit.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixvovik;

public class ItemIconController : MonoBehaviour
{
    [SerializeField]
    Image _bg;
    [SerializeField]
    Image _icon;
    [SerializeField]
    Text _count;
    [SerializeField]
    Image _fragment;

    [SerializeField]
    GameObject _detail;
    [SerializeField]
    Image _detail_item_bg;
    [SerializeField]
    Image _detail_item_icon;
    [SerializeField]
    Text _detail_name;
    [SerializeField]
    Text _detail_type;
    [SerializeField]
    Text _detail_desc;

    /// <summary>
    /// Empty icon names fall back to equip_01, and type 1 props replace any name with iteml_icon_
    /// plus the id; example: type 1, id 3011 gives Textures/Common/Accoutre/iteml_icon_3011.
    /// </summary>
    string GetIconName(Props prop)
    {
        string iconName = prop.icon;
        if (iconName.Equals(string.Empty))
        {
            iconName = "equip_01";
        }

        if (prop.type == 1)
        {
            iconName = "iteml_icon_" + prop.id;
        }

        iconName = string.Format("Textures/Common/Accoutre/{0}", iconName);
        return iconName;
    }

    string GetTypeName(Props prop)
    {
        string propName = string.Empty;

        // Casts the numeric type to the PropType enum and uses the member name; a value with no
        // matching member prints as its number.
        propName = ((PropType)prop.type).ToString();

        return propName;
    }

    public void Init(int id, int count)
    {
        var prop = DAO<Props>.GetById(id);
        if (null != prop)
        {
            Init(prop, count);
        }
    }

    public void Init(Props prop, int count)
    {
		// Type 4 switches the fragment marker on; other types leave it as it was.
		if(prop.type == 4)
		{
			_fragment.gameObject.SetActive(true);
		}


        // One sprite and one colour are shared by the small icon and the detail panel so the two
        // match.
        Sprite iconSprite = ResUtil.GetSmallPropIconByProp(prop);
        _icon.overrideSprite = iconSprite;
        _count.text = count.ToString();
        

        Color propColor = ResUtil.GetColorByPropColor(prop.color);
        _detail_item_bg.color = propColor;

        _bg.color = propColor;

        _detail_item_icon.overrideSprite = iconSprite;

        _detail_type.text = Localization.Instance.GetText(prop.tname);
        _detail_name.text = Localization.Instance.GetText(prop.name);
        _detail_name.color = propColor;

        _detail_desc.text = Localization.Instance.GetText(prop.desc);
    }

    void ShowDetail()
    {
        _detail.SetActive(true);
    }

    void HideDetail()
    {
        _detail.SetActive(false);
    }

    public void OnPointerDown()
    {
        ShowDetail();
    }

    public void OnPointerUp()
    {
        HideDetail();
    }

    public void OnPointerExit()
    {
        HideDetail();
    }
}
