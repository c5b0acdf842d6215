/// <summary>
/// Two queue modes: SQUAD is 0 and the default, and ONE_BY_ONE is 1.
/// </summary>
public enum SpawnQueueType
{
    SQUAD,
    ONE_BY_ONE
}
