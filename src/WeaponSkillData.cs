/*
 * Builds weapon data for a skill from server skill data by looking up configuration records by id.
 * Init resolves the SkillBase record first, because its item and weapon ids drive the Props and
 * WeaponInfo lookups. It then fills the inherited fields, gives every stat a fresh attribute
 * object and calls ChangeState. GetMaxLvWeaponDataWithId builds server data at the weapon's
 * highest star and level and sends it through the same Init.
 */
using Ixvovik;

/// <summary>
/// 枪械技能类
/// </summary>
public class WeaponSkillData : WeaponData
{
    public SkillBase skillbase;

    public WeaponSkillData()
    {
    }

    /// <summary>
    /// 武器装备状态
    /// </summary>
    /// <value>The state of the equip.</value>
    public WeaponEquipState equipState { get; private set; }


    /// <summary>
    /// 初始化构造函数，总分为2步
    /// 1.基础属性的初始化
    /// 2.计算属性的初始化
    /// </summary>
    public void Init(SkillSrvData props)
    {
        // An id of 0 returns at once, so none of the lookups or attribute objects below are set.
        if (props.weapon_id == 0)
        {
            return;
        }
        skillbase = DAO<SkillBase>.GetById(props.weapon_id);
        weaponType = 1;
        propsCfg = DAO<Props>.GetById(skillbase.iItemResId);
        propsRev = DAO<PropsRev>.GetById(props.rev_id);
        weaponInfo = DAO<WeaponInfo>.GetById(skillbase.weaponId);
        // A missing WeaponInfo is only logged, and Init continues to ChangeState.
        if (weaponInfo == null)
        {
            UnityEngine.Debug.LogError("=======skill null id========" + skillbase.weaponId);
        }
        weaponStar = DAO<WeaponStar>.GetById(props.star);
        weaponAppraise = DAO<WeaponAppraise>.GetById(props.appraise);
        this.props = props;
        // Each call creates new attribute objects, so calling Init again discards the earlier
        // attribute values.
        power = new WeaponIntAttr();
        damage = new WeaponIntAttr();
        reload = new WeaponFloatAttr();
        crit = new WeaponPercentAttr();
        shotsPerSec = new WeaponFloatAttr();
        ammo = new WeaponIntAttr();
        accuracy = new WeaponFloatAttr();
        penetrate = new WeaponPercentAttr();
        recoil = new WeaponFloatAttr();
        range = new WeaponFloatAttr();
        ChangeState();
    }

    public static WeaponSkillData GetMaxLvWeaponDataWithId(int weaponId, int revId, int appraise)
    {
        // weaponId is a SkillBase id. That record's weaponId gives the WeaponInfo whose star_max
        // sets the star, and that star's weapon_lv_max sets the level; for example, star_max 5
        // reads WeaponStar 5.
        int star = DAO<WeaponInfo>.GetById(DAO<SkillBase>.GetById(weaponId).weaponId).star_max;
        int maxWeaponLv = DAO<WeaponStar>.GetById(star).weapon_lv_max;
        SkillSrvData srvData = new SkillSrvData();
        srvData.id = 0;
        srvData.weapon_id = weaponId;
        srvData.lv = maxWeaponLv;
        srvData.star = star;
        srvData.rev_id = revId;
        srvData.appraise = appraise;
        srvData.widgets = new int[] { 1, 1, 1, 1, 1, 1 };
        // The placeholder 1s are overwritten, so all six widgets end at the maximum level.
        for (int i = 0; i < srvData.widgets.Length; i++)
        {
            srvData.widgets[i] = maxWeaponLv;
        }
        WeaponSkillData property = new WeaponSkillData();
        property.Init(srvData);
        return property;
    }
}
