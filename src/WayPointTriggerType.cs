/// <summary>
/// Trigger kinds numbered 0 to 3, starting at StartTimmer.
/// </summary>
public enum WayPointTriggerType
{
    StartTimmer,
    MovePathEnd,
    PauseBehaviour,
    PlayHostageSnd
}
