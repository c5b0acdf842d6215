/// <summary>
/// Numbering starts at HeadKillAward as 1 and ends at ReDoubleKillAward as 10, so 0 names no
/// member.
/// </summary>
public enum KillAwardType
{
    HeadKillAward = 1,
    BodyKillAward,
    LimbKillAward,
    SpecialKillAward,
    ComboKillAward,
    ComboHeadKillAward,
    DoubleHeatShootAward,
    ReDoubleHeatShootAward,
    DoubleKillAward,
    ReDoubleKillAward
}
