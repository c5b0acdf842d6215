/// <summary>
/// Default is 0, and Trigger is set to 8, so Hero through None take 9 to 15; drops is 17 and
/// Closeup is 20.
/// </summary>
public enum Layer
{
    Default,
    Trigger = 8,
    Hero,
    Effect,
    PLANE,
    Player_Weapon,
    Enemy_Weapon,
    Enemy,
    None,
    Closeup = 20,
    drops = 17
}
