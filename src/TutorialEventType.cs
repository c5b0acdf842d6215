/// <summary>
/// Three event kinds numbered 0 to 2.
/// </summary>
public enum TutorialEventType
{
    TutorialButtonEvent,
    Player_MoveEnd,
    SubTutorialButtonEvent
}
