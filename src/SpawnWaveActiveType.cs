/// <summary>
/// AUTO 0, TIMER 1, EVENT 2 and EVENT_AUTO 3, with AUTO as the default.
/// </summary>
public enum SpawnWaveActiveType
{
    AUTO,
    TIMER,
    EVENT,
    EVENT_AUTO
}
