/// <summary>
/// NoComplete is 0 and the default value, and Complete is 1.
/// </summary>
public enum UpgradePhase
{
    NoComplete,
    Complete
}
