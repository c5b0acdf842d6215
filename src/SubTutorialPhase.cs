/// <summary>
/// Four phases numbered 0 to 3, starting at SubTutorialEp.
/// </summary>
public enum SubTutorialPhase
{
    SubTutorialEp,
    SubTutorialReward,
    SubTutorialBlackListMode,
    SubTutorialDelayUpgrade
}
