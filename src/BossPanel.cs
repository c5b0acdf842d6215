/*
 * Boss version of BotPanel. It shows the boss strike-type icon loaded by id from Resources, hiding
 * the image when no such sprite exists. HP is shown as a percentage, and hiding the panel also
 * hides the break ground effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossPanel : BotPanel
{
	public Image BossProperty;
	

	public Text BossHPText;

	public Text BreakTimeText;
	public GameObject Loricae;

	public GameObject BreakShieldLight;
	public ParticleSystem Particle;

	public GameObject BreakGround;
	public override void SetBossProperty(int BossStrikeTypeID)
	{
		Sprite sprite = Resources.Load<Sprite>(string.Format("Textures/NewUITextures/WeaponProperty/{0}", BossStrikeTypeID.ToString()));
		if(sprite != null)
		{
			BossProperty.sprite = sprite;
			BossProperty.gameObject.SetActive(true); 
			BossProperty.SetNativeSize();

			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rectTransform.sizeDelta.y);
		}
		else
			BossProperty.gameObject.SetActive(false);
	}

	public override void HpText(float Hp)
	{
		// Hp is a fraction and the cast truncates, e.g. 0.756 becomes 75 and shows "75%".
		int HpInt = (int)(Hp *100);
		BossHPText.text = HpInt.ToString() + "%";
	}

	public override void HidePanel(bool hideAll = false)
	{
		// The base is always called with false, whatever hideAll is.
		base.HidePanel(false);
		BreakGround.SetActive(false);
	}
}
