/*
 * Shows one skill button: its icon from the controller's IconMap, its count text, a consume effect
 * for skills whose type is not 1, and a grayed look when used up.
 */
using System;
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 管理技能按钮item
/// </summary>
public class SkillUIItem : MonoBehaviour {

	public int skillId;

    public CoolDownController cooldownController;
    public Text countText;
	public Image icon;
    public ParticleSystem effect;
    public ParticleSystem Propeffect;
    public Image XZ;
    private int skilltype;

	private Button _button;

	private string iconName;
    private BattleControl control;
    private int Count;
	void Awake () {
		_button = gameObject.GetComponent<Button>();
	}

    public void LockButton()
	{
        //禁止点击无效果.
		_button.enabled = false;
	}

    public void UnLockButton()
	{
		_button.enabled = true;
	}

    public void Init(EquipSkill skill, BattleControl ctl)
    {
		this.control = ctl;

	    // A skill whose whole count came from pickups is set up as a pickup; neither path is
	    // Consume, so skilltype, read below, is not needed here.
	    if (0 == skill.OriginCount && 0 < skill.PickedCount)
	        UpdateSkillItem(skill, ItemOpType.Pickup);
        else
            UpdateSkillItem(skill, ItemOpType.Init);
        skillId = skill.skillId;

		Ixvovik.SkillBase info = Ixvovik.DAO<Ixvovik.SkillBase>.GetById(skillId);

        this.iconName = info.szIconName;
        skilltype = info.type;

	    Sprite iconBg = null;
        if (control.IconMap.TryGetValue(iconName, out iconBg))
	    {
	        icon.sprite = iconBg;
	    }
    }

    public void UpdateSkillItem(EquipSkill skill, ItemOpType type)
    {
        if (0 < skill.PickedCount)
        {
            // Example: OriginCount 2 and PickedCount 1 show "2 +1", with the +1 in red rich text.
            this.countText.text = string.Format("{0} <color='red'>+{1}</color>", skill.OriginCount, skill.PickedCount);
        }
        else
        {
            countText.text = string.Format("{0}", skill.Count);
        }

        if (ItemOpType.Consume == type && skilltype != 1)
            effect.Play ();
        // The icon turns gray and XZ is hidden when the text equals Count's string or the skill
        // count is zero or less.
        if (countText.text == Count.ToString () || skill.Count <= 0)
        {
            icon.color = Color.gray;
            XZ.gameObject.SetActive(false);
        }
    }
}
