/// <summary>
/// None 0, Update 1, Pause 2 and Complete 3, with None as the default.
/// </summary>
public enum TimeState
{
    None,
    Update,
    Pause,
    Complete
}
