using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Ixvovik;

/// <summary>
/// Shows an award prop: Init takes a prop id, a count and an optional rev id, looks up the Props
/// entry, then colors the background, sets the icon and writes the count. The pointer handlers have
/// empty bodies, and TouchAble only stores a flag.
/// </summary>
public class AwardWidget_Touchable : WidgetBase, IPointerDownHandler, IPointerUpHandler
{
	public Image icon;
	public Image propBg;
	public Text countLabel;
	public AwardFloatInfoWidget floatInfo;
	public Image frag;

	private int _propId;
	private Props _propInfo;
	private int _count;
	private int _proprevId;
	private Transform _parent;
	private Vector2 _position;
	private WeaponData _weapondata;
	private bool _touchAble = true;
	void Awake()
	{
		
	}
	public void SetFloatRoot(Transform parent)
	{
		_parent = parent;
	}
	public bool TouchAble
	{
		get
		{
			return _touchAble;
		}
		set
		{
			_touchAble = value;
		}
	}
	public void OnPointerDown(PointerEventData data)
	{
			
	}


	public void OnPointerUp(PointerEventData data)
	{
		
	}

	public override void Init (params object[] options)
	{
		_propId = (int)options [0];

		_count = (int)options [1];

		// The rev id is optional; without it _proprevId keeps its previous value, 0 on first use.
		if (options.Length > 2) 
		{
			_proprevId = (int)options [2];
		}

		RefreshData ();
		RefreshUI ();
	}

	private void RefreshData()
	{
		_propInfo = StorageManager.Instance.GetProps (_propId);


 
	}

	private void RefreshUI()
	{
		// An unknown prop id leaves every visual as it was.
		if(_propInfo == null)
		{
			return;
		}
		// Type 1 props take their color from the PropsRev appraise through the weapon color table;
		// all other types use the prop's own color.
		if(_propInfo.type == 1)
		{
			PropsRev rev = DAO<PropsRev>.GetById(_proprevId);
			propBg.color = ResUtil.GetWeaponColorByPropColor(rev.appraise);
		}
		else
		{
			Color color = ResUtil.GetColorByPropColor(_propInfo.color);
			propBg.color = color;
		}


		icon.overrideSprite = ResUtil.GetBigPropIconByProp(_propInfo);

		// Concatenation turns the int into text, e.g. 3 becomes "3".
		countLabel.text = string.Empty + _count;
	}
}
