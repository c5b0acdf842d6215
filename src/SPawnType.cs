/// <summary>
/// Spawn kinds from None at 0. Max sits at 11, and thirteen members follow it, Firebat at 12
/// through OilDrum at 24, so a range bounded by Max excludes them.
/// </summary>
public enum SPawnType
{
    None,
    Grenade,
    Rocket,
    Assault,
    Sniper,
    Cure,
    Boss,
    FixBomb,
    Kidnapper,
    Hostage,
    AirCraft,
    Max,
    Firebat,
    Executioner,
    Hoplite,
    HopliteOnlyBeHitByBomb,
    Politicians,
    FriendlyForces,
    People,
    Informer,
    Killer,
    Commander,
    Car,
    Car_FriendlyForces,
    OilDrum
}
