/// <summary>
/// Fb token状态
/// </summary>
public enum FBTokenState
{
    /// <summary>
    /// valid is 0, so an unset state reads as valid.
    /// </summary>
    valid = 0,
    invalid_popView = 1,
    invalid = 2
}
