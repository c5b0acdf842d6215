// The runtime model of one of the player's weapons: its config rows, part levels and computed attributes.
using System.Collections.Generic;
using Ixvovik;
using UnityEngine;

public class WeaponData
{
    public WeaponSrvData props;
    public WeaponInfo weaponInfo;
    public Props propsCfg;
    public PropsRev propsRev;
    public WeaponStar weaponStar;
    public WeaponAppraise weaponAppraise;
    public int weaponType;
    public WeaponDataPartInfo weaponDataPartInfo = new WeaponDataPartInfo();

    public WeaponIntAttr power, damage, ammo;
    public WeaponFloatAttr reload, shotsPerSec, accuracy, recoil, range, Realdamage, WeaponFov;
    public WeaponPercentAttr crit, penetrate;

    public int Level { get { return props.lv; } }
    public int Star { get { return props.star; } }
    // The copy's quality (player_weapon.appraise, 1 white to 5 orange) as text: the pages show it and colour by it.
    public string appraise { get { return props == null ? null : props.appraise.ToString(); } }
    // The name key: the item's own (a skill weapon's prop), else the weapon definition's.
    public string name { get { return propsCfg != null ? propsCfg.name : weaponInfo == null ? null : weaponInfo.name; } }
    public string typeDesc { get { return weaponInfo == null ? null : weaponInfo.type_desc; } }

    public void Init(WeaponSrvData props)
    {
        this.props = props;
        weaponType = 0;
        propsCfg = DAO<Props>.GetById(props.weapon_id);
        propsRev = DAO<PropsRev>.GetById(props.rev_id);
        weaponInfo = DAO<WeaponInfo>.GetById(props.weapon_id);
        weaponStar = DAO<WeaponStar>.GetById(props.star);
        weaponAppraise = DAO<WeaponAppraise>.GetById(props.appraise);
        ChangeState();
    }

    /// <summary>Recomputes every attribute from the config row and the part levels. Power is the
    /// weapon's base fire plus the fire_growth of each part level reached (WeaponPartInfo id =
    /// weapon*100 + part*10 + level).</summary>
    public void ChangeState()
    {
        if (power == null) power = new WeaponIntAttr();
        if (damage == null) damage = new WeaponIntAttr();
        if (ammo == null) ammo = new WeaponIntAttr();
        if (reload == null) reload = new WeaponFloatAttr();
        if (shotsPerSec == null) shotsPerSec = new WeaponFloatAttr();
        if (accuracy == null) accuracy = new WeaponFloatAttr();
        if (recoil == null) recoil = new WeaponFloatAttr();
        if (range == null) range = new WeaponFloatAttr();
        if (Realdamage == null) Realdamage = new WeaponFloatAttr();
        if (WeaponFov == null) WeaponFov = new WeaponFloatAttr();
        if (crit == null) crit = new WeaponPercentAttr();
        if (penetrate == null) penetrate = new WeaponPercentAttr();
        if (weaponInfo == null)
        {
            return;
        }
        float growth = 0;
        if (props != null && props.widgets != null)
        {
            for (int part = 1; part < props.widgets.Length; part++)
            {
                for (int lv = 1; lv <= props.widgets[part]; lv++)
                {
                    WeaponPartInfo row = DAO<WeaponPartInfo>.GetById(PartInfoId(weaponInfo.id, part, lv));
                    if (row != null) growth += row.fire_growth;
                }
            }
        }
        power.Value = Mathf.RoundToInt(weaponInfo.fire + growth);
        damage.Value = power.Value;
        Realdamage.Value = weaponInfo.fire;
        ammo.Value = weaponInfo.clip;
        reload.Value = weaponInfo.reload_time;
        shotsPerSec.Value = weaponInfo.fire_speed;
        range.Value = weaponInfo.fire_range;
        crit.Value = weaponInfo.crit;
        penetrate.Value = weaponInfo.penetrate;
        WeaponFov.Value = weaponInfo.sights;
        accuracy.Value = 1f;
        recoil.Value = 0f;
        weaponDataPartInfo.GetWeaponPartInfo(this);
    }

    public static int PartInfoId(int weaponId, int part, int level)
    {
        return weaponId * 100 + part * 10 + level;
    }

    /// <summary>The power gained by taking part partId one level up (0 at its top level).</summary>
    public int CalcPartUpPower(WeaponData data, int partId)
    {
        WeaponPartInfo next = DAO<WeaponPartInfo>.GetById(PartInfoId(data.weaponInfo.id, partId, data.props.widgets[partId] + 1));
        return next == null ? 0 : next.fire_growth;
    }

