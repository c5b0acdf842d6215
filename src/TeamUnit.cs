/*
 * Shows a teammate's icon, skill cooldown and HP, plus a kill notice. Kill shows the weapon and
 * dead icons, and Update hides them two seconds after the latest kill. OnKill switches the unit to
 * its killed look.
 */
using UnityEngine;
using Ixvovik;
using UnityEngine.UI;

public class TeamUnit : MonoBehaviour
{
    public Image teamIcon;
    public Image skillIcon;
    public Image weapon;
    public Image deadIcon;
    public Slider progress;
    public CoolDownController cooldownController;

    public GameObject _skill;
    public Image _beKilled;

    public void Init(int id,WeaponType type)
    {
        // The portrait and skill icon come from ResUtil by id; the weapon sprite is always loaded
        // from the same resource path.
        teamIcon.sprite = ResUtil.GetLansSmallById(id);
        string spriteName = string.Format("Textures/Common/WeaponSign/icon_rifle");
        skillIcon.sprite = ResUtil.GetLansSkillById(id);
        weapon.sprite = Resources.Load<Sprite>(spriteName);
        _beKilled.gameObject.SetActive(false);
    }

    Image deadUnitIcon;
    public void Awake()
    {
        // GetComponentInChildren checks deadIcon's own object first, so this may be deadIcon
        // itself.
        deadUnitIcon = deadIcon.GetComponentInChildren<Image>();
        weapon.gameObject.SetActive(false);
        deadIcon.gameObject.SetActive(false);
    }
    public void Kill(string tag)
    {
        // Kills tagged as unit_target show no notice.
        if (tag == Tags.unit_target)
        {
            return;
        }
        // Each kill restarts the two-second window.
        lastKillTime = Time.time;
        needShow = true;
        weapon.gameObject.SetActive(true);
        deadIcon.gameObject.SetActive(true);
    }

    public void OnKill()
    {
        _skill.SetActive(false);
        progress.gameObject.SetActive(false);
        _beKilled.gameObject.SetActive(true);
    }

    public void CaskSkill(float cd)
    {
        cooldownController.ShowCoolDown(cd);
    }

    public void SetHpPercent(float value)
    {
        progress.value = value;
    }

    public void Dead()
    {
        deadUnitIcon.sprite = null;
    }

    float lastKillTime;
    bool needShow;
    public void Update()
    {
        if (needShow && Time.time - lastKillTime > 2)
        {
            weapon.gameObject.SetActive(false);
            deadIcon.gameObject.SetActive(false);
            needShow = false;
        }
    }
}
