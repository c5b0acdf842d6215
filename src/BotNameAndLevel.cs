/*
 * Sets a bot label's name text, level text, icon sprite and a shared text color.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotNameAndLevel : MonoBehaviour {

	public Text botName;
	public Text level;
	public Image icon;

	public void SetName(string _name)
	{
		botName.text = _name;
	}

	public void SetLevel(string _lv)
	{
		level.text = _lv;
	}

	public void SetIcon(string iconPath)
	{
		// Icons load from Textures/Common; a missing sprite leaves the current icon and its active
		// state unchanged.
		Sprite sprite = Resources.Load<Sprite>(string.Format("Textures/Common/{0}", iconPath));
		if(sprite != null)
		{
			icon.sprite = sprite;
			icon.gameObject.SetActive(true); 
		}
	}

	public void SetColor(string _color)
	{
		Color _c = Color.white;
		// A null color string gives white; otherwise Util.Parse decides the color for both texts.
		if(_color != null)
		{
			_c = Util.Parse(_color);
		}
		
		
		botName.color = _c;
		level.color = _c;
	}
}
