/// <summary>
/// Two facings: Facing is 0 and the default, and BackTo is 1.
/// </summary>
public enum PlayerTowards
{
    Facing,
    BackTo
}
