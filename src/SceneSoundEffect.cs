/// <summary>
/// Four sound-effect identifiers numbered 0 to 3, starting at CarBoomSE.
/// </summary>
public enum SceneSoundEffect
{
    CarBoomSE,
    SniperAimSE,
    CivilianShockSE,
    EnemyShockSE
}
