/// <summary>
/// Equiped is 0 and the default value, and Picked is 1.
/// </summary>
public enum SkillSource
{
    Equiped,
    Picked
}
