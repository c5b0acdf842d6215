/// <summary>
/// Four update outcomes numbered 0 to 3, with DontNeedUpdate as the default value.
/// </summary>
public enum GameUpdateType
{
    DontNeedUpdate,
    ForceUpgrade,
    NormalUpgrade,
    UpdateData,
}
