/*
 * Scan skill: casting marks the scan as open and turns on the crosshair's red image, and CanUse
 * additionally requires the scan to be closed.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 掃描
/// </summary>
public class ArmorPiercing : HSkillRoutine
{
    int SkillCount;
    ActionController ac;
    EquipSkill skill;
    Scan scan;
    protected override void DoCast()
    {
        base.DoCast();
        scan = Scan.Open;
        PVEUIManager.Instance.crosshairMng.CS.OpenOrCloseRedImage(true);
    }

    public override bool CanUse()
    {
        return base.CanUse() && scan == Scan.Close;
    }
}
