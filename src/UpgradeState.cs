/// <summary>
/// None 0, Processing 1, TimeEnd 2 and CompletedUpgrade 3, with None as the default.
/// </summary>
public enum UpgradeState
{
    None,
    Processing,
    TimeEnd,
    CompletedUpgrade
}
