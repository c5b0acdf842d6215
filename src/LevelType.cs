/// <summary>
/// None is -1, so Normal is 0 and is the default value rather than None.
/// </summary>
public enum LevelType
{
    None = -1,
    Normal,
    Elite
}
