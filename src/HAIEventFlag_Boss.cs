/// <summary>
/// Boss event codes numbered from None at 0 to Death at 5.
/// </summary>
public enum HAIEventFlag_Boss
{
    None,
    Attack,
    BreakBefore,
    Breaking,
    BreakLimb,
    Death
}