    /// <summary>Attribute by the Attribute table's id: 1 power, 2 crit, 3 damage, 4 shots per second,
    /// 5 range, 6 penetration, 7 accuracy, 8 ammo, 9 reload time.</summary>
    public float CalcWeaponProperty(WeaponInfo info, int property)
    {
        switch (property)
        {
            case 1: return power.Value;
            case 2: return crit.Value;
            case 3: return damage.Value;
            case 4: return shotsPerSec.Value;
            case 5: return range.Value;
            case 6: return penetrate.Value;
            case 7: return accuracy.Value;
            case 8: return ammo.Value;
            case 9: return reload.Value;
        }
        return 0f;
    }

    /// <summary>The same attribute once part partId is one level up.</summary>
    public float CalcWeaponUpGradePor(WeaponInfo info, int property, int partId)
    {
        WeaponSrvData next = (WeaponSrvData)System.Activator.CreateInstance(props.GetType());
        next.weapon_id = props.weapon_id; next.lv = props.lv; next.star = props.star;
        next.rev_id = props.rev_id; next.appraise = props.appraise;
        next.widgets = (int[])props.widgets.Clone();
        if (DAO<WeaponPartInfo>.GetById(PartInfoId(weaponInfo.id, partId, next.widgets[partId] + 1)) != null)
        {
            next.widgets[partId]++;
        }
        WeaponData upgraded = new WeaponData();
        upgraded.props = next;
        upgraded.weaponInfo = weaponInfo;
        upgraded.ChangeState();
        return upgraded.CalcWeaponProperty(info, property);
    }

    public float GetWeaponMaxPower(WeaponInfo info)
    {
        return CalcWeaponMaxPower(info);
    }

    public float CalcWeaponMaxPower(WeaponInfo info)
    {
        return info.firemax > 0 ? info.firemax : info.fire;
    }

    public int GetWeaponColor()
    {
        return propsCfg != null ? propsCfg.color : GetWeaponColorWithStarLv(props.star);
    }

    /// <summary>The colour index (1 to 5) of a star or appraise level.</summary>
    public static int GetWeaponColorWithStarLv(int starLv)
    {
        return Mathf.Clamp(starLv, 1, 5);
    }

    /// <summary>A weapon at its top star and level with every part at that level; its id is 0.</summary>
    public static WeaponData GetMaxLvWeaponDataWithId(int weaponId, int revId, int appraise)
    {
        int star = DAO<WeaponInfo>.GetById(weaponId).star_max;
        WeaponStar ws = DAO<WeaponStar>.GetById(star);
        int maxLv = ws != null ? ws.weapon_lv_max : 1;
        WeaponSrvData srv = new WeaponSrvData { weapon_id = weaponId, lv = maxLv, star = star, rev_id = revId, appraise = appraise };
        srv.widgets = new int[] { maxLv, maxLv, maxLv, maxLv, maxLv, maxLv };
        WeaponData data = new WeaponData();
        data.Init(srv);
        return data;
    }

    /// <summary>The tutorial's weapon at level and star 1, not owned (id 0).</summary>
    public static WeaponData GetTutorialWeaponData(int weaponId)
    {
        WeaponSrvData srv = new WeaponSrvData { weapon_id = weaponId, lv = 1, star = 1, appraise = 1, widgets = new int[] { 1, 1, 1, 1, 1, 1 } };
        WeaponData data = new WeaponData();
        data.Init(srv);
        return data;
    }

    /// <summary>The target range lends the player's primary weapon at its top level (the tutorial
    /// weapon when the player has none).</summary>
    public static WeaponData GetTargetRangeWeaponData()
    {
        WeaponData owned = StorageManager.Instance.GetWeaponData(UserRoleManager.Instance.userRoleInfo.srvData.primary);
        if (owned != null && owned.weaponInfo != null)
        {
            return GetMaxLvWeaponDataWithId(owned.weaponInfo.id, owned.props.rev_id, owned.props.appraise);
        }
        return GetTutorialWeaponData(102022);
    }
}

/// <summary>The WeaponPartInfo row of each part's current level (parts 1 to 5, in order).</summary>
public class WeaponDataPartInfo
{
    public List<WeaponPartInfo> CurrentWeaponDataPartInfoDict = new List<WeaponPartInfo>();

    public void GetWeaponPartInfo(WeaponData data)
    {
        CurrentWeaponDataPartInfoDict.Clear();
        if (data.weaponInfo == null || data.props == null || data.props.widgets == null)
        {
            return;
        }
        for (int part = 1; part < data.props.widgets.Length; part++)
        {
            WeaponPartInfo row = DAO<WeaponPartInfo>.GetById(WeaponData.PartInfoId(data.weaponInfo.id, part, data.props.widgets[part]));
            if (row != null) CurrentWeaponDataPartInfoDict.Add(row);
        }
    }
}
