// A weapon's computed attributes (WeaponData.power, reload, crit...): a value and its display text.
using System;

public class WeaponIntAttr
{
    public int Value;
    public string Desc(bool withSign = false) { return (withSign && Value > 0 ? "+" : "") + Value; }
}

public class WeaponFloatAttr
{
    public float Value;
    public virtual string Desc(bool withSign = false) { return (withSign && Value > 0 ? "+" : "") + Math.Round(Value, 2); }
}

/// <summary>A fraction shown as a percentage: 0.25 shows "25%".</summary>
public class WeaponPercentAttr : WeaponFloatAttr
{
    public override string Desc(bool withSign = false) { return (withSign && Value > 0 ? "+" : "") + Math.Round(Value * 100, 1) + "%"; }
}
