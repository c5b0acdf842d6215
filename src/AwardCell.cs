/*
 * Fills one reward cell: it sets the icon, tints the background from a prop colour code, converts
 * the count for id 900001, and when doubled shows the count plus a green bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardCell : MonoBehaviour{

	public Image icon;
	public Text count;
	public Image bg;

	public void OnCreate(Sprite sprite, int count,int color,int id,bool isdouble)
	{
		icon.overrideSprite = sprite;
		this.bg.color = Ixvovik.ResUtil.GetColorByPropColor(color);
		int countInt = 0;
		if(id == 900001)
		{
			countInt = StaticVoidCtrl.MaxChapterAwardInt(count);
		}
		else
		{
			countInt = count;
		}
		if(isdouble)
		{
			this.count.text = countInt.ToString()+"<color=#00FF16FF>+"+countInt.ToString()+"</color>";
		}
		else{
			this.count.text = countInt.ToString();
		}
		
	}
}
